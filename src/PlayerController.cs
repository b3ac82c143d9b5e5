/*
 * Drives the player ship by applying stat bonuses, moving on joystick input, ticking the three
 * ability cooldowns, pooling the ship at zero HP, and setting isOver when no tower remains.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
    public static bool isOver;
    Collider[] col;

	void Start () {
		UiJoystickScr.Instance.JoystickDrag = OnJoystickDrag;

        isOver = false;

        // A bonus of 0.2 turns an attack value of 10 into 12.
        PlayerMessageScr.Instance.mAttackValue *= (1 + StaticDefine.attackAdd);
        PlayerMessageScr.Instance.mAttackSpeed *= (1 + StaticDefine.speedAdd);
        PlayerMessageScr.Instance.mAttackRange *= (1 + StaticDefine.rangeAdd);
    }
    //：旋转与移动的方法，用于左方摇杆的移动
    //对自身进行旋转，沿着自己的正方向前进，并且比侧移较快
    void OnJoystickDrag(Vector3 coor)
    {
        Vector3 dir = new Vector3(coor.x, 0, coor.y);
		// Input z above -0.8 turns the ship by x*10 degrees per second and moves it at full speed;
		// z of -0.8 or less only reverses at quarter speed without turning.
		if (dir.z > -0.8f) {							//前进时，可转向
			transform.Rotate(new Vector3(0, dir.x * 10, 0) * Time.deltaTime);
			transform.position += transform.forward * dir.z * PlayerMessageScr.Instance.speed;
		}

		if (dir.z <= -0.8 ) {							//向后移动时，船应只能移动
			transform.position += transform.forward * dir.z * PlayerMessageScr.Instance.speed / 4;
		}
    }

    void Update()
    {
		if (PlayerMessageScr.Instance.CurHP <= 0)				//船的血量小于0时销毁
		{
			ObjectPoolScr.Instance.Save(this.gameObject);
		}

        UpdateCD(ref PlayerMessageScr.Instance.CurCD_attack);
        UpdateCD(ref PlayerMessageScr.Instance.CurCD_missile);
        UpdateCD(ref PlayerMessageScr.Instance.CurCD_airplane);
        FindTower();
    }

    /// <summary>
    /// Takes the field by ref so the shared PlayerMessageScr value is updated in place.
    /// </summary>
    private void UpdateCD(ref float CDTime)
    {
        CDTime -= Time.deltaTime;
        if (CDTime < 0)
        {
            CDTime = 0;
        }
    }

    public void FindTower()//寻找敌塔
    {
        col = Physics.OverlapSphere(transform.position, 9000, 1 << 18);
        if (col.Length <= 0)
        {
            isOver = true;
        }
    }
}
