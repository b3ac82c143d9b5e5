/*
 * Connects the fire, missile and airplane buttons to the cooldowns held in PlayerMessageScr. Fire
 * calls ToFire on every ShipAttack under the Ship and resets the attack cooldown. The missile and
 * airplane buttons only show their marker objects and do not change any cooldown here. Each frame,
 * Update writes each remaining cooldown as whole seconds and as a radial fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiFireButtonScr : MonoBehaviour {

	//发射按钮 导弹按钮 飞机按钮
	public Button fireBtn;
	public Button missileBtn;
	public Button airplaneBtn;

	//飞机创建的表示物体
	public GameObject target;
	public GameObject airplane;

	void Start()
	{		
		// The ship is found once here, so an object tagged "Ship" must already exist when Start
		// runs.
		GameObject ship = GameObject.FindWithTag("Ship");

		target.SetActive(false);
        airplane.SetActive(false);
		//发射
		fireBtn.onClick.AddListener(() =>
		{	
			if(PlayerMessageScr.Instance.CurCD_attack <= 0 && PlayerMessageScr.Instance.CurHP >= 0)
			{
				ShipAttack[] shipAttack = ship.GetComponentsInChildren<ShipAttack>();
				for(int i = 0; i < shipAttack.Length; i++)
				{
					shipAttack[i].ToFire();
				}

				// Resetting to the full cooldown blocks further shots until the value drops back
				// to 0 or below.
				PlayerMessageScr.Instance.CurCD_attack = PlayerMessageScr.Instance.mAttackCD;
			}
		});

		missileBtn.onClick.AddListener(() =>
		{
			CreatMissile();
		});

		airplaneBtn.onClick.AddListener(() =>
		{
			CreatAirplane();
		});
	}

	void Update()
	{
        DisplayCurTime(fireBtn, PlayerMessageScr.Instance.CurCD_attack,PlayerMessageScr.Instance.mAttackCD);
        DisplayCurTime(missileBtn, PlayerMessageScr.Instance.CurCD_missile, PlayerMessageScr.Instance.mMissileCD);
        DisplayCurTime(airplaneBtn, PlayerMessageScr.Instance.CurCD_airplane, PlayerMessageScr.Instance.mAirplaneCD);
    }

    private void DisplayCurTime(Button anyBtn, float curTime,float maxTime)
    {
        // The text truncates, so 3.7 seconds left shows "3". With a maximum of 10, the fill is
        // 0.37.
        anyBtn.transform.GetChild(0).GetComponent<Text>().text = ((int)curTime).ToString();
        // Only buttons with at least three children get the fill image, read from the third child.
        if(anyBtn.transform.childCount > 2)
        {
            Image filledImg = anyBtn.transform.GetChild(2).GetComponent<Image>();
            if(filledImg != null)
            {
                filledImg.fillAmount = curTime / maxTime;
            }
        }
    }
     
	/// <summary>
	/// 创建导弹
	/// </summary>
	void CreatMissile()
	{
		if(PlayerMessageScr.Instance.CurCD_missile <= 0 && PlayerMessageScr.Instance.CurHP >= 0)
		{
			target.SetActive(true);		
		}
	}

	/// <summary>
	/// 创建飞机
	/// </summary>
	void CreatAirplane()
	{
        if(PlayerMessageScr.Instance.CurCD_airplane <= 0 && PlayerMessageScr.Instance.CurHP >= 0)
        {
            airplane.SetActive(true);
        }
	}
}
