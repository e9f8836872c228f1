/*
 * Builds each scene in code, creating the GameObjects and components and setting the fields a
 * scene file would hold. Register lists the builders so that index 0 is Splash, 1 is Menu and 2 is
 * Game, and Engine.Load or LoadingManager.LoadScene picks a builder by that index. Obj, Ui, Label,
 * Btn and Panel place objects in the scene. Prefab and Car instead hand templates to Engine.Prefab
 * for later instantiation. Game wires GameManager, ScoreFloating, ScorePanel, AudioManager,
 * Spawner and CreateAI to the objects they use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the game's three scene files would hold, in build order: Splash, Menu and Game.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Clearing first lets Launch call Register again without duplicating scenes. Each entry's
        // position in the list is its scene index.
        Engine.Scenes.Clear();
        Engine.Scenes.Add(new KeyValuePair<string, System.Action>("Splash", Splash));
        Engine.Scenes.Add(new KeyValuePair<string, System.Action>("Menu", Menu));
        Engine.Scenes.Add(new KeyValuePair<string, System.Action>("Game", Game));
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // With no parent given, the object stays at the root.
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = Obj(name, parent);
        // The position is set on the new RectTransform, not through Obj's arguments.
        go.AddComponent<RectTransform>().localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        Button b = Ui(name, parent).AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    static GameObject Panel(string name, Transform parent)
    {
        GameObject go = Ui(name, parent);
        // Panels start inactive, hidden until something activates them.
        go.SetActive(false);
        return go;
    }

    static T Prefab<T>(string name) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        T c = go.AddComponent<T>();
        // The template goes to Engine.Prefab, and the component is returned so callers can reach
        // it and its gameObject.
        Engine.Prefab(go);
        return c;
    }

    static AudioClip Clip(string name, float length)
    {
        return new AudioClip(name, length);
    }

    static void Splash()
    {
        Camera cam = Obj("SplashCamera").AddComponent<Camera>();
        GameObject logo = Ui("Logo", null);
        logo.AddComponent<Image>();
        ScreenFader fader = logo.AddComponent<ScreenFader>();
        // The fader gets the splash camera and a 3 s logo delay.
        fader.cam = cam;
        fader.showLogoDelay = 3f;
    }

    static void Menu()
    {
        AdsManager ads = Obj("AdsManager").AddComponent<AdsManager>();
        // These are the GooglePlay ids. Adding the reward zone to the AdColony stub's
        // RewardedZones makes shows from that zone grant a reward.
        ads.market = Market.GooglePlay;
        ads.adcolonyAppId_GP = "app-gp";
        ads.adcolonyZone_GP = "zone-gp";
        ads.adcolonyZoneV4VC_GP = "zone-gp-reward";
        ads.delayBetweenAds = 30f;
        AdColony.Ads.RewardedZones.Add("zone-gp-reward");

        GameObject model = Obj("CarModel", null, 0, 0.5f, 0);
        GameObject camObj = Obj("GarageCamera");
        camObj.transform.eulerAngles = new Vector3(20, 0, 0);
        camObj.AddComponent<Camera>();
        // The orbit camera circles the car model at y 0.5, starting 4 units away and held between
        // 2 and 6, and reacts to touch and pinch.
        MouseOrbitImproved orbit = camObj.AddComponent<MouseOrbitImproved>();
        orbit.useTouch = true;
        orbit.target = model.transform;
        orbit.pinchSpeed = 0.5f;
        orbit.distance = 4f;
        orbit.minDistance = 2f;
        orbit.maxDistance = 6f;

        Transform canvas = Ui("Canvas", null).transform;
        // Index 2 is the Game scene in Register's order.
        Button play = Btn("Play", canvas, () => LoadingManager.LoadScene(2));
        play.gameObject.AddComponent<CanvasGroup>();
        MyAnim.AnimatedButton anim = play.gameObject.AddComponent<MyAnim.AnimatedButton>();
        // The Play button animates between markers 200 units apart, from y -300 to y -100, after a
        // 1 s delay.
        anim.startMarker = Ui("PlayStart", canvas, 0, -300).GetComponent<RectTransform>();
        anim.endMarker = Ui("PlayEnd", canvas, 0, -100).GetComponent<RectTransform>();
        anim.delay = 1f;
        anim.speed = 400f;
    }

    static GameObject Car(string name, int weapons)
    {
        // The Player tag is what Chest checks on the root of whatever enters it. The collider is
        // what Program's enter command sends as the car's.
        GameObject car = new GameObject(name) { tag = "Player" };
        car.AddComponent<Collider>();
        car.AddComponent<RCC_CarControllerV3>();
        HWRWeaponSystem.WeaponController wc = car.AddComponent<HWRWeaponSystem.WeaponController>();
        wc.WeaponLists = new HWRWeaponSystem.WeaponLauncher[weapons];
        // Launchers are child objects Gun1 to GunN, kept in WeaponLists in that order.
        for (int i = 0; i < weapons; i++)
            wc.WeaponLists[i] = Obj("Gun" + (i + 1), car.transform).AddComponent<HWRWeaponSystem.WeaponLauncher>();
        return Engine.Prefab(car);
    }

    static void Game()
    {
        GameObject gmObj = Obj("GameManager");
        GameManager gm = gmObj.AddComponent<GameManager>();
        ScoreFloating sf = gmObj.AddComponent<ScoreFloating>();
        ScorePanel sp = gmObj.AddComponent<ScorePanel>();
        AudioManager audio = Obj("Audio").AddComponent<AudioManager>();

        gm.startPoints = new Transform[10];
        gm.colliderSectors = new GameObject[10];
        gm.sectors = new List<Sector>();
        // There are ten sectors, each 100 units long in z. For sector 3, the start is at z 300,
        // its three spawn points at x -20, 0 and 20 with z 350 and radius 5, and its road block at
        // z 390.
        for (int i = 0; i < 10; i++)
        {
            gm.startPoints[i] = Obj("Start" + i, null, 0, 0, i * 100).transform;
            gm.colliderSectors[i] = Obj("RoadBlock" + i, null, 0, 0, i * 100 + 90);
            Sector sec = new Sector { points = new List<Transform>() };
            for (int j = 0; j < 3; j++)
            {
                GameObject point = Obj("Sector" + i + "Point" + j, null, j * 20 - 20, 0, i * 100 + 50);
                point.AddComponent<GizmoObject>().radius = 5f;
                sec.points.Add(point.transform);
            }
            gm.sectors.Add(sec);
            // Sector 0 gets no trigger. Sector i's trigger sits at its start and carries id i.
            if (i > 0)
            {
                GameObject trigger = Obj("Sector" + i, null, 0, 0, i * 100);
                trigger.AddComponent<Collider>();
                trigger.AddComponent<TriggerSector>().id = i;
            }
        }
        gm.bossPref = Engine.Prefab(new GameObject("Boss"));
        // The boss spawns at z 950, inside the last sector.
        gm.bossSpawn = Obj("BossSpawn", null, 0, 0, 950).transform;
        gm.carMixer = new AudioMixer { name = "CarMixer" };
        gm.carGroup = new AudioMixerGroup();
        gm.audioSource = Prefab<AudioSource>("Sound3D").gameObject;
        gm.explPref = Engine.Prefab(new GameObject("Explosion"));
        gm.shakeTime = 0.3f;
        gm.shakeRange = 10f;

        Transform canvas = Ui("Canvas", null).transform;
        sf.scoresInRoundTxt = Label("Scores", canvas, "Scores: 0");
        sf.comboTxt = Label("Combo", canvas, "").gameObject;
        sf.floatingScore = Label("FloatingScore", canvas, "").GetComponent<RectTransform>();
        sf.floatingScore.gameObject.SetActive(false);
        sf.origin = Ui("ScoreOrigin", canvas, 0, 100).GetComponent<RectTransform>();
        sf.target = Ui("ScoreTarget", canvas, 0, 200).GetComponent<RectTransform>();
        sf.comboCount = 1f;
        gm.hpObj = Ui("HP", canvas).GetComponent<RectTransform>();
        gm.hpBar = Ui("HPBar", gm.hpObj).AddComponent<Image>();
        gm.resetCar = Btn("ResetCar", canvas, gm.ResetCar);
        gm.greyTimer = Ui("GreyTimer", gm.resetCar.transform).AddComponent<Image>();
        Btn("Menu", canvas, gm.GameMenu);
        // The weapon switch button has an empty listener, and its object goes to Spawner.
        GameObject weaponSwitch = Btn("WeaponSwitch", canvas, () => { }).gameObject;
        Label("Hint", canvas, "Drive, collect chests, clear sectors").gameObject.AddComponent<DisableAtStart>();

        // The assignment stores the new panel in GameManager and also yields its transform for the
        // children.
        Transform score = (gm.panelScore = Panel("ScorePanel", canvas)).transform;
        sp.sector = Label("SectorPassed", score, "");
        sp.score = Label("SectorScore", score, "");
        sp.totalScore = Label("SectorTotal", score, "");
        sp.killed = Label("SectorKilled", score, "");
        sp.chests = Label("SectorChests", score, "");
        gm.watchAD_SectorClear = Btn("WatchAd_SectorClear", score, gm.BtnDoubleScore);
        Btn("NextSector", score, gm.NextSector);
        // MainMenu(false) is used on the score, game over and win panels. Only the in-game menu
        // panel passes true.
        Btn("MainMenu", score, () => gm.MainMenu(false));

        Transform over = (gm.panelGameOver = Panel("GameOverPanel", canvas)).transform;
        gm.score = Label("GameOverScore", over, "");
        gm.totalScore = Label("GameOverTotal", over, "");
        gm.killed = Label("GameOverKilled", over, "");
        gm.chests = Label("GameOverChests", over, "");
        gm.watchAD_GameOver = Btn("WatchAd_GameOver", over, gm.BtnDoubleScore);
        Btn("ResetGame", over, gm.ResetGame);
        Btn("MainMenu", over, () => gm.MainMenu(false));

        Transform win = (gm.panelGameWin = Panel("GameWinPanel", canvas)).transform;
        gm.scoreWin = Label("WinScore", win, "");
        gm.totalScoreWin = Label("WinTotal", win, "");
        gm.watchAD_GameWin = Btn("WatchAd_GameWin", win, gm.BtnDoubleScore);
        Btn("MainMenu", win, () => gm.MainMenu(false));

        Transform menu = (gm.panelMenu = Panel("MenuPanel", canvas)).transform;
        Btn("ResetGame", menu, gm.ResetGame);
        Btn("MainMenuScore", menu, () => gm.MainMenu(true));
        audio.musicBtn = Ui("Music", menu).AddComponent<Toggle>();
        // The music toggle reports its new value to AudioManager.MusicOnOff.
        audio.musicBtn.onValueChanged.AddListener(audio.MusicOnOff);

        gm.panelLoad = Panel("LoadPanel", canvas);
        Label("Wait", gm.panelLoad.transform, "Loading the ad...");

        // The four sources are children of the Audio object. Only the menu music gets a clip here,
        // a looping 60 s theme.
        audio.action = Obj("ActionSound", audio.transform).AddComponent<AudioSource>();
        audio.music = Obj("MusicSound", audio.transform).AddComponent<AudioSource>();
        audio.anotherMus = Obj("EffectSound", audio.transform).AddComponent<AudioSource>();
        audio.menuMus = Obj("MenuMusicSound", audio.transform).AddComponent<AudioSource>();
        audio.menuMus.clip = Clip("MenuTheme", 60f);
        audio.menuMus.loop = true;
        audio.musicClips = new[] { Clip("Track1", 180f), Clip("Track2", 200f), Clip("Track3", 160f) };
        audio.click = Clip("Click", 0.1f);
        audio.coins = Clip("Coins", 0.5f);
        audio.win = Clip("Win", 2f);
        audio.lose = Clip("Lose", 2f);
        audio.musicMixer = new AudioMixer { name = "MusicMixer" };

        Spawner spawner = Obj("Spawner").AddComponent<Spawner>();
        // Car0 carries two launchers and Car1 carries one. Both are templates registered with
        // Engine.Prefab.
        spawner.cars = new[] { Car("Car0", 2), Car("Car1", 1) };
        spawner.btnSwitch = weaponSwitch;
        GameObject follow = Obj("FollowCamera");
        follow.AddComponent<Camera>();
        spawner.cam = follow.AddComponent<RCC_Camera>();

        GameObject ai = Obj("AI");
        // AIContoller's limits are left at 0 here, so CreateAI's spawn loops add no humans or
        // skeletons.
        ai.AddComponent<AIContoller>();
        CreateAI create = ai.AddComponent<CreateAI>();
        // Each enemy template carries DestroyGameObject, which is how Program's kill and show
        // commands find enemies.
        create.human = Prefab<DestroyGameObject>("Human").gameObject;
        create.skeleton = Prefab<DestroyGameObject>("Skeleton").gameObject;
        create.crawler = Prefab<DestroyGameObject>("Crawler").gameObject;

        GameObject water = Obj("Water", null, 30, -2, 40);
        water.AddComponent<Collider>();
        water.AddComponent<WaterDeath>();
        // The chest is worth 50 and lies at z 60, in sector 0 before its road block at z 90.
        GameObject chest = Obj("Chest", null, 5, 0, 60);
        chest.AddComponent<Collider>();
        chest.AddComponent<Chest>().score = 50;
        GameObject fire = Obj("Fire", null, -10, 0, 30);
        fire.AddComponent<AudioSource>().clip = Clip("FireLoop", 3f);
        fire.AddComponent<DigitalRuby.PyroParticles.FireConstantBaseScript>();
    }
}
