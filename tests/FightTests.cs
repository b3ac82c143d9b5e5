/*
 * Plays levels in the Fight scene through Play's helpers. ToFight opens a level and returns the
 * screen text; Do runs a host command such as wait, click, drag or release and returns what was
 * shown or heard; Get finds a component by object name. Ship, Player and Towers are looked up
 * afresh on each use, so they reflect objects spawned or destroyed since the last step. The tests
 * cover level layout, tower data and rules, steering, the three weapons, the fight screen,
 * rewards, cameras and the frame-rate label, mostly by reading state or returned text after some
 * seconds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Jobs 9 to 18: the fight, played through the host's "Fight" scene and prefabs.</summary>
public class FightTests
{
    /// <summary>
    /// Returns null once the ship is destroyed, which the fail test relies on.
    /// </summary>
    static GameObject Ship => GameObject.FindWithTag("Ship");
    static PlayerMessageScr Player => PlayerMessageScr.Instance;
    /// <summary>
    /// Each call gathers every object tagged Tower, so the count grows as towers appear.
    /// </summary>
    static CannonBase[] Towers => GameObject.FindGameObjectsWithTag("Tower").Select(t => t.GetComponent<CannonBase>()).ToArray();

    /// <summary>On level 1, turns toward the first tower and sails to about 300 from it.</summary>
    static void SailToFirstTower()
    {
        // The knob test shows that dragging to 300 200 turns the ship to the right and 200 300
        // sails it ahead. These wait times bring level 1's ship near the first tower, which the
        // camera trigger and weapon tests depend on.
        Do("drag Knob 300 200");
        Do("wait 5.9");
        Do("release Knob");
        Do("drag Knob 200 300");
        Do("wait 4.3");
        Do("release Knob");
    }

    [Fact]
    public void EachLevelPlacesTheShipTheTowersTheMarkerAndTheLight()
    {
        string fight = ToFight(2);
        Assert.Contains("sound: music wind", fight);
        Assert.Contains("Level: 乌", fight);
        // Level 2 starts the ship at -1300, 20, 800, heading between +x and +z.
        Assert.Equal(new Vector3(-1300, 20, 800).ToString(), Ship.transform.position.ToString());
        Assert.Equal(new Vector3(0.7f, 0, 0.7f).ToString(), Ship.transform.forward.ToString());
        Assert.NotNull(Ship.GetComponent<PlayerController>());
        Assert.Equal(new Vector3(-900, 0, 1000).ToString(), GameObject.Find("Start").transform.position.ToString());
        Assert.Equal(1.1f, Get<Light>("Light").intensity);
        Assert.NotNull(GameObject.Find("Group2"));
        // Level 2 keeps only its own tower group.
        Assert.Null(GameObject.Find("Group1"));
        Ceto.Ocean ocean = Get<Ceto.Ocean>("Ocean");
        Assert.Equal(105, ocean.windDir);
        // The wind direction changes during the fight, from 105 to 110 after fifteen seconds.
        Do("wait 15");
        Assert.Equal(110, ocean.windDir);

        ToFight(3);
        Assert.Equal(new Vector3(-500, 20, 1600).ToString(), Ship.transform.position.ToString());
        Assert.Equal(0.1f, Get<Light>("Light").intensity);
        Assert.Equal(0, Get<Light>("Light").color.r);
        Assert.Equal(Vector3.right.ToString(), GameObject.Find("Start").transform.forward.ToString());
        Assert.Equal("RingTower", Towers.Single().name);
    }

    [Fact]
    public void TowersTakeTheirDataAppearOneByOneAndFireAtAShipInRange()
    {
        ToFight(1);
        CannonBase first = Towers.Single();
        Assert.Equal(("ShellTower", 600f, 1f), (first.name, first.maxHP, first.sliderHP.Hp.value));
        SailToFirstTower();
        // Reaching the first tower does not yet bring the second; it appears five seconds later.
        Assert.Single(Towers);
        Do("wait 5");
        Assert.Equal(2, Towers.Length);
        Do("wait 7");
        // Seven seconds on, the first tower's turret has turned away from identity and the ship
        // has lost HP, so the tower has fired at it.
        Assert.NotEqual(Quaternion.identity.y, first.transform.GetChild(0).GetChild(0).rotation.y);
        Assert.True(Player.CurHP < Player.mMaxHP);
    }

    [Fact]
    public void TowerRulesClampHpDestroyAtZeroRingOncePerSecondPlasmaHealsToFull()
    {
        ToFight(1);
        CannonBase tower = Towers.Single();
        // CurHp is clamped to maxHP, so adding 1000 to 600 leaves 600. Then 500 of 600 puts the
        // slider at 0.8333.
        tower.CurHp += 1000;
        Assert.Equal(600, tower.CurHp);
        tower.CurHp -= 100;
        Assert.Equal(0.8333f, tower.sliderHP.Hp.value, 3);

        GameObject plasma = Object.Instantiate(Resources.Load<GameObject>("Missile/PlasmaPhase"), tower.transform.position, Quaternion.identity);
        plasma.GetComponent<PlasmaPhase>().Range = 100;
        plasma.GetComponent<PlasmaPhase>().Recover = 60;
        // One frame of a PlasmaPhase within range heals by Recover: 500 plus 60 is 560.
        Engine.Frame();
        Assert.Equal(560, tower.CurHp);
        GameObject again = Object.Instantiate(plasma, tower.transform.position, Quaternion.identity);
        // A second copy heals again, but 560 plus 60 is clamped to 600.
        Engine.Frame();
        Assert.Equal(600, tower.CurHp);

        GameObject ring = Object.Instantiate(Resources.Load<GameObject>("Missile/EnergyRing"), Ship.transform.position, Quaternion.identity);
        ring.GetComponent<EnergyRing>().Range = 50;
        ring.GetComponent<EnergyRing>().Damage = 10;
        // A ring on the ship with range 50 and damage 10 hurts once per second, so 2.1 seconds
        // costs 20 of the 1000 HP.
        Do("wait 2.1");
        Assert.Equal(980, Player.CurHP);
        Object.Destroy(ring);

        Transform ship = Ship.transform;
        // A laser 100 ahead of the ship, pointing back at it at speed 200, needs half a second to
        // arrive, and it costs 15 more, leaving 965.
        BulletScr laser = Object.Instantiate(Resources.Load<GameObject>("Missile/Laser"), ship.position + ship.forward * 100, Quaternion.LookRotation(-ship.forward)).GetComponent<BulletScr>();
        (laser.Speed, laser.Damage, laser.Range) = (200, 15, 500);
        Do("wait 1.5");
        Assert.Equal(965, Player.CurHP);

        // A negative value is clamped to 0, and the tower is gone after the next frame.
        tower.CurHp = -5;
        Assert.Equal(0, tower.CurHp);
        Engine.Frame();
        Assert.True(tower == null);
    }

    [Fact]
    public void TheKnobTurnsAndSailsTheShipBackwardsAtAQuarterSpeed()
    {
        ToFight(1);
        Transform ship = Ship.transform;
        Vector3 start = ship.position;
        // Dragging up sails forward along z, and the position is measured after release.
        Do("drag Knob 200 300");
        Do("release Knob");
        float ahead = ship.position.z - start.z;
        Assert.True(ahead > 0);
        Do("drag Knob 200 100");
        Do("release Knob");
        // Dragging down for the same time moves back a quarter as far, which leaves three quarters
        // of the forward distance.
        Assert.Equal(ahead * 3 / 4, ship.position.z - start.z, 2);
        Do("drag Knob 300 200");
        Do("release Knob");
        Assert.True(ship.forward.x > 0.01f);
        // The attack cooldown is partway through here. After twenty seconds, all three cooldowns
        // are zero.
        Assert.InRange(Player.CurCD_attack, 0.1f, Player.mAttackCD - 0.5f);
        Do("wait 20");
        Assert.Equal((0f, 0f, 0f), (Player.CurCD_attack, Player.CurCD_missile, Player.CurCD_airplane));
    }

    [Fact]
    public void MainGunsFireWhenReadyAndHurtTheTower()
    {
        ToFight(1);
        SailToFirstTower();
        CannonBase tower = Towers.First();
        // Near the tower, the bow turret has turned away from the ship's heading.
        Assert.NotEqual(Ship.transform.rotation.y, GameObject.Find("BowTurret").transform.rotation.y);
        string fired = Do("click Fire");
        // Firing reports a cooldown of 2 and plays the tankI effect, and the fire button's fill is
        // almost full.
        Assert.Contains("FireCD: 2", fired);
        Assert.Contains("sound: effect tankI", fired);
        Assert.InRange(Get<Image>("FireFill").fillAmount, 0.9f, 1f);
        float cooldown = Player.CurCD_attack;
        Do("click Fire");
        // A second click during the cooldown does not restart it, so the value keeps falling.
        Assert.True(Player.CurCD_attack < cooldown);
        // The shells leaving the turrets' range do not turn them away from the tower.
        Transform turret = GameObject.Find("BowTurret").transform;
        // Tracks the largest change of the turret's forward vector in a single frame over a
        // hundred frames.
        float turn = 0;
        for (int i = 0; i < 100; i++)
        {
            Vector3 before = turret.forward;
            Engine.Frame();
            turn = System.Math.Max(turn, Vector3.Distance(before, turret.forward));
        }
        Assert.True(turn < 0.05f, $"turned by {turn} in one frame");
        // The tower has lost 100 of its 600 HP.
        Assert.Equal(500, tower.CurHp);
    }

    [Fact]
    public void AMissileFliesToTheMarkedTowerAndHurtsIt()
    {
        ToFight(1);
        // Before the ship reaches a tower, the Missile button brings up no marker.
        Assert.DoesNotContain("Marker", Do("click Missile"));
        SailToFirstTower();
        Do("wait 3");
        CannonBase tower = Towers.First();
        // The marker is dragged to the tower's screen point, found through the main camera.
        Vector3 onScreen = Camera.main.WorldToScreenPoint(tower.transform.position);
        Do("click Missile");
        Do($"drag Marker {onScreen.x} {onScreen.y}");
        Assert.Contains("sound: effect bismarckfire", Do("release Marker"));
        Assert.Null(GameObject.Find("Marker"));
        // The release starts the missile cooldown near its full length.
        Assert.Equal(Player.mMissileCD - 0.1f, Player.CurCD_missile, 1);
        Do("wait 3");
        // Three seconds later the missile has hit, leaving 300 of 600 HP.
        Assert.Equal(300, tower.CurHp);
        Do("wait 0.7");
        // The explosion effect is gone 0.7 seconds after that.
        Assert.DoesNotContain(Engine.Live(), g => g.name == "Explosion_08(Clone)");
    }

    [Fact]
    public void TheAirStrikeCrossesTheScreenAndItsShellsHurtTowersBesideTheMarker()
    {
        ToFight(1);
        // The knob test shows twenty seconds clear all cooldowns, so the air strike is ready.
        Do("wait 20");
        Do("click Airplane");
        Transform plane = GameObject.Find("Plane").transform;
        float x = plane.position.x;
        Do("wait 2");
        // The plane moves along positive x.
        Assert.True(plane.position.x > x);
        Assert.Equal(Player.mAirplaneCD - 2.1f, Player.CurCD_airplane, 1);
        Do("wait 15");
        Assert.Null(GameObject.Find("Plane"));
        // After the plane leaves, at least one tower has lost at least mAirplaneValue HP.
        Assert.Contains(Towers, t => t.CurHp <= t.maxHP - Player.mAirplaneValue);
    }

    [Fact]
    public void TheFightScreenShowsTimeAndHpDamageFailQuitAndRestart()
    {
        string fight = ToFight(1);
        Assert.Contains("Level: 赤", fight);
        Assert.Contains("HP: 1000/1000", fight);
        Assert.Contains("Time: 00:01", Do("wait 1"));
        Player.CurHP = 290;
        // At 290 of 1000 HP the damage overlay shows.
        Assert.Contains("DamageText", Do("wait 0.1"));
        Player.CurHP = 0;
        string failed = Do("wait 0.1");
        // At 0 HP the fail page replaces the overlay, the fail sound plays only once and the ship
        // is removed.
        Assert.Contains("FailText", failed);
        Assert.DoesNotContain("DamageText", failed);
        Assert.Contains("sound: effect fail", failed);
        Assert.Null(GameObject.FindWithTag("Ship"));
        Assert.DoesNotContain("sound: effect fail", Do("wait 0.1"));
        Do("click Restart");
        // Restart reloads the fight, with full HP, after about two seconds.
        string again = Do("wait 2.2");
        Assert.Contains("== Fight ==", again);
        Assert.Contains("HP: 1000/1000", again);

        // Quit asks first: QuitNo closes the question, and QuitYes returns to the main menu.
        Assert.Contains("QuitText", Do("click Quit"));
        Assert.DoesNotContain("QuitText", Do("click QuitNo"));
        Do("click Quit");
        Assert.Contains("== Main ==", Do("click QuitYes"));
    }

    [Fact]
    public void WinningPaysCoinsAndABonusThatShowInMainTheChoiceAndTheNextFight()
    {
        ToFight(1);
        // Destroying the only tower with the ship untouched wins with the top reward.
        Towers.Single().CurHp = 0;
        string won = Do("wait 0.1");
        Assert.Contains("RewardCoins: 恭喜你获得了2000金币", won);
        Assert.Contains("RewardBonus: 恭喜你获得了攻击速度+4%的属性加成", won);
        Assert.Contains("sound: effect success", won);
        Assert.DoesNotContain("sound: effect success", Do("wait 0.1"));
        // The 6666 starting coins plus 2000 show as 8666 in the main menu.
        Assert.Contains("Coins: : 8666", Do("click SuccessMain"));
        Assert.Contains("SpeedBonus: +0.04", Do("click Level1"));
        Do("click Fight");
        Assert.Contains("SpeedBonus: +0.04", Do("wait 2.2"));
        // The saved 4% speed bonus scales the base attack speed of 200 in the next fight.
        Assert.Equal(200 * 1.04f, Player.mAttackSpeed, 2);
    }

    [Fact]
    public void RewardBandsFollowTheHpLeft()
    {
        ToFight(1);
        GameObject page = GameObject.Find("FightUI").GetComponent<FightUiManager>().successPage;
        (float hp, int coins, string key, float bonus)[] bands =
        {
            (0.95f, 2000, "Speed", 0.04f), (0.8f, 1500, "Speed", 0.04f), (0.65f, 1000, "Range", 0.03f),
            (0.55f, 1000, "Speed", 0.02f), (0.45f, 1000, "Attack", 0.03f), (0.1f, 500, "Attack", 0.01f), (0, 0, "Attack", 0),
        };
        foreach (var band in bands)
        {
            // Each band sets the ship's HP as a fraction of its maximum. Showing and then hiding
            // the success page pays the reward, which is read as the change in saved Coins and in
            // the band's bonus key.
            Player.CurHP = band.hp * Player.mMaxHP;
            int coins = PlayerPrefs.GetInt("Coins");
            float bonus = PlayerPrefs.GetFloat(band.key);
            page.SetActive(true);
            page.SetActive(false);
            Assert.Equal(band.coins, PlayerPrefs.GetInt("Coins") - coins);
            Assert.Equal(band.bonus, PlayerPrefs.GetFloat(band.key) - bonus, 4);
        }
    }

    [Fact]
    public void CamerasFollowTheShipSwitchAtTheTriggerAndOnTheButton()
    {
        ToFight(1);
        // The fight opens on the overhead camera at a fixed position.
        Assert.Equal("GodCamera", Camera.main.name);
        Assert.Equal(new Vector3(-1920, 1270, -1410).ToString(), Camera.main.transform.position.ToString());
        SailToFirstTower();
        // Sailing to the first tower crosses the trigger that switches to the ship camera, with
        // its red skybox.
        Assert.Equal("ShipCamera", Camera.main.name);
        Assert.Equal("RedSky", Camera.main.GetComponent<Skybox>().material.name);
        Do("click Camera");
        Assert.Equal("GodCamera", Camera.main.name);
        Do("click Camera");
        Assert.Equal("ShipCamera", Camera.main.name);
        Assert.False(Camera.main.GetComponent<UnderWaterPostEffect>().enabled);
        // Sinking the ship turns on the underwater effect.
        Player.CurHP = 0;
        Do("wait 0.1");
        Assert.True(Camera.main.GetComponent<UnderWaterPostEffect>().enabled);
    }

    [Fact]
    public void TheFrameRateShowsAsALabel()
    {
        ToFight(1);
        // The frame-rate label shows 20 ms per frame, or 50 frames a second.
        Assert.Contains("label:  当前每帧渲染间隔：20.0 ms (50 帧每秒)", Do("wait 2"));
    }
}
