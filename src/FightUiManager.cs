/*
 * Drives the battle HUD each frame from PlayerMessageScr: the health bar and text, the elapsed
 * time, the low-health overlay, and the fail or success page. Start hides every page and writes
 * the level name, the stat bonuses and the coin count once. The public methods serve the quit,
 * return and restart buttons. RestartScene reloads the current ship's data before switching
 * scenes.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FightUiManager : MonoBehaviour {

    public Image Hp;
    public Image damageImg;
    public GameObject quitPage;
    public GameObject successPage;
    public GameObject failPage;
    public Text levelName;
    public Text TimeMes;
    public Text Coins;
    public Text HpMes;
    public Text attack;
    public Text speed;
    public Text range;

    private float time;
    private int minute;
    private int second;

    private string[] levelNames;
    void Start()
    {
        levelNames = new string[] { "赤", "乌", "暗" };
        // GameLevel is 1-based and must be 1 to 3. Any other value throws an index exception.
        levelName.text = levelNames[StaticDefine.GameLevel - 1];
        damageImg.gameObject.SetActive(false);
        quitPage.SetActive(false);
        successPage.SetActive(false);
        failPage.SetActive(false);

        attack.text = "+" + StaticDefine.attackAdd;
        speed.text = "+" + StaticDefine.speedAdd;
        range.text = "+" + StaticDefine.rangeAdd;
        Coins.text = PlayerPrefs.GetInt("Coins").ToString();
    }

    void Update()
    {
        DisplayTime();
        // A fill of 1 means full health. The later checks compare against this ratio.
        Hp.fillAmount = PlayerMessageScr.Instance.CurHP / PlayerMessageScr.Instance.mMaxHP;
        HpMes.text = PlayerMessageScr.Instance.CurHP + "/" + PlayerMessageScr.Instance.mMaxHP;
        // At 30% health or less, the overlay is shown and faded with DOTween to 0.8 alpha over 3
        // seconds. A new tween starts on every frame the condition holds.
        if (Hp.fillAmount <= 0.3)
        {
            damageImg.gameObject.SetActive(true);
            damageImg.DOColor(new Color(1, 1, 1, 0.8f), 3).SetEase(Ease.Linear);
        }

        // The fail sound plays once, when the fail page opens.
        if (Hp.fillAmount <= 0)
        {
            damageImg.gameObject.SetActive(false);
            if (!failPage.activeSelf)
                AudioManager.Instance.PlayEffectAudio("fail");
            failPage.SetActive(true);
        }

        // isOver is static, so it carries over between scenes until something resets it; the
        // success sound plays once, when the page opens.
        if(PlayerController.isOver && !successPage.activeSelf)
        {
            successPage.SetActive(true);
            AudioManager.Instance.PlayEffectAudio("success");
        }
    }
    //退出游戏
    public void QuitGame()
    {
        quitPage.SetActive(true);
        AudioManager.Instance.PlayEffectAudio("mcx20070509");
    }

    /// <summary>
    /// 显示时间
    /// </summary>
    public void DisplayTime()
    {
        time += Time.deltaTime;
        // Whole seconds are split into minutes and remaining seconds. For example, 125.7 gives
        // minute 2 and second 5, shown as "02:05".
        minute = (int)time / 60;
        second = (int)time - minute * 60;
        TimeMes.text = string.Format("{0:D2}:{1:D2}", minute, second);
    }

    /// <summary>
    /// 返回主场景
    /// </summary>
    public void ToMainScene()
    {
        // Unity loads the scene at the end of the frame, so the sound call below still runs.
        SceneManager.LoadScene("Main");
        AudioManager.Instance.PlayEffectAudio("mcx20070509");
    }

    /// <summary>
    /// 重新开始
    /// </summary>
    public void RestartScene()
    {
        // Reloads the ship data for StaticDefine.shipID into the player singleton before the
        // Transitional scene loads.
        Dictionary<string, object> mess = Singleton<JsonTool>.Instance.ResolveJsonShip("ShipData", StaticDefine.shipID);
        PlayerMessageScr.Instance.InitDataBase(mess);
        SceneManager.LoadScene("Transitional");
        AudioManager.Instance.PlayEffectAudio("mcx20070509");
    }
}
