/*
 * A UI airplane that, each time it is enabled, restarts the air-strike cooldown, sweeps across the
 * screen from a random height, and drops eight shells one second apart near the "Start" object
 * before hiding itself.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class AirplaneScr : MonoBehaviour {
    Vector3 Pos;

    private void OnEnable()
    {
        GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-1000, Random.Range(0,180), 0);
        GetComponent<RectTransform>().DOMoveX(3000,5f).SetEase(Ease.InOutCubic);
        StartCoroutine(airplaneFire());
        PlayerMessageScr.Instance.CurCD_airplane = PlayerMessageScr.Instance.mAirplaneCD;
    }
    // Use this for initialization
    void Start()
    {
        Pos = GameObject.Find("Start").transform.position; 
    }

    IEnumerator airplaneFire()
    {
        // Waits one frame so Start has set Pos before the first shell position is computed.
        yield return 0;
        for (int i = 0; i < 8; i++)
        {

            Vector3 FirePos = Pos + new Vector3(Random.Range(200, 400), 300, Random.Range(0, 200));
            GameObject prefab = Resources.Load("Missile/AirShell") as GameObject;
            yield return new WaitForSeconds(1f);
            Instantiate(prefab, FirePos, Quaternion.Euler(Vector3.down));

        }
        gameObject.SetActive(false);
    }
}
