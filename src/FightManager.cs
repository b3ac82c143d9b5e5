/*
 * Builds a fight from the values StaticDefine carries in. It starts the looping wind track,
 * reloads the bonus values, and sets the spawn point, start marker and lighting for the chosen
 * level. It then shows that level's tower group and spawns the chosen ship. LoadFightScene must
 * run before CreatPlayer because it sets the position and heading the ship is instantiated with. A
 * coroutine then shifts the ocean's wind direction over time.
 */
using UnityEngine;
using System.Collections;
using Ceto;

public class FightManager : MonoBehaviour {
    private Vector3 spawnPos;
    private Quaternion shipDir = new Quaternion();
    public Light sceneLight;
    public GameObject[] towerGroup;
    public GameObject startPos;
    public Ocean ocSetting;

    private void Awake()
    {
        AudioManager.Instance.PlayBG("wind");
        AudioManager.Instance.bg_Source.loop = true;
        StaticDefine.attackAdd = PlayerPrefs.GetFloat("Attack");
        StaticDefine.speedAdd = PlayerPrefs.GetFloat("Speed");
        StaticDefine.rangeAdd = PlayerPrefs.GetFloat("Range");
        LoadFightScene(StaticDefine.GameLevel);
        // Levels are numbered from 1, so level 1 shows towerGroup[0].
        towerGroup[StaticDefine.GameLevel-1].SetActive(true);
        ocSetting.windDir = 100;
        CreatPlayer();
        StartCoroutine(ChangeWindDir());
    }

    private void CreatPlayer()
    {
        GameObject prefab = Resources.Load("Ship/" + StaticDefine.shipName) as GameObject;
        GameObject player = Instantiate(prefab, spawnPos, shipDir);
        // The spawned ship gets a PlayerController even if the prefab lacks one.
        if (player.GetComponent<PlayerController>() == null)
        {
            player.AddComponent<PlayerController>();
        }
    }

    private void LoadFightScene(int id)
    {
        // Any id other than 1 to 3 leaves the spawn fields at their defaults and the light
        // unchanged. Level 2 keeps the light's existing colour.
        switch (id)
        {
            case 1:
                spawnPos = new Vector3(-1500, 20, -900);
                shipDir = Quaternion.LookRotation(Vector3.forward);
                startPos.transform.position = new Vector3(-760, 0, -400);
                sceneLight.intensity = 0.6f;
                sceneLight.color = Color.black;
                break;
            case 2:
                spawnPos = new Vector3(-1300, 20, 800);
                shipDir = Quaternion.LookRotation(Vector3.forward+Vector3.right);
                startPos.transform.position = new Vector3(-900, 0,1000);
                sceneLight.intensity = 1.1f;
                break;
            case 3:
                spawnPos = new Vector3(-500, 20, 1600);
                shipDir = Quaternion.LookRotation(Vector3.right);
                startPos.transform.position = new Vector3(100, 0, 1400);
                startPos.transform.Rotate(new Vector3(0,90,0));
                sceneLight.intensity = 0.1f;
                sceneLight.color = Color.black;
                break;
        }
    }
    
    IEnumerator ChangeWindDir()
    {
        // Starting from 100, the direction steps by 5 every 15 s. The last step takes 250 to 255,
        // so there are 31 steps over about 465 s.
        while (ocSetting.windDir <= 250)
        {
            ocSetting.windDir += 5;
            yield return new WaitForSeconds(15);
        }
    }
}
