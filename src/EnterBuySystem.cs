/*
 * Wires each shop button to one item key. A click reads that item's price from PlayerPrefs under
 * the key, stores the price and the key in BuySystem's static fields, and opens the buy page.
 * BuySystem.EnterBuy then charges that price and marks the same key as bought.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 进入商店系统
/// </summary>
public class EnterBuySystem : MonoBehaviour
{
    public GameObject BuyPage;//购买界面
    public Button Level2_Btn;//去购买按钮
    public Button Level3_Btn;//去购买按钮
    public Button Btn1002;//1002飞船
    public Button Btn1003;//1003飞船
    public Button Btn1004;//1004飞船
    public Button Btn1005;//1005飞船
    public Button Btn1006;//1006飞船


    private void Start()
    {
        // Both static fields must be set before OnClickBtn runs, because the page's confirm button
        // reads whatever values they hold at that moment.
        Level2_Btn.onClick.AddListener(() =>
        {
            // The price and the bought marker share the same PlayerPrefs key. BuySystem overwrites
            // the price with -1 after a purchase, so a later click reads -1 here.
            BuySystem.money = PlayerPrefs.GetInt("Level2");
            BuySystem.theName = "Level2";
            OnClickBtn();
        });

        Level3_Btn.onClick.AddListener(() =>
        {
            BuySystem.money = PlayerPrefs.GetInt("Level3");
            BuySystem.theName = "Level3";
            OnClickBtn();
        });

        Btn1002.onClick.AddListener(() =>
        {
            BuySystem.money = PlayerPrefs.GetInt("1002");
            BuySystem.theName = "1002";
            OnClickBtn();
        });

        Btn1003.onClick.AddListener(() =>
        {
            BuySystem.money = PlayerPrefs.GetInt("1003");
            BuySystem.theName = "1003";
            OnClickBtn();
        });

        Btn1004.onClick.AddListener(() =>
        {
            BuySystem.money = PlayerPrefs.GetInt("1004");
            BuySystem.theName = "1004";
            OnClickBtn();
        });

        Btn1005.onClick.AddListener(() =>
        {
            BuySystem.money = PlayerPrefs.GetInt("1005");
            BuySystem.theName = "1005";
            OnClickBtn();
        });
        Btn1006.onClick.AddListener(() =>
        {
            BuySystem.money = PlayerPrefs.GetInt("1006");
            BuySystem.theName = "1006";
            OnClickBtn();
        });
    }

    /// <summary>
    /// This only shows the page. Which item is shown depends entirely on the static fields set
    /// beforehand.
    /// </summary>
    public void OnClickBtn()
    {
        BuyPage.SetActive(true);
    }

}
