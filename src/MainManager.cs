/*
 * Runs the main menu. It swaps between the main, settings, shop and ship-choice pages and
 * remembers the open one in curPage, so Return can hide it. Choosing a level stores its number in
 * StaticDefine.GameLevel for the fight scene. Every frame it refreshes the coin count from
 * PlayerPrefs and unlocks the level 2 and 3 buttons once their PlayerPrefs entries read -1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainManager : MonoBehaviour {

    public GameObject main,setting,shop,choose,level2,level3;
    private GameObject curPage;
    public Text playerName, coins;

    /// <summary>
    /// This runs on each enable, so StaticDefine matches PlayerPrefs whenever the menu reappears.
    /// </summary>
    private void OnEnable()
    {
        playerName.text = ": " + PlayerPrefs.GetString("PlayerName");
        StaticDefine.attackAdd = PlayerPrefs.GetFloat("Attack");
        StaticDefine.speedAdd = PlayerPrefs.GetFloat("Speed");
        StaticDefine.rangeAdd = PlayerPrefs.GetFloat("Range");
    }

    void Start()
    {
        
        main.SetActive(true);
        curPage = main;
        setting.SetActive(false);
        shop.SetActive(false);
        choose.SetActive(false);
        // Both level buttons start disabled, and Update enables them on the first frame if they
        // are already unlocked.
        level2.GetComponent<Button>().enabled=false;
        level3.GetComponent<Button>().enabled = false;
        
    }

    public void OnClickLevel(int id)
    {
        StaticDefine.GameLevel = id;
        main.SetActive(false);
        choose.SetActive(true);
        curPage = choose;
        AudioManager.Instance.PlayEffectAudio("xh20070410");
    }
    public void OnClickSet()
    {
        main.SetActive(false);
        setting.SetActive(true);
        curPage = setting;
        AudioManager.Instance.PlayEffectAudio("mcx20070509");

    }

    public void OnClickShop()
    {
        main.SetActive(false);
        shop.SetActive(true);
        curPage = shop;
        AudioManager.Instance.PlayEffectAudio("mcx20070509");
    }

    public void OnClickReturn()
    {
        main.SetActive(true);
        curPage.SetActive(false);
        AudioManager.Instance.PlayEffectAudio("mcx20070509");
    }

    public void ReturnStart()
    {
        SceneManager.LoadScene("Start");
        AudioManager.Instance.PlayEffectAudio("mcx20070509");
    }

    private void Update()
    {
        coins.text = ": " + PlayerPrefs.GetInt("Coins").ToString();
        // Child 3 of each level object is passed in as the lock overlay that is hidden on unlock.
        if(CheckUnLock("Level2", level2.transform.GetChild(3).gameObject))
        {
           level2.GetComponent<Button>().enabled = true;
        }
        if (CheckUnLock("Level3", level3.transform.GetChild(3).gameObject))
        {
            level3.GetComponent<Button>().enabled = true;
        }
    }

    private bool CheckUnLock(string name,GameObject lockPage)
    {
        // -1 is the unlocked marker that StartManager and ChooseShip also use.
        if(PlayerPrefs.GetInt(name)==-1)
        {    
            lockPage.SetActive(false);
            return true;
        }
        return false;
    }
}
