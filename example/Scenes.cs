/*
 * Builds the game's objects in code and registers the named click actions the runner looks up,
 * with Host.Set writing the private serialized fields each script reads. Launch creates the kept
 * objects and the menu in a single scene load. Menu and Game are the builders Host.LoadScene runs
 * later to swap scenes. The static fields hold the objects the runner inspects or hits, and Game
 * refills them each time it runs. Menu's no-ads button uses the purchaser that Kept made, so Kept
 * must have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes what the game's scenes hold, with their serialized fields set as the scene files would.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Maps each action name the runner accepts to a click handler. A later registration under the
    /// same name replaces the earlier one, so after a scene reload the names point at the new
    /// objects.
    /// </summary>
    public static readonly Dictionary<string, Action> clicks = new Dictionary<string, Action>();
    public static Text scoreLabel;
    public static Transform rotater;
    public static GameObject player, barrier, avatar;
    public static GameObject[] tutorialSteps;
    /// <summary>
    /// Set by Kept and read only when the no-ads button is clicked.
    /// </summary>
    static Purchaser purchaser;

    /// <summary>
    /// A null parent makes a root object, which the next Host.LoadScene destroys unless it was kept
    /// with DontDestroyOnLoad.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        // An object made inactive gets no Start or Update from Host.Frame, and its clicks do
        // nothing until it is activated.
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// The click is routed through onClick.Invoke, so it runs every listener on the button,
    /// including onClick when one is given; with onClick null only listeners added elsewhere run.
    /// </summary>
    static Button Button(string name, Transform parent, Action onClick = null)
    {
        Button button = Add<Button>(name, parent);
        if (onClick != null) button.onClick.AddListener(onClick);
        Clickable(name, button.gameObject, button.onClick.Invoke);
        return button;
    }

    // A player can click only what is on screen.
    static void Clickable(string name, GameObject target, Action onClick)
    {
        clicks[name] = () =>
        {
            // The check happens at click time, so a button under a hidden parent does nothing
            // until that parent shows, e.g. tutorial-menu while TutorialGameUI is inactive.
            if (target.activeInHierarchy) onClick();
        };
    }

    /// <summary>
    /// The first launch: the objects kept across scenes and the menu scene.
    /// </summary>
    public static void Launch()
    {
        // Both builders run inside one load, so the kept objects and the menu are activated
        // together when it ends.
        Host.LoadScene(() =>
        {
            Kept();
            Menu();
        });
    }

    static void Kept()
    {
        GameObject data = Make("DataController", null);
        data.AddComponent<DataController>();
        // These scripts keep themselves only as children of a kept object.
        purchaser = Add<Purchaser>("Purchaser", data.transform);
        Add<GoogleMobileADS>("Ads", data.transform);
        Add<SwipeDetector>("Input", data.transform);

        GameObject audio = Make("Audio", null);
        // PlaySound indexes this array by SourceStream, so this order fixes First as 0 and Second
        // as 1.
        AudioSource[] sources = { audio.AddComponent<AudioSource>(), audio.AddComponent<AudioSource>() };
        // PlaySound takes the clip by index: crash 0, quest 1, reward 2, tap 3.
        audio.AddComponent<Audio>().Set("audioSource", sources).Set("effectClips", new[]
        {
            new AudioClip { name = "crash" }, new AudioClip { name = "quest" }, new AudioClip { name = "reward" }, new AudioClip { name = "tap" }
        });

        Make("Localization", null).AddComponent<LocalizationManagement>();

        GameObject tutorial = Make("Tutorial", null);
        // Both tutorial UIs start inactive, so nothing on them works until something activates
        // them.
        GameObject menuUI = Make("TutorialMenuUI", tutorial.transform, false);
        Canvas canvas = menuUI.AddComponent<Canvas>();
        GameObject gameUI = Make("TutorialGameUI", tutorial.transform, false);
        gameUI.AddComponent<GameMenu>();
        gameUI.AddComponent<UIController>().Set("tutorialTips", Make("Tips", gameUI.transform, false));
        Add<TutorialDistanceInfo>("Distance", gameUI.transform).gameObject.AddComponent<Text>();
        Button("tutorial-menu", gameUI.transform, () => TutorialManager.Instance.MenuPressed());

        // Each step is an active child of Tutorial with its script on the same object, so
        // GetComponent below finds it.
        GameObject Step<T>(string name) where T : MonoBehaviour, new()
        {
            GameObject step = Make(name, tutorial.transform);
            step.AddComponent<T>();
            return step;
        }
        // Makes an inactive child carrying T and returns the object, not the component.
        GameObject Hidden<T>(string name, Transform parent) where T : Component, new() => Add<T>(name, parent, false).gameObject;
        // The array order is the step order the manager receives: 0 layer, 1 game, 2 pause, 3
        // final, 4 result; the runner prints the current index as the tutorial step.
        tutorialSteps = new[]
        {
            Step<TutorialLayerStep>("LayerStep"), Step<TutorialGameStep>("GameStep"), Step<TutorialPauseStep>("PauseStep"),
            Step<TutorialFinalStep>("FinalStep"), Step<TutorialResultStep>("ResultStep")
        };
        tutorialSteps[0].GetComponent<TutorialLayerStep>().Set("menuUI", menuUI).Set("canvas", canvas)
            .Set("text", Hidden<Text>("LayerText", menuUI.transform)).Set("gameObject", Hidden<Image>("LayerShade", menuUI.transform));
        tutorialSteps[1].GetComponent<TutorialGameStep>().Set("tutorialGameMenu", gameUI)
            .Set("gameObject", Add<CanvasGroup>("GameHint", gameUI.transform).gameObject)
            .Set("text", new[] { Hidden<Text>("GameText1", gameUI.transform), Add<Text>("GameText2", gameUI.transform).gameObject });
        tutorialSteps[2].GetComponent<TutorialPauseStep>().Set("tutorialGameMenu", new[] { gameUI, gameUI })
            .Set("text", Hidden<Text>("PauseText", gameUI.transform)).Set("gameObject", Hidden<CanvasGroup>("PauseHint", gameUI.transform));
        tutorialSteps[3].GetComponent<TutorialFinalStep>().Set("menuUI", menuUI)
            .Set("text", Hidden<Text>("FinalText", menuUI.transform)).Set("gameObject", Hidden<Image>("FinalShade", menuUI.transform));
        tutorialSteps[4].GetComponent<TutorialResultStep>().Set("gameObject", Hidden<CanvasGroup>("Result", gameUI.transform));
        // The manager is added last, after every step has its fields set.
        tutorial.AddComponent<TutorialManager>().Set("tutorialMenuUI", menuUI).Set("tutorialGameUI", gameUI).Set("tutorialSteps", tutorialSteps);

        // Marked DontDestroyOnLoad, so LoadScene skips this root; being inactive, its Quest
        // children stay inactive for the whole run.
        GameObject prefabs = Make("Prefabs", null, false);
        UnityEngine.Object.DontDestroyOnLoad(prefabs);
        // Every quest pays 10 exp, 50 cash and skin 1; only the target and the text differ.
        GameObject Quest(int score, string description)
        {
            GameObject quest = Make("Quest", prefabs.transform);
            quest.AddComponent<Quest>().Set("scoreAmount", score).Set("expReward", 10).Set("cashReward", 50).Set("ballSkinId", 1)
                .Set("description", description);
            return quest;
        }
        // quests is public, so it is assigned directly rather than through Set: 30 m first, then
        // 60 m.
        Make("Quests", null).AddComponent<QuestsManager>().Set("distance", 20).Set("reward", 5).quests =
            new List<GameObject> { Quest(30, "Run 30 m"), Quest(60, "Run 60 m") };
    }

    public static void Menu()
    {
        GameObject ui = Make("MainMenu", null);
        ui.tag = "MainMenu";
        // isMenu true makes UIController's Start load the locale data and raise OnMenuLoaded
        // instead of the game events.
        ui.AddComponent<UIController>().Set("isMenu", true);

        Dropdown dropdown = Add<Dropdown>("InputType", ui.transform);
        // The option order matches InputType, so value 0 is SWIPE and 1 TOUCH.
        dropdown.options.Add(new Dropdown.OptionData("SWIPE"));
        dropdown.options.Add(new Dropdown.OptionData("TOUCH"));
        SettingsController settings = dropdown.gameObject.AddComponent<SettingsController>().Set("dropdown", dropdown);
        // SettingsController reacts only through this listener, wired by hand as the scene would.
        dropdown.onValueChanged.AddListener(settings.Dropdown_OnValueChange);
        Clickable("SWIPE", dropdown.gameObject, () => dropdown.value = 0);
        Clickable("TOUCH", dropdown.gameObject, () => dropdown.value = 1);

        Color on = new Color(1, 1, 1), off = new Color(0.5f, 0.5f, 0.5f);
        Add<ButtonTextReplace>("Sound", ui.transform)
            .Set("activeColor", on).Set("inactiveColor", off).Set("activeColor2", on).Set("inactiveColor2", off)
            .Set("button", Button("music", ui.transform)).Set("text", Add<Text>("MusicText", ui.transform))
            .Set("button2", Button("effects", ui.transform)).Set("text2", Add<Text>("EffectsText", ui.transform));

        // Built by hand, not through Button, because ButtonSprite, its Image and the Button must
        // share one object, and Button would make a separate one.
        ButtonSprite sprite = Add<ButtonSprite>("vibration", ui.transform);
        sprite.Set("Active_btn", new Sprite { name = "on" }).Set("InActive_btn", new Sprite { name = "off" }).Set("image", sprite.gameObject.AddComponent<Image>());
        Button button = sprite.gameObject.AddComponent<Button>();
        button.onClick.AddListener(sprite.ReplaceSprite);
        Clickable("vibration", button.gameObject, button.onClick.Invoke);

        Button("quest", ui.transform, () => QuestsManager.Instance.StartQuest());
        // AppStore.Purchase returns false unless approved, so by default this click saves nothing
        // and raises no event.
        Button("no-ads", ui.transform, () => purchaser.BuyNoAds());
        // Spanish is the only language the runner can switch to.
        Button("spanish", ui.transform, () => LocalizationManagement.instance.LoadLocalization("es_ES.json"));
    }

    /// <summary>
    /// Runs on each load of the game, so the static fields below always point at the newest
    /// objects.
    /// </summary>
    public static void Game()
    {
        GameObject ui = Make("GameMenu", null);
        ui.tag = "GameMenu";
        // Without isMenu, Start raises OnGameLoaded and then UIController.OnLevelLoad.
        ui.AddComponent<UIController>();
        GameMenu gameMenu = ui.AddComponent<GameMenu>();
        scoreLabel = Add<Text>("Score", ui.transform);
        Button("revive", ui.transform, () => GoogleMobileADS.Instance.ShowRewardVideo());
        Button("decline", ui.transform, gameMenu.DeclineRevive);
        // White at alpha 0, so both quest images start invisible.
        Color clear = new Color(1, 1, 1, 0);
        Add<QuestCompleteAnim>("QuestComplete", ui.transform)
            .Set("questBackground", Add<Image>("QuestBackground", ui.transform).Set("color", clear))
            .Set("questText", Add<Image>("QuestText", ui.transform).Set("color", clear));

        GameObject manager = Make("GameManager", null);
        // From a timeScale of 1 the controller adds 0.02 per second of Time.deltaTime up to 1.5,
        // which takes 25 s. The field is public, so it is set directly.
        manager.AddComponent<GameManager>().Set("scoreColor", new Color(1, 0.8f, 0)).timeScaleController =
            manager.AddComponent<TimeScaleController>().Set("maxTimeScale", 1.5f).Set("increaseSpeed", 0.02f);

        GameObject world = Make("World", null);
        PipeSystem pipeSystem = Add<PipeSystem>("PipeSystem", world.transform);
        // PipeSystem reuses these three in turn, 0, 1, 2, 0 and so on, drawing a new shape each
        // time.
        Pipe[] pipes = new Pipe[3];
        for (int i = 0; i < pipes.Length; i++)
        {
            // Setup draws a radius from 8 to 12, a curve angle from 20 to 60 and a relative
            // rotation from -90 to 90.
            pipes[i] = Add<Pipe>("Pipe", pipeSystem.transform).Set("minCurveRadius", 8f).Set("maxCurveRadius", 12f)
                .Set("minCurveAngle", 20f).Set("maxCurveAngle", 60f).Set("minRelativeRotation", -90f).Set("maxRelativeRotation", 90f);
        }
        pipeSystem.Set("pipes", pipes);
        // The barrier sits on the first pipe; the runner's crash action sends it a trigger from
        // the player's collider.
        barrier = Add<Barrier>("Barrier", pipes[0].transform).gameObject;

        player = Make("Player", null);
        player.AddComponent<Collider>();
        // Avatar is a child of Rotater, so the runner reads the avatar's angle from Rotater's
        // local rotation.
        rotater = Make("Rotater", player.transform).transform;
        avatar = Make("Avatar", rotater);
        player.AddComponent<Player>().Set("pipeSystem", pipeSystem).Set("velocity", 4f).Set("sphereVelocity", 20f).Set("rotationVelocity", 10f)
            .Set("scoreLabel", scoreLabel).Set("explosionParticles", Add<ParticleSystem>("Explosion", player.transform)).Set("playerAvatar", avatar)
            .Set("playerRotater", Make("Sphere", avatar.transform)).Set("jumpPower", 0.5f).Set("numJumps", 1).Set("duration", 0.4f);
    }
}
