/*
 * Tests drive the game as text: Program.BuildScene draws a scene and Program.Command sends one
 * command, and each writes its screen to the console, which Capture collects for assertions
 * alongside GameManager and GamePanel state. Play turns a flat cell number into a layer ("ceng")
 * plus block ("kuai") command pair, so one solution file can replay a whole level. Passed levels,
 * the sound flag, the recommend list, PlayerPrefs.txt and the level files are shared static or
 * on-disk state, so the constructor resets the in-memory part before each test and tests run one
 * at a time. A test calls Build before Run, because commands act on the scene the last Build made.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Each level file is named by its number plus ".txt" and holds comma-separated cell numbers.
    /// </summary>
    static string dataPath = Path.Combine(AppContext.BaseDirectory, "Resources/GameLevelDatas/");

    /// <summary>
    /// Read on each access, so it always points at the instance from the latest Build.
    /// </summary>
    static GameManager gameManager => GameManager.gameManagerInsta;

    static GamePanel gamePanel => gameManager.gamePanel;

    /// <summary>
    /// xUnit makes a new instance per test, so this runs before every test; the Chinese culture
    /// matches the labels the tests expect.
    /// </summary>
    public GameTests()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        CommonDefine.passLevelList.Clear();
        CommonDefine.isOpenSound = true;
        SetTuiJianList(new List<TuiJianData>());
    }

    static void SetTuiJianList(List<TuiJianData> tuiJianList)
    {
        // GetField returns null for an unknown name, so renaming the private field makes this
        // throw NullReferenceException.
        typeof(TuiJianGame).GetField("tuiJianList", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, tuiJianList);
    }

    static string Capture(Action action)
    {
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        action();
        return writer.ToString();
    }

    static string Prefs() => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));

    static string Build(bool isEditMode = false) => Capture(() => Program.BuildScene(isEditMode));

    static string Run(params string[] commands) => Capture(() => Array.ForEach(commands, Program.Command));

    /// <summary>
    /// For example, a file holding "3,28" yields [3, 28].
    /// </summary>
    static int[] Moves(int level) => File.ReadAllText(dataPath + level + ".txt").Split(',').Select(int.Parse).ToArray();

    /// <summary>
    /// The cube has 125 cells in 5 layers of 25 blocks, so move 28 becomes "ceng 1" then "kuai 3".
    /// </summary>
    static string Play(IEnumerable<int> moves) => Run(moves.SelectMany(move => new[] { "ceng " + move / 25, "kuai " + move % 25 }).ToArray());

    /// <summary>
    /// Cell numbers whose cube cell is flipped, in ascending order.
    /// </summary>
    static int[] Black() => Enumerable.Range(0, 125).Where(i => gamePanel.cubeItemList[i].isFanSe).ToArray();

    [Fact]
    public void LevelListMarksPassedLevelsAndScrollsToTheNext()
    {
        CommonDefine.passLevelList.AddRange(Enumerable.Range(1, 12));
        string screen = Build();
        Assert.Contains("12/100\n", screen);
        // Passed levels draw as 'o' and the rest as '.', one character per level.
        Assert.Contains(new string('o', 12) + new string('.', 88), screen);
        Assert.Equal(200, gameManager.startPanel.grid.transform.localPosition.y);
    }

    [Fact]
    public void EditModeMarksLevelsWithoutDataAndLocksNothing()
    {
        // Hiding level 100's data lets edit mode mark it 'x'; the file is put back right after
        // Build, before any assertion can fail.
        File.Move(dataPath + "100.txt", dataPath + "100.bak");
        string screen = Build(true);
        File.Move(dataPath + "100.bak", dataPath + "100.txt");
        Assert.Contains(new string('.', 99) + "x", screen);
        // Edit mode opens level 50 even with nothing passed.
        Assert.Contains("第50关", Run("level 50"));
    }

    [Fact]
    public void PickLevelLocksLevelsBeyondHighestPassedPlusTwo()
    {
        CommonDefine.passLevelList.Add(1);
        Build();
        // With level 1 as the highest pass the limit is 1 + 2 = 3, so level 4 is refused after the
        // button sound and the start panel stays up.
        string screen = Run("level 4");
        Assert.StartsWith("play buttonAudio", screen);
        Assert.Contains("当前可选择第3关及以前的关卡", screen);
        Assert.True(gameManager.startPanel.gameObject.activeSelf);
        Assert.Contains("第3关", Run("level 3"));
        Assert.False(gameManager.startPanel.gameObject.activeSelf);
    }

    [Fact]
    public void PlayLevelPassesWhenTheCubeMatchesTheTarget()
    {
        Build();
        Run("level 1");
        // Replays the stored solution for level 1.
        string screen = Play(Moves(1));
        Assert.Contains("play successAudio", screen);
        Assert.Matches("恭喜过关\n用时:\\d+\n", screen);
        Assert.Contains("passLevelList=1", Prefs());
        Assert.Contains("第2关", Run("next"));
        Assert.False(gamePanel.passPanel.activeSelf);
        // One flip makes the cube differ, and "again" resets it to all white.
        Run("kuai 0", "again");
        Assert.Empty(Black());
        Assert.Contains("1/100", Run("back"));
    }

    [Fact]
    public void FlipRuleStopsAtTheEdgesOfLayerAndCube()
    {
        Build();
        Run("level 1", "kuai 0");
        // Block 0 on layer 0 flips itself, its right neighbour 1, the block 5 below it and cell 25
        // on the layer above, with nothing wrapping past the edges.
        Assert.Equal(new[] { 0, 1, 5, 25 }, Black());
        Run("again", "ceng 4", "kuai 24");
        // Cell 124 is the last corner: it flips 123 to its left, 119 above in the layer and 99 on
        // the layer below.
        Assert.Equal(new[] { 99, 119, 123, 124 }, Black());
    }

    [Fact]
    public void TapOnLayerShowsItsColours()
    {
        Build();
        // Tapping block 12 on layer 0 also flips cell 37, block 12 of layer 1, so after switching
        // to layer 1 only that block shows dark.
        Run("level 1", "kuai 12", "ceng 1");
        Assert.Equal(1, gamePanel.currentCeng);
        Assert.Equal(new[] { 12 }, Enumerable.Range(0, 25).Where(i => gamePanel.kuaiItemList[i].kuaiImage.color.r == 0));
    }

    [Fact]
    public void UndoFlipsTheLastMoveBack()
    {
        Build();
        Run("level 1", "kuai 6");
        int[] cube = Black();
        // Undo reverses the layer 3 move even after switching to layer 0, and shows that move's
        // layer again.
        Run("ceng 3", "kuai 7", "ceng 0", "undo");
        Assert.Equal(new[] { 6 }, gamePanel.caoZuoList);
        Assert.Equal(cube, Black());
        Assert.Equal(3, gamePanel.currentCeng);
    }

    [Fact]
    public void AnswerPointsAtEachMoveAndIgnoresOtherBlocks()
    {
        int[] moves = Moves(11);
        // The limit is 10 + 2 = 12, so level 11 can be opened.
        CommonDefine.passLevelList.AddRange(Enumerable.Range(1, 10));
        Build();
        Run("level 11", "kuai 0");
        // The answer clears the moves made so far, points at the first move's block and switches
        // to its layer.
        string screen = Run("answer");
        Assert.Contains("hand: kuai " + moves[0] % 25 + "\n", screen);
        Assert.Equal(moves[0] / 25, gamePanel.currentCeng);
        Assert.Empty(gamePanel.caoZuoList);
        // A block other than the one pointed at is ignored, so no move is recorded.
        Run("kuai " + (moves[0] + 1) % 25);
        Assert.Empty(gamePanel.caoZuoList);
        // Only blocks are sent; the answer mode moves to each layer itself.
        foreach (int move in moves)
        {
            screen = Run("kuai " + move % 25);
        }
        Assert.Contains("恭喜过关", screen);
        Assert.False(gamePanel.zhiDaoShouZhi.gameObject.activeSelf);
    }

    [Fact]
    public void SoundButtonTogglesAndIsAppliedAtTheNextStart()
    {
        Build();
        Run("level 1");
        // Turning sound off is saved to the prefs file as 0.
        Assert.Contains("sound off", Run("sound"));
        Assert.Contains("isOpenSound=0", Prefs());
        // A fresh Build reads the saved flag, so the next click plays at volume 0.
        Build();
        Assert.Contains("play buttonAudio, volume 0\n", Run("level 1"));
        Assert.DoesNotContain("sound off", Run("sound"));
        Assert.Contains("play buttonAudio, volume 1\n", Run("level 1"));
    }

    [Fact]
    public void ResetClearsProgress()
    {
        CommonDefine.passLevelList.AddRange(new[] { 1, 2, 3 });
        Build();
        Assert.Contains("0/100\n", Run("reset"));
        Assert.Empty(CommonDefine.passLevelList);
        Assert.Contains("passLevelList=\n", Prefs());
    }

    [Fact]
    public void LabelsShowChineseAndOtherLanguagesFallBack()
    {
        Assert.StartsWith("黑 白 无 双\n0/100\n重置进度\n", Build());
        // A culture with no table of its own falls back to the Chinese strings.
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        Assert.Equal("目标图形", LocalizationManager.GetGameString(enStringEnum.MuBiaoTuXing));
    }

    [Fact]
    public void RecommendedGameIsFetchedShownOpenedAndClosed()
    {
        // Binding port 0 lets the system choose a free port, which is then released for the fake
        // server.
        TcpListener portFinder = new TcpListener(IPAddress.Loopback, 0);
        portFinder.Start();
        int port = ((IPEndPoint)portFinder.LocalEndpoint).Port;
        portFinder.Stop();
        HttpListener server = RecommendServer.Start(port);
        // Every HttpClient request, whatever its host, goes through this proxy and so reaches the
        // local server.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        // A null list makes the next Build fetch the recommendation again.
        SetTuiJianList(null);
        string screen = Build();
        Assert.Matches("(翻转方格|数字迷宫)已上线\r\n<点击下载>\n[.o]+\nicon (64x64|48x48)\n", screen);
        // Tapping the banner opens the store link, logs an analytics event and hides the banner.
        Assert.Matches("open https://android.example/(fanzhuan|migong)\nanalytics event 999\n", Run("tuijian"));
        Assert.False(gameManager.tuiJianGame.gameObject.activeSelf);
        Assert.Contains("已上线", Run("level 1", "back"));
        // Close hides the banner for the rest of the session, unlike leaving a level.
        Assert.DoesNotContain("已上线", Run("close"));

        // With the server gone the fetch fails, so no banner is shown even after leaving a level.
        server.Close();
        SetTuiJianList(null);
        Assert.DoesNotContain("已上线", Build());
        Run("level 1", "back");
        Assert.False(gameManager.tuiJianGame.gameObject.activeSelf);
    }

    [Fact]
    public void AndroidAdsReachTheActivityAndItsAnswersRunTheCallbacks()
    {
        AdController adController = AdController.adControllerInsta;
        string calls = "";
        string output = Capture(() =>
        {
            foreach (enAdType adType in Enum.GetValues<enAdType>())
            {
                adController.InitAd(adType, "app", adType.ToString());
            }
            adController.ShowInterstitialAd();
            adController.ShowFullScreenAd();
            adController.StopBanner();
            adController.ShowRewardBasedVideoAd(() => calls += "reward ", () => calls += "noReward ", () => calls += "noAd ");
        });
        // These messages to the object named CSJAdController play the replies from the Android
        // side.
        GameObject.Find("CSJAdController").SendMessage("DoNotRewardVerify");
        GameObject.Find("CSJAdController").SendMessage("DoNoRewardVideoAd");
        Assert.Equal("reward noReward noAd ", calls);
        Assert.Equal("activity InitAd 1 app Banner\nactivity InitAd 2 app Interstitial\nactivity InitAd 3 app Rewarded\nactivity InitAd 4 app FullScreenAd\n"
            + "activity ShowInteractionAd \nactivity ShowFullScreenVideoAd \nactivity StopBanner \nactivity ShowRewardVideoAd \n", output);
    }

    [Fact]
    public void AdmobAdsLoadShowAndRunTheCallbacks()
    {
        AdmobController admob = AdmobController.GetAdController();
        string calls = "";
        AdCallBack reward = () => calls += "reward ", noReward = () => calls += "noReward ", noAd = () => calls += "noAd ";
        string output = Capture(() =>
        {
            admob.InitAd(enAdType.Banner, "app", "banner");
            admob.InitAd(enAdType.Interstitial, "app", "interstitial");
            admob.InitAd(enAdType.Rewarded, "app", "rewarded");
            admob.ShowInterstitialAd();
            admob.ShowInterstitialAd();
            admob.ShowRewardBasedVideoAd(reward, noReward, noAd);
            // 视频未播放完就关闭
            admob.HandlerOnRewardBasedVideoAdStarted(null, EventArgs.Empty);
            admob.HandlerOnRewardBasedVideoAdClosed(null, EventArgs.Empty);
            GoogleMobileAds.Api.RewardBasedVideoAd.noFill = true;
            admob.ShowRewardBasedVideoAd(reward, noReward, noAd);
            admob.ShowRewardBasedVideoAd(reward, noReward, noAd);
        });
        // Reset outside Capture so later tests get ads again even if an assertion fails.
        GoogleMobileAds.Api.RewardBasedVideoAd.noFill = false;
        Assert.Equal("reward noReward reward noAd ", calls);
        Assert.Contains("banner banner shows", output);
        Assert.Equal(2, output.Split("HandlerOnInterstitialAdClosed").Length - 1);
        Assert.EndsWith("没有可显示的广告\n-----------------HandlerOnRewardBasedVideoAdFailedToLoad\n", output);
        // Time scale is back to 1 once the ads are done.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EntryMenuLoadsItsScenes()
    {
        Build();
        Assert.Contains("load scene AnalyticsEntry\n", Run("gui 200 150"));
        Assert.Contains("load scene PushDemo\n", Run("gui 200 350"));
        Assert.Contains("load scene SocialDemo\n", Run("gui 200 550"));
        // A tap away from the menu buttons loads no scene.
        Assert.DoesNotContain("load scene", Run("gui 10 10"));
    }
}
