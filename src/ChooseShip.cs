/*
 * Runs the ship-selection screen and holds StaticDefine, the static values carried between scenes:
 * the chosen ship's name and ID, the game level and the stat bonuses. Each child of this object is
 * a RawImage whose name is a ship ID. That name is both a PlayerPrefs key, where -1 means
 * unlocked, and the key into the ShipData JSON. One index, curImgNum, selects from the children,
 * the ship models and the shipName array, so all three must share one order. The arrow buttons
 * move that index, and LoadFight commits the current ship to StaticDefine before opening the
 * Transitional scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StaticDefine
{
    /// <summary>
    /// These defaults stand until a ship is committed; FightManager loads the prefab at Ship/ plus
    /// shipName.
    /// </summary>
    public static string shipName = "Fletcher";
    public static int shipID = 1001;
    public static int GameLevel = 1;
    public static float lightIntensity;
    public static float attackAdd;
    public static float speedAdd;
    public static float rangeAdd;
}

public class ChooseShip : MonoBehaviour {
    private RawImage[] img;
    private RawImage curImg;
    private int curImgNum;
    public GameObject shipMessage;
    public Button back,forward;

    public GameObject[] ship;
    public Text oneName;
    private string[] shipName;

    public GameObject[] Tips;
    public Text alertText;
    
    public Text addition,range, speed;

    List<RawImage> imgs = new List<RawImage>();
    

    // Use this for initialization
    void Start () {
        shipName = new string[] { "Fletcher", "Sovereign", "Arkansas", "Texas", "Repulse", "Bismarck" };
        // Only the first image starts visible, and Update keeps whichever image curImg points to
        // enabled.
        img = new RawImage[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            img[i] = transform.GetChild(i).GetComponent<RawImage>();
            img[i].enabled = false;
            imgs.Add(img[i]);
        }
        curImgNum = 0;
        curImg = imgs[curImgNum];
        curImg.enabled = true;
        ship[0].SetActive(true);
        RefeshMessage();
        // The integer overload of Random.Range excludes its upper bound, so any index from 0 to
        // Length-1 can be picked.
        int tip = Random.Range(0, Tips.Length);
        Tips[tip].SetActive(true);
        addition.text = "+" + StaticDefine.attackAdd;
        speed.text = "+" + StaticDefine.speedAdd;
        range.text = "+" + StaticDefine.rangeAdd;

        }
	
	// Update is called once per frame
	void Update () {
        if (curImg.enabled == false)
        {
            curImg.enabled = true;
        }
        // The alert raised by LoadFight for a locked ship is hidden again once an unlocked ship is
        // shown.
        if(PlayerPrefs.GetInt(curImg.name)==-1)
        {
            alertText.gameObject.SetActive(false);
        }

        oneName.text = shipName[curImgNum];
        SetButton();
    }

    private void SetButton()
    {
        if (curImgNum == 0)
        {
            back.gameObject.SetActive(false);
        }
        else
        {
            back.gameObject.SetActive(true);
        }
        if (curImgNum == transform.childCount - 1)
        {
            forward.gameObject.SetActive(false);
        }
        else
        {
            forward.gameObject.SetActive(true);
        }
    }

    public void OnClickForward()
    {
        if (curImgNum < transform.childCount - 1)
        {
            ship[curImgNum].SetActive(false);
            ship[curImgNum + 1].SetActive(true);

            imgs[curImgNum].enabled = false;
            // curImg moves before RefeshMessage so the text matches the new ship, and the index is
            // bumped only afterwards.
            curImg = imgs[curImgNum + 1];
            RefeshMessage();
            curImgNum++;
           AudioManager.Instance.PlayEffectAudio("ping");
        }
    }

    public void OnClickBack()
    {
        if (curImgNum > 0)
        {
            ship[curImgNum].SetActive(false);
            ship[curImgNum - 1].SetActive(true);

            imgs[curImgNum].enabled = false;
            curImg = imgs[curImgNum - 1];
            RefeshMessage();
            curImgNum--;
            AudioManager.Instance.PlayEffectAudio("ping");
        }
    }

    public void RefeshMessage()
    {
        shipMessage.SetActive(true);
        if (PlayerPrefs.GetInt(curImg.name) == -1)
        {
            shipMessage.transform.GetChild(0).GetComponent<Text>().text = GetShipMessage(curImg.name);
        }
        else
        {
            shipMessage.transform.GetChild(0).GetComponent<Text>().text = "未解锁";
        }
    }

    /// <summary>
    /// Besides returning the text, this writes the ship's name and ID into StaticDefine, so just
    /// previewing an unlocked ship already changes the selection.
    /// </summary>
    public string GetShipMessage(string id)
    {
        
       Dictionary<string, object> dic = Singleton<JsonTool>.Instance.ResolveJsonShip("ShipData",int.Parse(id));
        if (dic != null)
        {
            StaticDefine.shipName = dic["Name"].ToString();
            StaticDefine.shipID = int.Parse(id);
            return PlayerMessageScr.Instance.InitDataBase(dic);
            
        }
        return null;
        
    }

    public void LoadFight()
    {
        // The current ship is read again to commit it to StaticDefine before leaving, while a
        // locked ship only shows the alert.
        if (PlayerPrefs.GetInt(curImg.name) == -1)
        {
            GetShipMessage(curImg.name);
            SceneManager.LoadScene("Transitional");
            AudioManager.Instance.PlayEffectAudio("mcx20070509");
        }
        else
        {
            alertText.gameObject.SetActive(true);
        }
        
    }

}
