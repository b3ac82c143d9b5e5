/*
 * Completes a purchase set up elsewhere. EnterBuySystem fills the static price and key before
 * opening this page. EnterBuy then deducts the price from the stored coins and saves -1 under the
 * key to mark the item as bought.
 */
using UnityEngine;

/// <summary>
/// 购买系统
/// </summary>
public class BuySystem : MonoBehaviour
{
    public static int money;
    public static string theName = string.Empty;

    public void QuitBuy()//取消购买
    {
        gameObject.SetActive(false);//关闭
    }

    public void EnterBuy()//确定购买
    {
        int newMoney = PlayerPrefs.GetInt("Coins") - money;
        // If the coins cannot cover the price, nothing is saved and the page stays open.
        if (newMoney >= 0)
        {
            PlayerPrefs.SetInt("Coins", newMoney);//取出缓存存储知道的金币数
            gameObject.SetActive(false);//购买界面关闭
            PlayerPrefs.SetInt(theName, -1);
            AudioManager.Instance.PlayEffectAudio("xh20070419");
        }
        else
        {
            Debug.Log("Coins is not enough");
        }
    }
}
