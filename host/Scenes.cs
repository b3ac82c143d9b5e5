// Plays Unity's part for the scripts: builds the scenes and prefabs that the Unity editor would hold,
// from the project's own components, wired as the scenes would wire them. Art and sound are blank.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Ceto;

/// <summary>
/// Register fills SceneManager.scenes with one builder per scene name and makes the prefabs at
/// once, while scene objects are built only when a builder runs. The host's Start calls Register
/// only while "Logo" is missing from SceneManager.scenes, so the prefabs are made once per process.
/// </summary>
public static class Scenes
{
    /// <summary>What the scene's event triggers would call: pointer enter, drag, release, end of edit, toggle change.</summary>
    public static readonly Dictionary<GameObject, Action> hover = new Dictionary<GameObject, Action>(), drag = new Dictionary<GameObject, Action>(),
        release = new Dictionary<GameObject, Action>(), edited = new Dictionary<GameObject, Action>(), toggled = new Dictionary<GameObject, Action>();

    /// <summary>
    /// Index i is ship id 1001 + i: MainScene labels shop ship id with shipNames[id - 1001], and
    /// Prefabs makes a "Ship/" + name prefab for each entry.
    /// </summary>
    public static readonly string[] shipNames = { "Fletcher", "Sovereign", "Arkansas", "Texas", "Repulse", "Bismarck" };
    static readonly string[] towerNames = { "ShellTower", "LaserTower", "RingTower", "PlasmaTower" };

