/*
 * Runs one session of a driving level against waves of enemies. Start restores the saved sector
 * and the car's maximum HP from PlayerPrefs, and Update raises the enemy caps over time. A round
 * ends in one of two ways: CarDamage leads to Death, or SectorClear leads to a slow-motion fade in
 * Scaling. Both endings pass through ScorePlus, which adds the round score to the persisted
 * "Score" total and fills a result panel, and through CheckInternetConnection, which decides
 * whether the ad buttons for doubling are usable. NextSector, ResetGame and MainMenu then continue
 * from those panels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so other scripts can reach this manager once the scene has woken; if
    /// several instances exist, the last one to wake is kept.
    /// </summary>
    public static GameManager inst;
    public Transform[]          startPoints;                                    // стартовые позиции для машин
    public GameObject[]         colliderSectors;                                // Ограничивающие коллайдиры по секторам 
    
    public GameObject           finalChest;                                     // Финальный сундук
    public GameObject           bossPref;                                       // Префаб босса
    public Transform            bossSpawn;                                      // Точка спавна босса

    [Header("Audio")][Space(10)]
    public AudioMixer           carMixer;                                       // Audio Mixer
    public AudioMixerGroup      carGroup;                                       // Audio Mixer Group
    public GameObject           audioSource;                                    // Префаб для 3д звука

    [Header("GUI")][Space(10)]
    public Image                greyTimer;                                      // Закрашивающийся квадрат
    public Button               resetCar;                                       // Кнопка для возвращения машины
    public RectTransform        hpObj;                                          // Объект для своей ХП
    public Image                hpBar;                                          // Счётчик своей ХП
    public GameObject           panelScore;                                     // Скоры за уровень
    public GameObject           panelGameOver;                                  // Game over 
    public GameObject           panelGameWin;                                   // Game win  
    public GameObject           panelMenu;                                      // Меню во время игры
    public GameObject           panelLoad;                                      // Ожидание показа рекламы 
    public Button               watchAD_GameOver;                               // Кнопка для показа 2x скоров 
    public Button               watchAD_SectorClear;                            // --//-- 
    public Button               watchAD_GameWin;                                // --//-- 
    public Text                 score;                                          // Скоры за уровень     
    public Text                 totalScore;                                     // --//--              
    public Text                 scoreWin;                                       // Скоры за уровень     
    public Text                 totalScoreWin;                                  // --//--              
    public Text                 killed;                                         // --//--
    public Text                 chests;                                         // --//--

    [Header("Shake")][Space(5)]
    public float                shakeTime;                                      // Время шейка
    public float                shakeRange;                                     // Диапазон вращения картинки для шейка
    public GameObject           explPref;                                       // Префаб взрыва

    [Header("Enemy Spawn Points")][Space(10)]
    public List<Sector>         sectors;                                        // Точки спавна для зомби
    [HideInInspector]
    public int                  sectorID;                                       // Текущий сектор

    public float                carHP;                                          // Сколько урона выдерживает машина
    /// <summary>
    /// Seconds of scaled game time between each raise of the human cap; timeForMoreSceleton does
    /// the same for skeletons.
    /// </summary>
    public float timeForMoreZombie = 20f;
    public float timeForMoreSceleton = 30f;

    private bool                scaling;                                        // Нужно ли замедление
    private bool                gameIn;                                         // В игре 
    private bool                death;                                          // Состояние смерти
    /// <summary>
    /// Only the scene-leaving coroutines set this, and nothing here clears it, so input stays
    /// blocked until the scene is reloaded.
    /// </summary>
    private bool                action;                                         // Block any action while transition between scenes
    private float               zombieTimer;                                    // Таймер для роста зомби
    private float               skeletonTimer;                                  // Таймер для роста скелетов
    private Quaternion          originalRotation;                               // Стартовая позиция hpObj
    /// <summary>
    /// Stored on the ScoreFloating component of the same GameObject; the setter also rewrites that
    /// component's label, so assigning 0 clears the on-screen counter too.
    /// </summary>
    private int Score                                                           // Набраные скоры
    {
        get { return GetComponent<ScoreFloating>().scoresInRoundInt; }
        set
        {
            ScoreFloating sf = GetComponent<ScoreFloating>();
            sf.scoresInRoundInt = value;
            sf.scoresInRoundTxt.text = "Scores: " + sf.scoresInRoundInt.ToString();
        }
    }
    [HideInInspector]
    public int                  zombieAll;                                      // Всего убито зомби
    [HideInInspector]
    public int                  chestAll;                                       // Всего открыто сундуков
    private float               m_carHP;                                        // Текущая ХП
    private System.Collections.IEnumerator
                                load;                                           // Ссылка на корутину "ожидания показа рекламы"
    private float               timerReset;                                     // Колдаун для возвращения машины на дорогу

    // В случае 2x скорбонуса сохраняется счёт за уровень 
    private int                 m_score;

    void Awake()
    {
        inst = this;

        foreach (Sector sec in sectors)
        {
            sec.radius = new List<float>();

            foreach (Transform t in sec.points)
            {
                // Every point must carry a GizmoObject, otherwise GetComponent returns null and
                // this line throws.
                sec.radius.Add(t.GetComponent<GizmoObject>().radius);
            }
        }
    }

    void Start ()
    {
        HWRWeaponSystem.WeaponSystem.Pool.CreateUsedObject(audioSource, 3);
        // Defaults to sector 0 on a first run or after ResetGameIE has cleared the key.
        sectorID = PlayerPrefs.GetInt("SavePoint", 0);
        gameIn = true;
        zombieTimer = 0;
        AIContoller.manager.maxHumans = 6;
        // carHP is the maximum and m_carHP the current value; the HP bar shows their ratio, so a
        // value of 1 makes damage a fraction of a full bar.
        carHP = PlayerPrefs.GetFloat("HP", 1);
        m_carHP = carHP;
        hpBar.fillAmount = 1f;
        originalRotation = hpObj.transform.rotation;
        // The mixer parameter is in decibels; 0 undoes the -80 that Scaling, Death or the pause
        // menu may have left from an earlier round.
        carMixer.SetFloat("CarVolume", 0);

        // Обозначаем дорожные блоки и сбрасываяем остальные
        for (int i = 0; i < colliderSectors.Length; ++i)
        {
            // Only the current sector's blocking colliders stay active.
            if (i == sectorID)
                colliderSectors[i].SetActive(true);
            else
                colliderSectors[i].SetActive(false);
        }
    }

    void Update()
    {
        // Scaling runs every frame until it clears its own flag; the death check keeps a
        // sector-clear fade from running over a game-over.
        if (scaling && !death)                                                  // если обламался и не умер - замедляемся по времени и переходим к окну со скорами
            Scaling();

        if (gameIn)                                                             // если в игре - рабочий фунционал по таймеру и открытию зомби  
            UpdateMaxZombie();

        UpdateGUI();                                                            // пересчёт гуя
    }

    // Кнопка для возвращения машины
    void UpdateGUI()
    {
        if (timerReset > 0)
        {
            // The cooldown runs on unscaled time, so it keeps counting while the game is paused;
            // with 30 s left the grey fill is 30 / 60 = 0.5.
            greyTimer.fillAmount = timerReset / 60f;
            timerReset -= Time.unscaledDeltaTime;
        }
        else
        {
            // Re-enabled on every frame once the 60 s cooldown set by ResetCar has run out.
            resetCar.interactable = true;
            greyTimer.fillAmount = 0f;
        }
    }

    void UpdateMaxZombie()
    {
        // Scaled time is used here, so the timers stop while timeScale is 0. With the default 20 s
        // the cap climbs one step per interval from 6 to 12, which takes about two minutes;
        // skeletons climb to at most 4, one per 30 s by default.
        if (zombieTimer > timeForMoreZombie)
        {
            if (AIContoller.manager.maxHumans < 12)
                AIContoller.manager.maxHumans++;
            zombieTimer = 0;
        }
        else
        {
            zombieTimer += Time.deltaTime;
        }

        if (skeletonTimer > timeForMoreSceleton)
        {
            if (AIContoller.manager.maxSkeletons < 4)
                AIContoller.manager.maxSkeletons++;
            skeletonTimer = 0;
        }
        else
        {
            skeletonTimer += Time.deltaTime;
        }
    }

    /// <summary>
    ///  Замедление, затухание музыки и затухания звука машины
    ///  При достижении конкретной величины, timeScale = 0 и открывается окошка со скорами или сообщение о переходе в новую главу
    /// </summary>
    void Scaling()
    {
        // A Lerp toward 0 with factor unscaledDeltaTime * 2 gives an exponential decay. At 60 fps
        // the factor is about 0.033, so timeScale falls below 0.2 in roughly 48 frames (about 0.8
        // s). Unscaled time is needed because scaled delta shrinks along with timeScale.
        Time.timeScale = Mathf.Lerp(Time.timeScale, 0f, Time.unscaledDeltaTime * 2f);
        // Computed from the timeScale just lowered rather than from the current volume, so the
        // music follows the slowdown at timeScale * (1 - factor).
        AudioManager.inst.music.volume = Mathf.Lerp(Time.timeScale, 0f, Time.unscaledDeltaTime * 2f);

        float vol;
        carMixer.GetFloat("CarVolume", out vol);
        // Eases the car volume toward -80 dB, which is effectively silence, at the same rate.
        vol = Mathf.Lerp(vol, -80f, Time.unscaledDeltaTime * 2f);
        carMixer.SetFloat("CarVolume", vol);

        // Ending
        if(Time.timeScale < .2f)
        {
            StartCoroutine(CheckInternetConnection());

            // death is false on this path, so ScorePlus updates ScorePanel rather than the
            // game-over panel.
            ScorePlus();
            AudioManager.inst.music.volume = 0f;

            AudioManager.inst.PlaySound(2);
            scaling = false;
            carMixer.SetFloat("CarVolume", -80f);
            Time.timeScale = 0f;

            // Sector 9 is the one NextSector fills with the boss, so clearing it shows the win
            // panel with the banked round score instead of the per-sector score panel.
            if (sectorID != 9)
            {
                panelScore.SetActive(true);
            }
            else
            {
                scoreWin.text = m_score.ToString();
                totalScoreWin.text = PlayerPrefs.GetInt("Score", 0).ToString();
                panelGameWin.SetActive(true);
            }
            CreateAI.inst.createHumans = false;
            CreateAI.inst.createCrawler = false;

            HWRWeaponSystem.WeaponLauncher[] wl = FindObjectsOfType<HWRWeaponSystem.WeaponLauncher>();
            foreach (HWRWeaponSystem.WeaponLauncher w in wl)
                w.ShowCrosshair = false;
        }
    }

    public void SectorClear(int id)
    {
        // The save point is written at once, so a reload after a clear starts from the next
        // sector; sectorID itself changes only in NextSector.
        PlayerPrefs.SetInt("SavePoint", id);
        scaling = true;
        gameIn = false;
    }

    public void CarDamage(float damage)
    {
        // Hits that land after HP reaches zero are ignored, so StartDeath is started only once.
        if (m_carHP <= 0)
            return;

        m_carHP -= damage;
        // With carHP 1 and a hit of 0.25 from full health, the bar fills to 0.75.
        hpBar.fillAmount = m_carHP / carHP;
        StartCoroutine(HPShake());

        if (m_carHP <= 0)
        {
            // Death waits 2 s of real time inside StartDeath so the explosion can play.
            StartCoroutine(StartDeath());
        }
    }

    public void Death()
    {
        // Unlike a sector clear there is no fade: time is stopped immediately and the flag also
        // stops Update from starting Scaling.
        death = true;
        StartCoroutine(CheckInternetConnection());
        AudioManager.inst.StopSound();

        AudioManager.inst.music.volume = 0f;
        AudioManager.inst.PlaySound(1);
        ScorePlus();
        carMixer.SetFloat("CarVolume", -80f);
        Time.timeScale = 0f;

        HWRWeaponSystem.WeaponLauncher[] wl = FindObjectsOfType<HWRWeaponSystem.WeaponLauncher>();
        foreach (HWRWeaponSystem.WeaponLauncher w in wl)
            w.ShowCrosshair = false;
    }

    public void GameMenu()
    {
        if (action)
            return;

        AudioManager.inst.Click();

        // Toggles the pause menu. Opening it stops time, mutes the car and hides crosshairs;
        // closing it restores all three.
        if (panelMenu.activeSelf)
        {
            HWRWeaponSystem.WeaponLauncher[] wl = FindObjectsOfType<HWRWeaponSystem.WeaponLauncher>();
            foreach (HWRWeaponSystem.WeaponLauncher w in wl)
                w.ShowCrosshair = true;

            carMixer.SetFloat("CarVolume", 0f);
            panelMenu.SetActive(false);
            AudioManager.inst.ExitMenu();
            Time.timeScale = 1f;
        }
        else
        {
            HWRWeaponSystem.WeaponLauncher[] wl = FindObjectsOfType<HWRWeaponSystem.WeaponLauncher>();
            foreach (HWRWeaponSystem.WeaponLauncher w in wl)
                w.ShowCrosshair = false;

            carMixer.SetFloat("CarVolume", -80f);
            panelMenu.SetActive(true);
            AudioManager.inst.PlayMenuMusic();
            Time.timeScale = 0f;
        }
    }

    /// <summary>
    /// Starts the sector saved by SectorClear: it resets the enemy caps and timers, picks what to
    /// spawn, moves the car to that sector's start point and unpauses.
    /// </summary>
    public void NextSector()
    {
        if (action)
            return;

        AudioManager.inst.StopSound();
        AudioManager.inst.Click();
        m_score = 0;

        int savePoint = PlayerPrefs.GetInt("SavePoint", 0);
        sectorID = savePoint;
        AIContoller.manager.maxHumans = 6;
        AIContoller.manager.maxSkeletons = 0;
        zombieTimer = 0;
        skeletonTimer = 0;

        // производим спавн в зависимости от перехода на новую главу
        if (sectorID == 8)    // крауллер
            CreateAI.inst.createCrawler = true;
        else if (sectorID != 9)                                                 // люди и скелеты
            CreateAI.inst.createHumans = true;
        else                                                                    // босс
            Instantiate(bossPref, bossSpawn.position, bossSpawn.rotation);

        RCC_CarControllerV3 rcc = FindObjectOfType<RCC_CarControllerV3>();
        // The car is placed by the save point read above, the same index used for the colliders
        // below.
        rcc.transform.position = startPoints[savePoint].position;
        rcc.transform.rotation = startPoints[savePoint].rotation;

        // Обозначаем дорожные блоки и сбрасываяем остальные
        for (int i = 0; i < colliderSectors.Length; ++i)
        {
            if(savePoint == i)
                colliderSectors[i].SetActive(true);
            else
                colliderSectors[i].SetActive(false);
        }

        Time.timeScale = 1f;
        AudioManager.inst.music.volume = 1f;
        carMixer.SetFloat("CarVolume", 0f);

        HWRWeaponSystem.WeaponLauncher[] wl = FindObjectsOfType<HWRWeaponSystem.WeaponLauncher>();
        foreach (HWRWeaponSystem.WeaponLauncher w in wl)
            w.ShowCrosshair = true;

        // обнуление объектов перед новым сектором
        DestroyGameObject[] dgo = FindObjectsOfType<DestroyGameObject>();
        foreach (DestroyGameObject d in dgo)
            d.SetDestroy(0);

        Chest[] ch = FindObjectsOfType<Chest>();
        foreach (Chest c in ch)
            c.DestroyChest();

        AIContoller.manager.currentHumans = 0;
        panelScore.SetActive(false);

        // Re-enables the cap growth in Update that SectorClear switched off.
        gameIn = true;
    }

    // Начисление 2xScore
    public void BtnDoubleScore()
    {
        if (action)
            return;

        // The loading panel is only shown when the ad call reports success; load keeps the
        // enumerator so DoubleScore can stop it.
        if (AdsManager.Instance && AdsManager.Instance.ShowAdsReward())
        {
            load = LoadBlockPanel();
            StartCoroutine(load);
        }
    }

    public void DoubleScore()
    {
        StopCoroutine(load);
        panelLoad.SetActive(false);

        // ScorePlus has already added m_score to the total once, so adding it again doubles it.
        // For example, a total of 100 and m_score 50 become 150 in ScorePlus and 200 here, and the
        // labels show "100   (x2)".
        if (m_score != 0)                                                       // выданные очки во время действия атоматически перешли в общие.
        {                                                                       // поэтому добавляем дубль
            int score = PlayerPrefs.GetInt("Score", 0);
            score += m_score;
            PlayerPrefs.SetInt("Score", score);
        }

        int totalScoreUpdate = PlayerPrefs.GetInt("Score", 0);

        // The labels of every result panel are written, so whichever panel is open shows the
        // doubled value.
        score.text = (m_score * 2).ToString() + "   (x2)";
        totalScore.text = totalScoreUpdate.ToString();
        ScorePanel.inst.score.text = (m_score * 2).ToString() + "   (x2)";
        ScorePanel.inst.totalScore.text = totalScoreUpdate.ToString();

        scoreWin.text = (m_score * 2).ToString() + "   (x2)";
        totalScoreWin.text = totalScoreUpdate.ToString();

        // All three ad buttons are disabled so the bonus cannot be claimed twice.
        watchAD_GameOver.interactable = false;
        watchAD_SectorClear.interactable = false;
        watchAD_GameWin.interactable = false;
    }

    System.Collections.IEnumerator LoadBlockPanel()
    {
        panelLoad.SetActive(true);
        // Real time is needed because the game is paused with timeScale 0 when this panel appears.
        yield return new WaitForSecondsRealtime(3);
        panelLoad.SetActive(false);
    }

    public void ResetGame()
    {
        if (action)
            return;

        StartCoroutine(ResetGameIE());
    }

    System.Collections.IEnumerator ResetGameIE()
    {
        // Set before the 0.4 s click delay, so a second press during the delay is ignored.
        action = true;

        AudioManager.inst.Click();
        yield return new WaitForSecondsRealtime(.4f);
        // Resetting full HP and save point 0 before the reload means Start reads these defaults.
        PlayerPrefs.SetFloat("HP", 1f);
        PlayerPrefs.SetInt("SavePoint", 0);
        carMixer.SetFloat("CarVolume", 0f);
        Time.timeScale = 1f;
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void ResetCar()
    {
        // 60 s matches the divisor UpdateGUI uses to draw the grey cooldown fill.
        timerReset = 60f;
        resetCar.interactable = false;

        Transform location = FindObjectOfType<RCC_CarControllerV3>().transform;
        float nearestDistance = float.MaxValue;

        Transform nearest = location;
        // Picks the nearest point of the current sector by squared distance. If the sector has no
        // points, nearest stays the car itself, so the car is only levelled and lifted in place.
        foreach (Transform t in sectors[sectorID].points)
        {
            float r = (location.position - t.position).sqrMagnitude;
            if (r < nearestDistance)
            {
                nearestDistance = r;
                nearest = t;
            }
        }
        // Only the point's yaw is kept, so a flipped car is set upright, and it is dropped from 3
        // units above the point.
        location.rotation = Quaternion.Euler(0, nearest.eulerAngles.y, 0);
        location.position = new Vector3(nearest.position.x, nearest.position.y + 3f, nearest.position.z);
    }

    public void MainMenu(bool score)
    {
        if (action)
            return;

        StartCoroutine(MainMenuIE(score));
    }

    System.Collections.IEnumerator MainMenuIE(bool score)
    {
        action = true;

        AudioManager.inst.Click();
        yield return new WaitForSecondsRealtime(.4f);
        Time.timeScale = 1f;

        // When score is true, the unbanked round score is added to the total before leaving.
        if (score)
            ScorePlus();

        LoadingManager.LoadScene(1);
    }

    private void ScorePlus()
    {
        // A round that ends by death or sector clear fills its panel even with a zero score. On
        // the way out of the scene (action set) a zero score is skipped, so nothing is added twice.
        if (Score != 0 || !action)
        {
            // For example, a stored total of 100 and a round Score of 30 save 130, with m_score =
            // 30 kept for doubling.
            int score = PlayerPrefs.GetInt("Score", 0);
            score += Score;
            m_score = Score;
            PlayerPrefs.SetInt("Score", score);

            if (death)
            {
                this.score.text = m_score.ToString();
                totalScore.text = score.ToString();
                killed.text = zombieAll.ToString();
                chests.text = chestAll.ToString();
                panelGameOver.SetActive(true);
            }
            else
            {
                ScorePanel.inst.ScoreUpdate();
            }
            // Clearing Score keeps a later call from adding the same points again.
            Score = 0;
        }
    }

    System.Collections.IEnumerator StartDeath()
    {
        death = true;

        RCC_CarControllerV3 rcc = FindObjectOfType<RCC_CarControllerV3>();
        rcc.KillEngine();
        // The explosion is parented to the car, one unit ahead and half a unit up from its pivot.
        Instantiate(explPref, rcc.transform.position + rcc.transform.forward + rcc.transform.up * .5f, rcc.transform.rotation, rcc.transform);

        yield return new WaitForSecondsRealtime(2f);

        Death();
    }

    System.Collections.IEnumerator HPShake()
    {
        // Every shake starts from and returns to the saved rotation, so overlapping shakes from
        // rapid hits do not drift. With a shakeRange of 10, each frame z falls in [-5, 5].
        hpObj.transform.rotation = originalRotation;
        float elapsed = 0.0f;

        while (elapsed < shakeTime)
        {
            // elapsed advances in scaled time, so the shake lasts shakeTime seconds of game time.
            elapsed += Time.deltaTime;
            float z = Random.value * shakeRange - shakeRange * .5f;
            hpObj.transform.eulerAngles = originalRotation.eulerAngles + new Vector3(0, 0, z);
            yield return null;
        }
        hpObj.transform.rotation = originalRotation;

    }

    System.Collections.IEnumerator CheckInternetConnection()
    {
        // The ad buttons stay disabled until the web request finishes, and are re-enabled only if
        // it returned no error.
        watchAD_SectorClear.interactable = false;
        watchAD_GameOver.interactable = false;
        watchAD_GameWin.interactable = false;
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error == null)
        {
            watchAD_GameOver.interactable = true;
            watchAD_SectorClear.interactable = true;
            watchAD_GameWin.interactable = true;
        }
        www.Dispose();
    }
}
