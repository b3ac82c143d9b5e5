/*
 * Pays the battle reward each time the success page is enabled. It reads the player's current and
 * maximum health, then grants coins and one stat bonus by the fraction of health left, and saves
 * both to PlayerPrefs. Each enable pays again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Success : MonoBehaviour {

    private float cur_Hp;
    private float max_Hp;
    public Text coins;
    public Text addition;
    private void OnEnable()
    {
        cur_Hp = PlayerMessageScr.Instance.CurHP;
        max_Hp = PlayerMessageScr.Instance.mMaxHP;
        GetCoins();
        GetAddition();
    }
    /// <summary>
    /// 过关奖励金币
    /// </summary>
    private void GetCoins()
    {
        // Coin tiers: above 90% gives 2000, above 70% gives 1500, above 40% gives 1000, and above
        // 0 gives 500. For example, 75 of 100 health gives 1500. Zero health gives nothing.
        if(cur_Hp > 0.9*max_Hp)
        {
            coins.text = string.Format("恭喜你获得了{0}金币", 2000);
            int tempCoins = PlayerPrefs.GetInt("Coins") + 2000;
            PlayerPrefs.SetInt("Coins", tempCoins);
        }
        else if(cur_Hp > 0.7 * max_Hp)
        {
            coins.text = string.Format("恭喜你获得了{0}金币", 1500);
            int tempCoins = PlayerPrefs.GetInt("Coins") + 1500;
            PlayerPrefs.SetInt("Coins", tempCoins);
        }
        else if(cur_Hp > 0.4 * max_Hp)
        {
            coins.text = string.Format("恭喜你获得了{0}金币", 1000);
            int tempCoins = PlayerPrefs.GetInt("Coins") + 1000;
            PlayerPrefs.SetInt("Coins", tempCoins);
        }
        else if(cur_Hp > 0)
        {
            coins.text = string.Format("恭喜你获得了{0}金币", 500);
            int tempCoins = PlayerPrefs.GetInt("Coins") + 500;
            PlayerPrefs.SetInt("Coins", tempCoins);
        }
    }
    /// <summary>
    /// 过关后奖励属性
    /// </summary>
    private void GetAddition()
    {
        // Bonus tiers are checked top-down, so exactly 70 of 100 fails "> 70" and earns the range
        // bonus. Bonuses are stored as fractions, so 0.04 is displayed as "4%".
        if (cur_Hp > 0.7 * max_Hp)
        {
            addition.text = string.Format("恭喜你获得了攻击速度+{0}的属性加成","4%");
            float tempSpeedAdd = PlayerPrefs.GetFloat("Speed") + 0.04f;
            PlayerPrefs.SetFloat("Speed", tempSpeedAdd);
        }
        else if(cur_Hp > 0.6 * max_Hp)
        {
            addition.text = string.Format("恭喜你获得了攻击范围+{0}的属性加成","3%");
            float tempRangeAdd = PlayerPrefs.GetFloat("Range") + 0.03f;
            PlayerPrefs.SetFloat("Range", tempRangeAdd);
        }
        else if(cur_Hp > 0.5 * max_Hp)
        {
            addition.text = string.Format("恭喜你获得了攻击速度+{0}的属性加成","2%");
            float tempSpeedAdd = PlayerPrefs.GetFloat("Speed") + 0.02f;
            PlayerPrefs.SetFloat("Speed", tempSpeedAdd);
        }
        else if(cur_Hp > 0.4 * max_Hp)
        {
            addition.text = string.Format("恭喜你获得了攻击力+{0}的属性加成","3%");
            float tempAttackAdd = PlayerPrefs.GetFloat("Attack") + 0.03f;
            PlayerPrefs.SetFloat("Attack", tempAttackAdd);
        }
        else if(cur_Hp > 0)
        {
            addition.text = string.Format("恭喜你获得了攻击力+{0}的属性加成","1%");
            float tempAttackAdd = PlayerPrefs.GetFloat("Attack") + 0.01f;
            PlayerPrefs.SetFloat("Attack", tempAttackAdd);
        }
    }
}
