/*
 * Holds one friendly ship's stats in a single shared instance. InitDataBase fills the fields from
 * a string-keyed dictionary, parsing numbers from each value's text. It starts HP and the three
 * cooldown counters at their maximums and builds a multi-line stat text. Multipliers from
 * StaticDefine add bonus figures to that text.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 友军的数据
/// </summary>
public class PlayerMessageScr
{
    /// <summary>
    /// Backing field for Instance; it stays null until Instance is first read.
    /// </summary>
    static PlayerMessageScr instance;
    public int mID;//id
    public string mName;//名字
    public float mMaxHP;//最大血量
    private float curHP;
    public string mType;//类型
    public string mSize;//排水量
    public string mArmament;//武装
    public float mAttackValue;//攻击力
    public float mAttackRange;//攻击范围
    public float mAttackSpeed;//攻击速度
    public float mAttackCD;
    public float CurCD_attack;
    public float mMissileCD;
    public float CurCD_missile;
    public float mAirplaneCD;
    public float CurCD_airplane;
    public float mMissleValue;
    public float mAirplaneValue;
    public float speed = 4f;
    public string shipMes;
    /// <summary>
    /// Creates the object on first read and returns that same object on every later read.
    /// </summary>
    public static PlayerMessageScr Instance {
        get {
            if (instance == null)
            {
                instance = new PlayerMessageScr();
            }
            return instance;
        }
    }
    

    public float CurHP
    {
        get
        {
            return curHP;
        }

        set
        {
            // Clamps into 0..mMaxHP, so with mMaxHP 100, setting 130 stores 100 and setting -5
            // stores 0; while mMaxHP is still 0, every value stores 0.
            curHP = Mathf.Clamp(value, 0, mMaxHP);
        }
    }

    /// <summary>
    /// 用于初始化数据
    /// </summary>
    /// <param name="shipData"></param>
    public string InitDataBase(Dictionary<string,object> shipData)
    {
        // Every key read here must exist, or the indexer throws KeyNotFoundException; float.Parse
        // throws FormatException on text that is not a number.
        mName = shipData["Name"].ToString();
        mMaxHP = float.Parse(shipData["HP"].ToString());
        // Must come after mMaxHP is set, otherwise the clamp would use the old maximum.
        CurHP = mMaxHP;
        mType = shipData["Type"].ToString();
        mSize = shipData["Size"].ToString();
        mArmament = shipData["Armament"].ToString();
        mAttackValue = float.Parse(shipData["AttackValue"].ToString());
        mAttackRange = float.Parse(shipData["AttackRange"].ToString());
        mAttackSpeed = float.Parse(shipData["AttackSpeed"].ToString());
        mAttackCD = float.Parse(shipData["AttackCD"].ToString());
        // Cooldown counters start full, equal to their configured cooldowns.
        CurCD_attack= mAttackCD;//主炮当前冷却
        mMissleValue= float.Parse(shipData["MissleValue"].ToString());
        mMissileCD = float.Parse(shipData["MissleCD"].ToString());
        CurCD_missile= mMissileCD;//导弹当前冷却
        mAirplaneValue= float.Parse(shipData["AirplaneValue"].ToString());
        mAirplaneCD = float.Parse(shipData["AirplaneCD"].ToString());
        CurCD_airplane= mAirplaneCD;//战机当前冷却
        // The teal part shows the bonus as base times multiplier, e.g. attack 50 with an attackAdd
        // of 0.2 shows "(+10)".
        shipMes= mName
            +"\n" +"血量： "+mMaxHP
            + "\n" + "类型： " + mType
            + "\n" + "属性： " + mSize
            + "\n" + "主炮： " + mArmament
            + "\n" + "主炮攻击力： " + mAttackValue+"<color=#008080ff>(+"+ mAttackValue * StaticDefine.attackAdd+")</color>"
            + "\n" + "主炮攻击范围： " + mAttackRange+"<color=#008080ff>(+" + mAttackRange * StaticDefine.rangeAdd + ")</color>"
            + "\n" + "主炮速度： " + mAttackSpeed+"<color=#008080ff>(+" + mAttackSpeed * StaticDefine.speedAdd + ")</color>"
            + "\n" + "主炮冷却： " + mAttackCD
            + "\n" + "导弹攻击力： " + mMissleValue
            + "\n" + "导弹冷却： " + mMissileCD
            + "\n" + "战机攻击力： " + mAirplaneValue
            + "\n" + "战机冷却： " + mAirplaneCD;


        // The text is both returned and kept in shipMes.
        return shipMes;
        
    }

   

}
