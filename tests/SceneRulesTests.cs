/*
 * Checks race and game rules through the scene without driving whole races. Race opens stage 1 and
 * starts it with a short touch. Finish overrides the race timer and calls onFinish directly, so
 * the star limits of stage 1 (8, 12 and 16 s) can be hit exactly. GameRulesTests set userData
 * fields and call the UI, Game and SDK methods directly. They then check the panels, the saved
 * prefs, the coins and the stage that gets loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceRulesTests : GameTest
{
    static GameController Race()
    {
        GameController gc = OpenStage();
        // A 0.02 s touch on the left half only starts the race, and barely moves the bike.
        Scene.Touch(500, 300, 0.02f);
        Assert.True(gc.gaming);
        return gc;
    }

    static GameController Finish(float time)
    {
        GameController gc = Race();
        // The timer is set before onFinish, so the result is judged on that time.
        gc.timer = time;
        gc.bikeCtrl.onFinish();
        return gc;
    }

    [Theory]
    [InlineData(8f, 3, "恭喜你完美过关！")]
    [InlineData(12f, 2, "获得3颗星需要达到：8")]
    [InlineData(16f, 1, "获得2颗星需要达到：12")]
    public void FinishTimeAtEachLimitEarnsItsStars(float time, int stars, string hint)
    {
        // Each limit counts: 8 s earns 3 stars, 12 s earns 2 and 16 s earns 1. Any finish opens
        // stage 2.
        Finish(time);
        Assert.True(Shown("UI/WinPanel"));
        Assert.Equal(new[] { true, stars > 1, stars > 2 }, UI.winPanel.stars.Select(s => s.enabled));
        Assert.Equal(hint, UI.winPanel.hintText.text);
        Assert.Equal(stars, Game.userData.StageStar(1));
        Assert.False(Game.userData.IsStageLocked(2));
    }

    [Fact]
    public void FinishOverStar1ShowsTheOvertimeFailPanel()
    {
        // 16.01 s is over the 1-star limit. That opens the overtime fail panel with both times to
        // two decimals, gives no stars and keeps stage 2 locked.
        Finish(16.01f);
        Assert.False(Shown("UI/WinPanel"));
        Assert.True(Shown("UI/FailPanel/ImageFrame/OverTime"));
        Assert.False(Shown("UI/FailPanel/ImageFrame/Fail"));
        Assert.Equal("过关需要到达：16.00", Text("UI/FailPanel/ImageFrame/OverTimeText"));
        Assert.Equal("您的时间是：16.01", Text("UI/FailPanel/ImageFrame/Tip"));
        Assert.Equal(0, Game.userData.StageStar(1));
        Assert.True(Game.userData.IsStageLocked(2));
    }

    [Fact]
    public void AReplayPays5PerStarOnceAndKeepsTheBetterStars()
    {
        Game.userData.UpdateStage(1, 3);
        // Stage 1 already has 3 stars and has been played, so a 2-star finish pays 5 × 2 = 10. The
        // second onFinish pays nothing more, and the better 3 stars stay.
        Game.userData.IsFirstPlayStage(1);
        GameController gc = Finish(12);
        gc.bikeCtrl.onFinish();
        Assert.Equal("10", Text("UI/WinPanel/Award"));
        Assert.Equal(10, Game.userData.coins);
        Assert.Equal(3, Game.userData.StageStar(1));
    }

    [Theory]
    [InlineData(0, "UI/HomePanel/ButtonStore", "UI/HomePanel")]
    [InlineData(1, "UI/GamePanel/Content/ButtonStore", "UI/GamePanel")]
    [InlineData(2, "UI/WinPanel/ButtonStore", "UI/StagePanel")]
    public void StoreBackReturnsToWhereItWasOpened(int from, string store, string back)
    {
        // From the game panel, the store removes the race and Back builds it again, so one
        // controller exists afterwards. From the other places, none does.
        if (from == 1) OpenStage();
        if (from == 2) Finish(9);
        Click(store);
        Assert.Empty(Object.FindObjectsOfType<GameController>());
        Click("UI/StorePanel/ButtonBack");
        Assert.True(Shown(back));
        Assert.False(Shown("UI/StorePanel"));
        Assert.Equal(from == 1, Object.FindObjectsOfType<GameController>().Length == 1);
    }

    // Tilting back (x -1) flips the bike over backwards: about 0.6 s of head contact by 1.8 s, a
    // second flip by 3.4 s brings the total over 1 s.
    [Theory]
    [InlineData(1, 1.8f, false)]
    [InlineData(3, 1.8f, true)]
    [InlineData(3, 3.4f, false)]
    [InlineData(6, 3.4f, true)]
    public void HeadContactCrashesOnlyOnceTheHardAllowanceIsUsedUp(int bike, float tilt, bool racing)
    {
        // The bike id decides how much head contact a crash allows: bike 1 fails by 1.8 s, bike 3
        // fails between 1.8 and 3.4 s, and bike 6 lasts past 3.4 s.
        Game.userData.AddBike(bike);
        Game.userData.bikeId = bike;
        GameController gc = Race();
        Host.acceleration = new Vector3(-1, 0, 0);
        Host.Run(tilt);
        Assert.Equal(racing, gc.gaming);
    }

    [Fact]
    public void FallingOffBehindTheStartRestartsTheStage()
    {
        Game.userData.AddBike(3);
        Game.userData.bikeId = 3;
        GameController gc = Race();
        Host.acceleration = new Vector3(-1, 0, 0);
        // Bike 3 survives 1.8 s of tilting. Levelled, it falls off behind the start within 3.5 s.
        // Then the stage reloads with a new controller that waits for a tap, and no fail panel
        // appears.
        Host.Run(1.8f);
        Host.acceleration = Vector3.zero;
        Host.Run(3.5f);
        GameController again = Object.FindObjectsOfType<GameController>().Single();
        Assert.NotSame(gc, again);
        Assert.False(again.gaming);
        Assert.True(Shown("UI/GamePanel"));
        Assert.False(Shown("UI/FailPanel"));
    }
}

public class GameRulesTests : GameTest
{
    const string Card = "UI/StorePanel/Scroll/Content/#";
    const string Confirm = "UI/MessagePanel/StoreLock/Image/";

    /// <summary>
    /// The first SDK component in the scene.
    /// </summary>
    static SDK Sdk => Object.FindObjectsOfType<SDK>()[0];

    [Fact]
    public void OnlySavedDataSurvivesARestart()
    {
        // The first call marks stage 3 as played, and that is saved. The coins are changed after
        // saving, so Restart loses them.
        Game.userData.IsFirstPlayStage(3);
        Game.SaveUserData();
        Game.userData.coins = 99;
        Restart();
        Assert.False(Game.userData.IsFirstPlayStage(3));
        Assert.Equal(0, Game.userData.coins);
    }

    [Fact]
    public void LoadStage0ReloadsTheCurrentStage()
    {
        Game.LoadStage(5);
        GameController first = Object.FindObjectsOfType<GameController>().Single();
        // LoadStage(0) builds a new race for the current stage 5 and leaves stageId as it is.
        Game.LoadStage(0);
        Assert.NotSame(first, Object.FindObjectsOfType<GameController>().Single());
        Assert.Equal(5, Game.userData.stageId);
    }

    [Theory]
    [InlineData(2, "UI/StagePanel", 0)]
    [InlineData(1, "UI/GamePanel", 1)]
    public void ChoosingAnOwnedBikeSelectsItAndReturnsToTheOpener(int id, string back, int stages)
    {
        Game.userData.AddBike(2);
        Click("UI/HomePanel/ButtonStart");
        Click("UI/ClassifyPanel/Content/Classify1");
        UI.HideAllPanel();
        // The argument records where the store was opened from: 2 returns to the stage list, and 1
        // returns to the game panel with a race.
        UI.storePanel.Show(id);
        Click(Card + 1);
        Assert.Equal(2, Game.userData.bikeId);
        // Choosing saves at once: the "userData" pref already holds bikeId 2.
        Assert.Contains("\"bikeId\":2", PlayerPrefs.GetString("userData"));
        Assert.True(Shown(back));
        Assert.False(Shown("UI/StorePanel"));
        Assert.Equal(stages, Object.FindObjectsOfType<GameController>().Length);
    }

    [Fact]
    public void TooFewCoinsShowTheMessageAndBuyNothing()
    {
        // One coin short of the 200 that card #1 costs: only the message shows, and nothing is
        // spent.
        Game.userData.coins = 199;
        UI.storePanel.Show(0);
        Click(Card + 1);
        Assert.Equal("金币不足，可通过完成关卡获取", Text("UI/MessagePanel/AdLock/Text"));
        Assert.False(Shown("UI/MessagePanel/StoreLock"));
        Assert.Equal(199, Game.userData.coins);
        Assert.False(Game.userData.HasBike(2));
    }

    [Fact]
    public void ACancelledPurchaseLeavesNoListenerForTheNextOne()
    {
        Game.userData.coins = 400;
        UI.storePanel.Show(0);
        Click(Card + 1);
        // Cancelling closes the message. The later OK spends all 400 on card #2 and buys bike 3
        // only, so a listener left from card #1 would also have bought bike 2.
        Click(Confirm + "Button");
        Assert.False(Shown("UI/MessagePanel"));
        Assert.False(Game.userData.HasBike(2));
        Click(Card + 2);
        Click(Confirm + "ButtonOk");
        Assert.Equal(0, Game.userData.coins);
        Assert.True(Game.userData.HasBike(3));
        Assert.False(Game.userData.HasBike(2));
    }

    [Fact]
    public void ACategoryOpensAtItsStarCountAndShowsTheLockBelow()
    {
        // The five stages hold 14 stars, one short of the 15 that category 2 needs. Raising stage
        // 5 to 3 stars makes 15, and the category opens at stage 9.
        Game.userData.stars = new() { 3, 3, 3, 3, 2 };
        Click("UI/HomePanel/ButtonStart");
        Click("UI/ClassifyPanel/Content/Classify2");
        Assert.Equal("14/15", Text("UI/ClassifyPanel/LockView/Stars"));
        Assert.False(Shown("UI/StagePanel"));
        Click("UI/ClassifyPanel/LockView/ButtonClose");
        Game.userData.stars[4] = 3;
        Click("UI/ClassifyPanel/Content/Classify2");
        Assert.True(Shown("UI/StagePanel"));
        Assert.Equal(9, UI.stagePanel.page.cells[0].StageId);
    }

    [Fact]
    public void PayingForACategoryUnlocksItWithoutStars()
    {
        Click("UI/HomePanel/ButtonStart");
        Click("UI/ClassifyPanel/Content/Classify3");
        Click("UI/ClassifyPanel/LockView/ButtonPay");
        Assert.False(Shown("UI/StagePanel"));
        // Paying alone does not open category 3; only BuySuccess("7") unlocks it and shows its
        // stages from 17. The unlock is still there after Restart.
        Sdk.BuySuccess("7");
        Assert.True(Shown("UI/StagePanel"));
        Assert.Equal(17, UI.stagePanel.page.cells[0].StageId);
        Restart();
        Click("UI/HomePanel/ButtonStart");
        Click("UI/ClassifyPanel/Content/Classify3");
        Assert.True(Shown("UI/StagePanel"));
    }
}
