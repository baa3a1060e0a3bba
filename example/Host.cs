// The console host: plays Unity's part for the in-game scene. It builds the scene, does the
// lobby's part before a round, runs frames and turns typed lines into presses and events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Registers the scene-loaded callback before anything loads, so every later scene change
    /// reported through Engine.onSceneLoaded reaches OnSceneLoaded. With arguments, args[0] must
    /// name a GamePlayMode member and args[1], if given, is the stage index (default 0). The word
    /// "ai" anywhere after the first argument sets isAI, so "Multi 2 ai" opens stage 2 as a match
    /// against the AI. A bad mode name or index text throws before any scene is built, and with no
    /// arguments the lobby set-up is skipped.
    /// </summary>
    public static void Start(string[] args)
    {
        Engine.onSceneLoaded = OnSceneLoaded;
        if (args.Length > 0)
        {
            OpenFromLobby((GamePlayMode)Enum.Parse(typeof(GamePlayMode), args[0]), args.Length > 1 ? int.Parse(args[1]) : 0, Array.IndexOf(args, "ai") > 0);
        }
        LoadScene();
    }

    /// <summary>
    /// A Lobby load only reports the menu the game asked to jump to. Any other scene name builds a
    /// fresh in-game scene with LoadScene.
    /// </summary>
    static void OnSceneLoaded(string sceneName)
    {
        if (sceneName == "Lobby")
        {
            Console.WriteLine("Lobby opened, menu jump: " + GameManager.Instance.jumpSelectedLobbyMenuType);
        }
        else
        {
            Console.WriteLine("Scene " + sceneName + " loaded");
            LoadScene();
        }
    }

    // The lobby's part: the global set-up, the mode and stage, and for Multi what matchmaking leaves.
    public static void OpenFromLobby(GamePlayMode mode, int stageIndex, bool isAI)
    {
        // The order matters: SetTotalUserCurrentSurvivorsData reads the user info loaded just
        // before it and the card table loaded by LoadData, so it must stay after both.
        Prefs.Initialize();
        LoginManager.Instance.Initialize();
        LocalStringDatabase.Initialize(Common.GetSystemLanguage());
        GameDataBase.GetInstance().LoadData();
        SoundManager.Instance.InitializeBGM();
        Common.mainUserInfo = new UserInfo();
        Common.mainUserInfo.LoadData();
        GameManager.Instance.SetTotalUserCurrentSurvivorsData();
        NetworkManager.Instance.Init();

        GameManager.Instance.gamePlayMode = mode;
        // stageIndex indexes the loaded stage list directly, so an index outside it throws
        // ArgumentOutOfRangeException.
        Common.nowStageData = GameDataBase.GetInstance().stageDatase[stageIndex];
        // The AI flag only counts in Multi; in any other mode isMultiAIStart is false whatever
        // isAI says.
        MultiAIManager.Instance.isMultiAIStart = mode == GamePlayMode.Multi && isAI;
        // A match gets exactly one rival, so the rival arrays each hold one entry. The rival's
        // user info is marked for saving only when the rival is not the AI.
        if (mode == GamePlayMode.Multi)
        {
            NetworkManager.Instance.myPlayer = new GP_Participant("Me");
            NetworkManager.Instance.rivalPlayer = new GP_Participant[] { new GP_Participant(isAI ? "AI" : "Rival") };
            NetworkManager.Instance.isPlayerEndGame = new bool[2];
            Common.rivalUserInfo = new UserInfo[] { new UserInfo() };
            Common.isSaveMultiRivalUserInfo = new bool[] { !isAI };
        }
    }

    // The in-game scene: what the engine fills in, then what only the scene file knows.
    public static InGameController LoadScene()
    {
        // The root stays inactive while its references are wired and is switched on only at the
        // end. This way components that start up on activation find every field below already set.
        GameObject scene = new GameObject("InGameScene");
        scene.SetActive(false);
        InGameController controller = scene.AddComponent<InGameController>();
        // Two weapon slots, matching GunController's two-entry arrays and the 1 - index toggle in
        // ChangeWeapon.
        controller.weapon = new GameObject[] { new GameObject("weapon0"), new GameObject("weapon1") };
        controller.infinitiMagazine = new GameObject[] { new GameObject("infinitiMagazine0"), new GameObject("infinitiMagazine1") };
        controller.infinitiMagazineLabel = new UILabel[] { controller.infinitiMagazine[0].AddComponent<UILabel>(), controller.infinitiMagazine[1].AddComponent<UILabel>() };
        // Each gauge sprite is taken from the child at the path IconGroup/Gage under its weapon
        // object.
        controller.gunRemainBulletGage = new UISprite[] { controller.weapon[0].transform.Find("IconGroup/Gage").GetComponent<UISprite>(), controller.weapon[1].transform.Find("IconGroup/Gage").GetComponent<UISprite>() };
        // Puts the four new objects under the scene root, so Show lists them with paths such as
        // InGameScene/weapon0.
        foreach (GameObject item in new GameObject[] { controller.weapon[0], controller.weapon[1], controller.infinitiMagazine[0], controller.infinitiMagazine[1] })
        {
            item.transform.parent = scene.transform;
        }

        // From here on the code wires objects the controller already holds. The slider sits under
        // the pause object, so it shows and hides with the pause menu, and its change event drives
        // OnSetMoveSpeed.
        controller.moveSpeedSlider.transform.parent = controller.pauseObject.transform;
        controller.moveSpeedSlider.onChange.Add(controller.OnSetMoveSpeed);
        controller.uiCamera.orthographic = true;
        // The player camera hangs under the camera controller's object, so the yaw
        // PlayerCameraController applies to its own transform carries the camera with it.
        controller.playerController.playerCamera.transform.parent = controller.playerController.playerCameraController.transform;
        controller.stageController.name = "Stage_01";
        // These overlays, results and effects start hidden and are shown by the game only when
        // needed. Leaving one active would show it from the first frame and list it in Show's
        // Active line.
        foreach (GameObject hidden in new GameObject[] { controller.pauseObject, controller.stageSuccessResult, controller.miniGameSuccessResult, controller.stageFailResult, controller.multiResultContainer.gameObject, controller.multiTopViewContainer.gameObject, controller.miniGameTopViewContainer.gameObject, controller.barricadeDefenseAlarmController.alarmObject, controller.unLockItemAlarmObject, controller.tntWarnigAlarmUI, controller.warringUI, controller.scoreEffect, controller.scoreSurvivorEffect, controller.comboObject, controller.bonusInfinitiMagazineEffect, controller.bonusHPEffect, controller.bonusGoldEffect, controller.zombieBlood.gameObject })
        {
            hidden.SetActive(false);
        }

        scene.SetActive(true);
        return controller;
    }

    /// <summary>
    /// Runs whole frames: seconds divided by Engine.FrameTime, rounded to the nearest integer with
    /// midpoints going to even. A time shorter than half a frame therefore runs no frame at all.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++)
        {
            Engine.RunFrame();
        }
    }

    /// <summary>
    /// The first word picks the action and the rest are its arguments; any unlisted word goes to
    /// Call as a method name. A missing argument throws IndexOutOfRangeException. Only wait and key
    /// run frames here; the other commands just change state for later frames.
    /// </summary>
    public static void Execute(string line)
    {
        // Runs of spaces are dropped, so a blank or space-only line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }

        // Looked up afresh for each command, so it follows a scene rebuilt by OnSceneLoaded. It is
        // null when no InGameController exists, and commands that read its fields then throw.
        InGameController controller = Common.InGameController;
        switch (words[0])
        {
            case "wait":
                Wait(Number(words[1]));
                break;
            case "key":
                // The press is followed by exactly one frame.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.RunFrame();
                break;
            case "joystick":
                controller.joystickController.horizontalInput = Number(words[1]);
                break;
            case "slider":
                controller.moveSpeedSlider.sliderValue = Number(words[1]);
                break;
            case "background":
                // "background on" sends OnApplicationPause(true) to every object; any other word
                // sends false.
                Engine.SendToAll("OnApplicationPause", words[1] == "on");
                break;
            case "zombie":
                GameObject zombie = new GameObject("Zombie");
                zombie.transform.parent = controller.stageController.transform;
                // "zombie x y z" places a ZombieMoveController at that world position under the
                // stage and adds it to the stage's zombieContainers list.
                zombie.transform.position = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
                controller.stageController.zombieContainers.Add(zombie.AddComponent<ZombieMoveController>());
                break;
            case "recv":
                // The payload is everything after "recv " with its spaces kept, so JSON that
                // contains spaces arrives whole. Leading spaces on the line do not shift it,
                // because IndexOf finds the command word itself.
                RealTimeRoom.Instance.ReceiveData(line.Substring(line.IndexOf("recv") + 5));
                break;
            case "leave":
                RealTimeRoom.Instance.ParticipantLeft(words[1]);
                break;
            case "disconnect":
                RealTimeRoom.Instance.Disconnect();
                break;
            case "show":
                Show(controller);
                break;
            default:
                Call(words);
                break;
        }
    }

    /// <summary>
    /// Uses the invariant culture, so "0.5" means one half on any locale. Text that is not a number
    /// throws FormatException.
    /// </summary>
    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // "Method args" on the InGameController, or "Type.Method args" on the live object of that type.
    static void Call(string[] words)
    {
        // The last dotted part names the method. With a dot, the first part is looked up by full
        // type name, and only inside InGameController's assembly.
        string[] names = words[0].Split('.');
        Type type = names.Length > 1 ? typeof(InGameController).Assembly.GetType(names[0]) : typeof(InGameController);
        // Only MonoBehaviour targets are accepted, since a coroutine result must be started on
        // one.
        MonoBehaviour target = type == null ? null : UnityEngine.Object.FindObjectOfType(type) as MonoBehaviour;
        // GetMethod by name alone finds public methods only, and throws AmbiguousMatchException
        // when the name is overloaded.
        MethodInfo method = type?.GetMethod(names[names.Length - 1]);
        if (target == null || method == null)
        {
            Console.WriteLine("Unknown command: " + words[0]);
            return;
        }

        ParameterInfo[] parameters = method.GetParameters();
        object[] args = new object[parameters.Length];
        List<GameObject> buttons = new List<GameObject>();
        // Each parameter takes the next word, and a missing trailing word falls back to the
        // parameter's default (DBNull.Value when it has none). GameObject parameters get a new
        // object named by the word, enums parse by member name, and other types convert with the
        // invariant culture. For example, "GunController.Reload" calls Reload on the live
        // GunController with no arguments.
        for (int i = 0; i < parameters.Length; i++)
        {
            Type parameterType = parameters[i].ParameterType;
            if (i + 1 >= words.Length)
            {
                args[i] = parameters[i].DefaultValue;
            }
            else if (parameterType == typeof(GameObject))
            {
                // A handler that reads the sender's name sees the typed word.
                buttons.Add(new GameObject(words[i + 1]));
                args[i] = buttons[buttons.Count - 1];
            }
            else if (parameterType.IsEnum)
            {
                args[i] = Enum.Parse(parameterType, words[i + 1]);
            }
            else
            {
                args[i] = Convert.ChangeType(words[i + 1], parameterType, CultureInfo.InvariantCulture);
            }
        }

        object result = method.Invoke(target, args);
        // A coroutine result is started on the target so it keeps running on later frames; any
        // other result is dropped.
        if (result is IEnumerator)
        {
            target.StartCoroutine((IEnumerator)result);
        }
        // The created objects are destroyed once the call returns, so they do not pile up in the
        // scene or in Show's listing.
        foreach (GameObject button in buttons)
        {
            UnityEngine.Object.Destroy(button);
        }
    }

    // Prints the scene's active top-level objects, each active label with its text, and the
    // zombie arrows.
    static void Show(InGameController controller)
    {
        List<string> active = new List<string>();
        foreach (GameObject item in Engine.sceneObjects)
        {
            // Top level here means a root or a direct child of a root: InGameScene and
            // InGameScene/weapon0 count, InGameScene/weapon0/IconGroup does not.
            if (item.activeInHierarchy && (item.transform.parent == null || item.transform.parent.parent == null))
            {
                active.Add(PathOf(item.transform));
            }
        }
        Console.WriteLine("Active: " + string.Join(", ", active));
        foreach (GameObject item in Engine.sceneObjects)
        {
            // GetComponents is checked first so GetComponent is read only when a UILabel exists.
            // Labels with empty text are skipped.
            if (item.activeInHierarchy && item.GetComponents<UILabel>().Length > 0 && item.GetComponent<UILabel>().text != "")
            {
                Console.WriteLine(PathOf(item.transform) + ": " + item.GetComponent<UILabel>().text);
            }
        }
        // A missing controller or arrow array prints no arrows, so Show also works when no in-game
        // scene exists.
        foreach (GameObject arrow in controller?.arrowObjects ?? new GameObject[0])
        {
            if (arrow.activeInHierarchy)
            {
                // A negative x scale prints as mirrored. The colour comes from the UISprite on the
                // arrow's child named Arrow.
                Console.WriteLine("Arrow at " + arrow.transform.localPosition + (arrow.transform.localScale.x < 0 ? " mirrored" : "") + ", " + arrow.transform.Find("Arrow").GetComponent<UISprite>().color);
            }
        }
    }

    static string PathOf(Transform item)
    {
        // Recurses up to the root and joins the names downward with slashes, giving for example
        // InGameScene/weapon0/IconGroup/Gage.
        return item.parent == null ? item.name : PathOf(item.parent) + "/" + item.name;
    }
}