    /// <summary>
    /// When a parent is given, local scale, rotation and position are reset so the child sits
    /// exactly on its parent whatever transform the parent has. SetActive comes last, after
    /// parenting.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, bool rect = false)
    {
        GameObject g = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
        {
            g.transform.SetParent(parent.transform);
            g.transform.localScale = Vector3.one;
            g.transform.localRotation = Quaternion.identity;
            g.transform.localPosition = Vector3.zero;
        }
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Returns the component, not the object, so callers reach the object through .gameObject.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        Text t = Add<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    static Button Btn(string name, GameObject parent, Action click = null)
    {
        Button b = Add<Button>(name, parent);
        if (click != null) b.onClick.AddListener(click);
        return b;
    }

    /// <summary>
    /// Camera.main in the stub picks the first live object tagged "MainCamera" whose Camera is
    /// enabled, so this tag is what makes it the main camera. Fight adds its own two cameras and
    /// tags them itself.
    /// </summary>
    static void Camera(string name = "Camera") { Add<Camera>(name).gameObject.tag = "MainCamera"; }

    static void Scene(string name, Action build)
    {
        // Nothing is built here: the lambda only runs when SceneManager loads the scene.
        SceneManager.scenes[name] = () =>
        {
            // The tables are cleared before build() fills them, so the host's Call never finds
            // handlers for objects of the scene that was left; clearing after build would empty
            // the new scene's entries.
            foreach (var handlers in new[] { hover, drag, release, edited, toggled }) handlers.Clear();
            build();
        };
    }

    public static void Register()
    {
        // Only the name-to-builder mapping is set here; the order of these calls does not change
        // what any scene contains.
        Scene("Logo", Logo);
        Scene("Start", StartScene);
        Scene("Main", MainScene);
        Scene("Transitional", Transitional);
        Scene("Fight", Fight);
        Prefabs();
    }

    static void Logo()
    {
        Camera();
        // Change gets its logo text, raised to y 400 under the splash object, and a panel of white
        // with alpha 0, fully transparent at the start.
        Change change = Add<Change>("Splash");
        change.logo = Label("Logo", change.gameObject, "logo").gameObject;
        change.logo.transform.localPosition = new Vector3(0, 400, 0);
        change.panel = Add<Image>("Panel", change.gameObject);
        change.panel.color = new Color(1, 1, 1, 0);
    }

    static void StartScene()
    {
        Camera();
        AudioManager audio = Add<AudioManager>("AudioManager");
        audio.bg_Source = audio.gameObject.AddComponent<AudioSource>();
        // bg_Source is set on the same object as AudioManager before any scene code runs.
        audio._bgVolume = 1;
        StartManager manager = Add<StartManager>("StartManager");
        manager.start = Obj("StartPage", manager.gameObject);
        Btn("Start", manager.start, manager.OnClickStart);
        Btn("Notice", manager.start, manager.PopWaring);
        manager.audio = Add<Toggle>("Mute", manager.start);
        // The host's Act flips toggle.isOn before it calls this entry, so SetVoice sees the new
        // state.
        toggled[manager.audio.gameObject] = manager.SetVoice;
        manager.choose = Obj("NamePage", manager.gameObject);
        manager.nameField = Add<InputField>("Name", manager.choose);
        Label("Placeholder", manager.nameField.gameObject);
        // The host sets field.text to the typed words before calling SaveName, as an end of edit
        // would.
        edited[manager.nameField.gameObject] = manager.SaveName;
        Btn("Enter", manager.choose, manager.LoadMain);
        // Built inactive; Notice calls PopWaring and CloseAlert calls ShadowWaring on the manager.
        manager.alert = Obj("Alert", manager.gameObject, false);
        Label("AlertText", manager.alert, "Sail against the gun towers, earn coins, buy ships and levels.");
        Btn("CloseAlert", manager.alert, manager.ShadowWaring);
    }

    static void MainScene()
    {
        Camera();
        MainManager manager = Add<MainManager>("MainManager");
        manager.main = Obj("MainPage", manager.gameObject);
        manager.playerName = Label("PlayerName", manager.main);
        manager.coins = Label("Coins", manager.main);
        // Level 1 is a plain button; levels 2 and 3 go through LevelButton so the manager holds
        // their objects with the lock child.
        Btn("Level1", manager.main, () => manager.OnClickLevel(1));
        manager.level2 = LevelButton(manager, 2);
        manager.level3 = LevelButton(manager, 3);
        Btn("Setting", manager.main, manager.OnClickSet);
        Btn("Shop", manager.main, manager.OnClickShop);
        Btn("ReturnStart", manager.main, manager.ReturnStart);

        manager.setting = Obj("SettingPage", manager.gameObject);
        Btn("Return", manager.setting, manager.OnClickReturn);

        manager.shop = Obj("ShopPage", manager.gameObject);
        ShopSystem shop = manager.shop.AddComponent<ShopSystem>();
        shop.shipMes = Label("ShopShip", manager.shop);
        shop.playerName = Label("ShopName", manager.shop);
        shop.coins = Label("ShopCoins", manager.shop);
        EnterBuySystem buy = manager.shop.AddComponent<EnterBuySystem>();
        for (int id = 1001; id <= 1006; id++)
        {
            // A copy per pass: a C# for variable is shared by every lambda, so without it each
            // hover would see the final value 1007. Example: Ship1003 shows shipNames[2],
            // "Arkansas", and its hover calls OnPointEnterShip(1003).
            int ship = id;
            hover[Label("Ship" + id, manager.shop, shipNames[id - 1001]).gameObject] = () => shop.OnPointEnterShip(ship);
        }
        // Ship 1001 gets no lock label; locks exist for 1002 to 1006 only, one per shop page
        // field.
        GameObject Lock(int id) => Label("Lock" + id, manager.shop, "locked").gameObject;
        (shop.page1002, shop.page1003, shop.page1004, shop.page1005, shop.page1006) = (Lock(1002), Lock(1003), Lock(1004), Lock(1005), Lock(1006));
        buy.Level2_Btn = BuyButton(manager.shop, "BuyLevel2", "Level 2 for 3000");
        buy.Level3_Btn = BuyButton(manager.shop, "BuyLevel3", "Level 3 for 4000");
        buy.Btn1002 = BuyButton(manager.shop, "Buy1002", "Sovereign for 4000");
        buy.Btn1003 = BuyButton(manager.shop, "Buy1003", "Arkansas for 4500");
        buy.Btn1004 = BuyButton(manager.shop, "Buy1004", "Texas for 6000");
        buy.Btn1005 = BuyButton(manager.shop, "Buy1005", "Repulse for 7500");
        buy.Btn1006 = BuyButton(manager.shop, "Buy1006", "Bismarck for 8000");
        // One inactive object is both EnterBuySystem's BuyPage and ShopSystem's buyPage, and
        // carries the BuySystem whose methods the Buy and Quit buttons call.
        buy.BuyPage = shop.buyPage = Obj("BuyPage", manager.shop, false);
        BuySystem buySystem = buy.BuyPage.AddComponent<BuySystem>();
        Label("BuyText", buy.BuyPage, "Buy it?");
        Btn("Buy", buy.BuyPage, buySystem.EnterBuy);
        Btn("Quit", buy.BuyPage, buySystem.QuitBuy);
        Btn("Return", manager.shop, manager.OnClickReturn);

        manager.choose = Obj("ChoosePage", manager.gameObject);
        ChooseShip choose = Add<ChooseShip>("Pictures", manager.choose);
        // The six RawImage children are named "1001" to "1006"; the host prints each enabled one
        // as a picture.
        for (int id = 1001; id <= 1006; id++) Add<RawImage>(id.ToString(), choose.gameObject);
        choose.ship = new GameObject[6];
        // The six models start inactive; ShipRoate is what the host's Screen looks for to print a
        // model line.
        for (int i = 0; i < 6; i++) choose.ship[i] = Add<ShipRoate>("Model" + (1001 + i), manager.choose, false).gameObject;
        choose.shipMessage = Obj("ShipMessage", manager.choose);
        Label("ShipStats", choose.shipMessage);
        choose.oneName = Label("ShipName", manager.choose);
        choose.Tips = new GameObject[3];
        string[] tips = { "Tip: sail with the knob, fire when the guns are ready.", "Tip: drag the marker over a tower to send a missile.", "Tip: the air strike falls beside the start marker." };
        // All three tips and the locked-ship alert start inactive.
        for (int i = 0; i < 3; i++) choose.Tips[i] = Label("Tip" + (i + 1), manager.choose, tips[i], false).gameObject;
        choose.alertText = Label("ShipAlert", manager.choose, "This ship is locked: buy it in the shop.", false);
        choose.addition = Label("AttackBonus", manager.choose);
        choose.range = Label("RangeBonus", manager.choose);
        choose.speed = Label("SpeedBonus", manager.choose);
        choose.back = Btn("Back", manager.choose, choose.OnClickBack);
        choose.forward = Btn("Forward", manager.choose, choose.OnClickForward);
        Btn("Fight", manager.choose, choose.LoadFight);
        Btn("Return", manager.choose, manager.OnClickReturn);
    }

    /// <summary>A level button whose fourth child is its lock overlay.</summary>
    static GameObject LevelButton(MainManager manager, int level)
    {
        GameObject button = Btn("Level" + level, manager.main, () => manager.OnClickLevel(level)).gameObject;
        // Frame, Picture and Title are added first so the lock label lands as the fourth child;
        // reordering these lines moves it.
        Obj("Frame", button);
        Obj("Picture", button);
        Obj("Title", button);
        Label("Level" + level + "Lock", button, "locked: buy it in the shop");
        return button;
    }

    static Button BuyButton(GameObject parent, string name, string text)
    {
        Button button = Btn(name, parent);
        // The price text sits on a child label, which the host prints as that label's text.
        Label(name + "Label", button.gameObject, text);
        return button;
    }

    static void Transitional()
    {
        Camera();
        TransitionalScene scene = Add<TransitionalScene>("Loading");
        // The host prints this slider's value with two decimals, since it has no Slider3D.
        scene.slider = Add<Slider>("Progress", scene.gameObject);
        scene.text = Label("Percent", scene.gameObject);
    }

    static void Fight()
    {
        GameObject marker = Obj("Start");
        CameraManager cameras = Add<CameraManager>("CameraManager", marker);
        // A trigger sphere of radius 300 around the start marker.
        cameras.gameObject.AddComponent<SphereCollider>().radius = 300;
        cameras.GetComponent<SphereCollider>().isTrigger = true;
        GodCameraFollow god = Add<GodCameraFollow>("GodCamera");
        // Both cameras are tagged "MainCamera", so Camera.main is whichever of the two is live and
        // enabled and comes first in Engine.Live.
        god.gameObject.AddComponent<Camera>();
        MainCameraFollow ship = Add<MainCameraFollow>("ShipCamera");
        ship.gameObject.AddComponent<Camera>();
        ship.gameObject.AddComponent<Skybox>();
        // The underwater effect exists but starts switched off.
        ship.gameObject.AddComponent<UnderWaterPostEffect>().enabled = false;
        ship.skyMat = new[] { new Material { name = "RedSky" }, new Material { name = "DarkSky" }, new Material { name = "NightSky" } };
        god.gameObject.tag = ship.gameObject.tag = "MainCamera";
        cameras.god = god.gameObject;
        cameras.game = ship.gameObject;

        FightManager manager = Add<FightManager>("FightManager");
        manager.sceneLight = Add<Light>("Light");
        manager.startPos = marker;
        manager.ocSetting = Add<Ocean>("Ocean");
        // The sea surface, as one very large sphere whose top is at height 0.
        manager.ocSetting.gameObject.AddComponent<SphereCollider>().radius = 1e6f;
        // With radius 1e6 and the centre at y -1e6, the top of the sphere is at y 0.
        manager.ocSetting.transform.position = new Vector3(0, -1e6f, 0);
        manager.towerGroup = new GameObject[3];
        Vector3[] markers = { new Vector3(-760, 0, -400), new Vector3(-900, 0, 1000), new Vector3(100, 0, 1400) };
        Vector3[] sites = { new Vector3(0, 0, 0), new Vector3(80, 0, 120), new Vector3(-120, 0, -90), new Vector3(150, 0, -60) };
        for (int level = 0; level < 3; level++)
        {
            // Each level's group starts inactive with its TowerManager.
            GameObject group = Add<TowerManager>("Group" + (level + 1), null, false).gameObject;
            manager.towerGroup[level] = group;
            for (int i = 0; i < 4; i++)
            {
                GameObject site = Obj("Site" + (i + 1), group);
                // Example: level 0, site 2 (i = 1) is (-760,0,-400) + (300,0,100) + (80,0,120) =
                // (-380,0,-180).
                site.transform.position = markers[level] + new Vector3(300, 0, 100) + sites[i];
                // Tower types rotate with the level: level 1, site 4 gives (3 + 1) % 4 = 0,
                // ShellTower. Towers start inactive.
                GameObject tower = Obj(towerNames[(i + level) % 4], site, false);
                // The "Tower" tag is what the host's Screen uses to list towers with position and
                // HP.
                tower.tag = "Tower";
                tower.layer = 18;
                tower.AddComponent<SphereCollider>().radius = 40;
                tower.AddComponent<Rigidbody>();
                // Each tower holds Base with Turret inside it.
                Obj("Turret", Obj("Base", tower));
            }
        }

        FightUiManager ui = Add<FightUiManager>("FightUI");
        ui.levelName = Label("Level", ui.gameObject);
        ui.TimeMes = Label("Time", ui.gameObject);
        ui.Coins = Label("Coins", ui.gameObject);
        ui.HpMes = Label("HP", ui.gameObject);
        ui.Hp = Add<Image>("HpBar", ui.gameObject);
        ui.attack = Label("AttackBonus", ui.gameObject);
        ui.speed = Label("SpeedBonus", ui.gameObject);
        ui.range = Label("RangeBonus", ui.gameObject);
        ui.damageImg = Add<Image>("Damage", ui.gameObject);
        Label("DamageText", ui.damageImg.gameObject, "heavy damage");
        // Quit calls QuitGame on the UI manager, and Camera calls OnClickChange on the camera
        // manager.
        Btn("Quit", ui.gameObject, ui.QuitGame);
        Btn("Camera", ui.gameObject, cameras.OnClickChange);
        ui.quitPage = Obj("QuitPage", ui.gameObject, false);
        Label("QuitText", ui.quitPage, "Leave the fight?");
        QuitFight quit = ui.quitPage.AddComponent<QuitFight>();
        // No click action is passed, so Btn adds no listener to either quit button.
        quit.quitBtn = Btn("QuitYes", ui.quitPage);
        quit.cancleBtn = Btn("QuitNo", ui.quitPage);
        ui.successPage = Obj("SuccessPage", ui.gameObject, false);
        Success success = ui.successPage.AddComponent<Success>();
        success.coins = Label("RewardCoins", ui.successPage);
        success.addition = Label("RewardBonus", ui.successPage);
        Btn("SuccessMain", ui.successPage, ui.ToMainScene);
        ui.failPage = Obj("FailPage", ui.gameObject, false);
        Label("FailText", ui.failPage, "Your ship is sunk.");
        Btn("FailMain", ui.failPage, ui.ToMainScene);
        Btn("Restart", ui.failPage, ui.RestartScene);

        GameObject pad = Obj("Pad", null, true, true);
        // The pad and knob are built with RectTransform; the pad sits at (200, 200).
        pad.transform.position = new Vector3(200, 200, 0);
        UiJoystickScr knob = Obj("Knob", pad, true, true).AddComponent<UiJoystickScr>();
        // The host's drag sets Input.mousePosition to the given X and Y before calling
        // OnPointerDrag.
        drag[knob.gameObject] = knob.OnPointerDrag;
        release[knob.gameObject] = knob.OnPointerUP;

        UiFireButtonScr weapons = Add<UiFireButtonScr>("Weapons");
        weapons.fireBtn = WeaponButton(weapons.gameObject, "Fire");
        weapons.missileBtn = WeaponButton(weapons.gameObject, "Missile");
        weapons.airplaneBtn = WeaponButton(weapons.gameObject, "Airplane");
        // The missile marker starts inactive; its drag and release go to CreatMissleScr.
        CreatMissleScr target = Add<CreatMissleScr>("Marker", weapons.gameObject, false);
        drag[target.gameObject] = target.OnPointDrag;
        release[target.gameObject] = target.OnPointExit;
        weapons.target = target.gameObject;
        // The plane starts inactive, built with a RectTransform and carrying AirplaneScr.
        weapons.airplane = Obj("Plane", weapons.gameObject, false, true);
        weapons.airplane.AddComponent<AirplaneScr>();
        Add<ShowFPS>("FPS");
    }

    /// <summary>Child 0 the countdown text, child 2 the fill image.</summary>
    static Button WeaponButton(GameObject parent, string name)
    {
        Button button = Btn(name, parent);
        Label(name + "CD", button.gameObject);
        // Icon takes child index 1 so the fill image lands at index 2.
        Obj("Icon", button.gameObject);
        Add<Image>(name + "Fill", button.gameObject);
        return button;
    }

    static void Prefabs()
    {
        foreach (string name in shipNames)
        {
            // Resources.Prefab stores the object under its path outside the world, so
            // Resources.Load with that path returns this same object.
            GameObject ship = Resources.Prefab("Ship/" + name);
            ship.tag = "Ship";
            ship.layer = 17;
            // The collider radius and turret positions below are in the ship's local units, under
            // a scale of 200.
            ship.transform.localScale = Vector3.one * 200;
            ship.AddComponent<SphereCollider>().radius = 0.15f;
            // A child tagged "CameraTarget" rides with each ship.
            Obj("CameraTarget", ship).tag = "CameraTarget";
            // Two turrets, fore at +0.175 z with ShipAttack_F and aft at -0.175 z with
            // ShipAttack_B.
            Obj("BowTurret", ship).AddComponent<ShipAttack_F>().transform.localPosition = new Vector3(0, 0.025f, 0.175f);
            Obj("SternTurret", ship).AddComponent<ShipAttack_B>().transform.localPosition = new Vector3(0, 0.025f, -0.175f);
        }
        // Each projectile prefab gets a body, a sphere collider and its script; the laser and
        // shells use radius 2, the missile 3.
        Flying<ShipShellScr>("Missile/ShipShell", 2);
        Flying<MissileScr>("Missile/Missile", 3);
        Flying<AirShellScr>("Missile/AirShell", 2);
        Flying<Shell>("Missile/Shell", 2);
        Flying<Laser>("Missile/Laser", 2);
        // The ring and plasma prefabs get only their script, no body or collider.
        Resources.Prefab("Missile/EnergyRing").AddComponent<EnergyRing>();
        Resources.Prefab("Missile/PlasmaPhase").AddComponent<PlasmaPhase>();
        GameObject bar = Resources.Prefab("Slider3D/Slider3D");
        Slider3D slider = Obj("HP", bar).AddComponent<Slider3D>();
        // The HP child holds both Slider3D and the Slider it drives; the host skips sliders that
        // carry Slider3D, so health bars are not printed as sliders.
        slider.Hp = slider.gameObject.AddComponent<Slider>();
    }

    static void Flying<T>(string path, float radius) where T : Component
    {
        // The prefab is registered under path, so later Resources.Load(path) calls get this object
        // with its body, collider and T attached.
        GameObject prefab = Resources.Prefab(path);
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<SphereCollider>().radius = radius;
        prefab.AddComponent<T>();
    }
}
