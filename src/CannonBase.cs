/*
 * A defensive tower that is set up from parsed data, aims at a target, fires pooled projectiles
 * and shows a floating health bar. InitDataBase has to run first: it creates the health bar and
 * sets missileName, and firing uses both. Each physics step, CheckShip picks a target on layer 17.
 * Each frame, Update then turns the turret toward that target and fires, or snaps the turret back
 * to its starting angle when there is no target. The object is destroyed once its clamped health
 * reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class CannonBase : MonoBehaviour {


    public string Name;//名称

    /// <summary>
    /// 攻击力
    /// </summary>
    public float attackValue;
    /// <summary>
    /// 攻击距离
    /// </summary>
    public float attackRange;
    private Collider[] allInfo;
    /// <summary>
    /// 攻击频率
    /// </summary>
    public float attackFrequency;
    /// <summary>
    /// 炮弹速度
    /// </summary>
    public float attackVelocity;

    /// <summary>
    /// 血量
    /// </summary>
    public float maxHP;
    private float curHp;
    /// <summary>
    /// The setter clamps health to [0, maxHP] and pushes the new ratio to the bar. For example,
    /// with maxHP 100, setting 130 stores 100 and the bar shows 1.
    /// </summary>
    public float CurHp
    {
        get { return curHp; }
        set
        {
            curHp = Mathf.Clamp(value, 0, maxHP);
            if (sliderHP != null)
            {
                sliderHP.Hp.value = CurHp / maxHP;
            }
        }
    }
    /// <summary>
    /// 恢复血量
    /// </summary>
    public float recover_HP;

    /// <summary>
    /// 特效资源
    /// </summary>
    public string fxRes;
    /// <summary>
    /// 炮台
    /// </summary>
    private GameObject turret;
    /// <summary>
    /// 炮台初始角度
    /// </summary>
    private Quaternion startDir;
    private GameObject target;
    /// <summary>
    /// 3D血条
    /// </summary>
    public Slider3D sliderHP;

    /// <summary>
    /// 子弹预设名
    /// </summary>
    private string missileName;
    private BulletScr bulletScr;

    /// <summary>
    /// Counts the seconds since the last shot. It is serialized, so it appears in the inspector.
    /// </summary>
    [SerializeField]
    private float timeTemp;
    private GameObject FX;


    /// <summary>
    /// A solid collider on a kinematic rigidbody means physics forces never push the tower around.
    /// </summary>
    void Awake()
    {
        GetComponent<Collider>().isTrigger = false;
        GetComponent<Rigidbody>().isKinematic = true;

        // The turret must be the first child of the first child, or GetChild throws.
        turret = transform.GetChild(0).GetChild(0).gameObject;
        startDir = turret.transform.rotation;
    }

    void Update()
    {
        if (target != null)
        {
            TriggerStay(target);
        }
        else
        {
            TriggerExit();
        }

        // Skipped while maxHP is 0, for example before InitDataBase has run, which avoids dividing
        // by zero.
        if (maxHP != 0)
        {
            sliderHP.Hp.value = CurHp / maxHP;
        }

        // Because CurHp is clamped, this check fires at exactly 0.
        if (CurHp <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void FixedUpdate() 
    {
        CheckShip();
    }

    /// <summary>
    /// 在碰撞器里执行的方法
    /// </summary>
    /// <param name="other"></param>
    public void TriggerStay(GameObject other)
    {
        //让炮台一直对准目标
        turret.transform.rotation = Quaternion.Slerp(turret.transform.rotation, Quaternion.LookRotation(other.transform.position - transform.position), Time.deltaTime);
        // The turret eases toward the target each frame through Slerp by a deltaTime fraction, so
        // aiming lags behind a moving target.
        timeTemp += Time.deltaTime;

        // With attackFrequency 2, a shot fires on the first frame after more than 2 seconds have
        // built up. The counter then resets to 0, so any overshoot is dropped.
        if (timeTemp > attackFrequency)
        {
            timeTemp = 0;

            //发射炮弹
            Vector3 pos = turret.transform.position + turret.transform.forward * 50 + turret.transform.up * 10;
            //实例化子弹，并将其添加到对象池中
            GameObject prefabWeapon = Resources.Load("Missile/" + missileName) as GameObject;
            GameObject bulletGo = ObjectPoolScr.Instance.Get(prefabWeapon, pos, turret.transform.rotation);
            // Pooled projectiles are reused, so their speed, damage, range and recovery are copied
            // from this tower on every shot.
            bulletScr = bulletGo.GetComponent<BulletScr>();
            bulletScr.Speed = attackVelocity;
            bulletScr.Damage = attackValue;
            bulletScr.Range = attackRange;
            bulletScr.Recover = recover_HP;

            //实例化特效
            if (!string.IsNullOrEmpty(fxRes))
            {
                GameObject guideFx = Resources.Load("FX/" + fxRes) as GameObject;
                FX = ObjectPoolScr.Instance.Get(guideFx, pos, turret.transform.rotation);
                // The muzzle effect is taken from the pool but removed with Destroy after one
                // second, not returned to the pool.
                Destroy(FX, 1);
            }
        }
    }

    private void TriggerExit()
    {
        //炮台还原初始角度
        turret.transform.rotation = startDir;
    }

    /// <summary>
    /// Spawns the bar 50 units above the tower, parents it and scales it to 0.02. The Slider3D
    /// component sits on the bar's first child.
    /// </summary>
    private void LoadSlider()
    {
        GameObject prefab = Resources.Load("Slider3D/Slider3D") as GameObject;
        GameObject sliderGo = Instantiate(prefab, transform.position + new Vector3(0, 50, 0), Quaternion.identity);
        sliderGo.transform.SetParent(transform);
        sliderGo.transform.localScale = Vector3.one * 0.02f;
        sliderHP = sliderGo.transform.GetChild(0).GetComponent<Slider3D>();
    }

    /// <summary>
    /// Json解析后初始化数据
    /// </summary>
    /// <param name="Towerdata"></param>
    public void InitDataBase(Dictionary<string, object> Towerdata)
    {
        attackValue = float.Parse(Towerdata["AttackValue"].ToString());
        attackRange = float.Parse(Towerdata["AttackRange"].ToString());
        attackFrequency = float.Parse(Towerdata["AttackFrequency"].ToString());
        attackVelocity = float.Parse(Towerdata["AttackVelocity"].ToString());
        // LoadSlider has to run before CurHp is set, so that the setter finds sliderHP and shows a
        // full bar.
        LoadSlider();
        maxHP = float.Parse(Towerdata["HP"].ToString());
        CurHp = maxHP;
        recover_HP = float.Parse(Towerdata["Recover_HP"].ToString());
        // An empty FxRes leaves any existing fxRes unchanged. The "MissleName" key is read exactly
        // as spelled.
        if (!string.IsNullOrEmpty(Towerdata["FxRes"].ToString()))
        {
            fxRes = Towerdata["FxRes"].ToString();
        }
        missileName = Towerdata["MissleName"].ToString();
    }

    //检测飞船是否靠近
    private void CheckShip()
    {
        // The search radius is two-thirds of attackRange, so a range of 300 searches 200 units.
        // The mask 1 << 17 admits only layer 17, and the last collider found becomes the target.
        allInfo = Physics.OverlapSphere(transform.position, attackRange / 1.5f, 1 << 17);
        if (allInfo != null && allInfo.Length > 0)
        {
            for (int i = 0; i < allInfo.Length; i++)
            {
                if (allInfo[i].gameObject.layer == 17)
                {
                    target = allInfo[i].gameObject;
                }
                else
                {
                    target = null;
                }
            }
        }
        else
        {
            target = null;
        }
    }
}
