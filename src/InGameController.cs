/*
 * Runs the in-game scene: it loads the stage prefab named by Common.nowStageData, drives the HUD,
 * turns buttons and the Escape key into shooting, reloading, weapon changes and TNT, and builds
 * the result screen for Single, Mini, Infiniti and Multi modes. Awake sets the layout and starts
 * the Initilaize coroutine, which swaps in the stage controller and calls OnGameStart. OnGameStart
 * resets per-round state and starts GameStartCount, whose 2.5 s countdown sets isGameStart and
 * starts the StageController. While isGameStart is true, FixedUpdate fires the gun and ticks
 * timers, and the public UpdateScore, UpdateHp, GameOver and GameClear calls feed the Result
 * coroutine. In Multi, packets sent and received through NetworkManager fill the isPlayerEndGame
 * flags, and EndMulti uses them to decide when Result runs; pause, dialogs and tutorials set
 * Time.timeScale to 0 and their close handlers set it back to 1.
 */
using Assets.Scripts.Util;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InGameController : MonoBehaviour
{
    public BarricadeDefenseAlarmController barricadeDefenseAlarmController;
    public GameObject debugJoystickMoveButton, debugWeaponSelect;

    public UIRoot uiRoot;
    public Camera uiCamera;
    public GameObject arrowObjectUIGroup;
    /// <summary>
    /// Pool of radar arrows, one per entry of stageController.zombieContainers; if left empty in
    /// the inspector, ResetAlretArrow fills it with 100 instances.
    /// </summary>
    public GameObject[] arrowObjects;

    /// <summary>
    /// The top and bottom anchors get fixed pixel offsets in Awake on iPhone X devices;
    /// centerAnchor is the parent for the charge shop opened by OnChargeButton.
    /// </summary>
    public UIAnchor topAnchor, topLeftAnchor, topRightAnchor, bottomAnchor, bottomRightAnchor, centerAnchor;

    public GameObject loadingTopPanel, stageSuccessResult, miniGameSuccessResult, stageFailResult, pauseObject;

    public UltimateJoystick joystickController;
    public PlayerController playerController;
    public StageController stageController;
    public MultiTopViewContainer multiTopViewContainer;
    public MultiResultContainer multiResultContainer;
    public MiniGameTopViewContainer miniGameTopViewContainer;
    public UILabel startGroupLabel;

    public GameObject aimPointSR, aimPointAR, warringUI, scoreEffect, scoreSurvivorEffect, comboObject;

    public GameObject srScope, aimPointSR_Display_Cross;

    public UIButton tntButton, settingButton;
    public UITexture zombieBlood;
    public UITextList debugView;
    public GameObject debugViewObject;
    public UILabel hpLabel;

    public UILabel tntLabel;
    public UILabel scoreLabel;

    public GameObject zombieCountGageObject;
    public UIProgressBar zombieCountGage;
    public UISprite zombieCountGageEdge;
    public UISprite zombieCountInfiniti;

    public GameObject multiZombieCountGageObject;
    public UIProgressBar multiZombieCountGage;
    public UISprite multiZombieCountGageEdge;

    /// <summary>
    /// Both arrays are indexed by weapon slot, 0 or 1, the same index as
    /// GameManager.Instance.gameEquipGunIndex; infinitiMagazine holds the per-slot badge shown
    /// while the bonus magazine timer runs.
    /// </summary>
    public GameObject[] weapon, infinitiMagazine;
    public UILabel[] infinitiMagazineLabel;

    /// <summary>
    /// Per-slot bullet gauges whose fillAmount UpdateWeaponBulletCount sets to remaining over
    /// maximum bullets.
    /// </summary>
    public UISprite[] gunRemainBulletGage;

    public GameObject bonusInfinitiMagazineEffect, bonusHPEffect, bonusGoldEffect, unLockItemAlarmObject, tntWarnigAlarmUI;
    /// <summary>
    /// While true, sending the app to the background opens the exit dialog (see
    /// OnApplicationPause). It is set false just before an interstitial ad or the store page takes
    /// the app away, and OnGameStart sets it back to true.
    /// </summary>
    bool isApplicationPause = true;

    public UISlider moveSpeedSlider;

    public GameObject gameButton, tutorialButton;

    public GameObject stageTutorial;

    public GameObject weaponChangeTutorial;

    public GameObject tntTutorial;

    public GameObject noAdBannerBG, inGameTNTBuy, systemMessageObject;
    public UILabel inGameTNTBuyPrice;

    public GameObject moveSpeedButtonDown, moveSpeedButtonUp;

    /// <summary>
    /// Automatic-fire clock: fireTime adds up frame time while the trigger is held, and firedTime
    /// is the fireTime value after which the next shot may go; both are reset to 0 on release.
    /// </summary>
    float fireTime, firedTime;
    /// <summary>
    /// isShoot is true while the fire button is held. isSiperFired latches after one shot of a
    /// single-shot gun (SR, shotgun or pistol), so each press fires once until OnNonShoot clears
    /// it.
    /// </summary>
    bool isShoot, isSiperFired;
    /// <summary>
    /// Gate for all gameplay input and timers. It turns true only at the end of the GameStartCount
    /// countdown or when a pause or dialog is closed, and turns false on pause, exit dialog and
    /// Result.
    /// </summary>
    public bool isGameStart;
    /// <summary>
    /// Local copy of Common.mainUserInfo.currentTNTCount shown in tntLabel; OnTntBomb decrements
    /// both together.
    /// </summary>
    int tntRemainCount;
    public int totalScore;
    /// <summary>
    /// Round statistics shown on the result screens; comboCount is the current chain and
    /// totalComboCount the longest chain of the round.
    /// </summary>
    int totalKill, totalHeadShotKill, totalComboCount, comboCount;
    /// <summary>
    /// Set once by UpdateZombieIndecation so Update starts that endless coroutine only on the first
    /// frame.
    /// </summary>
    bool isChecking;
    /// <summary>
    /// Time.time of the last kill that counted toward the combo; 0 means no kill has been counted
    /// yet.
    /// </summary>
    float comboTime;
    /// <summary>
    /// True during the one-second wait in OnClickStageTutorialClear, while Update ignores the
    /// Escape key.
    /// </summary>
    bool isStageTutorial;

    /// <summary>
    /// Two-entry debug values, one per weapon slot, changed in steps of 0.1 by the debug bound
    /// buttons.
    /// </summary>
    public float[] debugBounceValue_x = new float[2], debugBounceValue_y = new float[2];

    // Use this for initialization
    void Awake()
    {
        // UIEventListener.onPress reports both press and release, which the handlers turn into the
        // hold-to-repeat flags read by Update.
        moveSpeedButtonDown.AddComponent<UIEventListener>().onPress = OnSetMoveSpeedButtonDownKeyPress;
        moveSpeedButtonUp.AddComponent<UIEventListener>().onPress = OnSetMoveSpeedButtonUpKeyPress;

        // When this scene is started without the app's normal startup, Prefs.init is false and the
        // managers, string table, game data and user data are initialised here so the rest of the
        // scene can use them.
        if (!Prefs.init)
        {
            Prefs.Initialize();
            LoginManager.Instance.Initialize();
            LocalStringDatabase.Initialize(Common.GetSystemLanguage());
            GameDataBase.GetInstance().LoadData();
            SoundManager.Instance.InitializeBGM();
            Common.mainUserInfo = new UserInfo();
            Common.mainUserInfo.LoadData();

            Common.mainUserInfo.currentStageIndex = 80;
            GameManager.Instance.SetTotalUserCurrentSurvivorsData();
            NetworkManager.Instance.Init();
        }

        // The no-ad banner background is shown only for users who bought ad removal.
        if (Common.mainUserInfo.isNoAdPurchased)
        {
            noAdBannerBG.SetActive(true);
        }
        else
        {
            noAdBannerBG.SetActive(false);
        }

        debugViewObject.gameObject.SetActive(false);
        debugJoystickMoveButton.SetActive(false);

        // Picks how the UI root scales. Example: on a 1080x2340 screen height over width is 2.17,
        // above 16/9 = 1.78, so the UI fits the width; on a 1920x1080 screen the ratio is 0.56, so
        // it fits the height.
        if (PlatformToolsManager.Instance.isiPhoneXDevice)
        {
            uiRoot.fitWidth = true;
            uiRoot.fitHeight = false;
            // On iPhone X the top anchors move down 110 px and the bottom anchors up 100 px, on
            // top of fitting by width.
            topAnchor.pixelOffset = new Vector2(0, -110);
            topLeftAnchor.pixelOffset = new Vector2(0, -110);
            topRightAnchor.pixelOffset = new Vector2(0, -110);
            bottomAnchor.pixelOffset = new Vector2(0, 100);
            bottomRightAnchor.pixelOffset = new Vector2(0, 100);
        }
        else if ((float)Screen.height / (float)Screen.width > 16f / 9f)
        {
            uiRoot.fitWidth = true;
            uiRoot.fitHeight = false;
        }
        else
        {
            uiRoot.fitWidth = false;
            uiRoot.fitHeight = true;
        }

        isGameStart = false;
        inGameTNTBuy.SetActive(false);
        systemMessageObject.SetActive(false);
        // The rest of the setup runs as a coroutine so it can wait 0.1 s before turning the
        // joystick off and starting the round.
        StartCoroutine(Initilaize());
    }

    IEnumerator Initilaize()
    {
        // Clears any bonus infinite magazine left in the GameManager singleton from a previous
        // scene, and hides both slot badges.
        GameManager.Instance.isGetInfinitiMagazine = false;
        GameManager.Instance.infinitiMagazineCurrentTime = 0;
        infinitiMagazine[0].gameObject.SetActive(false);
        infinitiMagazine[1].gameObject.SetActive(false);
        tutorialButton.SetActive(false);
        stageTutorial.SetActive(false);
        weaponChangeTutorial.SetActive(false);
        tntTutorial.SetActive(false);
        isMultiPauseLeaveRoom = false;

        // The loading panel stays up until one of the mode branches below or OnGameStart hides it;
        // Update also ignores Escape while it is visible.
        loadingTopPanel.SetActive(true);
        startGroupLabel.gameObject.SetActive(false);
        // The joystick component is enabled here and disabled again after the 0.1 s wait below;
        // GameStartCount enables it once the countdown ends.
        joystickController.GetComponent<UltimateJoystick>().enabled = true;
        isMultiGameEnd = false;
        if (!SoundManager.Instance.IsPlayBGM())
        {
            SoundManager.Instance.PlayBGM(BGMSound.bgm_ingame);
        }

        playerController.Initialize();

        // Disconnect callbacks are set in every mode; the packet handlers and the room-leave
        // callback only in Multi.
        NetworkManager.Instance.OnDisconnectedRival = OnDisconnectedRival;
        NetworkManager.Instance.OnDisconnected = OnDisconnected;

        // Multi shows the boss HP gauge (multiZombieCountGage) in place of the zombie count gauge
        // used by the other modes.
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            NetworkManager.Instance.OnLeavedRoom = OnLeavedRoom;
            NetworkManager.Instance.SetEventRecvFunction(PacketHeader.BossHit, OnRecvHitBoss);
            NetworkManager.Instance.SetEventRecvFunction(PacketHeader.PlayerHit, OnRecvPlayerHit);
            NetworkManager.Instance.SetEventRecvFunction(PacketHeader.PlayerScore, OnRecvPlayerScore);
            NetworkManager.Instance.SetEventRecvFunction(PacketHeader.EndGame, OnRecvEndGame);
            NetworkManager.Instance.SetEventRecvFunction(PacketHeader.EmoticonChat, OnRecvEmoticonChat);
            multiZombieCountGageObject.SetActive(true);
            zombieCountGageObject.SetActive(false);
        }
        else
        {
            multiZombieCountGageObject.SetActive(false);
            zombieCountGageObject.SetActive(true);
        }

        // With no stage chosen, the scene was opened on its own: the StageController already in
        // the scene is matched by GameObject name against each stagePrefName, and the mode is
        // forced to Single. If no name matches, nowStageData stays null.
        if (Common.nowStageData == null)
        {
            stageController = FindObjectOfType<StageController>();
            GameManager.Instance.gamePlayMode = GamePlayMode.Single;
            for (int i = 0; i < GameDataBase.GetInstance().stageDatase.Count; i++)
            {
                StageData stageData = GameDataBase.GetInstance().stageDatase[i];
                if (stageData.stagePrefName == stageController.name)
                {
                    Common.nowStageData = GameDataBase.GetInstance().stageDatase[i];
                    break;
                }
            }
            Common.mainUserInfo.currentStageIndex = 80;
        }
        
        // The stage controller comes from a prefab under Prefabs/StageLevelData named by
        // stagePrefName, instantiated fresh for this scene.
        GameObject stageLevelDataSource = Instantiate(Common.ResourceLoad("Prefabs/StageLevelData/" + Common.nowStageData.stagePrefName, FileType.prefab)) as GameObject;
        if (null == stageLevelDataSource)
        {
            Debug.LogError("Not found stage level data.");
            yield return null;
        }

        // Any controller found in the scene or set in the inspector is destroyed so the freshly
        // instantiated one is the only StageController in use.
        if (null != stageController)
        {
            Destroy(stageController.gameObject);
        }

        stageController = stageLevelDataSource.GetComponent<StageController>();
        stageController.Init(Common.nowStageData);

        // The infinity mark on the zombie gauge is shown only in Infiniti mode, where
        // UpdateEnemyCount draws a fixed gauge.
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Infiniti)
        {
            zombieCountInfiniti.gameObject.SetActive(true);
        }
        else
        {
            zombieCountInfiniti.gameObject.SetActive(false);
        }

        isShoot = false;
        isSiperFired = false;

        // isInit true resets the HP label colour to white in case the last round left it red.
        UpdateHp(playerController.currentHp, true);
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            UpdateBossHP(GameDataBase.GetInstance().multiBossHP, GameDataBase.GetInstance().multiBossHP);
        }
        else
        {
            UpdateEnemyCount(stageController.zombieCreateCount, stageController.stageData.zombieCount);
        }
        // Starts the HUD on slot 0, matching the gameEquipGunIndex that MoveLobby resets to 0 on
        // leaving.
        SelectWeapon(0);

        tntRemainCount = Common.mainUserInfo.currentTNTCount;
        tntLabel.text = tntRemainCount.ToString();
        tntButton.enabled = true;

        totalScore = 0;
        totalKill = 0;
        totalHeadShotKill = 0;
        totalComboCount = 0;
        scoreLabel.text = totalScore.ToString();

        // Each slot icon uses the weapon prefName with "Thum" appended as its sprite name.
        weapon[0].transform.Find("IconGroup/Icon").GetComponent<UISprite>().spriteName = playerController.gunController.userCurrentWeapon[0].prefName + "Thum";
        weapon[1].transform.Find("IconGroup/Icon").GetComponent<UISprite>().spriteName = playerController.gunController.userCurrentWeapon[1].prefName + "Thum";

        // SR guns use the scope overlay and the SR aim point; every other gun type uses the AR aim
        // point.
        if (playerController.gunController.equipGunType == GunType.SR)
        {
            aimPointSR.SetActive(true);
            aimPointAR.SetActive(false);
            srScope.SetActive(true);
        }
        else
        {
            aimPointSR.SetActive(false);
            aimPointAR.SetActive(true);
            srScope.SetActive(false);
        }

        yield return new WaitForSeconds(0.1f);
        joystickController.GetComponent<UltimateJoystick>().enabled = false;

        // This captures the base turn speed at setup.
        cameraTurnSpeed = playerController.playerCameraController.m_TurnSpeed;

        // In Multi both branches hide the loading panel and start the round the same way; only
        // after OnGameStart does the top view get shown and given EndMulti as its end callback.
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            if (!MultiAIManager.Instance.isMultiAIStart)
            {
                loadingTopPanel.SetActive(false);
                multiTopViewContainer.gameObject.SetActive(false);
                OnGameStart();
            }
            else
            {
                loadingTopPanel.SetActive(false);
                multiTopViewContainer.gameObject.SetActive(false);
                OnGameStart();
            }

            multiTopViewContainer.gameObject.SetActive(true);
            multiTopViewContainer.Init(EndMulti);
        }
        else if (GameManager.Instance.gamePlayMode == GamePlayMode.Mini)
        {
            miniGameTopViewContainer.gameObject.SetActive(true);
            miniGameTopViewContainer.Init(EndMiniGame);
            OnGameStart();
        }
        else
        {
            loadingTopPanel.SetActive(false);
            multiTopViewContainer.gameObject.SetActive(false);
            miniGameTopViewContainer.gameObject.SetActive(false);
            OnGameStart();
        }

        // Maps turn speed to the slider: changeValue = (maxMoveSpeed - m_TurnSpeed) * 10 and the
        // slider is (20 - changeValue) / 20. Example: max 3.0 and turn speed 2.0 give changeValue
        // 10 and slider 0.5; each 0.1 of turn speed is 0.05 of slider.
        float changeValue = (playerController.playerCameraController.maxMoveSpeed - playerController.playerCameraController.m_TurnSpeed) * 10;
        moveSpeedSlider.sliderValue = (20 - changeValue) / 20;
        // Baseline that OnSetMoveSpeed compares the slider against to tell which way it moved.
        moveSpeedSliderValue = moveSpeedSlider.sliderValue;
        // The thumb label shows turn speed times ten, so 2.0 is shown as "20".
        moveSpeedSlider.transform.Find("Thumb/Label").GetComponent<UILabel>().text = (playerController.playerCameraController.m_TurnSpeed * 10).ToString("#,##0");

        // The debug panel only refreshes when it is active; Awake deactivates it, so this runs
        // only if something turns it back on before this point.
        if (debugJoystickMoveButton.activeInHierarchy)
        {
            debugJoystickMoveButton.transform.Find("Label").GetComponent<UILabel>().text = playerController.playerCameraController.m_TurnSpeed.ToString();
            if (playerController.playerCameraController.speedSmooth)
                debugJoystickMoveButton.transform.Find("Smooth/Label").GetComponent<UILabel>().text = "Smooth ON";
            else
                debugJoystickMoveButton.transform.Find("Smooth/Label").GetComponent<UILabel>().text = "Smooth OFF";

            debugJoystickMoveButton.transform.Find("WeaponBound/weaponTitle").GetComponent<UILabel>().text = playerController.gunController.userCurrentWeapon[GameManager.Instance.gameEquipGunIndex].name;
            // Positive bounce values are shown with an explicit "+"; zero and negative ones use
            // the format's own sign.
            if (debugBounceValue_x[GameManager.Instance.gameEquipGunIndex] > 0)
                debugJoystickMoveButton.transform.Find("WeaponBound/BoundValue_X").GetComponent<UILabel>().text = "+" + debugBounceValue_x[GameManager.Instance.gameEquipGunIndex].ToString("#,##0.0");
            else
                debugJoystickMoveButton.transform.Find("WeaponBound/BoundValue_X").GetComponent<UILabel>().text = debugBounceValue_x[GameManager.Instance.gameEquipGunIndex].ToString("#,##0.0");

            if (debugBounceValue_y[GameManager.Instance.gameEquipGunIndex] > 0)
                debugJoystickMoveButton.transform.Find("WeaponBound/BoundValue_Y").GetComponent<UILabel>().text = "+" + debugBounceValue_y[GameManager.Instance.gameEquipGunIndex].ToString("#,##0.0");
            else
                debugJoystickMoveButton.transform.Find("WeaponBound/BoundValue_Y").GetComponent<UILabel>().text = debugBounceValue_y[GameManager.Instance.gameEquipGunIndex].ToString("#,##0.0");
        }

        // joystickTurnSpeed is the base turn speed that OnNonShoot and ShowUIZombieBlood restore
        // after they change m_TurnSpeed.
        joystickTurnSpeed = playerController.playerCameraController.m_TurnSpeed;
        yield return null;
    }

    void Start()
    {
    }

    /// <summary>
    /// Builds the arrow pool on first use and hides every arrow; called when the arrow coroutine
    /// starts and at each OnGameStart so no arrow from the last round stays on screen.
    /// </summary>
    private void ResetAlretArrow()
    {
        if (arrowObjects == null || arrowObjects.Length <= 0)
        {
            // The pool is a fixed 100 arrows, each parented to arrowObjectUIGroup at local origin
            // with unit scale.
            arrowObjects = new GameObject[100];
            GameObject arrowObjectSource = Common.ResourceLoad("Prefabs/UI/RadarArrow", FileType.prefab, true) as GameObject;
            for (int i = 0; i < arrowObjects.Length; i++)
            {
                arrowObjects[i] = Instantiate(arrowObjectSource, arrowObjectUIGroup.transform);
                arrowObjects[i].transform.localPosition = Vector3.zero;
                arrowObjects[i].transform.localScale = Vector3.one;
            }
        }

        for (int i = 0; i < arrowObjects.Length; i++)
        {
            arrowObjects[i].SetActive(false);
        }
    }

    /// <summary>
    /// Endless per-frame coroutine that points an edge arrow at each live zombie outside the player
    /// camera's view. Zombie i is paired with arrow i, so zombieContainers must hold no more
    /// entries than the pool has arrows.
    /// </summary>
    IEnumerator UpdateZombieIndecation()
    {
        isChecking = true;
        ResetAlretArrow();
        while (true)
        {
            for (int i = 0; i < stageController.zombieContainers.Count; i++)
            {
                ZombieMoveController zombie = stageController.zombieContainers[i];
                GameObject arrow = arrowObjects[i];

                // Inactive zombies, zombies on screen and dead zombies all hide their arrow.
                if (!zombie.gameObject.activeInHierarchy)
                {
                    arrow.SetActive(false);
                }
                else
                {
                    Vector3 wp = playerController.playerCamera.WorldToScreenPoint(zombie.gameObject.transform.position);
                    // A zombie counts as on screen when its screen-space point lies inside the
                    // camera's pixel rectangle.
                    Rect zoneCam = playerController.playerCamera.pixelRect;
                    if (zoneCam.Contains(wp) || zombie.isDie)
                    {
                        arrow.SetActive(false);
                    }
                    else
                    {
                        if (zoneCam.Contains(wp) == false)
                        {
                            // The arrow gets one colour when the zombie is within 30 world units
                            // of the player and another when it is farther away.
                            if (Vector3.Distance(zombie.gameObject.transform.position, playerController.transform.position) < 30)
                            {
                                arrow.transform.Find("Arrow").GetComponent<UISprite>().color = NGUIMath.HexToColor(0xFF0000FF);
                            }
                            else
                            {
                                arrow.transform.Find("Arrow").GetComponent<UISprite>().color = NGUIMath.HexToColor(0x00DFFFFF);
                            }

                            // The arrow is first placed at the zombie's top (position raised by
                            // its Y scale) mapped from player viewport to UI world space, which
                            // gives the arrow its height.
                            Vector3 wv = playerController.playerCamera.WorldToViewportPoint(zombie.gameObject.transform.position + new Vector3(0, zombie.gameObject.transform.localScale.y, 0));
                            arrow.transform.position = uiCamera.ViewportToWorldPoint(wv);

                            wv = arrow.transform.localPosition;
                            // Then its X is forced to one edge of the UI root. Example: with
                            // manualWidth 1280, a zombie left of the screen (negative screen X)
                            // puts the arrow at -640, and one to the right at +640.
                            wv.x = wp.x > 0 ? uiRoot.manualWidth / 2f : -uiRoot.manualWidth / 2f;
                            wv.z = 0;
                            arrow.transform.localPosition = wv;

                            // Arrows on the right edge get X scale -1, mirroring the sprite to
                            // point the other way.
                            arrow.transform.localScale = new Vector3(wv.x > 0 ? -1 : 1, 1, 1);
                            arrow.SetActive(true);
                        }
                    }
                }
            }

            yield return null;
        }
    }

    private void Update()
    {
        // Starts the arrow coroutine once; isChecking stays true afterwards since the coroutine
        // never ends.
        if (!isChecking)
        {
            StartCoroutine(UpdateZombieIndecation());
        }
        
        // Escape (the Android back key) closes the topmost layer. Checks run in priority order:
        // popup dialog, charge shop, Multi result, the three tutorials, pause, result screens, and
        // otherwise it opens the settings menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // No back action while loading, while an interstitial ad plays or during the
            // stage-tutorial clear wait.
            if (loadingTopPanel.activeInHierarchy || AdMobMediationManager.Instance.isPlayInterstitial || isStageTutorial)
            {
                return;
            }

            // Both lookups run on each Escape press, so a popup or shop opened by any code is
            // found without being registered here.
            PopupDialogController popupDialogController = FindObjectOfType<PopupDialogController>();
            ChargeShopContainer chargeShopContainer = FindObjectOfType<ChargeShopContainer>();
            if (popupDialogController != null)
            {
                popupDialogController.AndroidBackKey();
            }
            else if(chargeShopContainer != null)
            {
                SoundManager.Instance.PlaySFX("sys_back_button");
                chargeShopContainer.OnClose();
            }
            else if (multiResultContainer.gameObject.activeInHierarchy)
            {
                // The Multi result only reacts once its button is visible, so the key cannot skip
                // the result before it is ready.
                if (multiResultContainer.button.activeInHierarchy)
                {
                    SoundManager.Instance.PlaySFX("sys_back_button");
                    OnExitButton();
                }
            }
            else if(stageTutorial.activeInHierarchy)
            {
                SoundManager.Instance.PlaySFX("sys_button");
                OnClickStageTutorialStart();
            }
            else if (weaponChangeTutorial.activeInHierarchy)
            {
                SoundManager.Instance.PlaySFX("sys_button");
                OnClickWeaponChangeTutorialStart();
            }
            else if (tntTutorial.activeInHierarchy)
            {
                SoundManager.Instance.PlaySFX("sys_button");
                OnClickTNTTutorialStart();
            }
            else if (pauseObject.activeInHierarchy && GameManager.Instance.gamePlayMode != GamePlayMode.Multi)
            {
                SoundManager.Instance.PlaySFX("sys_back_button");
                OnCloseSettingButton();
            }
            else if (stageSuccessResult.activeInHierarchy || miniGameSuccessResult.activeInHierarchy || stageFailResult.activeInHierarchy)
            {
                // Result screens ignore Escape until their Buttons group has been shown at the end
                // of the Result count-up.
                if (stageSuccessResult.activeInHierarchy && !stageSuccessResult.transform.Find("Buttons").gameObject.activeInHierarchy)
                {
                    return;
                }
                else if (miniGameSuccessResult.activeInHierarchy && !miniGameSuccessResult.transform.Find("Buttons").gameObject.activeInHierarchy)
                {
                    return;
                }

                SoundManager.Instance.PlaySFX("sys_back_button");
                // OnNonShoot releases the trigger before the exit dialog so the gun does not keep
                // firing.
                OnNonShoot();
                OnExitButton();
            }
            else if (!startGroupLabel.gameObject.activeInHierarchy)
            {
                SoundManager.Instance.PlaySFX("sys_button");
                OnNonShoot();
                OnSettingButton();
            }
        }

        // Hold-to-repeat: Time.unscaledDeltaTime keeps counting while the pause menu has
        // Time.timeScale at 0. A step runs each time more than 0.2 s has built up, so a one-second
        // hold gives about four steps of 0.05.
        if(isSetMoveSpeedButtonDown)
        {
            SetMoveSpeedDownTime += Time.unscaledDeltaTime;
            if(SetMoveSpeedDownTime > 0.2f)
            {
                SetMoveSpeedDownTime = 0;
                SetMoveSpeedDown();
            }
        }

        if (isSetMoveSpeedButtonUp)
        {
            // The up button shares the SetMoveSpeedDownTime accumulator with the down button.
            SetMoveSpeedDownTime += Time.unscaledDeltaTime;
            if (SetMoveSpeedDownTime > 0.2f)
            {
                SetMoveSpeedDownTime = 0;
                SetMoveSpeedUp();
            }
        }
    }

    /// <summary>
    /// Runs at the fixed step, so Time.deltaTime here is the fixed step length.
    /// </summary>
    void FixedUpdate()
    {
        if (isShoot && !isSiperFired && isGameStart)
        {
            // Single-shot guns fire once and set the latch; further fixed steps skip firing until
            // the button is released.
            if (playerController.gunController.equipGunType == GunType.SR || playerController.gunController.equipGunType == GunType.ShotGun || playerController.gunController.equipGunType == GunType.Pistol)
            {
                playerController.OnShoot();
                isSiperFired = true;
            }
            else
            {
                // Automatic guns fire when fireTime passes firedTime. Example: fireSpeed 0.1 and a
                // 0.02 step fire at fireTime 0.02 (firedTime was 0), set firedTime 0.12, fire next
                // at 0.14, so shots come about every 0.12 s.
                fireTime += Time.deltaTime;
                if (fireTime > firedTime || firedTime == 0)
                {
                    firedTime = fireTime + playerController.gunController.GetEquipWeaponData().fireSpeed;
                    playerController.OnShoot();
                }
            }
        }

        // Shrinks the SR aim point back after recoil by bounceAimReturnTimeValue per fixed step
        // and snaps it to scale 1. Example: scale 1.5 with value 0.1 reaches 1 after five steps.
        if (aimPointSR.transform.localScale.x > 1)
        {
            float weaponBoundRollingValue = playerController.gunController.GetEquipWeaponData().bounceAimReturnTimeValue;
            aimPointSR.transform.localScale = new Vector3(aimPointSR.transform.localScale.x - weaponBoundRollingValue, aimPointSR.transform.localScale.y - weaponBoundRollingValue, aimPointSR.transform.localScale.y);
            if (aimPointSR.transform.localScale.x <= 1)
            {
                aimPointSR.transform.localScale = Vector3.one;
            }
        }

        // In a Multi game against the AI rival, the AI shoots the boss every
        // multi_AI_ShotDelayTime seconds while the boss is alive and the rival's HP is above 0.
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi && MultiAIManager.Instance.isMultiAIStart && MultiAIManager.Instance.isAiShotShort && !stageController.bossZombieContainer.isDie && (int)Common.rivalUserInfo[0].currentHP > 0)
        {
            MultiAIManager.Instance.aiBossShotTime += Time.deltaTime;
            if(MultiAIManager.Instance.aiBossShotTime > GameDataBase.GetInstance().multi_AI_ShotDelayTime)
            {
                MultiAIManager.Instance.aiBossShotTime = 0;
                MultiAIManager.Instance.AIBossShot();
            }
        }

        // Counts down the bonus infinite magazine outside Mini. The label shows whole seconds as
        // floor(time % 60); example: 12.7 s left shows "12" and 75 s shows "15".
        if (isGameStart && GameManager.Instance.isGetInfinitiMagazine && GameManager.Instance.gamePlayMode != GamePlayMode.Mini)
        {
            GameManager.Instance.infinitiMagazineCurrentTime -= Time.deltaTime;
            int infinitiMagazineRemainTime = Mathf.FloorToInt(GameManager.Instance.infinitiMagazineCurrentTime % 60);
            // On expiry the flag and timer are cleared and only the badge of the currently
            // equipped slot is hidden.
            if (GameManager.Instance.infinitiMagazineCurrentTime <= 0)
            {
                GameManager.Instance.isGetInfinitiMagazine = false;
                GameManager.Instance.infinitiMagazineCurrentTime = 0;
                infinitiMagazineLabel[GameManager.Instance.gameEquipGunIndex].text = "0";
                infinitiMagazine[GameManager.Instance.gameEquipGunIndex].SetActive(false);
            }
            else if (GameManager.Instance.infinitiMagazineCurrentTime > 0 && infinitiMagazineLabel[GameManager.Instance.gameEquipGunIndex].text != infinitiMagazineRemainTime.ToString("#0"))
            {
                FMUtil.ResetTweener(infinitiMagazineLabel[GameManager.Instance.gameEquipGunIndex].gameObject);
                infinitiMagazineLabel[GameManager.Instance.gameEquipGunIndex].text = infinitiMagazineRemainTime.ToString("#0");
            }
        }
    }

    /// <summary>
    /// Multi cannot pause: it asks to leave for the lobby with the joystick disabled, and time
    /// keeps running. The dialog calls back by method name on this GameObject.
    /// </summary>
    public void OnSettingButton()
    {
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            if (!multiResultContainer.gameObject.activeInHierarchy)
            {
                joystickController.GetComponent<UltimateJoystick>().DisableJoystick();
                PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleExit"), StringDatabase.GetString("UI_EndGameGoToLobby"), PopupType.MB_OKCancle, this.gameObject, "OnMultiExitButtonConfirm", "OnMultiExitButtonCancel");
            }
        }
        else
        {
            // A reload sound in progress is paused along with the game and resumed in
            // OnCloseSettingButton.
            if (playerController.gunController.isWeaponReload)
            {
                SoundManager.Instance.WeaponPauseSFX(playerController.gunController.userCurrentWeapon[GameManager.Instance.gameEquipGunIndex].reloadSoundName);
            }

            pauseObject.SetActive(true);
            UIHelper.ResetForwardTweener(pauseObject);
            isGameStart = false;
            // The joystick is left alone when a success result is showing, since Result already
            // disabled it.
            if (!stageSuccessResult.activeInHierarchy && !miniGameSuccessResult.activeInHierarchy)
            {
                joystickController.GetComponent<UltimateJoystick>().DisableJoystick();
            }
            Time.timeScale = 0;
        }
    }

    public void OnCloseSettingButton()
    {
        pauseObject.SetActive(false);
        Time.timeScale = 1;
        isGameStart = true;
        // pauseObject has just been deactivated, so only the success result screens can stop the
        // joystick from being re-enabled.
        if (!stageSuccessResult.activeInHierarchy && !miniGameSuccessResult.activeInHierarchy && !pauseObject.activeInHierarchy)
        {
            joystickController.GetComponent<UltimateJoystick>().EnableJoystick();
        }

        if (playerController.gunController.isWeaponReload)
        {
            SoundManager.Instance.WeaponResumeSFX(playerController.gunController.userCurrentWeapon[GameManager.Instance.gameEquipGunIndex].reloadSoundName);
        }
    }

    /// <summary>
    /// Holds the open exit dialog so OnExitButton opens at most one; the confirm and cancel
    /// handlers clear it.
    /// </summary>
    GameObject exitDialogObject;
    /// <summary>
    /// Stops play and time under a confirm dialog; OnApplicationPause, the Escape key and
    /// GoNewItemMenu reach this too.
    /// </summary>
    public void OnExitButton()
    {
        if (null != exitDialogObject) return;

        isGameStart = false;
        if (!stageSuccessResult.activeInHierarchy && !miniGameSuccessResult.activeInHierarchy && !multiResultContainer.gameObject.activeInHierarchy)
        {
            joystickController.GetComponent<UltimateJoystick>().DisableJoystick();
        }
        exitDialogObject = PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleExit"), StringDatabase.GetString("UI_EndGameGoToLobby"), PopupType.MB_OKCancle, this.gameObject, "OnExitButtonConfirm", "OnExitButtonCancel");
        Time.timeScale = 0;
    }

    public void OnExitButtonConfirm()
    {
        Time.timeScale = 1;
        exitDialogObject = null;
        loadingTopPanel.SetActive(true);

        // An interstitial ad is shown first in Mini and Infiniti, or once
        // showedInterstitialAdCount reaches interstitialAdGameCount and the review popup has been
        // shown at least once; otherwise the lobby loads at once.
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Mini || GameManager.Instance.gamePlayMode == GamePlayMode.Infiniti || (GameManager.Instance.showedInterstitialAdCount >= GameDataBase.GetInstance().interstitialAdGameCount && Prefs.GetInt(PrefsKeys.ReviewPopupShowCount, 0) > 0))
        {
            // Cleared so the ad taking the app to the background does not reopen the exit dialog
            // through OnApplicationPause.
            isApplicationPause = false;
            loadingTopPanel.SetActive(true);
            AdMobMediationManager.Instance.ShowInterstitial(GoMoveLobby);
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>> Restart Stage Show Interstitial");
        }
        else
        {
            GoMoveLobby();
        }
    }

    /// <summary>
    /// Wraps the coroutine in a plain method so it can be passed as the ad's completion callback.
    /// </summary>
    void GoMoveLobby()
    {
        StartCoroutine(MoveLobby());
    }

    public void OnExitButtonCancel()
    {
        exitDialogObject = null;

        // Play resumes only if no result or pause screen is up; otherwise time stays frozen under
        // that screen.
        if (!stageSuccessResult.activeInHierarchy && !stageFailResult.activeInHierarchy && !miniGameSuccessResult.activeInHierarchy && !pauseObject.activeInHierarchy)
        {
            Time.timeScale = 1;
            isGameStart = true;
            joystickController.GetComponent<UltimateJoystick>().EnableJoystick();
        }

        // Clears any lobby tab jump set before the dialog, for example the Weapon tab set by
        // GoNewItemMenu.
        GameManager.Instance.jumpSelectedLobbyMenuType = SelectedLobbyType.Size;
    }

    /// <summary>
    /// Multi leaves without an ad; MoveLobby also leaves the network room unless the rival is the
    /// AI.
    /// </summary>
    public void OnMultiExitButtonConfirm()
    {
        loadingTopPanel.SetActive(true);
        StartCoroutine(MoveLobby());
    }

    public void OnMultiExitButtonCancel()
    {
        // The Multi exit dialog never froze time, so cancelling only re-enables the joystick
        // unless the result is up.
        if (!multiResultContainer.gameObject.activeInHierarchy)
        {
            joystickController.GetComponent<UltimateJoystick>().EnableJoystick();
        }
    }

    /// <summary>
    /// Fire-button press. Outside a running round it clears all firing state so FixedUpdate cannot
    /// fire.
    /// </summary>
    public void OnShoot()
    {
        if (!isGameStart || !stageController.isStart)
        {
            isShoot = false;
            isSiperFired = false;
            fireTime = 0;
            firedTime = 0;
            return;
        }

        // A single-shot gun whose one shot per press is already spent ignores repeated press
        // events until release.
        if (playerController.gunController.equipGunType == GunType.SR && isSiperFired && isShoot)
            return;
        else if (playerController.gunController.equipGunType == GunType.ShotGun && isSiperFired && isShoot)
        {
            return;
        }
        else if (playerController.gunController.equipGunType == GunType.Pistol && isSiperFired && isShoot)
        {
            return;
        }

        // Turn speed is halved while firing for finer aiming; example: a base of 2.0 becomes 1.0.
        // OnNonShoot restores it.
        Common.InGameController.playerController.playerCameraController.m_TurnSpeed = joystickTurnSpeed / 2f;
        isShoot = true;
    }

    public void OnNonShoot()
    {
        // Turn speed is restored first, even when the round is not running, so a release during
        // pause cannot leave the camera slowed.
        playerController.playerCameraController.m_TurnSpeed = joystickTurnSpeed;

        if (!isGameStart)
            return;
        isShoot = false;
        isSiperFired = false;
        fireTime = 0;
        firedTime = 0;
    }

    public void OnReload()
    {
        if (!isGameStart || !stageController.isStart)
            return;

        playerController.ReloadBullet();
    }

    /// <summary>
    /// Resets the SR recoil scale so the new weapon starts with an unexpanded aim point.
    /// </summary>
    public void OnChangeWeapon()
    {
        if (!isGameStart || !stageController.isStart)
            return;

        playerController.ChangeWeapon();

        aimPointSR.transform.localScale = Vector3.one;
    }

    public void OnTntBomb()
    {
        // Nothing happens while a TNT blast is still in progress.
        if (!isGameStart || !stageController.isStart || stageController.tntBombController.isBomb)
            return;

        // With TNT in stock, the local count and the saved user count drop together and the user
        // data is saved before the blast.
        if (tntRemainCount > 0)
        {
            tntRemainCount--;
            Common.mainUserInfo.currentTNTCount--;
            Common.mainUserInfo.SaveData();
            tntLabel.text = tntRemainCount.ToString();
            stageController.tntBombController.TntBomb();

            // Using TNT while the warning alarm is up completes the TNT tutorial highlight.
            if(tntWarnigAlarmUI.activeInHierarchy)
            {
                OnTNTChangeTutorialClear();
            }

            // When the last TNT is used, the buy button appears with the current in-game price.
            if (tntRemainCount <= 0)
            {
                inGameTNTBuy.SetActive(true);
                inGameTNTBuyPrice.text = GameManager.Instance.totalInGameTNTBuyPrice.ToString("#,##0");
            }
            else
            {
                inGameTNTBuy.SetActive(false);
            }
        }
        else
        {
            // With no TNT and too little gold, a dialog offers the charge shop (OK calls
            // OnChargeButton, cancel calls UpdateUserData) and freezes time; nothing happens while
            // a system message is still visible.
            if (Common.mainUserInfo.gold < GameManager.Instance.totalInGameTNTBuyPrice)
            {
                if (systemMessageObject.activeInHierarchy && systemMessageObject.GetComponent<UIWidget>().alpha > 0)
                    return;

                if (!stageSuccessResult.activeInHierarchy && !miniGameSuccessResult.activeInHierarchy && !multiResultContainer.gameObject.activeInHierarchy)
                {
                    joystickController.GetComponent<UltimateJoystick>().DisableJoystick();
                }
                PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_NotEnoughGoldDesc"), PopupType.MB_OKCancle, this.gameObject, "OnChargeButton", "UpdateUserData");

                Time.timeScale = 0;
            }
            else
            {
                // With enough gold the blast is bought directly and the price rises by
                // inGameTNTBuyUpPrice. Example: price 100 and step 50 cost 100 now, then 150, then
                // 200 in this round.
                Common.mainUserInfo.SetUserGold(GameManager.Instance.totalInGameTNTBuyPrice * -1, "InGameBuyTNT");
                GameManager.Instance.totalInGameTNTBuyPrice = GameManager.Instance.totalInGameTNTBuyPrice + GameDataBase.GetInstance().inGameTNTBuyUpPrice;
                inGameTNTBuyPrice.text = GameManager.Instance.totalInGameTNTBuyPrice.ToString("#,##0");
                stageController.tntBombController.TntBomb();

                if (tntWarnigAlarmUI.activeInHierarchy)
                {
                    OnTNTChangeTutorialClear();
                }

                // The blast has already happened; only the purchase message is skipped while a
                // previous message is still visible.
                if (systemMessageObject.activeInHierarchy && systemMessageObject.GetComponent<UIWidget>().alpha > 0)
                    return;

                systemMessageObject.transform.Find("Label").GetComponent<UILabel>().text = StringDatabase.GetString("UI_BuyItemCompleteDesc");
                UIHelper.ResetForwardTweener(systemMessageObject);
                if (!systemMessageObject.activeInHierarchy)
                    systemMessageObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Resets everything for a new round and starts the countdown. Called at first load, on
    /// restart, for the next stage in the same scene, and as the ad callback.
    /// </summary>
    public void OnGameStart()
    {
        // Re-arms the background-exit behaviour and unfreezes time after any ad or dialog that led
        // here.
        isApplicationPause = true;
        Time.timeScale = 1;
        // The in-game TNT price returns to its base value at the start of each round.
        GameManager.Instance.totalInGameTNTBuyPrice = GameDataBase.GetInstance().inGameTNTBuyPrice;
        systemMessageObject.SetActive(false);
        OnTntWarringlarmUI(false);
        GameManager.Instance.isGetInfinitiMagazine = false;
        GameManager.Instance.infinitiMagazineCurrentTime = 0;
        infinitiMagazine[0].gameObject.SetActive(false);
        infinitiMagazine[1].gameObject.SetActive(false);

        if (stageSuccessResult.activeInHierarchy)
        {
            stageSuccessResult.SetActive(false);
        }

        if (stageFailResult.activeInHierarchy)
        {
            stageFailResult.SetActive(false);
        }

        if (miniGameSuccessResult.activeInHierarchy)
        {
            miniGameSuccessResult.SetActive(false);
        }

        // EnableJoystick resets the joystick while the component stays disabled until
        // GameStartCount's countdown ends.
        joystickController.GetComponent<UltimateJoystick>().EnableJoystick();
        joystickController.GetComponent<UltimateJoystick>().enabled = false;

        if (debugWeaponSelect.activeInHierarchy)
        {
            debugWeaponSelect.SetActive(false);
        }

        isGameStart = false;
        isShoot = false;
        isSiperFired = false;

        totalScore = 0;
        totalKill = 0;
        totalHeadShotKill = 0;
        totalComboCount = 0;
        scoreLabel.text = totalScore.ToString();

        // Every round starts with at least one TNT; an empty stock is topped up to 1 and saved.
        if(Common.mainUserInfo.currentTNTCount <= 0)
        {
            Common.mainUserInfo.currentTNTCount = 1;
            Common.mainUserInfo.SaveData();
        }

        tntRemainCount = Common.mainUserInfo.currentTNTCount;

        if (tntRemainCount <= 0)
        {
            inGameTNTBuy.SetActive(true);
            inGameTNTBuyPrice.text = GameManager.Instance.totalInGameTNTBuyPrice.ToString("#,##0");
        }
        else
        {
            inGameTNTBuy.SetActive(false);
        }

        if (loadingTopPanel.activeInHierarchy)
        {
            loadingTopPanel.SetActive(false);
        }

        // Counts rounds started; the ad checks in OnExitButtonConfirm, OnGameRestart and
        // OnNextStage compare it with interstitialAdGameCount.
        GameManager.Instance.showedInterstitialAdCount++;

        if (GameManager.Instance.gamePlayMode == GamePlayMode.Mini)
        {
            miniGameTopViewContainer.gameObject.SetActive(true);
            miniGameTopViewContainer.Init(EndMiniGame);
        }

        // A restart from pause has finished, so backgrounding the app can again open the exit
        // dialog.
        isPauseRestart = false;

        ResetAlretArrow();
        StartCoroutine(GameStartCount());

        // Clears the reload and highlight tints on both slots: labels white and icon gauges at
        // alpha 200 of 255.
        for (int i = 0; i < 2; i++)
        {
            Common.InGameController.weapon[i].transform.Find("IconGroup/RemainBullet/RemainBulletLabel").gameObject.GetComponent<UILabel>().color = Color.white;
            Common.InGameController.weapon[i].transform.Find("IconGroup/RemainBullet/TotalBulletLabel").gameObject.GetComponent<UILabel>().color = Color.white;
            Common.InGameController.weapon[i].transform.Find("IconGroup/RemainBullet/Slash").gameObject.GetComponent<UILabel>().color = Color.white;
            UIHelper.ResetStopTweener(Common.InGameController.weapon[i].transform.Find("IconGroup").gameObject);
            Common.InGameController.weapon[i].transform.Find("IconGroup/Icon").GetComponent<UISprite>().color = FMUtil.ColorPercentFromBinary(255, 255, 255, 200);
            Common.InGameController.weapon[i].transform.Find("IconGroup/Gage").GetComponent<UISprite>().color = FMUtil.ColorPercentFromBinary(255, 255, 255, 200);
            Common.InGameController.weapon[i].transform.Find("IconGroup/GageBG").GetComponent<UISprite>().color = FMUtil.ColorPercentFromBinary(124, 124, 124, 200);
        }

        // Hides every tutorial highlight circle and the fire hint; GameStartCount turns the right
        // ones back on.
        tutorialButton.transform.Find("ChangeWeaponCircle").gameObject.SetActive(false);
        tutorialButton.transform.Find("ReloadWeaponCircle").gameObject.SetActive(false);
        tutorialButton.transform.Find("FireButtonCircle").gameObject.SetActive(false);
        tutorialButton.transform.Find("TNTButtonCircle").gameObject.SetActive(false);
        tutorialButton.transform.Find("PushFire").gameObject.SetActive(false);
    }

    /// <summary>
    /// Restarts the same stage. From the pause menu it marks isPauseRestart and ends the camera
    /// state before resetting bullets, camera and stage.
    /// </summary>
    public void OnGameRestart()
    {
        if (pauseObject.activeInHierarchy)
        {
            isPauseRestart = true;
            Time.timeScale = 1;
            pauseObject.SetActive(false);
            playerController.playerCameraController.EndGame();
        }

        playerController.gunController.ResetRemainBulletCount();
        playerController.playerCameraController.OnReset();
        stageController.Init(Common.nowStageData);

        // Same ad rule as leaving the game: Mini and Infiniti always show an ad first, and
        // OnGameStart runs as its callback.
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Mini || GameManager.Instance.gamePlayMode == GamePlayMode.Infiniti || (GameManager.Instance.showedInterstitialAdCount >= GameDataBase.GetInstance().interstitialAdGameCount && Prefs.GetInt(PrefsKeys.ReviewPopupShowCount, 0) > 0))
        {
            isApplicationPause = false;
            loadingTopPanel.SetActive(true);
            AdMobMediationManager.Instance.ShowInterstitial(OnGameStart);
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>> Restart Stage Show Interstitial");
        }
        else
        {
            OnGameStart();
        }
    }

    /// <summary>
    /// Countdown coroutine started by OnGameStart. It shows the banner, resets HUD values, waits
    /// 2.5 s of scaled time, then starts the stage and enables input.
    /// </summary>
    IEnumerator GameStartCount()
    {
        SoundManager.Instance.PlaySFX("std_ingame_start");
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Single)
        {
            // Single shows the stage number, which is index + 1 (index 0 shows "1"); other modes
            // show "READY" without the turn label.
            startGroupLabel.text = (Common.nowStageData.index + 1).ToString();
            startGroupLabel.gameObject.transform.Find("TextBG").GetComponent<UILabel>().text = (Common.nowStageData.index + 1).ToString();
            startGroupLabel.gameObject.transform.Find("TurnLabel").gameObject.SetActive(true);
            startGroupLabel.gameObject.SetActive(true);
            UIHelper.ResetForwardTweener(startGroupLabel.gameObject);
        }
        else if (GameManager.Instance.gamePlayMode == GamePlayMode.Mini || GameManager.Instance.gamePlayMode == GamePlayMode.Infiniti || GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            startGroupLabel.text = "READY";
            startGroupLabel.gameObject.transform.Find("TextBG").GetComponent<UILabel>().text = "READY";
            startGroupLabel.gameObject.transform.Find("TurnLabel").gameObject.SetActive(false);
            startGroupLabel.gameObject.SetActive(true);
            UIHelper.ResetForwardTweener(startGroupLabel.gameObject);
        }

        playerController.OnGameStart();

        UpdateHp(playerController.currentHp, true);
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            UpdateBossHP(GameDataBase.GetInstance().multiBossHP, GameDataBase.GetInstance().multiBossHP);
        }
        else
        {
            UpdateEnemyCount(stageController.zombieCreateCount, stageController.stageData.zombieCount);
        }

        // Both slots are shown full, with remaining equal to maximum bullets; an empty slot is
        // skipped.
        if (playerController.gunController.userCurrentWeapon[0] != null)
        {
            UpdateWeaponBulletCount(0, playerController.gunController.userCurrentWeapon[0].bulletCount, playerController.gunController.userCurrentWeapon[0].bulletCount);
        }
        if (playerController.gunController.userCurrentWeapon[1] != null)
        {
            UpdateWeaponBulletCount(1, playerController.gunController.userCurrentWeapon[1].bulletCount, playerController.gunController.userCurrentWeapon[1].bulletCount);
        }

        tntRemainCount = Common.mainUserInfo.currentTNTCount;
        tntLabel.text = tntRemainCount.ToString();

        // Scaled time: the countdown stops while Time.timeScale is 0.
        yield return new WaitForSeconds(2.5f);

        stageController.GameStart();
        startGroupLabel.gameObject.SetActive(false);
        isGameStart = true;
        joystickController.GetComponent<UltimateJoystick>().enabled = true;
        tntButton.enabled = true;

        if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            // Multi starts the match timer and, against the AI, lets FixedUpdate begin the AI boss
            // shots.
            multiTopViewContainer.StartTimmer();
            if (MultiAIManager.Instance.isMultiAIStart)
            {
                MultiAIManager.Instance.isAiShotShort = true;
            }
        }
        else if (GameManager.Instance.gamePlayMode == GamePlayMode.Mini)
        {
            miniGameTopViewContainer.StartTimmer();
        }

        //Tutorial
        if (Common.mainUserInfo.isClearStageTuto == false && stageController.stageData.index == 0 && GameManager.Instance.gamePlayMode == GamePlayMode.Single)
        {
            OnStartStageTutorial();
        }
        else if(Common.mainUserInfo.isClearStageTuto && Common.mainUserInfo.isClearWeaponChangeTuto == false && GameManager.Instance.gamePlayMode == GamePlayMode.Single)
        {
            tutorialButton.SetActive(true);
            tutorialButton.transform.Find("ChangeWeapon").gameObject.SetActive(false);
            tutorialButton.transform.Find("ReloadWeapon").gameObject.SetActive(false);
            tutorialButton.transform.Find("FireButton").gameObject.SetActive(false);
            tutorialButton.transform.Find("TNT").gameObject.SetActive(false);

            tutorialButton.transform.Find("ChangeWeaponCircle").gameObject.SetActive(true);
            tutorialButton.transform.Find("ReloadWeaponCircle").gameObject.SetActive(false);
            tutorialButton.transform.Find("FireButtonCircle").gameObject.SetActive(false);
            tutorialButton.transform.Find("TNTButtonCircle").gameObject.SetActive(false);
            tutorialButton.transform.Find("PushFire").gameObject.SetActive(false);
        }

        // The barricade alarm is optional; it only runs when one is wired in.
        if (barricadeDefenseAlarmController != null)
        {
            StartCoroutine(barricadeDefenseAlarmController.StartAlarm());
        }
    }

    public void GameOver()
    {
        // Outside Multi the result shows at once. In Multi the local player is marked finished and
        // EndMulti decides when all players are done.
        if (GameManager.Instance.gamePlayMode != GamePlayMode.Multi)
        {
            StartCoroutine(Result(false));
        }
        else if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            Common.InGameController.SendEndGame(false);
        }
    }

    public void GameClear()
    {
        if (GameManager.Instance.gamePlayMode != GamePlayMode.Multi)
        {
            StartCoroutine(Result(true));
        }
        else if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            Common.InGameController.SendEndGame(true);
        }
    }

    public void UpdateHp(float hp, bool isInit = false, bool isDamage = false)
    {
        // Negative HP is shown as 0.
        if (hp <= 0)
        {
            hp = 0;
        }

        hpLabel.GetComponent<UILabel>().text = hp.ToString("#,##0");

        if (!isInit)
        {//체력
            // At 30 HP or less the label turns red and stays red until a call with isInit true
            // sets it back to white.
            if (hp <= 30f)
            {
                hpLabel.GetComponent<UILabel>().color = Color.red;
                hpLabel.GetComponent<TweenColor>().to = Color.red;
            }

            if (isDamage)//데미지를 입었을경우
            {
                StartCoroutine(PlayerHPDamageEffect());
            }
        }
        else
        {
            hpLabel.GetComponent<UILabel>().color = Color.white;
            hpLabel.GetComponent<TweenColor>().to = Color.white;
        }
    }

    /// <summary>
    /// Fills the zombie gauge with the killed share (maxCnt - cnt) / maxCnt and moves its edge
    /// marker to width - value * width. Example: maxCnt 40, cnt 10, width 200 give value 0.75 and
    /// edge X 50. A maxCnt of 0 makes the float division give NaN rather than throw.
    /// </summary>
    public void UpdateEnemyCount(int cnt, int maxCnt)
    {
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            return;
        }

        if (GameManager.Instance.gamePlayMode == GamePlayMode.Infiniti)
        {
            // Infiniti forces both counts to 100, so the gauge always reads 0 with its edge at the
            // full width.
            cnt = 100;
            maxCnt = 100;
            zombieCountGage.value = (float)(maxCnt - cnt) / maxCnt;
            float posX = zombieCountGage.foregroundWidget.width - (zombieCountGage.value * 100) * zombieCountGage.foregroundWidget.width / 100;

            zombieCountGageEdge.gameObject.transform.localPosition = new Vector3(posX, 0, 0);
        }
        else
        {
            zombieCountGage.value = (float)(maxCnt - cnt) / maxCnt;
            float posX = zombieCountGage.foregroundWidget.width - (zombieCountGage.value * 100) * zombieCountGage.foregroundWidget.width / 100;

            zombieCountGageEdge.gameObject.transform.localPosition = new Vector3(posX, 0, 0);
        }
    }

    /// <summary>
    /// Same gauge rule for the Multi boss, where cnt is the remaining HP. Example: 250 of 1000 HP
    /// left gives 0.75.
    /// </summary>
    public void UpdateBossHP(int cnt, int maxCnt)
    {
        multiZombieCountGage.value = (float)(maxCnt - cnt) / maxCnt;
        float posX = multiZombieCountGage.foregroundWidget.width - (multiZombieCountGage.value * 100) * multiZombieCountGage.foregroundWidget.width / 100;

        multiZombieCountGageEdge.gameObject.transform.localPosition = new Vector3(posX, 0, 0);
    }

    public void UpdateWeaponBulletCount(int index, int remainCnt, int maxCnt)
    {
        // Example: 12 of 30 bullets fills 0.4 of the gauge; both labels show the raw counts.
        gunRemainBulletGage[index].fillAmount = (float)remainCnt / (float)maxCnt;

        weapon[index].transform.Find("IconGroup/RemainBullet/RemainBulletLabel").gameObject.GetComponent<UILabel>().text = remainCnt.ToString();
        weapon[index].transform.Find("IconGroup/RemainBullet/TotalBulletLabel").gameObject.GetComponent<UILabel>().text = maxCnt.ToString();
    }

    /// <summary>
    /// The selected slot plays its position and scale tweens in reverse and the other slot plays
    /// them forward, then the selected slot gets the highlight tint. The aim point follows
    /// equipGunType, so the gun controller must already have switched guns.
    /// </summary>
    public void SelectWeapon(int index)
    {
        if (index == 0)
        {
            weapon[0].GetComponent<TweenPosition>().enabled = true;
            weapon[0].GetComponent<TweenPosition>().PlayReverse();

            weapon[0].GetComponent<TweenScale>().enabled = true;
            weapon[0].GetComponent<TweenScale>().PlayReverse();

            weapon[1].GetComponent<TweenPosition>().enabled = true;
            weapon[1].GetComponent<TweenPosition>().PlayForward();

            weapon[1].GetComponent<TweenScale>().enabled = true;
            weapon[1].GetComponent<TweenScale>().PlayForward();

            weapon[0].transform.Find("IconGroup/Gage").GetComponent<UISprite>().color = NGUIMath.HexToColor(0xFFFFFFC8);
            weapon[0].transform.Find("IconGroup/RemainBullet/RemainBulletLabel").gameObject.GetComponent<UILabel>().color = NGUIMath.HexToColor(0xFFFFFFFF);
            weapon[0].transform.Find("IconGroup/RemainBullet/TotalBulletLabel").gameObject.GetComponent<UILabel>().color = NGUIMath.HexToColor(0xFFFFFFFF);
            weapon[0].transform.Find("IconGroup/RemainBullet/Slash").gameObject.GetComponent<UILabel>().color = NGUIMath.HexToColor(0xFFFFFFFF);
        }
        else
        {
            weapon[1].GetComponent<TweenPosition>().enabled = true;
            weapon[1].GetComponent<TweenPosition>().PlayReverse();

            weapon[1].GetComponent<TweenScale>().enabled = true;
            weapon[1].GetComponent<TweenScale>().PlayReverse();

            weapon[0].GetComponent<TweenPosition>().enabled = true;
            weapon[0].GetComponent<TweenPosition>().PlayForward();

            weapon[0].GetComponent<TweenScale>().enabled = true;
            weapon[0].GetComponent<TweenScale>().PlayForward();

            weapon[1].transform.Find("IconGroup/Gage").GetComponent<UISprite>().color = NGUIMath.HexToColor(0xFFFFFFC8);
            weapon[1].transform.Find("IconGroup/RemainBullet/RemainBulletLabel").gameObject.GetComponent<UILabel>().color = NGUIMath.HexToColor(0xFFFFFFFF);
            weapon[1].transform.Find("IconGroup/RemainBullet/TotalBulletLabel").gameObject.GetComponent<UILabel>().color = NGUIMath.HexToColor(0xFFFFFFFF);
            weapon[1].transform.Find("IconGroup/RemainBullet/Slash").gameObject.GetComponent<UILabel>().color = NGUIMath.HexToColor(0xFFFFFFFF);
        }

        if (playerController.gunController.equipGunType == GunType.SR)
        {
            aimPointSR.SetActive(true);
            aimPointAR.SetActive(false);
            srScope.SetActive(true);
        }
        else
        {
            aimPointSR.SetActive(false);
            aimPointAR.SetActive(true);
            srScope.SetActive(false);
        }
    }

    /// <summary>
    /// The first damage ever taken sets the achievement flag and pushes achievements; the warning
    /// overlay then shows for 0.6 s of scaled time.
    /// </summary>
    IEnumerator PlayerHPDamageEffect()
    {
        if (Common.mainUserInfo.achievementFirstDamage == false)
        {
            Common.mainUserInfo.achievementFirstDamage = true;
            SocialManager.Instance.UpdateAchievementDatas();
        }

        warringUI.SetActive(true);
        UIHelper.ResetForwardTweener(warringUI);
        UIHelper.ResetForwardTweener(hpLabel.gameObject);
        yield return new WaitForSeconds(0.6f);
        warringUI.SetActive(false);
    }

    /// <summary>
    /// Entry point for each kill. Bonus zombies first apply their reward, then the kill counts
    /// toward the combo and the score.
    /// </summary>
    public void UpdateScore(int score, bool isHeadShot, ZombieType zombieType, bool isSurvivorShot = false)
    {
        if (zombieType == ZombieType.Zombie_Bonus_Gold)
        {
            Common.mainUserInfo.SetUserGold(GameDataBase.GetInstance().stageBonusGold, "KillBonusZombie");
            bonusGoldEffect.transform.Find("BGIcon/Label").GetComponent<UILabel>().text = GameDataBase.GetInstance().stageBonusGold.ToString("#,##0");
            FMUtil.ResetTweener(bonusGoldEffect);
            bonusGoldEffect.SetActive(true);
            SoundManager.Instance.PlaySFX("std_BonusGold");
        }
        else if (zombieType == ZombieType.Zombie_Bonus_Magazine)
        {
            // The bonus magazine restarts the countdown that FixedUpdate ticks down, refills
            // bullets and stops any reload in progress.
            GameManager.Instance.isGetInfinitiMagazine = true;
            GameManager.Instance.infinitiMagazineCurrentTime = GameDataBase.GetInstance().stageBonusInfinitiMagazineTime;
            FMUtil.ResetTweener(infinitiMagazine[0]);
            FMUtil.ResetTweener(infinitiMagazine[1]);
            infinitiMagazine[GameManager.Instance.gameEquipGunIndex].SetActive(true);
            infinitiMagazineLabel[GameManager.Instance.gameEquipGunIndex].text = GameManager.Instance.infinitiMagazineCurrentTime.ToString();
            FMUtil.ResetTweener(bonusInfinitiMagazineEffect);
            bonusInfinitiMagazineEffect.SetActive(true);
            playerController.gunController.ResetRemainBulletCountBonusMagazine();
            SoundManager.Instance.PlaySFX("std_BonusInfinitiMagazine");
            playerController.gunController.StopReloadWeapon();
        }
        else if (zombieType == ZombieType.Zombie_Bonus_HP)
        {
            playerController.UpdatePlayerHp(GameDataBase.GetInstance().stageBonusHP, zombieType);
            FMUtil.ResetTweener(bonusHPEffect);
            bonusHPEffect.SetActive(true);
            SoundManager.Instance.PlaySFX("std_BonusHP");
        }

        // UpdateCombo changes only its own copy of score; the kill counters and the Multi score
        // packet below get the unmultiplied value passed in.
        UpdateCombo(score, isHeadShot, zombieType, isSurvivorShot);

        if (isHeadShot)
        {
            totalHeadShotKill++;
        }
        totalKill++;

        if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            SendPlayerScore(score);
        }

        // Any kill on the first stage before the stage tutorial is cleared completes that
        // tutorial.
        if (Common.mainUserInfo.isClearStageTuto == false && stageController.stageData.index == 0 && GameManager.Instance.gamePlayMode == GamePlayMode.Single)
        {
            StartCoroutine(OnClickStageTutorialClear());
        }

        if (Common.mainUserInfo.achievementFirstKill == false)
        {
            Common.mainUserInfo.achievementFirstKill = true;
            SocialManager.Instance.UpdateAchievementDatas();
        }
    }

    /// <summary>
    /// Shows the score popup: the normal one with a headshot tag, or the survivor one with a
    /// survivor card picked at random.
    /// </summary>
    public void OnScoreEffect(int score, bool isHeadShot, bool isSurvivorShot)
    {
        if (!isSurvivorShot)
        {
            if (isHeadShot)
            {
                scoreEffect.transform.Find("ScoreLabel/HeadShotLabel").gameObject.SetActive(true);
                scoreEffect.transform.Find("ScoreBG").gameObject.GetComponent<TweenColor>().to = Color.red;
            }
            else
            {
                scoreEffect.transform.Find("ScoreLabel/HeadShotLabel").gameObject.SetActive(false);
                scoreEffect.transform.Find("ScoreBG").gameObject.GetComponent<TweenColor>().to = Color.red;
            }

            scoreEffect.transform.Find("ScoreLabel").GetComponent<UILabel>().text = score + " POINT";
            if (!scoreEffect.activeInHierarchy)
                scoreEffect.SetActive(true);
            UIHelper.ResetForwardTweener(scoreEffect);
        }
        else if(isSurvivorShot)
        {
            // Draws random slots until one holds a survivor id above -1, so currentSurvivors must
            // hold at least one such id or this loop does not end.
            while (true)
            {
                int index = Random.Range(0, Common.mainUserInfo.currentSurvivors.Length);
                if (Common.mainUserInfo.currentSurvivors[index] > -1)
                {
                    SurvivorCardData survivorData = GameDataBase.GetInstance().GetSurvivorCardData(Common.mainUserInfo.currentSurvivors[index]);

                    scoreSurvivorEffect.transform.Find("ScoreLabel/SurvivorShot/Current/ULTRA_BG").gameObject.SetActive(false);
                    scoreSurvivorEffect.transform.Find("ScoreLabel/SurvivorShot/Current/GOLD_BG").gameObject.SetActive(false);
                    scoreSurvivorEffect.transform.Find("ScoreLabel/SurvivorShot/Current/NORMAL_BG").gameObject.SetActive(false);
                    // Only the background for the card's rarity is shown; the other two were
                    // hidden just before.
                    if (survivorData.rareType == SurvivorCardRareType.NORMAL)
                    {
                        scoreSurvivorEffect.transform.Find("ScoreLabel/SurvivorShot/Current/NORMAL_BG").gameObject.SetActive(true);
                    }
                    else if (survivorData.rareType == SurvivorCardRareType.GOLD)
                    {
                        scoreSurvivorEffect.transform.Find("ScoreLabel/SurvivorShot/Current/GOLD_BG").gameObject.SetActive(true);
                    }
                    else if (survivorData.rareType == SurvivorCardRareType.ULTRA)
                    {
                        scoreSurvivorEffect.transform.Find("ScoreLabel/SurvivorShot/Current/ULTRA_BG").gameObject.SetActive(true);
                    }
                    scoreSurvivorEffect.transform.Find("ScoreLabel/SurvivorShot/Current/Icon").gameObject.GetComponent<UISprite>().spriteName = survivorData.name;
                    break;
                }
            }

            scoreSurvivorEffect.transform.Find("ScoreLabel").GetComponent<UILabel>().text = score + " POINT";
            if (!scoreSurvivorEffect.activeInHierarchy)
                scoreSurvivorEffect.SetActive(true);
            UIHelper.ResetForwardTweener(scoreSurvivorEffect);
        }
    }

    public void UpdateCombo(int score, bool isHeadShot, ZombieType zombieType, bool isSurvivorShot = false)
    {
        if(!comboObject.activeInHierarchy)
        {
            comboObject.SetActive(true);
        }

        // A kill within 5 s of the previous combo kill extends the combo. After a longer gap the
        // count restarts at 1 and a new chain starts at this kill.
        if (comboTime == 0f || Time.time <= comboTime + 5f)
        {
            comboCount++;
            comboTime = Time.time;
        }
        else
        {
            comboCount = 1;
            comboTime = Time.time;
        }

        // Keeps the longest chain of the round for the result screens.
        if(comboCount > totalComboCount)
        {
            totalComboCount = comboCount;
        }

        // Outside Multi the combo is shown and multiplies the score. Example with base 100: kill 1
        // of a chain gives 100, kills 2 to 10 give 150, 11 to 20 give 200, above 20 give 250;
        // casts truncate, so a base of 15 at ×1.5 gives 22.
        if(comboCount > 0 && GameManager.Instance.gamePlayMode != GamePlayMode.Multi)
        {
            if (comboCount <= 10 && comboCount > 0)
            {
                comboObject.transform.Find("ComboObj/HitLabel").GetComponent<UILabel>().gradientTop = comboObject.transform.Find("10_Top").GetComponent<UISprite>().color;
                comboObject.transform.Find("ComboObj/HitLabel").GetComponent<UILabel>().gradientBottom = comboObject.transform.Find("10_Buttom").GetComponent<UISprite>().color;
                comboObject.transform.Find("ComboObj/Label").GetComponent<UILabel>().gradientTop = comboObject.transform.Find("10_Top").GetComponent<UISprite>().color;
                comboObject.transform.Find("ComboObj/Label").GetComponent<UILabel>().gradientBottom = comboObject.transform.Find("10_Buttom").GetComponent<UISprite>().color;
                if (comboCount > 1)
                {
                    score = (int)((float)score * 1.5f);
                }
            }
            else if (comboCount <= 20 && comboCount > 10)
            {
                comboObject.transform.Find("ComboObj/HitLabel").GetComponent<UILabel>().gradientTop = comboObject.transform.Find("20_Top").GetComponent<UISprite>().color;
                comboObject.transform.Find("ComboObj/HitLabel").GetComponent<UILabel>().gradientBottom = comboObject.transform.Find("20_Buttom").GetComponent<UISprite>().color;
                comboObject.transform.Find("ComboObj/Label").GetComponent<UILabel>().gradientTop = comboObject.transform.Find("20_Top").GetComponent<UISprite>().color;
                comboObject.transform.Find("ComboObj/Label").GetComponent<UILabel>().gradientBottom = comboObject.transform.Find("20_Buttom").GetComponent<UISprite>().color;
                score = score * 2;
            }
            else if (comboCount > 20)
            {
                comboObject.transform.Find("ComboObj/HitLabel").GetComponent<UILabel>().gradientTop = comboObject.transform.Find("30_Top").GetComponent<UISprite>().color;
                comboObject.transform.Find("ComboObj/HitLabel").GetComponent<UILabel>().gradientBottom = comboObject.transform.Find("30_Buttom").GetComponent<UISprite>().color;
                comboObject.transform.Find("ComboObj/Label").GetComponent<UILabel>().gradientTop = comboObject.transform.Find("30_Top").GetComponent<UISprite>().color;
                comboObject.transform.Find("ComboObj/Label").GetComponent<UILabel>().gradientBottom = comboObject.transform.Find("30_Buttom").GetComponent<UISprite>().color;
                score = (int)((float)score * 2.5f);
            }

            comboObject.transform.Find("ComboObj/HitLabel").GetComponent<UILabel>().text = comboCount.ToString();
            UIHelper.ResetForwardTweener(comboObject);
        }

        // Infiniti replaces any multiplied score with 1, or 2 for a headshot, plus 1 when the kill
        // is part of a chain; a chained headshot scores 3.
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Infiniti)
        {
            if (isHeadShot)
            {
                score = 2;
            }
            else
            {
                score = 1;
            }

            if (comboCount > 1)
            {
                score = score + 1;
            }
        }

        totalScore += score;
        scoreLabel.text = totalScore.ToString("#,##0");
        UIHelper.ResetForwardTweener(scoreLabel.gameObject);
        // The popup shows the score after the multiplier or the Infiniti rule.
        OnScoreEffect(score, isHeadShot, isSurvivorShot);
    }

    IEnumerator MoveLobby()
    {
        if (!loadingTopPanel.activeInHierarchy)
        {
            loadingTopPanel.SetActive(true);
        }

        // Only a real network match leaves the room here; an AI match has no room to leave.
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi && !MultiAIManager.Instance.isMultiAIStart)
        {
            NetworkManager.Instance.LeaveRoom();
        }

        // The lobby and the next game start on weapon slot 0.
        GameManager.Instance.gameEquipGunIndex = 0;
        SoundManager.Instance.StopBGM();
        GoToMainLoby();
        yield return new WaitForSeconds(0.1f);
    }

    void GoToMainLoby()
    {
        // Loads the lobby by scene name through the older synchronous API.
        Application.LoadLevel("Lobby");
    }

    /// <summary>
    /// Same ad rule as restarting; NextStage runs as the ad callback or straight away.
    /// </summary>
    public void OnNextStage()
    {
        if(GameManager.Instance.gamePlayMode == GamePlayMode.Mini || GameManager.Instance.gamePlayMode == GamePlayMode.Infiniti || (GameManager.Instance.showedInterstitialAdCount >= GameDataBase.GetInstance().interstitialAdGameCount && Prefs.GetInt(PrefsKeys.ReviewPopupShowCount, 0) > 0))
        {
            loadingTopPanel.SetActive(true);
            isApplicationPause = false;
            AdMobMediationManager.Instance.ShowInterstitial(NextStage);
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>> Next Stage Show Interstitial");
        }
        else
        {
            NextStage();
        }

        Debug.Log("OnNextStage");
    }

    public void NextStage()
    {
        Debug.Log("NextStage");
        if (loadingTopPanel.activeInHierarchy)
        {
            loadingTopPanel.SetActive(false);
        }

        // Reads the stage after the current one; Result hides the next-stage button on the last
        // stage, so index + 1 is in range when reached from that button.
        StageData nextData = GameDataBase.GetInstance().stageDatase[Common.nowStageData.index + 1];
        // A stage on another map scene loads that scene; a stage on the same map swaps the stage
        // prefab in place and starts a new round.
        if (nextData.mapSceneName != Common.nowStageData.mapSceneName)
        {
            StartCoroutine(ChangeScene(nextData));
        }
        else
        {
            Common.nowStageData = nextData;

            GameObject stageLevelDataSource = Instantiate(Common.ResourceLoad("Prefabs/StageLevelData/" + Common.nowStageData.stagePrefName, FileType.prefab)) as GameObject;

            if (null != stageController)
            {
                Destroy(stageController.gameObject);
            }

            stageController = stageLevelDataSource.GetComponent<StageController>();
            stageController.Init(Common.nowStageData);
            playerController.gunController.ResetRemainBulletCount();
            playerController.playerCameraController.OnReset();

            OnGameStart();
        }
    }

    /// <summary>
    /// Loads the next map without activating it, then allows activation once loading reaches 0.9,
    /// the point where Unity waits for allowSceneActivation.
    /// </summary>
    IEnumerator ChangeScene(StageData stageData)
    {
        loadingTopPanel.SetActive(true);

        AsyncOperation asyncSceneOper = SceneManager.LoadSceneAsync(stageData.mapSceneName);
        asyncSceneOper.allowSceneActivation = false;

        while (!asyncSceneOper.isDone)
        {
            if (asyncSceneOper.progress >= 0.9f)
            {
                // The new stage is stored before activation so code reading Common.nowStageData
                // after the switch sees the next stage.
                Common.nowStageData = stageData;
                asyncSceneOper.allowSceneActivation = true;

                SoundManager.Instance.StopBGM();
                break;
            }
            else
            {
                yield return null;
            }
        }

        loadingTopPanel.SetActive(false);
        OnGameRestart();
    }

    /// <summary>
    /// Latch so the Multi result runs only once per game; Initilaize clears it and
    /// OnApplicationPause also sets it.
    /// </summary>
    bool isMultiGameEnd = false;
    /// <summary>
    /// Decides when a Multi game ends. Entry 0 of isPlayerEndGame is the local player and entries 1
    /// onward are rivals. The result runs once the local player and at least as many rivals as
    /// there are saved rival infos have finished.
    /// </summary>
    public void EndMulti(bool isSuccess, bool isResiveData)
    {
        if (isMultiGameEnd)
            return;

        int end = 0, all = 0;
        // A call not caused by received data first marks the local player finished through
        // SendEndGame, which calls back here with isResiveData true.
        if(NetworkManager.Instance.isPlayerEndGame[0] == false && !isResiveData)
        {
            SendEndGame(isSuccess);
        }

        for (int i = 1; i < NetworkManager.Instance.isPlayerEndGame.Length; i++)
        {
            if (NetworkManager.Instance.isPlayerEndGame[i])
            {
                end++;
            }
        }

        for (int i = 0; i < Common.isSaveMultiRivalUserInfo.Length; i++)
        {
            if (Common.isSaveMultiRivalUserInfo[i])
            {
                all++;
            }
        }

        // Example: with one saved rival, all is 1; the game ends when the local player has
        // finished and that rival's end packet or disconnect has marked it. The isSuccess shown is
        // that of the call that completes the count.
        if (NetworkManager.Instance.isPlayerEndGame[0] && end >= all)
        {
            isMultiGameEnd = true;
            stageController.DestroyBoss();
            stageController.DestroyBarricade();

            if (isSuccess)
            {
                StartCoroutine(Result(true));
            }
            else
            {
                StartCoroutine(Result(false));
            }
        }
    }

    /// <summary>
    /// The Mini game always ends in a success result after its stage objects are removed.
    /// </summary>
    public void EndMiniGame()
    {
        stageController.DestroyMiniGame();
        StartCoroutine(Result(true));
    }

    /// <summary>
    /// Shows the end-of-round screen for the current mode, grants gold and saves progress,
    /// animating the numbers with scaled-time frames.
    /// </summary>
    public IEnumerator Result(bool isSuccess)
    {
        unLockItemAlarmObject.SetActive(false);
        bool isUnLockItem = false;
        bool isNewStageClear = false;
        bool isReviewPopup = false;
        // A shotgun caught mid-reload with bullets still left has its reload stopped first.
        if (playerController.gunController.equipGunType == GunType.ShotGun && playerController.gunController.isShotGunReload && playerController.gunController.isWeaponReload && playerController.gunController.remainBulletCount[GameManager.Instance.gameEquipGunIndex] > 0)
        {
            StartCoroutine(playerController.gunController.StopShotGunReload());
        }

        isGameStart = false;

        if (GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            MultiAIManager.Instance.Reset();
        }

        // Input and camera stop before the half-second pause that leads into the result.
        joystickController.GetComponent<UltimateJoystick>().DisableJoystick();
        playerController.playerCameraController.EndGame();
        int rewardGold = 0;
        int rewardGoldBonus = 0;

        yield return new WaitForSeconds(0.5f);

        if (GameManager.Instance.gamePlayMode == GamePlayMode.Mini || GameManager.Instance.gamePlayMode == GamePlayMode.Infiniti)
        {
            if (GameManager.Instance.gamePlayMode == GamePlayMode.Infiniti && Common.mainUserInfo.infinitiModeBestScore < totalScore)
            {
                Common.mainUserInfo.infinitiModeBestScore = totalScore;
                SocialManager.Instance.UpdateLeaderBoard(GamePlayMode.Infiniti);
            }
            // The buttons stay hidden until every count-up has finished, so Escape cannot leave
            // the screen early.
            miniGameSuccessResult.transform.Find("Buttons").gameObject.SetActive(false);

            // Mini and Infiniti pay the score as gold, tripled in Infiniti, plus a survivor bonus
            // of gold × totalSurvivorsRewardPer / 100 truncated. Example: Infiniti score 120 gives
            // 360 gold, and a 15 percent bonus adds 54.
            rewardGold = totalScore;
            if (GameManager.Instance.gamePlayMode == GamePlayMode.Infiniti)
                rewardGold = rewardGold * 3;
            if (rewardGold > 0)
            {
                rewardGoldBonus = (int)(rewardGold * GameManager.Instance.totalSurvivorsRewardPer / 100f);
            }

            if (GameManager.Instance.gamePlayMode == GamePlayMode.Infiniti)
            {
                Common.mainUserInfo.SetUserGold(rewardGold + rewardGoldBonus, "InfinitiClearRewardGold");
                FacebookManager.Instance.LogAppEventSingleMode();
            }
            else if (GameManager.Instance.gamePlayMode == GamePlayMode.Mini)
            {
                Common.mainUserInfo.SetUserGold(rewardGold + rewardGoldBonus, "MiniGameClearRewardGold");
                FacebookManager.Instance.LogAppEventMiniGameClear();
            }

            miniGameSuccessResult.transform.Find("Info/KillLabel").GetComponent<UILabel>().text = totalKill.ToString("#,##0");
            miniGameSuccessResult.transform.Find("Info/HeadShotLabel").GetComponent<UILabel>().text = totalHeadShotKill.ToString("#,##0");
            miniGameSuccessResult.transform.Find("Info/ComboLabel").GetComponent<UILabel>().text = totalComboCount.ToString("#,##0");
            miniGameSuccessResult.transform.Find("Info/RewardLabel").GetComponent<UILabel>().text = "0";
            miniGameSuccessResult.transform.Find("Info/BOOSTRewardLabel").GetComponent<UILabel>().text = "0";

            SoundManager.Instance.PlaySFX("std_clearstage");
            miniGameSuccessResult.SetActive(true);
            UIHelper.ResetForwardTweener(miniGameSuccessResult);

            // Count-up runs at 20 × total / 10 = 2 × total per second, so any total takes about
            // half a second. Example: 300 points rise at 600 per second. A total of 0 breaks out
            // on the first pass.
            float beforeScore = 0;
            while (true)
            {
                float timer = (20 * (totalScore / 10f));
                beforeScore += Time.deltaTime * timer;
                if (beforeScore < totalScore)
                {
                    SoundManager.Instance.PlaySFX("sys_gageprogress");
                    miniGameSuccessResult.transform.Find("Info/ScoreLabel").GetComponent<UILabel>().text = beforeScore.ToString("#,##0");
                    yield return null;
                }
                else
                {
                    break;
                }
            }
            miniGameSuccessResult.transform.Find("Info/ScoreLabel").GetComponent<UILabel>().text = totalScore.ToString("#,##0");

            yield return new WaitForSeconds(0.5f);

            float beforeRewardGold = 0;
            if (rewardGold > 0)
            {
                while (true)
                {
                    float timer = (20 * (rewardGold / 10f));
                    beforeRewardGold += Time.deltaTime * timer;
                    if (beforeRewardGold < rewardGold)
                    {
                        SoundManager.Instance.PlaySFX("sys_coin");
                        miniGameSuccessResult.transform.Find("Info/RewardLabel").GetComponent<UILabel>().text = beforeRewardGold.ToString("#,##0");
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            miniGameSuccessResult.transform.Find("Info/RewardLabel").GetComponent<UILabel>().text = rewardGold.ToString("#,##0");

            yield return new WaitForSeconds(0.5f);

            float beforeRewardGoldBonus = 0;
            if (rewardGoldBonus > 0)
            {
                while (true)
                {
                    float timer = (20 * (rewardGoldBonus / 10f));
                    beforeRewardGoldBonus += Time.deltaTime * timer;
                    if (beforeRewardGoldBonus < rewardGoldBonus)
                    {
                        miniGameSuccessResult.transform.Find("Info/BOOSTRewardLabel").GetComponent<UILabel>().text = beforeRewardGoldBonus.ToString("#,##0");
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            miniGameSuccessResult.transform.Find("Info/BOOSTRewardLabel").GetComponent<UILabel>().text = rewardGoldBonus.ToString("#,##0");
            yield return new WaitForSeconds(0.5f);

            miniGameSuccessResult.transform.Find("Buttons").gameObject.SetActive(true);

        }
        else if (GameManager.Instance.gamePlayMode == GamePlayMode.Single && isSuccess == true)
        {
            OnWeaponChangeTutorialClear();
            stageSuccessResult.transform.Find("Buttons").gameObject.SetActive(false);

            // Medal thresholds are checked from the highest down. Example: with score2 1000,
            // score1 600 and score0 300, a score of 700 earns silver and rewardGold1; below score0
            // there is no gold and MedalType.Size stands for no medal.
            MedalType resultMedalType = MedalType.Size;
            if (totalScore >= Common.nowStageData.score2)
            {
                rewardGold = Common.nowStageData.rewardGold2;
                resultMedalType = MedalType.Mark_GoldSkull;
            }
            else if (totalScore >= Common.nowStageData.score1)
            {
                rewardGold = Common.nowStageData.rewardGold1;
                resultMedalType = MedalType.Mark_SilverSkull;
            }
            else if (totalScore >= Common.nowStageData.score0)
            {
                rewardGold = Common.nowStageData.rewardGold0;
                resultMedalType = MedalType.Mark_BronzeSkull;
            }
            else
            {
                rewardGold = 0;
                resultMedalType = MedalType.Size;
            }

            stageSuccessResult.transform.Find("Info/BronzeMedal").gameObject.SetActive(resultMedalType == MedalType.Mark_BronzeSkull);
            stageSuccessResult.transform.Find("Info/SilverMedal").gameObject.SetActive(resultMedalType == MedalType.Mark_SilverSkull);
            stageSuccessResult.transform.Find("Info/GoldMedal").gameObject.SetActive(resultMedalType == MedalType.Mark_GoldSkull);

            if (rewardGold > 0)
            {
                rewardGoldBonus = (int)(rewardGold * GameManager.Instance.totalSurvivorsRewardPer / 100f);
            }

            // Progress advances only when the cleared stage is the player's current frontier
            // stage; replays of earlier stages do not unlock anything.
            if (Common.mainUserInfo.currentStageIndex == Common.nowStageData.index)
            {
                Common.mainUserInfo.currentStageIndex = Common.nowStageData.index + 1;
                isNewStageClear = true;
                isUnLockItem = CheckUnLockItem();
                FacebookManager.Instance.LogAppEventStageClear();
                FacebookManager.Instance.LogAppEventStageFirstClear();
            }

            // The saved medal is replaced when the new one is greater in MedalType order, or when
            // the slot still holds Size.
            if ((resultMedalType != MedalType.Size && Common.mainUserInfo.currentMedalTypes[Common.nowStageData.index] < resultMedalType) || Common.mainUserInfo.currentMedalTypes[Common.nowStageData.index] == MedalType.Size)
            {
                Common.mainUserInfo.currentMedalTypes[Common.nowStageData.index] = resultMedalType;
            }

            // Gold is credited before the count-up animation starts.
            Common.mainUserInfo.SetUserGold(rewardGold + rewardGoldBonus, "StageClearRewardGold");

            stageSuccessResult.transform.Find("Info/KillLabel").GetComponent<UILabel>().text = totalKill.ToString("#,##0");
            stageSuccessResult.transform.Find("Info/HeadShotLabel").GetComponent<UILabel>().text = totalHeadShotKill.ToString("#,##0");
            stageSuccessResult.transform.Find("Info/ComboLabel").GetComponent<UILabel>().text = totalComboCount.ToString("#,##0");
            stageSuccessResult.transform.Find("Info/RewardLabel").GetComponent<UILabel>().text = "0";
            stageSuccessResult.transform.Find("Info/BOOSTRewardLabel").GetComponent<UILabel>().text = "0";
            SoundManager.Instance.PlaySFX("std_clearstage");
            stageSuccessResult.SetActive(true);
            UIHelper.ResetForwardTweener(stageSuccessResult);

            SocialManager.Instance.UpdateAchievementDatas();

            // Same count-up rule as the Mini branch, guarded here so a score of 0 skips the
            // animation.
            float beforeScore = 0;
            if (totalScore > 0)
            {
                while (true)
                {
                    float timer = (20 * (totalScore / 10f));
                    beforeScore += Time.deltaTime * timer;
                    if (beforeScore < totalScore)
                    {
                        SoundManager.Instance.PlaySFX("sys_gageprogress");
                        stageSuccessResult.transform.Find("Info/ScoreLabel").GetComponent<UILabel>().text = beforeScore.ToString("#,##0");
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            stageSuccessResult.transform.Find("Info/ScoreLabel").GetComponent<UILabel>().text = totalScore.ToString("#,##0");

            yield return new WaitForSeconds(0.5f);

            float beforeRewardGold = 0;
            if (rewardGold > 0)
            {
                while (true)
                {
                    float timer = (20 * (rewardGold / 10f));
                    beforeRewardGold += Time.deltaTime * timer;
                    if (beforeRewardGold < rewardGold)
                    {
                        SoundManager.Instance.PlaySFX("sys_coin");
                        stageSuccessResult.transform.Find("Info/RewardLabel").GetComponent<UILabel>().text = beforeRewardGold.ToString("#,##0");
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            stageSuccessResult.transform.Find("Info/RewardLabel").GetComponent<UILabel>().text = rewardGold.ToString("#,##0");

            yield return new WaitForSeconds(0.5f);

            float beforeRewardGoldBonus = 0;
            if (rewardGoldBonus > 0)
            {
                while (true)
                {
                    float timer = (20 * (rewardGoldBonus / 10f));
                    beforeRewardGoldBonus += Time.deltaTime * timer;
                    if (beforeRewardGoldBonus < rewardGoldBonus)
                    {
                        stageSuccessResult.transform.Find("Info/BOOSTRewardLabel").GetComponent<UILabel>().text = beforeRewardGoldBonus.ToString("#,##0");
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            stageSuccessResult.transform.Find("Info/BOOSTRewardLabel").GetComponent<UILabel>().text = rewardGoldBonus.ToString("#,##0");

            if (isUnLockItem)
            {
                unLockItemAlarmObject.SetActive(true);
                UIHelper.ResetForwardTweener(unLockItemAlarmObject);
            }

            bool isNewMenu = false;

            // On a first clear, only the first unlock index that equals the new stage index opens
            // a popup; its OK button jumps to the matching lobby menu.
            if (isNewStageClear)
            {
                if (Common.mainUserInfo.currentStageIndex == GameDataBase.GetInstance().miniModeUnLockStageIndex)
                {
                    isNewMenu = true;
                    yield return new WaitForSeconds(0.5f);
                    PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_MiniModeOpenDesc"), PopupType.MB_OKCancle, this.gameObject, "GoStageMenu");
                }
                else if (Common.mainUserInfo.currentStageIndex == GameDataBase.GetInstance().infinitiModeUnLockStageIndex)
                {
                    isNewMenu = true;
                    yield return new WaitForSeconds(0.5f);
                    PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_InfinitiModeOpenDesc"), PopupType.MB_OKCancle, this.gameObject, "GoStageMenu");
                }
                else if (Common.mainUserInfo.currentStageIndex == GameDataBase.GetInstance().multiUnLockStageIndex)
                {
                    isNewMenu = true;
                    yield return new WaitForSeconds(0.5f);
                    PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_MultiModeOpenDesc"), PopupType.MB_OKCancle, this.gameObject, "GoStageMenu");
                }
                else if (Common.mainUserInfo.currentStageIndex == GameDataBase.GetInstance().weaponMenuUnLockStageIndex)
                {
                    isNewMenu = true;
                    yield return new WaitForSeconds(0.5f);
                    PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_WeaponShopOpenDesc"), PopupType.MB_OKCancle, this.gameObject, "GoNewWeaponMenu");
                }
                else if (Common.mainUserInfo.currentStageIndex == GameDataBase.GetInstance().survivorMenuUnLockStageIndex)
                {
                    isNewMenu = true;
                    yield return new WaitForSeconds(0.5f);
                    PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_SurvivorOpenDesc"), PopupType.MB_OKCancle, this.gameObject, "GoNewSurvivorMenu");
                }
                else if (Common.mainUserInfo.currentStageIndex == GameDataBase.GetInstance().shopMenuUnLockStageIndex)
                {
                    isNewMenu = true;
                    yield return new WaitForSeconds(0.5f);
                    PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("UI_ItemShopOpenDesc"), PopupType.MB_OKCancle, this.gameObject, "GoNewStoreMenu");
                }
            }

            // The review popup appears when no unlock popup did, it has never been shown, and
            // progress has reached showReviewPopupStageClearIndex; its count is saved at the end
            // of this method.
            if (!isNewMenu && Prefs.GetInt(PrefsKeys.ReviewPopupShowCount, 0) <= 0 && Common.mainUserInfo.currentStageIndex >= GameDataBase.GetInstance().showReviewPopupStageClearIndex)
            {
                yield return new WaitForSeconds(0.5f);
                isReviewPopup = true;
                PopupDialogController.Create(StringDatabase.GetString("UI_ReviewTitle"), StringDatabase.GetString("UI_ReviewDesc"), PopupType.MB_OKCancle, this.gameObject, "OnReviewWrite");
            }

            // On the last stage the next-stage button is hidden, which keeps NextStage's index + 1
            // lookup in range.
            if (Common.nowStageData.index + 1 >= GameDataBase.GetInstance().stageDatase.Count)
            {
                stageSuccessResult.transform.Find("Buttons/NextStageButton").gameObject.SetActive(false);
            }
            else
            {
                stageSuccessResult.transform.Find("Buttons/NextStageButton").gameObject.SetActive(true);
            }

            stageSuccessResult.transform.Find("Buttons").gameObject.SetActive(true);

        }
        else if(GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {//Multi Result
            // Only a Multi win adds to the play count and the leaderboard; every Multi end is
            // logged and shown by multiResultContainer.
            if (isSuccess)
            {
                Common.mainUserInfo.multiPlayCount++;
                SocialManager.Instance.UpdateLeaderBoard(GamePlayMode.Multi);
            }
            FacebookManager.Instance.LogAppEventBattle(GamePlayMode.Multi);
            multiResultContainer.SetResult(isSuccess);

        }
        else if(stageFailResult.activeInHierarchy == false)
        {

            stageFailResult.SetActive(true);
            UIHelper.ResetForwardTweener(stageFailResult);
            SoundManager.Instance.PlaySFX("std_failstage");
            rewardGold = Common.nowStageData.failRewardGold;
            Common.mainUserInfo.SetUserGold(rewardGold, "StageFailRewardGold");

            stageFailResult.transform.Find("Info/ScoreLabel").GetComponent<UILabel>().text = totalScore.ToString("#,##0");
            stageFailResult.transform.Find("Info/KillLabel").GetComponent<UILabel>().text = totalKill.ToString("#,##0");
            stageFailResult.transform.Find("Info/HeadShotLabel").GetComponent<UILabel>().text = totalHeadShotKill.ToString("#,##0");
            stageFailResult.transform.Find("Info/ComboLabel").GetComponent<UILabel>().text = totalComboCount.ToString("#,##0");
            stageFailResult.transform.Find("Info/RewardLabel").GetComponent<UILabel>().text = rewardGold.ToString("#,##0");
        }

        if(isReviewPopup)
        {
            Prefs.SetInt(PrefsKeys.ReviewPopupShowCount, Prefs.GetInt(PrefsKeys.ReviewPopupShowCount, 0) + 1);
        }
    }

    /// <summary>
    /// Turn speed read from the camera in Initilaize after setup.
    /// </summary>
    float cameraTurnSpeed;
    /// <summary>
    /// Restarts the blood overlay by toggling it off and on around the tween reset. After 2 s of
    /// scaled time the turn speed returns to joystickTurnSpeed, the base also used by OnNonShoot.
    /// </summary>
    public IEnumerator ShowUIZombieBlood()
    {
        // The camera is slowed to 0.3 for 2 s, then restored to the player's current turn speed.
        playerController.playerCameraController.m_TurnSpeed = 0.3f;
        zombieBlood.gameObject.SetActive(false);
        UIHelper.ResetForwardTweener(zombieBlood.gameObject);
        zombieBlood.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        playerController.playerCameraController.m_TurnSpeed = joystickTurnSpeed;
    }

    public void OnTntWarringlarmUI(bool setActive)
    {
        // Returns early when the alarm is already in the requested state, so repeated calls
        // restart nothing.
        if ((setActive == true && tntWarnigAlarmUI.activeInHierarchy == true) || (setActive == false && tntWarnigAlarmUI.activeInHierarchy == false) || tntWarnigAlarmUI == null) return;
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>> On Tnt Warnig Alarm UI");
        tntWarnigAlarmUI.SetActive(setActive);
        UIHelper.ResetForwardTweener(tntWarnigAlarmUI);

        //Tutorial
        if(Common.mainUserInfo.isClearTNTTuto == false && tntTutorial.activeInHierarchy == false)
        {
            OnStartTNTTutorial();
        }
    }

    /// <summary>
    /// True when some weapon unlocks at exactly the new currentStageIndex; Result calls it right
    /// after advancing progress.
    /// </summary>
    public bool CheckUnLockItem()
    {
        for (int i = 0; i < GameDataBase.GetInstance().weaponDatase.Count; i++)
        {
            if (Common.mainUserInfo.currentStageIndex == GameDataBase.GetInstance().weaponDatase[i].unLockStageIndex)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Sets the lobby tab to open and then goes through the exit dialog, whose cancel clears the
    /// tab again.
    /// </summary>
    public void GoNewItemMenu()
    {
        GameManager.Instance.jumpSelectedLobbyMenuType = SelectedLobbyType.Weapon;
        OnExitButton();
    }

    /// <summary>
    /// These menu jumps skip the exit dialog: they set the lobby tab and leave directly.
    /// </summary>
    public void GoStageMenu()
    {
        GameManager.Instance.jumpSelectedLobbyMenuType = SelectedLobbyType.Battle;
        loadingTopPanel.SetActive(true);
        StartCoroutine(MoveLobby());
    }

    public void GoNewWeaponMenu()
    {
        GameManager.Instance.jumpSelectedLobbyMenuType = SelectedLobbyType.Weapon;
        loadingTopPanel.SetActive(true);
        StartCoroutine(MoveLobby());
    }

    public void GoNewSurvivorMenu()
    {
        GameManager.Instance.jumpSelectedLobbyMenuType = SelectedLobbyType.Survivor;
        loadingTopPanel.SetActive(true);
        StartCoroutine(MoveLobby());
    }

    public void GoNewStoreMenu()
    {
        GameManager.Instance.jumpSelectedLobbyMenuType = SelectedLobbyType.Store;
        loadingTopPanel.SetActive(true);
        StartCoroutine(MoveLobby());
    }

    /// <summary>
    /// Tap steps of 0.05 keyed on the button's name, "0" for down and "1" for up. A step is refused
    /// when it would reach 0 or 1, and taps are ignored while that button's hold-repeat is running.
    /// </summary>
    public void OnSetMoveSpeedButton(GameObject index)
    {
        if (index.name == "0" && moveSpeedSlider.sliderValue - 0.05f > 0 && !isSetMoveSpeedButtonDown)
        {
            moveSpeedSlider.sliderValue -= 0.05f;
            SetMoveSpeedDownTime = 0;
        }
        else if (index.name == "1" && moveSpeedSlider.sliderValue + 0.05f < 1 && !isSetMoveSpeedButtonUp)
        {
            moveSpeedSlider.sliderValue += 0.05f;
            SetMoveSpeedUpTime = 0;
        }
    }

    float SetMoveSpeedDownTime = 0;
    bool isSetMoveSpeedButtonDown = false;
    /// <summary>
    /// Press starts the hold-repeat that Update drives; release stops it and clears the timer.
    /// </summary>
    public void OnSetMoveSpeedButtonDownKeyPress(GameObject go, bool press)
    {
        if (press)
        {
            SetMoveSpeedDownTime = 0;
            isSetMoveSpeedButtonDown = press;
        }
        else
        {
            OnSetMoveSpeedButtonDownKeyRelease();
        }
    }

    public void OnSetMoveSpeedButtonDownKeyRelease()
    {
        isSetMoveSpeedButtonDown = false;
        SetMoveSpeedDownTime = 0;
    }

    /// <summary>
    /// Called by Update every 0.2 s while held. At the lower limit the hold ends as if released.
    /// </summary>
    public void SetMoveSpeedDown()
    {
        if((isSetMoveSpeedButtonDown = true) && moveSpeedSlider.sliderValue - 0.05f > 0)
        {
            moveSpeedSlider.sliderValue -= 0.05f;
        }
        else
        {
            OnSetMoveSpeedButtonDownKeyRelease();
        }
    }


    float SetMoveSpeedUpTime = 0;
    bool isSetMoveSpeedButtonUp = false;
    public void OnSetMoveSpeedButtonUpKeyPress(GameObject go, bool press)
    {
        if (press)
        {
            SetMoveSpeedUpTime = 0;
            isSetMoveSpeedButtonUp = press;
        }
        else
        {
            OnSetMoveSpeedButtonUpKeyRelease();
        }
    }

    public void OnSetMoveSpeedButtonUpKeyRelease()
    {
        isSetMoveSpeedButtonUp = false;
        SetMoveSpeedUpTime = 0;
    }

    /// <summary>
    /// Mirror of SetMoveSpeedDown: at the upper limit the hold ends.
    /// </summary>
    public void SetMoveSpeedUp()
    {
        if (isSetMoveSpeedButtonUp && moveSpeedSlider.sliderValue + 0.05f < 1)
        {
            moveSpeedSlider.sliderValue += 0.05f;
        }
        else
        {
            OnSetMoveSpeedButtonUpKeyRelease();
        }
    }

    /// <summary>
    /// joystickTurnSpeed is the base camera turn speed; moveSpeedSliderValue is the slider position
    /// last applied to it.
    /// </summary>
    float joystickTurnSpeed;
    float moveSpeedSliderValue;
    public void OnSetMoveSpeed()
    {
        // An unchanged slider does nothing, so setting the same value again has no effect on turn
        // speed or saved data.
        if (moveSpeedSliderValue == moveSpeedSlider.sliderValue)
        {
            return;
        }

        // However far the slider moved, turn speed changes by exactly 0.1 in that direction and
        // the slider is snapped back onto the speed mapping. Example: max 3.0, speed 2.0 at 0.5,
        // dragged to 0.7, gives speed 2.1 and snaps the slider to 0.55.
        if (moveSpeedSliderValue < moveSpeedSlider.sliderValue)
        {
            playerController.playerCameraController.m_TurnSpeed = playerController.playerCameraController.m_TurnSpeed + 0.1f;
        }
        else
        {
            playerController.playerCameraController.m_TurnSpeed = playerController.playerCameraController.m_TurnSpeed - 0.1f;
        }

        // The new speed becomes the base restored after shooting, and is saved as the user's
        // camera speed.
        joystickTurnSpeed = playerController.playerCameraController.m_TurnSpeed;
        Common.mainUserInfo.cameraSpeed = playerController.playerCameraController.m_TurnSpeed;
        Common.mainUserInfo.SaveData();
        float changeValue = (playerController.playerCameraController.maxMoveSpeed - playerController.playerCameraController.m_TurnSpeed) * 10;
        moveSpeedSlider.sliderValue = (20 - changeValue) / 20;
        moveSpeedSliderValue = moveSpeedSlider.sliderValue;
        moveSpeedSlider.transform.Find("Thumb/Label").GetComponent<UILabel>().text = (playerController.playerCameraController.m_TurnSpeed * 10).ToString("#,##0");

        if (debugJoystickMoveButton.activeInHierarchy)
        {
            debugJoystickMoveButton.transform.Find("Label").GetComponent<UILabel>().text = playerController.playerCameraController.m_TurnSpeed.ToString("#,##0.0");
        }
    }

    //Tutorial
    public void OnStartStageTutorial()
    {
        // Freezes the round under the stage tutorial panel with the fire button circled;
        // OnClickStageTutorialStart resumes it.
        joystickController.GetComponent<UltimateJoystick>().DisableJoystick();
        stageTutorial.SetActive(true);
        tutorialButton.SetActive(true);
        tutorialButton.transform.Find("ChangeWeapon").gameObject.SetActive(true);
        tutorialButton.transform.Find("ReloadWeapon").gameObject.SetActive(false);
        tutorialButton.transform.Find("FireButton").gameObject.SetActive(false);
        tutorialButton.transform.Find("TNT").gameObject.SetActive(true);

        tutorialButton.transform.Find("ChangeWeaponCircle").gameObject.SetActive(false);
        tutorialButton.transform.Find("ReloadWeaponCircle").gameObject.SetActive(false);
        tutorialButton.transform.Find("FireButtonCircle").gameObject.SetActive(true);
        tutorialButton.transform.Find("TNTButtonCircle").gameObject.SetActive(false);
        tutorialButton.transform.Find("PushFire").gameObject.SetActive(false);
        Time.timeScale = 0;
    }

    public void OnClickStageTutorialStart()
    {
        joystickController.GetComponent<UltimateJoystick>().EnableJoystick();
        Time.timeScale = 1;
        stageTutorial.SetActive(false);
    }

    /// <summary>
    /// Started by the first kill during the stage tutorial. After 1 s of scaled time it freezes
    /// time, saves the cleared flag and either opens the weapon-change tutorial or marks that one
    /// cleared.
    /// </summary>
    public IEnumerator OnClickStageTutorialClear()
    {
        // Blocks Escape during the wait so the back key cannot interfere halfway through.
        isStageTutorial = true;
        stageController.isTutorial = false;
        tutorialButton.transform.Find("PushFire").gameObject.SetActive(false);

        yield return new WaitForSeconds(1);

        Time.timeScale = 0;
        Common.mainUserInfo.isClearStageTuto = true;
        stageController.isStageTutorialClear();
        Common.mainUserInfo.SaveData();
        // The weapon-change panel opens with time still at 0; OnClickWeaponChangeTutorialStart
        // resumes play.
        if (Common.mainUserInfo.isClearWeaponChangeTuto == false)
        {
            joystickController.GetComponent<UltimateJoystick>().DisableJoystick();
            weaponChangeTutorial.SetActive(true);
            tutorialButton.SetActive(true);
            tutorialButton.transform.Find("ChangeWeapon").gameObject.SetActive(false);
            tutorialButton.transform.Find("ReloadWeapon").gameObject.SetActive(false);
            tutorialButton.transform.Find("FireButton").gameObject.SetActive(false);
            tutorialButton.transform.Find("TNT").gameObject.SetActive(false);

            tutorialButton.transform.Find("ChangeWeaponCircle").gameObject.SetActive(true);
            tutorialButton.transform.Find("ReloadWeaponCircle").gameObject.SetActive(false);
            tutorialButton.transform.Find("FireButtonCircle").gameObject.SetActive(false);
            tutorialButton.transform.Find("TNTButtonCircle").gameObject.SetActive(false);
            tutorialButton.transform.Find("PushFire").gameObject.SetActive(false);
        }
        else
        {
            OnWeaponChangeTutorialClear();
        }

        isStageTutorial = false;
    }

    public void OnClickWeaponChangeTutorialStart()
    {
        joystickController.GetComponent<UltimateJoystick>().EnableJoystick();
        Time.timeScale = 1;
        weaponChangeTutorial.SetActive(false);
    }

    /// <summary>
    /// Returns early once cleared, so Result can call it on every Single success. The whole
    /// tutorial overlay hides only when the TNT tutorial is also cleared; otherwise just the weapon
    /// circle goes.
    /// </summary>
    public void OnWeaponChangeTutorialClear()
    {
        if (Common.mainUserInfo.isClearWeaponChangeTuto == true)
            return;

        Common.mainUserInfo.isClearWeaponChangeTuto = true;

        if (Common.mainUserInfo.isClearTNTTuto == false)
        {
            tutorialButton.transform.Find("ChangeWeaponCircle").gameObject.SetActive(false);
        }
        else
        {
            tutorialButton.SetActive(false);
        }

        Common.mainUserInfo.SaveData();
    }

    public void OnStartTNTTutorial()
    {
        // Does nothing while the TNT circle is already showing.
        if(tutorialButton.activeInHierarchy && tutorialButton.transform.Find("TNTButtonCircle").gameObject.activeInHierarchy)
        {
            return;
        }

        // A player with no TNT gets one, saved, so the tutorial's TNT press can be completed.
        if(tntRemainCount <= 0 && Common.mainUserInfo.currentTNTCount <= 0)
        {
            tntRemainCount = 1;
            Common.mainUserInfo.currentTNTCount = 1;
            tntLabel.text = tntRemainCount.ToString();
            Common.mainUserInfo.SaveData();
            tntButton.enabled = true;
        }

        joystickController.GetComponent<UltimateJoystick>().DisableJoystick();
        tntTutorial.SetActive(true);
        tutorialButton.SetActive(true);
        tutorialButton.transform.Find("ChangeWeapon").gameObject.SetActive(false);
        tutorialButton.transform.Find("ReloadWeapon").gameObject.SetActive(false);
        tutorialButton.transform.Find("FireButton").gameObject.SetActive(false);

        tutorialButton.transform.Find("TNT").gameObject.SetActive(false);

        // The weapon-change circle is hidden only when that tutorial is already cleared, so a
        // pending one stays highlighted next to the TNT circle.
        if (Common.mainUserInfo.isClearWeaponChangeTuto == true)
        {
            tutorialButton.transform.Find("ChangeWeaponCircle").gameObject.SetActive(false);
        }

        tutorialButton.transform.Find("ReloadWeaponCircle").gameObject.SetActive(false);
        tutorialButton.transform.Find("FireButtonCircle").gameObject.SetActive(false);
        tutorialButton.transform.Find("TNTButtonCircle").gameObject.SetActive(true);
        tutorialButton.transform.Find("PushFire").gameObject.SetActive(false);
        Time.timeScale = 0;
    }

    public void OnClickTNTTutorialStart()
    {
        joystickController.GetComponent<UltimateJoystick>().EnableJoystick();
        Time.timeScale = 1;
        tntTutorial.SetActive(false);
        // The TNT tutorial counts as cleared when its panel is closed, before any TNT is thrown.
        Common.mainUserInfo.isClearTNTTuto = true;
        Common.mainUserInfo.SaveData();
    }

    /// <summary>
    /// Removes the TNT circle, or the whole overlay when the weapon-change tutorial is cleared too.
    /// </summary>
    public void OnTNTChangeTutorialClear()
    {
        if (Common.mainUserInfo.isClearWeaponChangeTuto == false)
        {
            tutorialButton.transform.Find("TNTButtonCircle").gameObject.SetActive(false);
        }
        else
        {
            tutorialButton.SetActive(false);
        }
    }

    /// <summary>
    /// Shows or hides the fire hint only while the overlay is visible and the stage tutorial is
    /// uncleared; a request for the state already shown does nothing.
    /// </summary>
    public void OntutorialPushFire(bool isShow)
    {
        if (!tutorialButton.activeInHierarchy || Common.mainUserInfo.isClearStageTuto)
            return;

        if (isShow && tutorialButton.transform.Find("PushFire").gameObject.activeInHierarchy)
            return;
        else if (!isShow && !tutorialButton.transform.Find("PushFire").gameObject.activeInHierarchy)
            return;

        tutorialButton.transform.Find("PushFire").gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Disconnects do not apply in an AI match. A rival whose DisplayName matches is marked
    /// finished at slot i + 1 so EndMulti can count it, unless the result is already up.
    /// </summary>
    public void OnDisconnectedRival(string disParticipantsIds)
    {
        if (MultiAIManager.Instance.isMultiAIStart)
            return;

        if (multiResultContainer.gameObject.activeInHierarchy == false)
        {
            for (int i = 0; i < NetworkManager.Instance.rivalPlayer.Length; i++)
            {
                if (NetworkManager.Instance.rivalPlayer[i] != null && NetworkManager.Instance.rivalPlayer[i].DisplayName == disParticipantsIds)
                {
                    NetworkManager.Instance.isPlayerEndGame[i + 1] = true;
                    multiTopViewContainer.UpdateDisconnectedPlayerHP(disParticipantsIds);
                }
            }
        }
    }

    /// <summary>
    /// OK on the error dialog runs OnExitButtonConfirm, which goes to the lobby.
    /// </summary>
    public void OnDisconnected()
    {
        PopupDialogController.Create(StringDatabase.GetString("SYSTEM_MSG_Error"), StringDatabase.GetString("SYSTEM_MSG_ConnectionClosed"), PopupType.MB_OK, this.gameObject, "OnExitButtonConfirm", "", "");
    }

    /// <summary>
    /// Hits are sent only while the stage runs. Each packet carries the enum name as its header and
    /// the sender's DisplayName.
    /// </summary>
    public void SendHitBoss(int damege, int bossHP)
    {
        if(!stageController.isStart)
        {
            return;
        }

        Packet_HitBoss packet = new Packet_HitBoss();
        packet.header = PacketHeader.BossHit.ToString();
        packet.displayPlayerId = NetworkManager.Instance.myPlayer.DisplayName;
        packet.damege = damege;
        packet.bossHP = bossHP;
        NetworkManager.Instance.SendPacket<Packet_HitBoss>(packet);
    }

    public void OnRecvHitBoss(string recvPacketStr)
    {
        // Incoming packets are dropped only when the stage has stopped and the Multi game has
        // already ended.
        if (!stageController.isStart && stageController.isMultiEndGame)
        {
            return;
        }

        Packet_HitBoss packet = JsonMapper.ToObject<Packet_HitBoss>(recvPacketStr);
        // Applies the rival's reported damage and boss HP to the local boss.
        stageController.BossShoot(false, packet.damege, packet.bossHP, true);
    }

    public void SendPlayerHit(int damege, int playerHP)
    {
        if (!stageController.isStart)
        {
            return;
        }

        Packet_PlayerHit packet = new Packet_PlayerHit();
        packet.header = PacketHeader.PlayerHit.ToString();
        packet.displayPlayerId = NetworkManager.Instance.myPlayer.DisplayName;
        packet.damege = damege;
        packet.playerHP = playerHP;
        NetworkManager.Instance.SendPacket<Packet_PlayerHit>(packet);

        // The local top view is updated directly with the same values sent to the rivals.
        multiTopViewContainer.UpdatePlayerHP(NetworkManager.Instance.myPlayer.DisplayName, damege, playerHP);
    }

    public void OnRecvPlayerHit(string recvPacketStr)
    {
        if (!stageController.isStart && stageController.isMultiEndGame)
        {
            return;
        }

        Packet_PlayerHit packet = JsonMapper.ToObject<Packet_PlayerHit>(recvPacketStr);
        multiTopViewContainer.UpdatePlayerHP(packet.displayPlayerId, packet.damege, packet.playerHP);
    }

    public void SendPlayerScore(int playerScore)
    {
        if (!stageController.isStart)
        {
            return;
        }

        Packet_PlayerScore packet = new Packet_PlayerScore();
        packet.header = PacketHeader.PlayerScore.ToString();
        packet.displayPlayerId = NetworkManager.Instance.myPlayer.DisplayName;
        packet.playerScore = playerScore;
        NetworkManager.Instance.SendPacket<Packet_PlayerScore>(packet);

        // Adds the score to the local player's total in the top view, matching the packet sent.
        multiTopViewContainer.UpdatePlayerScorePlus(NetworkManager.Instance.myPlayer.DisplayName, playerScore);
    }

    public void OnRecvPlayerScore(string recvPacketStr)
    {
        if (!stageController.isStart && stageController.isMultiEndGame)
        {
            return;
        }

        Packet_PlayerScore packet = JsonMapper.ToObject<Packet_PlayerScore>(recvPacketStr);
        multiTopViewContainer.UpdatePlayerScorePlus(packet.displayPlayerId, packet.playerScore);
    }

    public void SendEndGame(bool isSuccess)
    {
        // The local player ends at most once, so repeated GameOver or GameClear calls send nothing
        // more.
        if(NetworkManager.Instance.isPlayerEndGame[0])
        {
            return;
        }

        Packet_EndGame packet = new Packet_EndGame();
        packet.header = PacketHeader.EndGame.ToString();
        packet.displayPlayerId = NetworkManager.Instance.myPlayer.DisplayName;
        packet.isSuccess = isSuccess;
        // Slot 0 is marked before EndMulti runs so that EndMulti does not call SendEndGame again.
        NetworkManager.Instance.isPlayerEndGame[0] = true;

        EndMulti(isSuccess, true);

        // Against the AI nothing goes out on the network; the end is handled locally only.
        if (!MultiAIManager.Instance.isMultiAIStart)
        {
            NetworkManager.Instance.SendPacket<Packet_EndGame>(packet);
        }


    }

    public void OnRecvEndGame(string recvPacketStr)
    {
        if (!stageController.isStart && stageController.isMultiEndGame)
        {
            return;
        }

        // Marks the sender finished by matching its DisplayName to a rival slot, then lets
        // EndMulti decide with the sender's success flag.
        Packet_EndGame packet = JsonMapper.ToObject<Packet_EndGame>(recvPacketStr);
        for (int i = 0; i < NetworkManager.Instance.rivalPlayer.Length; i++)
        {
            if (NetworkManager.Instance.rivalPlayer[i] != null && NetworkManager.Instance.rivalPlayer[i].DisplayName == packet.displayPlayerId)
            {
                NetworkManager.Instance.isPlayerEndGame[i + 1] = true;
            }
        }

        EndMulti(packet.isSuccess, true);
    }


    public void SendEmotionChat(int emotionChat)
    {
        if (!stageController.isStart)
        {
            return;
        }

        Packet_EmoticonChat packet = new Packet_EmoticonChat();
        packet.header = PacketHeader.EmoticonChat.ToString();
        packet.emoticonIndex = emotionChat;
        NetworkManager.Instance.SendPacket<Packet_EmoticonChat>(packet);
    }

    /// <summary>
    /// The packet is parsed after the guard, but nothing is done with it.
    /// </summary>
    public void OnRecvEmoticonChat(string recvPacketStr)
    {
        if (!stageController.isStart && stageController.isMultiEndGame)
        {
            return;
        }

        Packet_EmoticonChat packet = JsonMapper.ToObject<Packet_EmoticonChat>(recvPacketStr);
    }

    /// <summary>
    /// Registered as NetworkManager's OnLeavedRoom callback in Multi; its body does nothing.
    /// </summary>
    public void OnLeavedRoom(GP_RTM_Result retCode)
    {

    }

    public void OnLeavedRoom_GK()
    {

    }

    /// <summary>
    /// isMultiPauseLeaveRoom makes the Multi background forfeit run once per game; isPauseRestart
    /// spans a restart from the pause menu until OnGameStart clears it.
    /// </summary>
    bool isMultiPauseLeaveRoom = false;
    bool isPauseRestart = false;

    void OnApplicationPause(bool flag)
    {
        // Sending a Multi game to the background ends it for this player: timer paused, boss and
        // barricade removed, room left, and the disconnect dialog shown unless the result is
        // already up.
        if (isMultiPauseLeaveRoom == false && flag == true && GameManager.Instance.gamePlayMode == GamePlayMode.Multi)
        {
            multiTopViewContainer.PauseTimmer();

            isMultiGameEnd = true;
            stageController.DestroyBoss();
            stageController.DestroyBarricade();
            isGameStart = false;
            isMultiPauseLeaveRoom = true;
            NetworkManager.Instance.LeaveRoom();

            if (multiResultContainer.gameObject.activeInHierarchy == false)
            {
                OnDisconnected();
            }
        }
        else if(flag && isPauseRestart == false && isApplicationPause == true)
        {
            if (GameManager.Instance.gamePlayMode == GamePlayMode.Single || GameManager.Instance.gamePlayMode == GamePlayMode.Infiniti || GameManager.Instance.gamePlayMode == GamePlayMode.Mini)
            {
                if (FindObjectOfType<ChargeShopContainer>() == null && FindObjectOfType<PopupDialogController>() == null && stageTutorial.activeInHierarchy == false && weaponChangeTutorial.activeInHierarchy == false && tntTutorial.activeInHierarchy == false)
                {
                    OnExitButton();
                }
            }
        }
    }

    /// <summary>
    /// Cleared so that leaving for the store page does not open the exit dialog; it stays false
    /// until the next OnGameStart.
    /// </summary>
    public void OnReviewWrite()
    {
        isApplicationPause = false;
        Application.OpenURL(GameDataBase.GetInstance().marketUrl);
    }

    /// <summary>
    /// Opens the gold shop at 0.8 scale under the centre anchor; on close it calls UpdateUserData
    /// by name on this GameObject.
    /// </summary>
    public void OnChargeButton()
    {
        GameObject chargeShopObject = Instantiate(Common.ResourceLoad("Prefabs/UI/ChargeShopContainer", FileType.prefab, true), Vector3.zero, Quaternion.identity, centerAnchor.transform) as GameObject;
        chargeShopObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        chargeShopObject.transform.localPosition = Vector3.zero;
        chargeShopObject.GetComponent<ChargeShopContainer>().SetShopData(ShopData.ChargeType._Gold, this.gameObject, "UpdateUserData", true);
    }

    /// <summary>
    /// Shared resume path after the shop or the not-enough-gold dialog. It unfreezes time and, if
    /// TNT was gained, refreshes the count and hides the buy button.
    /// </summary>
    public void UpdateUserData()
    {//현금 충전 혹은 생존자 구매
        if (!stageSuccessResult.activeInHierarchy && !miniGameSuccessResult.activeInHierarchy && !pauseObject.activeInHierarchy)
        {
            joystickController.GetComponent<UltimateJoystick>().EnableJoystick();
        }

        Time.timeScale = 1;

        if(Common.mainUserInfo.currentTNTCount > 0)
        {
            tntRemainCount = Common.mainUserInfo.currentTNTCount;
            tntLabel.text = tntRemainCount.ToString();
            inGameTNTBuy.SetActive(false);
        }
    }

    /// <summary>
    /// The button's name is parsed as the weapon id for slot 0; a non-numeric name makes int.Parse
    /// throw FormatException.
    /// </summary>
    public void DebugChangeWeapon1(GameObject index)
    {
        Common.mainUserInfo.currentWeapons[0] = int.Parse(index.name);
        DebugWeaponReset();
    }

    public void DebugChangeWeapon2(GameObject index)
    {
        Common.mainUserInfo.currentWeapons[1] = int.Parse(index.name);
        DebugWeaponReset();
    }

    /// <summary>
    /// Rebuilds the guns, releases the trigger and redraws both slot icons and the aim point for
    /// the new weapons.
    /// </summary>
    void DebugWeaponReset()
    {
        playerController.gunController.DebugWeaponReset();
        isShoot = false;
        SelectWeapon(0);
        weapon[0].transform.Find("IconGroup/Icon").GetComponent<UISprite>().spriteName = playerController.gunController.userCurrentWeapon[0].prefName + "Thum";
        weapon[1].transform.Find("IconGroup/Icon").GetComponent<UISprite>().spriteName = playerController.gunController.userCurrentWeapon[1].prefName + "Thum";

        if (playerController.gunController.equipGunType == GunType.SR)
        {
            aimPointSR.SetActive(true);
            aimPointAR.SetActive(false);
            srScope.SetActive(true);
        }
        else
        {
            aimPointSR.SetActive(false);
            aimPointAR.SetActive(true);
            srScope.SetActive(false);
        }
    }

    /// <summary>
    /// Debug TNT count kept between 0 and 10; the change is made in memory and shown on the debug
    /// panel.
    /// </summary>
    public void OnTNTSetUp()
    {
        if (Common.mainUserInfo.currentTNTCount >= 10)
            return;

        Common.mainUserInfo.currentTNTCount++;
        tntRemainCount = Common.mainUserInfo.currentTNTCount;
        debugWeaponSelect.transform.Find("TNT/Label/TNTCount").GetComponent<UILabel>().text = Common.mainUserInfo.currentTNTCount.ToString();
    }

    public void OnTNTSetDown()
    {
        if (Common.mainUserInfo.currentTNTCount <= 0)
            return;

        Common.mainUserInfo.currentTNTCount--;
        tntRemainCount = Common.mainUserInfo.currentTNTCount;
        debugWeaponSelect.transform.Find("TNT/Label/TNTCount").GetComponent<UILabel>().text = Common.mainUserInfo.currentTNTCount.ToString();
    }

    /// <summary>
    /// Debug turn-speed step of 0.1 kept between 0 and 10; the value is saved as cameraSpeed only
    /// when it hits the bound, and it always becomes the new base.
    /// </summary>
    public void OnDebugJoystickMoveButtonMinus()
    {
        if (playerController.playerCameraController.m_TurnSpeed <= 0)
            return;

        playerController.playerCameraController.m_TurnSpeed -= 0.1f;
        debugJoystickMoveButton.transform.Find("Label").GetComponent<UILabel>().text = playerController.playerCameraController.m_TurnSpeed.ToString("#,##0.0");
        if (playerController.playerCameraController.m_TurnSpeed <= 0f)
        {
            playerController.playerCameraController.m_TurnSpeed = 0f;
            Common.mainUserInfo.cameraSpeed = playerController.playerCameraController.m_TurnSpeed;
            Common.mainUserInfo.SaveData();
            debugJoystickMoveButton.transform.Find("Label").GetComponent<UILabel>().text = playerController.playerCameraController.m_TurnSpeed.ToString("#,##0.0");
        }

        joystickTurnSpeed = playerController.playerCameraController.m_TurnSpeed;
    }

    public void OnDebugJoystickMoveButtonPlus()
    {
        if (playerController.playerCameraController.m_TurnSpeed >= 10)
            return;

        playerController.playerCameraController.m_TurnSpeed += 0.1f;
        debugJoystickMoveButton.transform.Find("Label").GetComponent<UILabel>().text = playerController.playerCameraController.m_TurnSpeed.ToString("#,##0.0");
        if (playerController.playerCameraController.m_TurnSpeed >= 10f)
        {
            playerController.playerCameraController.m_TurnSpeed = 10f;
            Common.mainUserInfo.cameraSpeed = playerController.playerCameraController.m_TurnSpeed;
            Common.mainUserInfo.SaveData();
            debugJoystickMoveButton.transform.Find("Label").GetComponent<UILabel>().text = playerController.playerCameraController.m_TurnSpeed.ToString("#,##0.0");
        }

        joystickTurnSpeed = playerController.playerCameraController.m_TurnSpeed;
    }

    public void OnDebugJoystickSmoothOnOffButton()
    {
        if (playerController.playerCameraController.speedSmooth)
        {
            playerController.playerCameraController.speedSmooth = false;
            debugJoystickMoveButton.transform.Find("Smooth/Label").GetComponent<UILabel>().text = "Smooth OFF";
        }
        else
        {
            playerController.playerCameraController.speedSmooth = true;
            debugJoystickMoveButton.transform.Find("Smooth/Label").GetComponent<UILabel>().text = "Smooth ON";
        }
    }

    /// <summary>
    /// Changes the bounce value of the equipped slot by 0.1 according to the button's name, "-" or
    /// "+", and redraws it with an explicit plus for positive values.
    /// </summary>
    public void OnDebugWeaponBoundButtonX(GameObject button)
    {
        if (button.name == "-")
        {
            debugBounceValue_x[GameManager.Instance.gameEquipGunIndex] -= 0.1f;
        }
        else if (button.name == "+")
        {
            debugBounceValue_x[GameManager.Instance.gameEquipGunIndex] += 0.1f;
        }

        if (debugBounceValue_x[GameManager.Instance.gameEquipGunIndex] > 0)
            debugJoystickMoveButton.transform.Find("WeaponBound/BoundValue_X").GetComponent<UILabel>().text = "+" + debugBounceValue_x[GameManager.Instance.gameEquipGunIndex].ToString("#,##0.0");
        else
            debugJoystickMoveButton.transform.Find("WeaponBound/BoundValue_X").GetComponent<UILabel>().text = debugBounceValue_x[GameManager.Instance.gameEquipGunIndex].ToString("#,##0.0");
    }

    public void OnDebugWeaponBoundButtonY(GameObject button)
    {
        if (button.name == "-")
        {
            debugBounceValue_y[GameManager.Instance.gameEquipGunIndex] -= 0.1f;
        }
        else if (button.name == "+")
        {
            debugBounceValue_y[GameManager.Instance.gameEquipGunIndex] += 0.1f;
        }

        if (debugBounceValue_y[GameManager.Instance.gameEquipGunIndex] > 0)
            debugJoystickMoveButton.transform.Find("WeaponBound/BoundValue_Y").GetComponent<UILabel>().text = "+" + debugBounceValue_y[GameManager.Instance.gameEquipGunIndex].ToString("#,##0.0");
        else
            debugJoystickMoveButton.transform.Find("WeaponBound/BoundValue_Y").GetComponent<UILabel>().text = debugBounceValue_y[GameManager.Instance.gameEquipGunIndex].ToString("#,##0.0");
    }

    public void OnDebugReloadCancel()
    {
    }
}
