/*
 * xUnit tests that drive the game on the stub engine and check its state through components,
 * static events and stored prefs. Each constructor run calls Host.Quit, empties the in-memory
 * PlayerPrefs and fixes the system language to English, so prefs seeded by one test never reach
 * the next. Helpers seed prefs before Scenes.Launch, advance frames by passing a count to
 * Program.Run, and set the stub Input fields to fake taps and swipes. Parallel runs are switched
 * off at assembly level because the stubs keep static state (the GameObject list, Input, Time,
 * PlayerPrefs) that every test shares.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh install of the game and plays it through the example's scenes.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Off is the half-grey the sound texts are expected to show for a muted source, On is plain
    /// white.
    /// </summary>
    static readonly Color On = new Color(1, 1, 1), Off = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test.
    /// </summary>
    public GameTests()
    {
        Host.Quit();
        PlayerPrefs.DeleteAll();
        Application.systemLanguage = SystemLanguage.English;
    }

    /// <summary>
    /// Program.Run takes the frame count as a string, the same entry point the named commands go
    /// through.
    /// </summary>
    static void Frames(int count) => Program.Run(count.ToString());

    /// <summary>
    /// Last picks the newest object of that name, so after a level is loaded again the fresh copy
    /// is found; it throws when no object has the name.
    /// </summary>
    static GameObject Object(string name) => GameObject.all.Last(g => g.name == name);

    static T Find<T>(string name) => Object(name).GetComponent<T>();

    /// <summary>
    /// Inactive and not-yet-instantiated objects are in GameObject.all too, so they are included.
    /// </summary>
    static IEnumerable<T> All<T>() where T : Component => GameObject.all.Select(g => g.GetComponent<T>()).Where(c => c is not null);

    /// <summary>
    /// Prefs are seeded before Scenes.Launch so that the game reads them at start-up, then one
    /// frame runs so the launched scene settles.
    /// </summary>
    static void Launch(bool tutorialDone = true, string inputType = null)
    {
        if (tutorialDone) PlayerPrefs.SetInt("firstLaunch", 1);
        if (inputType != null) PlayerPrefs.SetString("StoredInputType", inputType);
        Scenes.Launch();
        Frames(1);
    }

    static void Play(bool tutorialDone = true, string inputType = null)
    {
        Launch(tutorialDone, inputType);
        Program.Run("game");
    }

    /// <summary>
    /// Loops one frame at a time with no limit, so it never returns if the run stops short of the
    /// distance.
    /// </summary>
    static void RunTo(float distance)
    {
        while (GameManager.Instance.distancePassed < distance) Frames(1);
    }

    /// <summary>
    /// The stub Input keeps these values for the frame; the header comment on Input says the host
    /// clears them after it.
    /// </summary>
    static void Tap(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.mouseButtonDown = true;
        Frames(1);
    }

    /// <summary>
    /// Two frames: the touch begins at (500, 500), then moves by the offset, so the offset alone is
    /// the swipe's distance on each axis.
    /// </summary>
    static void Swipe(float dx, float dy)
    {
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(500, 500) } };
        Frames(1);
        Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(500 + dx, 500 + dy) } };
        Frames(1);
    }

    /// <summary>
    /// Two rotations count as equal when they are less than 0.01 degree apart.
    /// </summary>
    static bool Near(Quaternion a, Quaternion b) => Quaternion.Angle(a, b) < 0.01f;

    // The overshoot is carried across a pipe's seam.
    [Fact]
    public void RunThroughThePipe()
    {
        Launch();
        Host.LoadScene(Scenes.Game);
        foreach (Pipe pipe in All<Pipe>())
        {
            // A radius of 180/π makes one unit of path turn exactly one degree, since degrees
            // turned = length × 180 / (π × radius); fixing every range to a single value makes
            // each pipe identical.
            pipe.Set("minCurveRadius", 180 / Mathf.PI).Set("maxCurveRadius", 180 / Mathf.PI).Set("minCurveAngle", 10f).Set("maxCurveAngle", 10f)
                .Set("minRelativeRotation", 30f).Set("maxRelativeRotation", 30f);
        }
        // 12 units at 1° a unit: 10° to the seam, 2° on the next pipe.
        Host.Frame(3);
        Transform pipeSystem = Find<PipeSystem>("PipeSystem").transform;
        Assert.True(Near(Quaternion.Euler(0, 0, 2), pipeSystem.localRotation));
        Assert.True(Near(Quaternion.Euler(60, 0, 0), pipeSystem.parent.localRotation));
        Assert.Equal(12f, GameManager.Instance.distancePassed, 3);
        Assert.Equal("12", Scenes.scoreLabel.text);
        Assert.Equal(new Color(1, 0.8f, 0), Scenes.scoreLabel.color);
    }

    [Fact]
    public void TapTurnsAndJumpsTheAvatar()
    {
        Play(inputType: "TOUCH");
        Program.Run("left");
        Assert.Equal("tap", Audio.Instance.audioSource[1].clip.name);
        Frames(10);
        Assert.True(Scenes.avatar.transform.localPosition.y > 0.2f);
        Frames(60);
        // Turning left is expected to give 315, that is −45 taken modulo 360, and a right turn
        // brings it back to 0.
        Assert.Equal(315, Program.AvatarAngle());
        Program.Run("right");
        Frames(60);
        Assert.Equal(0, Program.AvatarAngle());
    }

    [Fact]
    public void TapsAtTheTopOrOnTheMidlineSendNothing()
    {
        Play(inputType: "TOUCH");
        List<TouchArea> sent = new List<TouchArea>();
        SwipeDetector.OnTouch += a => sent.Add(a.Area);
        // With the 1080 × 1920 screen, y = 1770 (150 from the top) and x = 540 (the exact midline)
        // must send nothing, while y = 1769 sends Left and x = 541 sends Right.
        Tap(100, Screen.height - 150);
        Tap(Screen.width / 2, 500);
        Tap(100, Screen.height - 151);
        Tap(Screen.width / 2 + 1, 500);
        Assert.Equal(new[] { TouchArea.Left, TouchArea.Right }, sent);
    }

    [Fact]
    public void SwipeTurnsTheAvatarAndTheThresholdIsReadOnLevelLoad()
    {
        Play();
        Program.Run("swipe-right");
        Frames(60);
        Assert.Equal(45, Program.AvatarAngle());
        Find<SwipeDetector>("Input").Set("minDistanceForSwipe", 500f);
        Program.Run("swipe-right");
        Frames(60);
        Assert.Equal(45, Program.AvatarAngle());
        Program.Run("game");
        Program.Run("swipe-left");
        Frames(60);
        Assert.Equal(315, Program.AvatarAngle());
    }

    [Fact]
    public void SwipePassesOnOneAxisAndEqualDistancesCountAsHorizontal()
    {
        Play();
        List<TouchArea> sent = new List<TouchArea>();
        SwipeDetector.OnTouch += a => sent.Add(a.Area);
        // Each axis is checked on its own: (15, 15) sends nothing although it spans about 21
        // diagonally, (15, 21) sends Up, (−21, 15) Left, (0, −25) Down, and (30, 30), with equal
        // distances, counts as horizontal and sends Right.
        Swipe(15, 15);
        Swipe(15, 21);
        Swipe(-21, 15);
        Swipe(0, -25);
        Swipe(30, 30);
        Assert.Equal(new[] { TouchArea.Up, TouchArea.Left, TouchArea.Down, TouchArea.Right }, sent);
    }

    [Fact]
    public void DropdownStartsOnTheStoredTypeAndStoresTheChoice()
    {
        Launch(inputType: "TOUCH");
        Assert.Equal(InputType.TOUCH, SwipeDetector.inputType);
        Program.Run("SWIPE");
        Assert.Equal("SWIPE", PlayerPrefs.GetString("StoredInputType", ""));
        Assert.Equal(InputType.SWIPE, SwipeDetector.inputType);
    }

    [Fact]
    public void StoredInputTypeThatIsNoNameLeavesTheModeAndTheStore()
    {
        SwipeDetector.inputType = InputType.TOUCH;
        // TAP is no InputType name, so the TOUCH mode set just before is expected to stay and the
        // stored string is left as it was.
        Launch(inputType: "TAP");
        Assert.Equal(InputType.TOUCH, SwipeDetector.inputType);
        Assert.Equal("TAP", PlayerPrefs.GetString("StoredInputType", ""));
    }

    [Fact]
    public void DeclinedReviveEndsTheRun()
    {
        Play();
        int crashes = 0;
        Barrier.OnCrashed += () => crashes++;
        Program.Run("crash");
        Assert.Equal(1, crashes);
        Assert.NotNull(Scenes.avatar);
        Program.Run("decline");
        float distance = GameManager.Instance.distancePassed;
        Frames(30);
        Assert.Equal(distance, GameManager.Instance.distancePassed);
        // Assert.True with == is used instead of Assert.Null because only the stub's == operator
        // treats a destroyed object as null; Assert.Null checks the bare reference.
        Assert.True(Scenes.avatar == null);
        Assert.True(Find<ParticleSystem>("Explosion").isPlaying);
        Assert.Equal("crash", Audio.Instance.audioSource[1].clip.name);
    }

    [Fact]
    public void RewardVideoThatCouldNotLoadEndsTheRunAndIsRequestedAgain()
    {
        // The flag is set before Play, so the reward video requested at start fails to load; it is
        // cleared again before the revive so that the repeat request can succeed.
        MobileAds.noFill = true;
        Play();
        Program.Run("crash");
        MobileAds.noFill = false;
        Program.Run("revive");
        Assert.True(Scenes.avatar == null);

        Program.Run("game");
        Program.Run("crash");
        Program.Run("revive");
        Assert.True(Scenes.avatar != null);
    }

    [Fact]
    public void QuestIsAnnouncedRewardedAndTheNextIndexSaved()
    {
        Launch();
        List<string> loaded = new List<string>();
        List<int> rewards = new List<int>();
        QuestsManager.OnQuestLoad += loaded.Add;
        QuestsManager.QuestReward += (exp, cash, skin) => rewards.AddRange(new[] { exp, cash, skin });
        Program.Run("quest");
        Assert.Equal(new[] { "Run 30 m" }, loaded);
        Program.Run("game");
        RunTo(30);
        Frames(1);
        Assert.Equal(new[] { 10, 50, 1 }, rewards);
        // After the reward the quest is cleared and the stored index qI moves from 0 to 1.
        Assert.Null(QuestsManager.Instance.quest);
        Assert.Equal(1, PlayerPrefs.GetInt("qI", 0));
        // 45 frames later the announcement is expected part-way through its animation: alpha
        // strictly between 0 and 1, scale between 1.01 and 1.7.
        Frames(45);
        Assert.InRange(Find<Image>("QuestBackground").color.a, 0.01f, 0.99f);
        Assert.InRange(Find<Image>("QuestText").transform.localScale.x, 1.01f, 1.7f);
    }

    [Fact]
    public void NoQuestAfterTheLast()
    {
        // An index of 2 is expected to be past the last quest, so no quest is loaded.
        PlayerPrefs.SetInt("qI", 2);
        Launch();
        Program.Run("quest");
        Assert.Null(QuestsManager.Instance.quest);
    }

    [Fact]
    public void DistanceRewardsAtEachStepAndAgainAfterALevelLoad()
    {
        Play();
        List<int> paid = new List<int>();
        QuestsManager.OnDistancePassed += paid.Add;
        // At 19.9 nothing is paid; by 40.1 the steps at 20 and 40 have each paid 5, and the extra
        // frame lets the last payment go through before the check.
        RunTo(19.9f);
        Assert.Empty(paid);
        RunTo(40.1f);
        Frames(1);
        Assert.Equal(new[] { 5, 5 }, paid);
        Program.Run("game");
        // After the level is loaded again, 20.1 already pays a third time, so the counting starts
        // over on a load.
        RunTo(20.1f);
        Frames(1);
        Assert.Equal(3, paid.Count);
    }

    [Fact]
    public void SystemLanguagePicksTheLocaleFile()
    {
        Application.systemLanguage = SystemLanguage.Portuguese;
        int loads = 0;
        LocalizationManagement.OnLoadLocale += () => loads++;
        Launch();
        LocalizationManagement localization = LocalizationManagement.instance;
        Assert.Equal(1, loads);
        Assert.Equal(LocalizationLanguage.pt_PT, localization.LocalizationLoaded);
        Assert.Equal("Jogar", localization.GetLocalizedValue("play"));
        // A missing key is expected to give this fixed text rather than null or the key.
        Assert.Equal("Localized text not found", localization.GetLocalizedValue("missing"));
        Program.Run("spanish");
        Assert.Equal(LocalizationLanguage.es_ES, localization.LocalizationLoaded);
        Assert.Equal("Jugar", localization.GetLocalizedValue("play"));
        // The chosen locale is stored as its file name.
        Assert.Equal("es_ES.json", PlayerPrefs.GetString("Locale", ""));
    }

    [Fact]
    public void TutorialRunsAStepForEachCrashThenIsDone()
    {
        Launch(tutorialDone: false);
        GameObject menuOverlay = Object("TutorialMenuUI"), gameOverlay = Object("TutorialGameUI");
        Assert.False(Object("MainMenu").activeSelf);
        Assert.True(menuOverlay.activeSelf);
        Assert.True(Object("LayerText").activeSelf);
        Program.Run("game");
        Assert.False(Object("GameMenu").activeSelf);
        Assert.True(gameOverlay.activeSelf);
        bool menuPressed = false;
        TutorialManager.OnMenuPressed += () => menuPressed = true;
        Program.Run("tutorial-menu");
        Assert.True(menuPressed);

        Program.Run("crash");
        Assert.False(Object("LayerText").activeSelf);
        Assert.True(Object("Tips").activeSelf);
        Frames(150);
        Assert.True(Object("GameText1").activeSelf);
        Program.Run("crash");
        // The pause is checked one frame after the crash, and at 763 timeScale is expected back
        // near 1.
        Frames(1);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Object("PauseText").activeSelf);
        Program.Run("crash");
        Assert.Equal(1, Time.timeScale, 2);
        Assert.True(Object("FinalText").activeSelf);
        Program.Run("crash");
        Assert.True(Object("Result").activeSelf);
        Program.Run("crash");
        Assert.Equal(1, PlayerPrefs.GetInt("firstLaunch", 0));
        Assert.False(menuOverlay.activeSelf || gameOverlay.activeSelf);
        Program.Run("menu");
        Assert.True(Object("MainMenu").activeSelf);
    }

    [Fact]
    public void TutorialEntryWithoutAStepRunsNothing()
    {
        // No firstLaunch pref is seeded, so the tutorial runs; step 1 is replaced by an empty
        // object before the first frame.
        Scenes.Launch();
        Scenes.tutorialSteps[1] = new GameObject("Empty");
        Frames(1);
        Program.Run("game");
        Program.Run("crash");
        Assert.False(Object("Tips").activeSelf);
        Program.Run("crash");
        Frames(1);
        // Even with the empty step, the second crash is still expected to pause the game.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TutorialShowsTheDistanceTruncated()
    {
        Play(tutorialDone: false);
        RunTo(2.55f);
        // RunTo stops at the first distance of at least 2.55, and the label is expected to show 2,
        // where rounding would give 3.
        Assert.Equal("2", Find<Text>("Distance").text);
    }

    [Fact]
    public void AdsShowAndAreRequestedAgain()
    {
        Play();
        GoogleMobileADS ads = GoogleMobileADS.Instance;
        Program.Run("menu");
        Assert.True(ads.bannerView.shown);
        TutorialManager.Instance.MenuPressed();
        Assert.False(ads.bannerView.shown);
        Program.Run("menu");
        Program.Run("game");
        Assert.False(ads.bannerView.shown);

        InterstitialAd first = ads.interstitial;
        // The first four crashes show no interstitial, the fifth does, and a new one is expected
        // to be loaded straight after.
        for (int i = 0; i < 4; i++) Program.Run("crash");
        Assert.False(first.shown);
        Program.Run("crash");
        Assert.True(first.shown);
        Assert.True(ads.interstitial.IsLoaded());

        int rewarded = 0;
        GoogleMobileADS.OnPlayerRewarded += () => rewarded++;
        Program.Run("revive");
        Assert.Equal(1, rewarded);
        Assert.True(ads.rewardBasedVideo.IsLoaded());
        Assert.True(Scenes.avatar != null);
    }

    [Fact]
    public void InterstitialCounterStartsAgainWhenNoAdWasReady()
    {
        MobileAds.noFill = true;
        Play();
        MobileAds.noFill = false;
        // No interstitial was ready at the fifth crash, so the count starts over: the ad loaded
        // since then shows only on the fifth crash after that.
        for (int i = 0; i < 5; i++) Program.Run("crash");
        InterstitialAd ad = GoogleMobileADS.Instance.interstitial;
        Assert.True(ad.IsLoaded());
        for (int i = 0; i < 4; i++) Program.Run("crash");
        Assert.False(ad.shown);
        Program.Run("crash");
        Assert.True(ad.shown);
    }

    [Fact]
    public void NoBannerOnFirstLaunchOrWithAdsOff()
    {
        Play(tutorialDone: false);
        Program.Run("menu");
        Assert.False(GoogleMobileADS.Instance.bannerView.shown);
        Host.Quit();
        // With isAdsEnabled stored as 0 the banner is expected to stay hidden, as it is on a first
        // launch.
        PlayerPrefs.SetInt("isAdsEnabled", 0);
        Play();
        Program.Run("menu");
        Assert.False(GoogleMobileADS.Instance.bannerView.shown);
    }

    [Fact]
    public void NoAdsPurchaseTurnsAdsOffForGood()
    {
        Play();
        Program.Run("menu");
        int bought = 0;
        Purchaser.OnNoAdsPurchase += () => bought++;
        Program.Run("no-ads");
        Assert.Equal(0, bought);
        Assert.True(GoogleMobileADS.Instance.bannerView.shown);

        // Without approval the purchase is not counted and ads stay on; once approved,
        // isAdsEnabled is stored as 0 and the banner hides at once.
        AppStore.approved = true;
        Program.Run("no-ads");
        Assert.Equal(1, bought);
        Assert.Equal(0, PlayerPrefs.GetInt("isAdsEnabled", 1));
        Assert.False(GoogleMobileADS.Instance.bannerView.shown);
        Program.Run("menu");
        Assert.False(GoogleMobileADS.Instance.bannerView.shown);

        // The stored pref is expected to outlive Host.Quit, since only the test constructor
        // empties PlayerPrefs, so a new launch keeps ads off and loads no interstitial.
        Host.Quit();
        Launch();
        Program.Run("menu");
        Assert.False(GoogleMobileADS.Instance.bannerView.shown);
        Assert.False(GoogleMobileADS.Instance.interstitial.IsLoaded());
    }

    // A volume of 0.5 counts as off.
    [Fact]
    public void SoundTextsStartInTheVolumeColourAndSwitchOnClick()
    {
        PlayerPrefs.SetInt("firstLaunch", 1);
        Scenes.Launch();
        // The effects source is muted before the first frame, so its text is expected to start in
        // the Off colour while music starts On; each click then swaps the colour.
        Audio.Instance.audioSource[1].volume = 0.5f;
        Frames(1);
        Text music = Find<Text>("MusicText"), effects = Find<Text>("EffectsText");
        Assert.Equal(On, music.color);
        Assert.Equal(Off, effects.color);
        Program.Run("music");
        Program.Run("effects");
        Assert.Equal(Off, music.color);
        Assert.Equal(On, effects.color);
    }

    [Fact]
    public void ButtonSpriteTogglesAndKeepsInStep()
    {
        Launch();
        Image image = Find<Image>("vibration");
        Program.Run("vibration");
        Assert.Equal("on", image.sprite.name);
        Program.Run("vibration");
        Assert.Equal("off", image.sprite.name);
        // Setting the sprite from code is expected to move the toggle with it, so the next click
        // turns it off instead of on.
        Find<ButtonSprite>("vibration").ReplaceSprite(true);
        Assert.Equal("on", image.sprite.name);
        Program.Run("vibration");
        Assert.Equal("off", image.sprite.name);
    }
}
