/*
 * The ship shop screen. Hovering a ship passes its parsed data to PlayerMessageScr.InitDataBase
 * and shows the returned text. Each frame it refreshes the coin count and hides the lock overlay
 * of every ship whose key holds -1, the marker BuySystem writes after a purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopSystem : MonoBehaviour {

    public Text shipMes;
    public GameObject buyPage;
    public GameObject page1002;
    public GameObject page1003;
    public GameObject page1004;
    public GameObject page1005;
    public GameObject page1006;
    public Text playerName;
    public Text coins;


    void Start()
    {
        DefaultDisplay();
        playerName.text = PlayerPrefs.GetString("PlayerName");
    }

    void Update()
    {
        coins.text = PlayerPrefs.GetInt("Coins").ToString();
        CheckShipUnLock("1002", page1002);
        CheckShipUnLock("1003", page1003);
        CheckShipUnLock("1004", page1004);
        CheckShipUnLock("1005", page1005);
        CheckShipUnLock("1006", page1006);
    }

    /// <summary>
    /// 默认显示第一个飞船
    /// </summary>
    public void DefaultDisplay()
    {
        // Ship 1001 is shown first. It has no lock page among those checked in Update.
        OnPointEnterShip(1001);
    }

    public void OnPointEnterShip(int id)//进入飞船按钮的函数事件
    {
        //解析Json数据，并传给玩家信息脚本
        Dictionary<string, object> mess = Singleton<JsonTool>.Instance.ResolveJsonShip("ShipData", id);
        // ResolveJsonShip looks the id up in the "ShipData" table, and the resulting dictionary
        // feeds the player singleton.
        shipMes.text = PlayerMessageScr.Instance.InitDataBase(mess);
    }

    /// <summary>
    /// 检查飞船解锁状态
    /// </summary>
    /// <param name="name">资源名称</param>
    /// <param name="lockPage">表面锁头的界面</param>
    /// <returns></returns>
    private bool CheckShipUnLock(string name,GameObject lockPage)
    {
        // Only -1 unlocks a ship, and the overlay is only ever hidden here, never shown again.
        if(PlayerPrefs.GetInt(name) == -1)
        {
            lockPage.SetActive(false);
            return true;//已经解锁了
        }
        return false;
    }
}
