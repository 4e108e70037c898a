/*
 * Plays the game through GameTest's helpers as a player would. Each test sets progress in
 * Game.userData, taps UI paths, moves simulated time forward with Host.Run, Scene.Touch and
 * Host.acceleration, then checks the shown panels, texts, sounds, the GameController's fields and
 * the saved data. Every test gets its own empty save folder, and Restart reloads the scene on that
 * folder, so checks made after a Restart see only what was saved. Timings that recur: a stage
 * builds its race about 4 s after its cell is tapped, and stage one also shows its guide at about
 * 3.5 s. A touch at x 1500 accelerates, one at x 300 brakes, and a tap is needed to start the
 * race.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test per job of the game (shared/jobs.md), played through the example's scene.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Cell names are 1-based: Cell1 is the first stage of the page.
    /// </summary>
    const string Cells = "UI/StagePanel/Scroll/Content/Page/";

    /// <summary>
    /// The bike body's world x serves as how far the bike has got along the track.
    /// </summary>
    static Transform Bike(GameController gc) => gc.bikeCtrl.bodyTFM;

    [Fact]
    public void StartOpensOnTheHomeScreenWithTheSavedCoins()
    {
        // The coins are saved before Restart, so the "120" on the home screen has to come from the
        // save that is loaded at start.
        Game.userData.coins = 120;
        Game.SaveUserData();
        Restart();
        Assert.True(Shown("UI/HomePanel"));
        Assert.False(Shown("UI/ClassifyPanel"));
        Assert.Equal("120", Text("UI/HomePanel/Coins"));
    }

    [Fact]
    public void HomeScreenSignInTipsHintSoundAndQuit()
    {
        Click("UI/HomePanel/ButtonSign");
        Assert.True(Shown("UI/HomePanel/SignView"));
        Click("UI/HomePanel/ButtonTips");
        Click("UI/HomePanel/Tips");
        Assert.False(Shown("UI/HomePanel/Tips"));
        Click("UI/HomePanel/ButtonOther");
        // The hint is still shown at 1.9 s after the tap and is gone by 2.1 s, so it lasts about 2
        // s.
        Host.Run(1.9f);
        Assert.True(Shown("UI/HomePanel/Hint"));
        Host.Run(0.2f);
        Assert.False(Shown("UI/HomePanel/Hint"));
        // One tap on the toggle mutes both the music and the click source, and a second tap
        // unmutes both.
        Click("UI/HomePanel/ToggleSound");
        Assert.True(Sound("Music").mute && Sound("click").mute);
        Click("UI/HomePanel/ToggleSound");
        Assert.False(Sound("Music").mute || Sound("click").mute);
        // After Quit the home panel is still shown in this host.
        Click("UI/HomePanel/ButtonQuit");
        Assert.True(Shown("UI/HomePanel"));
    }

    [Fact]
    public void CategoriesShowStarsOpenWhenReachedAndStayLockedUnpaid()
    {
        // Stage 1 gets three stars, which shows "3/24" for category 1. That is 8 stages at 3 stars
        // each, since category 2 starts at stage 9.
        Game.userData.UpdateStage(1, 3);
        Click("UI/HomePanel/ButtonStart");
        Host.Frame();
        Assert.Equal("3/24", Text("UI/ClassifyPanel/Content/Classify1/btn/star"));
        // Category 2 needs 15 stars, and only 3 have been earned, so the lock view opens instead
        // of the stage list.
        Click("UI/ClassifyPanel/Content/Classify2");
        Assert.Equal("需要15颗星星即可解锁此关卡", Text("UI/ClassifyPanel/LockView/Title"));
        Assert.Equal("3/15", Text("UI/ClassifyPanel/LockView/Stars"));
        // Pay closes the lock view, but without a payment callback the category stays locked.
        Click("UI/ClassifyPanel/LockView/ButtonPay");
        Assert.False(Shown("UI/ClassifyPanel/LockView"));
        Assert.False(Game.userData.IsTypeUnLocked(2));
        Click("UI/ClassifyPanel/ButtonHigh");
        // After 0.6 s of scrolling the content sits at x -4200, to within one decimal.
        Host.Run(0.6f);
        Assert.Equal(-4200, UI.classifyPanel.content.localPosition.x, 1);
        Click("UI/ClassifyPanel/Content/Classify1");
        Assert.True(Shown("UI/StagePanel"));
        Click("UI/StagePanel/ButtonBack");
        Click("UI/ClassifyPanel/ButtonBack");
        Assert.True(Shown("UI/HomePanel"));
    }

    [Fact]
    public void StageListShowsStarsAndLocksAndStartsUnlockedStages()
    {
        // With two stars on stage 1, the first cell shows two of its three stars, stage 2 opens
        // and stage 3 stays locked.
        Game.userData.UpdateStage(1, 2);
        Click("UI/HomePanel/ButtonStart");
        Click("UI/ClassifyPanel/Content/Classify1");
        Assert.Equal(new[] { true, true, false }, UI.stagePanel.page.cells[0].stars.Select(s => s.enabled));
        Assert.Equal("2", Text("UI/StagePanel/TotalStar"));
        Assert.False(UI.stagePanel.page.cells[1].imageLock.enabled);
        Assert.True(UI.stagePanel.page.cells[2].imageLock.enabled);
        // A tap on a locked cell opens the message panel and no race.
        Click(Cells + "Cell3");
        Assert.True(Shown("UI/MessagePanel"));
        Click("UI/MessagePanel/ButtonClose");
        Click(Cells + "Cell2");
        Assert.True(Shown("UI/GamePanel"));
        Assert.Equal(2, Game.userData.stageId);
    }

    [Fact]
    public void RaceBuildsAtFourSecondsStartsOnATapAcceleratesAndBrakes()
    {
        // Stage 1 has been played, so Cell2 is open. Stage 2 has no guide, so no OK tap is needed.
        Game.userData.UpdateStage(1, 1);
        Click("UI/HomePanel/ButtonStart");
        Click("UI/ClassifyPanel/Content/Classify1");
        Click(Cells + "Cell2");
        // At 3.9 s nothing is built yet. By 4.1 s the four boards exist at scale 1, but the race
        // waits for a touch.
        Host.Run(3.9f);
        GameController gc = Object.FindObjectsOfType<GameController>()[0];
        Assert.Empty(gc.boards);
        Host.Run(0.2f);
        Assert.Equal(1, gc.transform.localScale.x, 2);
        Assert.Equal(4, gc.boards.Count);
        Assert.False(gc.gaming);
        // The back wheel's angle is kept so the test can show that the wheel turns once the bike
        // moves.
        float wheel = gc.bikeCtrl.backWheelTFM.eulerAngles.z;
        // The same touch starts the race and accelerates, so the timer counts about the whole 2 s
        // hold.
        Accelerate(2);
        Assert.True(gc.gaming && gc.timer > 1.9f);
        Assert.True(Bike(gc).position.x > 3);
        Assert.NotEqual(wheel, gc.bikeCtrl.backWheelTFM.eulerAngles.z);
        // Braking on the left half for 3 s stops the bike, so one more second moves it by less
        // than 0.1.
        Scene.Touch(300, 300, 3);
        float x = Bike(gc).position.x;
        Host.Run(1);
        Assert.Equal(x, Bike(gc).position.x, 1);
        // Tilting to x -1 leans the bike back, and accelerating flips it onto its head, which
        // fails the race.
        Host.acceleration = new Vector3(-1, 0, 0);
        Accelerate(2);
        Assert.True(Shown("UI/FailPanel"));
    }

    [Fact]
    public void LookShowsTheWholeMapAndATapBringsItBackBeforeTheRace()
    {
        GameController gc = OpenStage();
        // Look zooms out to half scale in about 2 s. A tap zooms back in but does not start the
        // race; only the next tap does.
        Click("UI/GamePanel/Content/look");
        Host.Run(2.1f);
        Assert.True(Shown("UI/GamePanel/Content/lookback"));
        Assert.Equal(0.5f, gc.transform.localScale.x, 2);
        Scene.Touch(1500, 300, 0.1f);
        Assert.False(Shown("UI/GamePanel/Content/lookback"));
        Host.Run(2.1f);
        Assert.Equal(1, gc.transform.localScale.x, 2);
        Assert.False(gc.gaming);
        Scene.Touch(1500, 300, 0.1f);
        Assert.True(gc.gaming);
    }

    [Fact]
    public void GuideShowsAtThreeAndAHalfSecondsOnStageOneBlinksItsHintAndCloses()
    {
        Click("UI/HomePanel/ButtonStart");
        Click("UI/ClassifyPanel/Content/Classify1");
        Click(Cells + "Cell1");
        // The guide is not shown at 3.4 s. By 3.6 s it is shown, but OK is ignored at first and
        // works only after about 2 s more.
        Host.Run(3.4f);
        Assert.False(Shown("UI/GuidePanel"));
        Host.Run(0.2f);
        Click("UI/GuidePanel/ButtonOK");
        Assert.True(Shown("UI/GuidePanel"));
        // obj1 and obj2 take turns about every 0.45 s, which is how the hint blinks.
        Assert.True(Shown("UI/GuidePanel/Guide1/obj1") && !Shown("UI/GuidePanel/Guide1/obj2"));
        Host.Run(0.45f);
        Assert.True(Shown("UI/GuidePanel/Guide1/obj2") && !Shown("UI/GuidePanel/Guide1/obj1"));
        Host.Run(1.6f);
        Click("UI/GuidePanel/ButtonOK");
        Assert.False(Shown("UI/GuidePanel"));
        // After a restart the guide comes back at about 3.6 s. Closing it with Guide1/Button stops
        // the blinking, so obj1 stays as it was over the next 0.5 s.
        Click("UI/GamePanel/Content/ButtonRestart");
        Host.Run(3.6f);
        Transform hint = Scene.Find("UI/GuidePanel/Guide1").transform;
        Click("UI/GuidePanel/Guide1/Button");
        Assert.False(Shown("UI/GuidePanel"));
        bool first = hint.Find("obj1").gameObject.activeSelf;
        Host.Run(0.5f);
        Assert.Equal(first, hint.Find("obj1").gameObject.activeSelf);
    }

    [Fact]
    public void WinningGivesStarsCoinsTheLeaderboardAndTheNextStage()
    {
        GameController gc = OpenStage();
        // Holding for 7 s finishes stage 1 within the 3-star time. A first clear pays 30 coins, 10
        // per star, so the award and the total both show 30.
        Accelerate(7);
        Assert.True(Shown("UI/WinPanel"));
        Assert.True(UI.winPanel.stars.All(s => s.enabled));
        Assert.Equal(gc.timer.ToString("f2"), Text("UI/WinPanel/Time"));
        Assert.Equal("30", Text("UI/WinPanel/Award"));
        Assert.Equal("30", Text("UI/WinPanel/Coins"));
        Assert.Equal(3, Game.userData.StageStar(1));
        Assert.False(Game.userData.IsStageLocked(2));
        Item[] rows = GameObject.Find("UI/WinPanel/Rank").GetComponentsInChildren<Item>();
        Assert.Equal(9, rows.Length);
        // The 9 rank rows are sorted by ascending time, and the row marked "self" holds the
        // player's time.
        Assert.Equal(rows.Select(r => r.Timer).OrderBy(t => t), rows.Select(r => r.Timer));
        Assert.Equal(gc.timer, rows.Single(r => r.Change == "self").Timer);
        // Next loads stage 2 straight into the game panel.
        Click("UI/WinPanel/ButtonNext");
        Assert.Equal(2, Game.userData.stageId);
        Assert.True(Shown("UI/GamePanel"));
    }

    [Fact]
    public void TheChestOnThreeStarsAddsTenToThirtyCoins()
    {
        OpenStage();
        Accelerate(7);
        Transform box = Scene.Find("UI/WinPanel/NewResult/Box1").transform;
        // After backing out of the first win, the chest stays at scale 1 for 3 s.
        Click("UI/WinPanel/ButtonBack");
        Host.Run(3);
        for (int i = 0; i < 6; i++)
        {
            Host.Run(0.5f);
            Assert.Equal(1, box.localScale.x);
        }
        Click(Cells + "Cell1");
        Host.Run(6);
        Click("UI/GuidePanel/ButtonOK");
        // A second 3-star win of stage 1 pays only 5 per star, so the coins become 30 + 15 = 45.
        // Now the chest pulses, and at least one of six samples is over scale 1.
        Accelerate(7);
        Assert.Contains(Enumerable.Range(0, 6).Select(i => { Host.Run(0.5f); return box.localScale.x; }), x => x > 1);
        Click("UI/WinPanel/NewResult/Box1");
        // The coins over 45 are what the chest paid, and that sum is shown as "X" plus the amount.
        // The total shown and the total loaded after Restart are 45 plus that amount.
        int coins = Game.userData.coins - 45;
        Assert.InRange(coins, 10, 30);
        Assert.Equal("X" + coins, Text("UI/WinPanel/NewResult/award/Coins"));
        Assert.Equal((45 + coins).ToString(), Text("UI/WinPanel/Coins"));
        Restart();
        Assert.Equal(45 + coins, Game.userData.coins);
    }

    [Fact]
    public void ACrashShowsTheFailPanelWithATipAndCountsDownToTheStageList()
    {
        OpenStage();
        // The tilt stays at x -1 after the restart, so short holds repeat until the bike crashes
        // again.
        Host.acceleration = new Vector3(-1, 0, 0);
        Accelerate(2);
        Assert.True(Shown("UI/FailPanel"));
        Host.Run(0.25f);
        Click("UI/FailPanel/ImageFrame/ButtonRestart");
        Host.Run(6);
        Click("UI/GuidePanel/ButtonOK");
        while (!Shown("UI/FailPanel"))
        {
            Accelerate(0.02f);
        }
        // The samples fall at 0.05, 0.15, … 0.95 s after the crash. store/Image is shown only for
        // the first five, that is until about 0.5 s.
        for (int i = 0; i < 10; i++)
        {
            Host.Run(i == 0 ? 0.05f : 0.1f);
            Assert.Equal(i < 5, Shown("UI/FailPanel/ImageFrame/store/Image"));
        }
        Assert.NotEqual("", Text("UI/FailPanel/ImageFrame/Tip"));
        // 0.95 + 8.9 = 9.85 s after the crash the fail panel is still shown. By 10.05 s it has
        // counted down to the stage list and removed the race.
        Host.Run(8.9f);
        Assert.True(Shown("UI/FailPanel"));
        Host.Run(0.2f);
        Assert.True(Shown("UI/StagePanel"));
        Assert.Empty(Object.FindObjectsOfType<GameController>());
    }

    [Fact]
    public void PauseFreezesTheRaceAndContinueResumesIt()
    {
        GameController gc = OpenStage();
        Accelerate(1);
        Click("UI/GamePanel/Content/ButtonPause");
        // While paused, DOTween runs at time scale 0, and one more second of holding changes
        // neither the timer nor the bike.
        float timer = gc.timer, x = Bike(gc).position.x;
        Accelerate(1);
        Assert.Equal(0, DOTween.timeScale);
        Assert.Equal(timer, gc.timer);
        Assert.Equal(x, Bike(gc).position.x);
        Click("UI/PausePanel/ButtonContinue");
        Accelerate(1);
        // After Continue the timer gains almost the whole second of holding again.
        Assert.True(gc.timer > timer + 0.9f);
        Click("UI/GamePanel/Content/ButtonPause");
        Click("UI/PausePanel/ButtonHome");
        Assert.True(Shown("UI/StagePanel"));
        // Leaving for home from the pause panel puts Time.timeScale back to 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void StoreUnlocksAnAffordableBikeAndChoosesIt()
    {
        // Card #1 costs 200, so 500 leaves 300 after the unlock.
        Game.userData.coins = 500;
        Click("UI/HomePanel/ButtonStore");
        Host.Frame();
        Assert.Equal(9, UI.storePanel.GetComponentsInChildren<BikeBox>().Length);
        Assert.Equal("需要200金币解锁", Text("UI/StorePanel/Scroll/Content/#1/Content/Lock/Text"));
        Click("UI/StorePanel/Scroll/Content/#1");
        Click("UI/MessagePanel/StoreLock/Image/ButtonOk");
        Assert.Equal("300", Text("UI/StorePanel/Coins"));
        Assert.False(Shown("UI/StorePanel/Scroll/Content/#1/Content/Lock"));
        // A tap on the card once owned selects it and returns to the category list. After Restart
        // that card shows up as bike id 2, so cards count from 0 while bike ids count from 1.
        Click("UI/StorePanel/Scroll/Content/#1");
        Assert.True(Shown("UI/ClassifyPanel"));
        Restart();
        Assert.Equal(2, Game.userData.bikeId);
        Assert.True(Game.userData.HasBike(2));
        Assert.Equal(300, Game.userData.coins);
    }

    [Fact]
    public void TopUpGoesToTheBillingStandInWhichAnswersUnpaid()
    {
        Click("UI/HomePanel/ButtonStore");
        Click("UI/StorePanel/ButtonTopUp");
        Click("UI/StorePanel/Topup/bg/1/Button");
        Host.Run(1);
        // Tapping a top-up gets no paid answer in this host, so the coins stay at 0 on both the
        // save and the store panel.
        Assert.Equal(0, Game.userData.coins);
        Assert.Equal("0", Text("UI/StorePanel/Coins"));
    }

    [Fact]
    public void AStoredRunOfTheStageRidesAlongAsAGhost()
    {
        GameController gc = OpenStage();
        // The ghost is the only BikeController other than the player's.
        Transform ghost = Object.FindObjectsOfType<BikeController>().Single(b => b != gc.bikeCtrl).bodyTFM;
        Scene.Touch(1500, 300, 0.1f);
        // The player only taps to start and then waits, so the ghost, which replays Record/11,
        // ends up more than 3 ahead. Its x matches the record's sample at the race timer to within
        // 0.1.
        Host.Run(2);
        StageRecord record = new StageRecord(Resources.Load<TextAsset>("Record/11").text);
        Assert.Equal(record.GetSample(gc.timer).x, ghost.position.x, 1);
        Assert.True(ghost.position.x > Bike(gc).position.x + 3);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        Game.userData.UpdateStage(1, 3);
        Game.userData.AddUnlockType(5);
        Game.userData.AddBike(4);
        Game.userData.bikeId = 4;
        Game.userData.coins = 77;
        // Everything set here is saved before Restart, so each of these values has to survive the
        // reload.
        Game.SaveUserData();
        Restart();
        Assert.Equal("77", Text("UI/HomePanel/Coins"));
        Click("UI/HomePanel/ButtonStart");
        Assert.Equal("3", Text("UI/ClassifyPanel/Total"));
        Assert.True(Game.userData.IsTypeUnLocked(5) && !Game.userData.IsStageLocked(2));
        Assert.Equal(4, Game.userData.bikeId);
        Assert.True(Game.userData.HasBike(4));
    }

    [Fact]
    public void SoundsGoThroughAudioManagerAndMutingHolds()
    {
        // Toggling the sound off still plays the click, only muted.
        Click("UI/HomePanel/ToggleSound");
        Assert.True(Sound("click").isPlaying);
        OpenStage();
        Assert.False(Sound("click").isPlaying);
        Assert.True(Sound("engine").isPlaying && Sound("Music").isPlaying);
        // In the race, the engine and the music play, but both stay muted.
        Assert.True(Sound("engine").mute && Sound("Music").mute);
        Accelerate(6.2f);
        // On winning, the engine and the music stop, and the victory and star sounds start. Both
        // have finished 2 s later.
        Assert.True(Sound("victory").isPlaying && Sound("star").isPlaying && Sound("star").mute);
        Assert.False(Sound("engine").isPlaying || Sound("Music").isPlaying);
        Host.Run(2);
        Assert.False(Sound("victory").isPlaying || Sound("star").isPlaying);
    }

    [Fact]
    public void BackgroundFollowsTheCameraAndAnimationsTween()
    {
        GameController gc = OpenStage();
        Transform background = GameObject.Find("Background").transform;
        Text tip = GameObject.Find("UI/GamePanel/Content/Tips/Text").GetComponent<Text>();
        float alpha = tip.color.a;
        // The tip text's alpha is tweened, so it changes within 0.25 s.
        Host.Run(0.25f);
        Assert.NotEqual(alpha, tip.color.a);
        Accelerate(3);
        Vector3 camera = Camera.main.transform.position;
        // The background follows the camera's y at a fifth of its value, and Part0 moves along x.
        Assert.Equal(camera.y * 0.2f, background.localPosition.y, 1);
        Assert.NotEqual(0, background.Find("Part0").localPosition.x);
        SpriteRenderer rider = gc.bikeCtrl.GetComponentInChildren<SpriteRenderer>();
        Sprite shown = rider.sprite;
        // The rider's sprite animates while accelerating and holds still while braking.
        Host.Run(0.6f);
        Assert.NotSame(shown, rider.sprite);
        Scene.Touch(300, 300, 3);
        shown = rider.sprite;
        Host.Run(0.6f);
        Assert.Same(shown, rider.sprite);
    }

    [Fact]
    public void PaymentAndAdCallbacksAddCoins()
    {
        SDK sdk = GameObject.Find("SDK").GetComponent<SDK>();
        // BuySuccess("2") takes the coins from 0 to 588. IsAddCoins("success") then adds 30 for
        // 618, and that total is saved across Restart.
        sdk.BuySuccess("2");
        Assert.Equal("588", Text("UI/HomePanel/Coins"));
        Click("UI/HomePanel/ButtonStore");
        sdk.IsAddCoins("success");
        Host.Frame();
        Assert.Equal("618", Text("UI/StorePanel/Coins"));
        Restart();
        Assert.Equal(618, Game.userData.coins);
    }
}
