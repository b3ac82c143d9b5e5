/*
 * Sets up every tower under this object and brings them into play one at a time. Awake takes the
 * first child of each child, loads that tower's data by its name, adds CannonBase if it is missing
 * and configures it, then activates the first tower. Update activates the next tower every 15
 * seconds with a rune effect until all are active.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerManager : MonoBehaviour {

    private GameObject[] TowerGroup;
    private float tempTime;
    private float intervalTime = 15;
    private int count = 1;
    void Awake()
    {
        TowerGroup = new GameObject[transform.childCount];

        for (int i = 0; i < TowerGroup.Length; i++)
        {
            // Each child must have a child of its own. That grandchild's name is the key for its
            // tower data.
            TowerGroup[i] = transform.GetChild(i).GetChild(0).gameObject;
            Dictionary<string, object> mess = Singleton<JsonTool>.Instance.ResolveJsonTower("TowerData", TowerGroup[i].name);
            Debug.Log(mess.Count);
            if (TowerGroup[i].GetComponent<CannonBase>() == null)
            {
                TowerGroup[i].AddComponent<CannonBase>();
            }
            TowerGroup[i].GetComponent<CannonBase>().InitDataBase(mess);
        }

        // Assumes at least one child exists, otherwise this indexing throws.
        if (!TowerGroup[0].activeSelf)
        {
            TowerGroup[0].SetActive(true);
        }
    }

    void Update()
    {
        tempTime += Time.deltaTime;
        // count starts at 1 because index 0 is activated in Awake. With 3 towers, the second
        // appears at about 15 seconds and the third at about 30.
        if (tempTime > intervalTime && count < TowerGroup.Length)
        {

            if (TowerGroup[count] != null)
            {
                TowerGroup[count].SetActive(true);
                CreatWeaponFx(TowerGroup[count].transform);
            }

            count++;
            tempTime = 0;
        }
    }

    private void CreatWeaponFx(Transform pos)
    {
        // The rune effect is destroyed after 5 seconds.
        GameObject fx = Instantiate(Resources.Load("FX/RedRune"), pos.position, Quaternion.identity) as GameObject;
        Destroy(fx, 5f);
    }
}
