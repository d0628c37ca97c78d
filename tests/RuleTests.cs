// The rules the jobs rest on, related cases grouped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static P;

/// <summary>
/// Each test here inherits GameTest, so after it runs its data folder is deleted and any "Error:"
/// line the engine printed fails the test.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void Game_DifficultyCurvesAndThresholds()
    {
        // The Game object is built without Start, so the difficulty curve is checked on the object
        // alone.
        var g = new Game();
        // Checks all six difficulty settings in one call; the speed and force floats are compared
        // within 1e-3.
        void Is(float speed, int fixe, int thrown, float force, bool rotate, bool move)
        {
            Near(speed, g.speed, 1e-3f); Assert.Equal(fixe, g.nbFixeObjects); Assert.Equal(thrown, g.nbThrowingObjects);
            Near(force, g.throwingForce, 1e-3f); Assert.Equal((rotate, move), (g.canRotate, g.canMove));
        }
        Is(20, 10, 0, 7, false, false);
        // Each 500 of distance adds 4 to speed, 2 fixed obstacles and 1.5 to force. At 10000,
        // which is 20 such steps, that gives 20+80=100, 10+40=50 and 7+30=37, while thrown objects
        // rise by one per 1000 to reach 10.
        g.increaseDifficulty(500); Is(24, 12, 0, 8.5f, false, false);
        // Rotation turns on just past 500, not at 500 itself, since the call with 500 still left
        // it false.
        g.increaseDifficulty(501); Assert.True(g.canRotate);
        g.increaseDifficulty(1000); Is(28, 14, 1, 10, true, false);
        // Likewise, sliding turns on only once the distance is past 1000.
        g.increaseDifficulty(1001); Assert.True(g.canMove);
        g.increaseDifficulty(0); Is(20, 10, 0, 7, true, true); // once reached, kept for the round
        g.increaseDifficulty(10000); Is(100, 50, 10, 37, true, true);
    }

    [Fact]
    public void Game_DifficultyAppliedInPlay_ObstaclesRotateAndSlideAfterThresholds()
    {
        Start();
        Round();
        GM.ball.GetComponent<Rigidbody2D>().isKinematic = true; // held in play: a knock would end the round
        // Waits up to 120 s of game time for the distance to pass 2000, well beyond both
        // thresholds.
        Assert.True(Until(() => GM.score.distance > 2000, 120), "distance " + GM.score.distance);
        // The round's rotate and move flags must have been copied to the static FixeObject flags
        // that the obstacles read.
        Assert.True(FixeObject.CAN_ROTATE && FixeObject.CAN_MOVE);
        Assert.Equal(GM.game.throwingForce, ThrowableObject.FORCE);
        // The extra 5 s lets obstacles spawned after the thresholds start falling, so the checks
        // below see them.
        Do("wait 5");
        var falling = UnityEngine.Object.FindObjectsOfType<FixeObject>().Where(f => f.isFalling).ToList();
        Assert.Contains(falling, f => f.GetComponent<TweenRotation>().effect == Tween.Effect.Loop);
        // A slide shows as a TweenPosition whose start and end x differ; one such obstacle is
        // enough.
        Assert.Contains(falling, f => { var tp = f.GetComponent<TweenPosition>(); return tp.to.x != tp.from.x; });
        // thrown objects put back at their start are still there
        Assert.All(Get<ThrowableObject[]>(GM.throwableGenerator, "objList"), o => Assert.True(!o.GetComponent<Rigidbody2D>().isKinematic || o.GetComponent<Rigidbody2D>().velocity == Vector2.zero));
    }

    [Fact]
    public void Common_GiftDraw_LuckThemeOrCoinsAndDelay()
    {
        Start();
        // Indices of the themes that can only be won through a gift.
        var giftOnly = ThemeManager.Instance.themes.Select((t, i) => (t, i)).Where(p => p.t.winByGift).Select(p => p.i).ToList();
        int money = C.money;
        // With the starting luck, the draw pays 10 to 50 coins, raises luck to 2 and sets a
        // 5-minute wait.
        int a = C.getGift();
        Assert.InRange(a, 10, 50);
        Assert.Equal((money + a, 2), (C.money, C._luck.val));
        Near(5, (float)C.restTime.TotalMinutes, 0.05f);
        var won = new List<int>();
        for (int k = 0; k < giftOnly.Count; k++)
        {
            // Luck at 50 forces a theme draw. The result is then the negated theme index, no coins
            // are paid and luck drops back to 0.
            C._luck.val = 50;
            money = C.money;
            a = C.getGift();
            Assert.Equal((money, 0), (C.money, C._luck.val));
            // Each forced draw must give a gift-only theme not won before, so the loop covers
            // every such theme once.
            Assert.True(C.isUnlocked(-a) && giftOnly.Contains(-a) && !won.Contains(-a));
            won.Add(-a);
        }
        C._luck.val = 50; // every gift-only theme owned: coins
        a = C.getGift();
        // Once every gift-only theme is owned, a forced draw falls back to a larger coin range of
        // 50 to 200.
        Assert.InRange(a, 50, 200);
        Assert.Equal(money + a, C.money);
        Assert.Equal(0, C._luck.val);
        // With 40 gifts opened, the next wait is 144 minutes. A local notification with id
        // "Gift/41" is scheduled for that time.
        C._giftOpened.val = 40;
        C.getGift();
        Near(144, (float)C.restTime.TotalMinutes, 0.05f);
        var n = LocalNotif.I.scheduled.Last();
        Assert.Equal(("Gift/41", C.nextGift), (n.id, n.date));
    }

    [Fact]
    public void Common_CloudFillAndSyncMerge()
    {
        Start();
        C.earnMoney(300); // local: 300 coins + theme 0 = worth 400
        // The save blob is 204 bytes: one owned flag per theme at offsets 0 to 199, then the coin
        // count as an Int32 at offset 200.
        var data = new byte[C.length()];
        C.fill(data, 0);
        Assert.Equal(204, data.Length);
        Assert.Equal(1, data[0]);
        Assert.Equal(0, data.Take(200).Skip(1).Sum(b => b));
        Assert.Equal(300, BitConverter.ToInt32(data, 200));
        // Builds a cloud slot in the same layout. The sums in the comments count each owned theme
        // as 100 coins of worth.
        byte[] Slot(int coins, params int[] themes)
        {
            var d = new byte[204];
            foreach (var t in themes) d[t] = 1;
            BitConverter.GetBytes(coins).CopyTo(d, 200);
            return d;
        }
        // Local 300 coins plus one theme is worth 400, while the slot's 250 coins plus three
        // themes is worth 550.
        C.sync(Slot(250, 0, 2, 5), 0, 204, new Cloud.DataVersion()); // 550 > 400: the slot's coins
        Assert.Equal(250, C.money);
        Assert.True(new[] { 0, 2, 5 }.All(C.isUnlocked));
        C.sync(Slot(400, 7), 0, 204, new Cloud.DataVersion());       // 500 < 550: coins kept, themes joined
        Assert.Equal(250, C.money);
        Assert.True(new[] { 0, 2, 5, 7 }.All(C.isUnlocked));
        // After the last merge, local worth is 250 plus four themes, which is 650. A tie keeps the
        // local coins, but theme 1 is still added.
        C.sync(Slot(550, 1), 0, 204, new Cloud.DataVersion());       // 650 = 650: kept
        Assert.Equal(250, C.money);
        Assert.True(C.isUnlocked(1));
    }

    [Fact]
    public void ItemShop_BuyBranches_ThemeWonElsewhereShownOwned()
    {
        Start();
        UI.GameOver();
        // Opening and closing the shop once creates its tiles, so the gift below is won while
        // those tiles already exist.
        Do("wait 2", "click Canvas/GameOver/Shop", "wait 1.5", "click Canvas/Shop/Back", "wait 1.5");
        C._luck.val = 50; // the gift is a gift-only theme, won while the shop's tiles exist
        Do("click Canvas/GameOver/Gift", "wait 1.5", "back", "wait 1.5", "click Canvas/GameOver/Shop", "wait 1.5");
        var tiles = Get<ItemShop[]>(UnityEngine.Object.FindObjectOfType<ShopGenerator>(), "listItem");
        int GiftOnly(bool owned) => Enumerable.Range(0, tiles.Length).First(i => ThemeManager.Instance.themes[i].winByGift && C.isUnlocked(i) == owned);
        int won = GiftOnly(true);
        // The tile of the gift-won theme must show as owned, although the shop itself never sold
        // it.
        Assert.True(won > 0 && tiles[won].unlocked.gameObject.activeSelf);
        C.earnMoney(50);
        // Clicking an owned tile selects its theme and leaves the 50 coins untouched.
        EngineHost.Click(tiles[won].gameObject); // owned: selected, nothing spent
        Assert.Equal((50, won), (C.money, C.currentTheme));
        Assert.Same(tiles[won], ItemShop.current);
        tiles[2].buy(); // too few coins: no-money sound and the video offer
        Assert.Equal((50, false), (C.money, C.isUnlocked(2)));
        Assert.Same(tiles[won], ItemShop.current);
        Seen("Play noMoney");
        Assert.True(PopUp.Instance.isOpen && PopUp.Instance.watchVideo.activeSelf);
        // Declining the video offer closes the popup.
        Do("click Canvas/PopUp/WatchVideo/No", "wait 1");
        Assert.False(PopUp.Instance.isOpen);
        Advertisement.Reset(); // no ad ready: no offer
        tiles[2].buy();
        Assert.False(PopUp.Instance.isOpen);
        C.earnMoney(500);
        int gift = GiftOnly(false);
        tiles[gift].buy(); // gift-only: nothing
        // The 550 is the earlier 50 plus the 500; buying a gift-only tile neither charges nor
        // unlocks it.
        Assert.Equal((550, false), (C.money, C.isUnlocked(gift)));
        Assert.Same(tiles[won], ItemShop.current);
    }

    [Fact]
    public void GameUIManager_BackMapsEachPanel()
    {
        Start();
        // Opens a panel, or stays on the current one when open is null, and waits 2 s for
        // transitions. It then checks the panel before and after a back press.
        void Back(Action open, string from, string to)
        {
            open?.Invoke();
            Do("wait 2");
            Assert.Equal(from, Current);
            Do("back", "wait 2");
            Assert.Equal(to, Current);
        }
        Back(UI.Settings, "Settings", "Home");
        Back(UI.GPGS, "Services", "Home");
        // The calls run in order, each starting from the panel the previous one left. Back on Home
        // opens Quit, and back on Quit returns Home.
        Back(null, "Home", "Quit");
        Back(null, "Quit", "Home");
        Back(UI.Shop, "Shop", "GameOver");
        Back(null, "GameOver", "GameUI");
    }

    [Fact]
    public void StartButton_PauseDropsTutorialAndRestartsCountdown()
    {
        Start();
        // The first Play opens the tutorial popup before the countdown.
        Do("click Canvas/PlayButton", "wait 1");
        Assert.True(PopUp.Instance.isOpen);
        Do("pause", "wait 0.5"); // the app goes to the background during the tutorial
        Assert.False(PopUp.Instance.isOpen);
        // Pausing during the tutorial must also leave time running at normal speed.
        Assert.Equal(1, Time.timeScale);
        string Count() => Text("Canvas/PlayButton/Count");
        Assert.True(Until(() => Count() == "1"));
        // A back press during the countdown restarts it at 3.
        Do("wait 0.5", "back");
        Assert.Equal("3", Count());
        Do("wait 0.95");
        Assert.Equal("3", Count());
        // The digit changes between 0.95 s and 1.05 s after the restart, so each count lasts about
        // one second.
        Do("wait 0.1");
        Assert.Equal("2", Count());
        Assert.True(Until(() => GM.isPlaying));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MoneyLabel_StepsTowardTheMoney()
    {
        // The shop is opened so that its coin label exists.
        Start();
        UI.Shop();
        Do("wait 1.5");
        var shown = new List<int>();
        void Watch(int want)
        {
            shown.Clear();
            // Records each distinct value the label shows until it reaches want, for up to 4 s.
            // The -1 default makes sure the first value is recorded.
            Until(() => { int v = int.Parse(Text("Canvas/Shop/Coins")); if (shown.LastOrDefault(-1) != v) shown.Add(v); return v == want && Time.time > 0; }, 4);
        }
        float t0 = Time.time;
        C.earnMoney(15);
        Assert.Equal("+15", Text("Canvas/Shop/Coins/Gain"));
        Watch(15);
        // The label counts up through every integer from 0 to 15, never skipping one.
        Assert.Equal(Enumerable.Range(0, 16), shown);
        Assert.InRange(Time.time - t0, 1.3f, 1.7f); // 0.5 s fade in, then a coin every 1/15 s
        C.spendMoney(10);
        Assert.Equal("-10", Text("Canvas/Shop/Coins/Gain"));
        Watch(5);
        // On spending, it counts down one coin at a time from 15 to 5.
        Assert.Equal(Enumerable.Range(5, 11).Reverse(), shown);
    }

    [Fact]
    public void Achievements_PlainAtMaximum_IncrementalNewStepsOnceSyncedEvery5s()
    {
        Start(); // signed in; the achievement state loads at 5 s
        // The first observer's maximum is lowered to 3, so first_game unlocks on the third game.
        AchievmentPlayerPref.shared.observers[0].maximum = 3;
        C.incrementGamePlayed();
        C.incrementGamePlayed();
        // Nothing is submitted before the state loads at 5 s.
        Do("wait 4.5");
        NotSeen("submitAchievementIncrement");
        Do("wait 5");
        // The two games played before the load are sent as a single increment of 2.
        Seen("submitAchievementIncrement achievement.games_played +2 2/50");
        NotSeen("submitAchievement achievement.first_game");
        C.incrementGamePlayed();
        Do("wait 1");
        // The third game is not sent within 1 s; submissions wait for the 5 s sync.
        Assert.Equal(1, Out.Count(l => l.Contains("submitAchievementIncrement")));
        Do("wait 4");
        Seen("submitAchievement achievement.first_game unlocked");
        Seen("submitAchievementIncrement achievement.games_played +1 3/50");
        C._gamePlayed.val = 60;
        C._gamePlayed.val = 61;
        Do("wait 5");
        // The jump to 61 games sends +47, which stops the count at its maximum of 50 and unlocks
        // the achievement.
        Seen("submitAchievementIncrement achievement.games_played +47 50/50 unlocked");
        Do("wait 5");
        // Once the achievement is unlocked, later syncs send no further increments.
        Assert.Equal(3, Out.Count(l => l.Contains("submitAchievementIncrement")));
    }

    [Fact]
    public void ABTesting_DrawnByShares_KeptOnceDrawn()
    {
        Start();
        // The component is added to an inactive object so its fields are set before activation
        // runs its Unity startup code.
        ABTesting Draw(params int[] shares)
        {
            var go = new GameObject("AB");
            go.SetActive(false);
            var ab = go.AddComponent<ABTesting>();
            ab.ngroups = shares.Length;
            ab.repartitions = shares;
            ab.version = "2";
            go.SetActive(true);
            return ab;
        }
        int zero = 0;
        for (int i = 0; i < 300; i++)
        {
            // Deleting the stored key forces a fresh draw every time.
            PlayerPrefs.DeleteKey("abtesting_group");
            if (Draw(70, 30).group == 0) zero++;
        }
        // About 210 of 300 draws are expected in group 0 at a 70/30 split; the range allows for
        // chance.
        Assert.InRange(zero, 185, 235);
        PlayerPrefs.DeleteKey("abtesting_group");
        // A group with share 0 is never drawn.
        Assert.Equal(1, Draw(0, 100).group);
        PlayerPrefs.SetInt("abtesting_group", 0);
        // The output is cleared so the tracking check sees only this draw.
        Out.Clear();
        Assert.Equal(0, Draw(0, 100).group); // group 0, once drawn, is kept
        Seen("track ABTesting/group0/version2");
    }

    [Fact]
    public void ColorHsl_BothWays_PrimariesGreysAndAlpha()
    {
        // Each row gives a colour with its hue in degrees, saturation and lightness. Greys, white
        // and black have hue 0 and saturation 0.
        foreach (var (c, h, s, l) in new[] { (new Color(1, 0, 0), 0, 1f, .5f), (new Color(1, 1, 0), 60, 1, .5f),
            (new Color(0, .5f, 0), 120, 1, .25f), (new Color(.5f, 1, 1), 180, 1, .75f), (new Color(0, 0, 1), 240, 1, .5f),
            (new Color(1, 0, 1), 300, 1, .5f), (new Color(.5f, .5f, .5f), 0, 0, .5f), (Color.white, 0, 0, 1), (Color.black, 0, 0, 0) })
        {
            // An alpha of 0.3 is added so the check below confirms alpha passes through unchanged.
            var x = new ColorHsl(new Color(c.r, c.g, c.b, .3f));
            Assert.Equal((h, s, l, .3f), (x.h, x.s, x.l, x.a));
            // Converts the expected values back to RGB, checking the conversion in the other
            // direction.
            var back = new ColorHsl(h, s, l, .3f).getRGBColor();
            Same(c, back);
            Assert.Equal(.3f, back.a);
        }
    }

}
