/*
 * Runs the start screen. It restores the mute choice, seeds PlayerPrefs on a first run, shows the
 * saved player name and plays the opening track once. A voice value of -1 means muted: the music
 * source is disabled, effect volume is 0 and the toggle is checked. SetVoice writes these same
 * states back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartManager : MonoBehaviour {
    public GameObject start;
    public GameObject choose;
    public InputField nameField;
    public GameObject alert;
    public Toggle audio;
    void Start () {

        start.SetActive(true);
        choose.SetActive(false);
        GetName();
        SetPrice();
        if (PlayerPrefs.GetInt("voice") == -1)
        {
            AudioManager.Instance.bg_Source.enabled = false;
            AudioManager.Instance.EffectValume = 0;
            audio.isOn = true;
        }
        else
        {
            AudioManager.Instance.bg_Source.enabled = true;
            AudioManager.Instance.EffectValume = 1;
            audio.isOn = false;
        }
        // StaticDefine keeps these values only in memory, so each entry scene reloads them from
        // PlayerPrefs.
        StaticDefine.attackAdd = PlayerPrefs.GetFloat("Attack");
        StaticDefine.speedAdd = PlayerPrefs.GetFloat("Speed");
        StaticDefine.rangeAdd = PlayerPrefs.GetFloat("Range");
        AudioManager.Instance.PlayBG("game_begin_sound");
        // This is set after PlayBG, so the opening track plays once; FightManager turns looping
        // back on for its own track.
        AudioManager.Instance.bg_Source.loop = false;

    }

   public void SetVoice()
    {
        // A checked toggle means muted, and the choice is saved so that Start restores it next
        // time.
        if(audio.isOn)
        {
            AudioManager.Instance.bg_Source.enabled = false;
            AudioManager.Instance.EffectValume = 0;
            PlayerPrefs.SetInt("voice", -1);
        }
        else
        {
            AudioManager.Instance.bg_Source.enabled = true;
            AudioManager.Instance.EffectValume = 1;
            PlayerPrefs.SetInt("voice", 1);
        }
    }

    public void OnClickStart()
    {
        start.SetActive(false);
        choose.SetActive(true);
        AudioManager.Instance.PlayEffectAudio("mcx20070509");
    }

    public void LoadMain()
    {
        // Opens Main only once a name has been saved.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("PlayerName")))
        {
            SceneManager.LoadScene("Main");
            AudioManager.Instance.PlayEffectAudio("mcx20070509");
        }

    }
    
    public void LoadRoam()
    {
    }

   public void GetName()
    {
        if(string.IsNullOrEmpty(PlayerPrefs.GetString("PlayerName")))
        {
            // With no saved name, only the placeholder child's text changes and the field itself
            // stays empty.
            nameField.transform.GetChild(0).GetComponent<Text>().text = "Input Your Name...";
        }
        else
        {
            nameField.text = PlayerPrefs.GetString("PlayerName");
        }
       
    }

    public void SaveName()
    {
        PlayerPrefs.SetString("PlayerName", nameField.text);
    }

    public void SetPrice()
    {
        // First is missing on a first run, so it becomes true for this call only. The method ends
        // by setting it to false, so later runs skip every seeding step.
        if(PlayerPrefs.GetString("First")==string.Empty)
        {
            PlayerPrefs.SetString("First", "true");
        }
        if (PlayerPrefs.GetString("First") == "true")
        {

            PlayerPrefs.SetInt("Coins", 6666);
        }
        if (PlayerPrefs.GetString("First") == "true")
        {

            // Levels 2 and 3 and ships 1002 to 1006 get positive values, which MainManager and
            // ChooseShip treat as locked until the value is -1.
            PlayerPrefs.SetInt("Level2", 3000);
        }
        if (PlayerPrefs.GetString("First") == "true")
        {

            PlayerPrefs.SetInt("Level3", 4000);
        }
        if (PlayerPrefs.GetString("First") == "true")
        {

            PlayerPrefs.SetInt("1002", 4000);
        }
        if (PlayerPrefs.GetString("First") == "true")
        {

            PlayerPrefs.SetInt("1003", 4500);
        }
        if (PlayerPrefs.GetString("First") == "true")
        {

            PlayerPrefs.SetInt("1004", 6000);
        }
        if (PlayerPrefs.GetString("First") == "true")
        {

            PlayerPrefs.SetInt("1005", 7500);
        }
        if (PlayerPrefs.GetString("First") == "true")
        {

            PlayerPrefs.SetInt("1006", 8000);
        }
        // Ship 1001 is unlocked on every run, not only the first.
        PlayerPrefs.SetInt("1001", -1);
        PlayerPrefs.SetString("First", "false");

    }

    public void PopWaring()
    {
        AudioManager.Instance.PlayEffectAudio("mcx20070509");
        alert.SetActive(true);
    }

    public void ShadowWaring()
    {
        alert.SetActive(false);
    }
    
}
