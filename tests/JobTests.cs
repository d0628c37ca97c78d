// One test per job of the game: the scene of example/ driven with the player's commands.
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static P;

/// <summary>
/// Each fact calls Start before sending any command. It then drives the game through Do with
/// commands such as click, wait, touch, move, back and scroll, and checks panels by their path
/// under Canvas.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Plays one round and lets the ball be missed, then requires GameOver to be the current panel.
    /// Several facts use it to reach the game-over screen in one call.
    /// </summary>
    static void ToGameOver() { Round(); Miss(); Assert.Equal("GameOver", Current); }

    [Fact]
    public void Launch_FirstTimeSetupThenProgressKept()
    {
        Start();
        Assert.Equal("Home", Current);
        Assert.True(Shown("Canvas/Home/Settings") && Shown("Canvas/PlayButton"));
        Assert.True(C.restTime.TotalSeconds <= 0);
        Assert.True(C.isUnlocked(0));
        foreach (var s in new[] { "GPGSLogin", "track New User", "showPromo", "track Launch" }) Seen(s);
        var next = new DateTime(2031, 2, 3, 4, 5, 6, 789);
        // The second assignment is lower than 12, so the check after Restart expects 12 to be
        // kept.
        C.bestScore = 12; C.bestScore = 5; // kept if higher
        C.earnMoney(42); C.unlock(4, false); C.changeCurrentTheme(4); C.soundVolume = 0.25f; C.tutorial = true; C.nextGift = next;
        // The checks after Restart expect every value set above to survive the relaunch. They also
        // expect GPGSLogin and New User not to appear for this launch, while showPromo and the
        // Launch tracking do.
        Restart();
        NotSeen("New User");
        NotSeen("GPGSLogin");
        Seen("showPromo");
        Seen("track Launch");
        Assert.Equal("12", Text("Canvas/Home/Best"));
        Assert.Equal((42, true, 4, 0.25f, true, next), (C.money, C.isUnlocked(4), C.currentTheme, C.soundVolume, C.tutorial, C.nextGift));
        // The saved volume of 0.25 must reach each clip of the sound manager when the game
        // launches.
        Assert.All(SoundEventManager.I.clips, c => Assert.Equal(0.25f, c.globalMulVolume));
        // Theme 4, made current before Restart, must colour the active background with its co[4]
        // entry.
        Same(ThemeManager.Instance.themes[4].co[4], GM.bgScroll.First(b => b.gameObject.activeSelf).GetComponent<Image>().color);
    }

    [Fact]
    public void PlayRound_TutorialCountdownBouncesAndGameOver()
    {
        Start();
        // The tutorial pop-up shows half a second after the click. By 3.4 s (0.5 + 2.9) it is
        // gone.
        Do("click Canvas/PlayButton", "wait 0.5");
        Assert.True(Shown("Canvas/PopUp/Tutorial"));
        Do("wait 2.9");
        Assert.False(Shown("Canvas/PopUp/Tutorial"));
        var counts = new List<string>();
        // The lambda adds the countdown text only when it differs from the last entry, so counts
        // holds each label once, in order of appearance.
        Until(() => { var t = Text("Canvas/PlayButton/Count"); if (counts.LastOrDefault() != t) counts.Add(t); return GM.isPlaying; });
        Assert.Equal(new[] { "3", "2", "1", "0" }, counts);
        // The first line mentioning timer1 must come before the first line mentioning timer2.
        Assert.True(Out.FindIndex(l => l.Contains("Play timer1")) < Out.FindIndex(l => l.Contains("Play timer2")));
        Seen("Play timerStart");
        Near(0, GM.ball.transform.localPosition.y, 5);
        Do("wait 0.5");
        Assert.True(GM.ball.transform.localPosition.y < -20);
        float top = -1e4f; // a bounce from the still racket reaches the top border, which sends the ball back
        bool crossed = false; // a thrown object started beyond a side border (x 540 to 640) flies through it
        var thrown = Get<ThrowableObject[]>(GM.throwableGenerator, "objList");
        // Each poll keeps the ball's highest y. It sets crossed once it finds a non-kinematic
        // thrown object whose start x lies beyond ±640 and whose current x lies inside ±540.
        // Polling stops once crossed is set.
        Until(() => {
            top = Math.Max(top, GM.ball.transform.localPosition.y);
            crossed |= thrown.Any(o => !o.GetComponent<Rigidbody2D>().isKinematic && Math.Abs(Get<Vector2>(o, "initPos").x) > 640
                && Math.Abs(o.GetComponent<RectTransform>().anchoredPosition.x) < 540);
            return crossed; }, 13);
        Assert.InRange(top, 960, 1010); // above the top edge, below borderTop (1060) less the ball's radius
        Assert.True(crossed);
        int bounces = GM.score.rebond;
        // At least two bounces must be counted, and the score label shows that same count.
        Assert.True(bounces >= 2);
        Assert.Equal(bounces.ToString(), Text("Canvas/GameUI/Score"));
        // The speed has risen above the minimum and is shared with FixeObject. The active
        // background scrolls at 1.1 times that speed, checked to three decimals.
        Assert.True(GM.game.speed > Game.MIN_SPEED);
        Assert.Equal(GM.game.speed, FixeObject.SPEED);
        Assert.Equal(GM.game.speed * 1.1f, GM.bgScroll.First(b => b.gameObject.activeSelf).speed, 3);
        Assert.True(FixeObject.VISIBLE_OBJECT > 0);
        Seen("Play smash"); // an obstacle hit by the ball bursts
        // At least one particle system of the first two particle groups must be playing, which
        // shows the burst of the smash.
        Assert.Contains(ParticleManager.Instance.particles.Take(2).SelectMany(p => Get<ParticleSystem[]>(p, "list")), p => p.isPlaying);
        Seen("Play throwLaunch");
        // A touch at x 540 that moves to 700 must carry the racket 160 to the right, so a touch x
        // of 540 corresponds to local x 0.
        Do("touch 540 960", "move 700 960", "wait 0.05");
        Near(160, GM.racket.transform.localPosition.x, 2);
        Go("Canvas").transform.position = new Vector3(1, 0, 0); // the racket's parent off the world origin
        // With the canvas moved one world unit, a move to 800 must still give local x 260 (800 −
        // 540). The drag is therefore expected to be measured in the parent's space.
        Do("move 800 960", "wait 0.05");
        Near(260, GM.racket.transform.localPosition.x, 2);
        Go("Canvas").transform.position = Vector3.zero;
        // A move to 2000 would give 1460, but the racket is expected to stop at 540.
        Do("move 2000 960", "wait 0.05");
        Near(540, GM.racket.transform.localPosition.x, 1);
        Do("release");
        // Money and score are read before the round ends so the reward can be checked: (score + 4)
        // / 5 coins, which is one per five bounces rounded up. For 12 bounces that is 16 / 5 = 3.
        int money = C.money, score = GM.score.rebond;
        Assert.True(Until(() => !GM.isPlaying));
        Assert.Equal(score, C.bestScore);
        Assert.Equal(money + (score + 4) / 5, C.money);
        Seen("Play gameOver");
        Seen(".BestScore " + score);
        Seen("track EndGame/" + score.ToString("000"));
        // After 1.5 s the game-over panel shows the score and the gain. After 2 s more, its coins
        // label shows the new total.
        Do("wait 1.5");
        Assert.Equal("GameOver", Current);
        Assert.Equal(score.ToString(), Text("Canvas/GameOver/Score"));
        Assert.Equal("+" + (score + 4) / 5, Text("Canvas/GameOver/Coins/Gain"));
        Do("wait 2");
        Assert.Equal(C.money.ToString(), Text("Canvas/GameOver/Coins"));
    }

    [Fact]
    public void PauseAndResume_InPlay()
    {
        Start();
        Round();
        // The back key during play pauses the game: the time scale goes to 0, the play button is
        // at full scale, and the ball stays put through a further second.
        Do("wait 1", "back");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(Vector3.one, Go("Canvas/PlayButton").transform.localScale);
        var at = GM.ball.rt.anchoredPosition;
        Do("wait 1");
        Assert.Equal(at, GM.ball.rt.anchoredPosition);
        Do("click Canvas/PlayButton");
        Assert.Equal(1, Time.timeScale);
        // After a pause and resume pair, the game is expected to stay paused (time scale 0) until
        // the back key is pressed.
        Do("wait 0.5", "pause", "resume");
        Assert.Equal(0, Time.timeScale);
        Do("back");
        Assert.Equal(1, Time.timeScale);
        Do("wait 0.5");
        Assert.NotEqual(at, GM.ball.rt.anchoredPosition);
    }

    [Fact]
    public void Navigate_ButtonsBackKeyAndBanner()
    {
        Start();
        // The back key comes right after the click, while the panels move. Settings must still be
        // current 1.5 s later, so that key must have had no effect.
        Do("click Canvas/Home/Settings", "back", "wait 1.5");
        Assert.Equal("Settings", Current); // the back key came while the panels moved
        // Each step gives a command, the panel expected to be current 2 s later, and whether the
        // banner shows with it. Here only Services and Quit show the banner.
        var steps = new (string cmd, string panel, bool banner)[] {
            ("click Canvas/Settings/Back", "Home", false), ("click Canvas/Home/Services", "Services", true),
            ("click Canvas/Services/Back", "Home", false), ("back", "Quit", true), ("click Canvas/Quit/Back", "Home", false),
        };
        void Check((string cmd, string panel, bool banner) s)
        {
            Do(s.cmd, "wait 2");
            Assert.Equal(s.panel, Current);
            Assert.True(Shown("Canvas/" + s.panel));
            Assert.Equal(s.banner, Ads.Banner.isShowing);
        }
        foreach (var s in steps) Check(s);
        UI.Settings();
        Do("wait 0.6");
        UI.Home(); // while the settings panel still opens
        Do("wait 2");
        // Home is requested 0.6 s after Settings, while Settings is still opening. The test
        // expects Home to end up current with NbMoving back at 0.
        Assert.Equal(("Home", 0), (Current, NbMoving));
        Round();
        // The banner is hidden during the round and shown again at game over.
        Assert.False(Ads.Banner.isShowing);
        Miss();
        Assert.True(Ads.Banner.isShowing);
        // From game over, the shop and its back button keep the banner, Home hides it, and the
        // back key on Home opens Quit with the banner.
        foreach (var s in new[] { ("click Canvas/GameOver/Shop", "Shop", true), ("click Canvas/Shop/Back", "GameOver", true),
            ("click Canvas/GameOver/Home", "Home", false),
            ("back", "Quit", true) }) Check(s);
        // Yes on the quit panel must request the exit, both in the output and on EngineHost.
        Do("click Canvas/Quit/Yes");
        Seen("Application.Quit");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void Shop_TilesBuyThemeScrollBadgeAndCoins()
    {
        Start();
        // With 250 coins added, the shop badge must show at game over.
        C.earnMoney(250);
        ToGameOver();
        Assert.True(Shown("Canvas/GameOver/Shop/Badge"));
        Do("click Canvas/GameOver/Shop", "wait 1.5");
        var tiles = Get<ItemShop[]>(UnityEngine.Object.FindObjectOfType<ShopGenerator>(), "listItem");
        var themes = ThemeManager.Instance.themes;
        // There is one tile per theme, spread over two parents, which are the pages of the scroll
        // content.
        Assert.Equal(themes.Count, tiles.Length);
        Assert.Equal(2, tiles.Select(t => t.transform.parent).Distinct().Count());
        // Tile 0 is the only unlocked one. Every other tile shows the gift lock if its theme is
        // won by gift, and otherwise the price lock with a price of 100.
        for (int i = 0; i < tiles.Length; i++)
        {
            Same(themes[i].co[4], tiles[i].bg1.color);
            Assert.Equal(i == 0, tiles[i].unlocked.gameObject.activeSelf);
            Assert.Equal(themes[i].winByGift && i > 0, tiles[i].lockedGift.gameObject.activeSelf);
            Assert.Equal(!themes[i].winByGift && i > 0, tiles[i].locked.gameObject.activeSelf);
            if (tiles[i].locked.gameObject.activeSelf) Assert.Equal("100", tiles[i].price.text);
        }
        // The current theme's tile is scaled to 1.2 and the others to 1.
        Near(1.2f, tiles[0].transform.localScale.x);
        int gold = themes.FindIndex(t => t.title == "gold");
        int money = C.money;
        // Buying gold shows −100 within 0.1 s. After 2.5 s more, the money, its label, the unlock
        // and the current theme must all be updated.
        EngineHost.Click(tiles[gold].gameObject);
        Do("wait 0.1");
        Assert.Equal("-100", Text("Canvas/Shop/Coins/Gain"));
        Do("wait 2.5");
        Assert.Equal(money - 100, C.money);
        Assert.Equal((money - 100).ToString(), Text("Canvas/Shop/Coins"));
        Assert.True(C.isUnlocked(gold));
        Assert.Equal(gold, C.currentTheme);
        Seen("track Shop/Buy/" + gold);
        Seen("Play buy");
        // The background takes gold's colour, and the ball gets the gold_pattern skin and its
        // bling effect.
        Same(themes[gold].co[4], GM.bgScroll.First(b => b.gameObject.activeSelf).GetComponent<Image>().color);
        Assert.Equal("gold_pattern", GM.ball.imgSkin.sprite.name);
        Assert.True(GM.ball.imgSkin.gameObject.activeSelf && GM.ball.blingbling.gameObject.activeSelf);
        Near(1.2f, tiles[gold].transform.localScale.x);
        Near(1f, tiles[0].transform.localScale.x);
        // After scrolling to 0.3, tile 0 must be rotated by the scroll position times 360 degrees;
        // at a position of 0.3 that is 108 degrees. Two seconds later the scroll must be back at
        // 0, within 0.002.
        Do("scroll Canvas/Shop/Scroll 0.3");
        var sr = Go("Canvas/Shop/Scroll").GetComponent<ScrollRect>();
        Assert.True(sr.horizontalNormalizedPosition > 0.1f);
        Near(sr.horizontalNormalizedPosition * 360, tiles[0].transform.localRotation.eulerAngles.z, 1);
        Do("wait 2");
        Near(0, sr.horizontalNormalizedPosition, 0.002f);
    }

    [Fact]
    public void Gift_TakenShownAndBackToGameOver()
    {
        Start();
        ToGameOver();
        var giftBtn = Go("Canvas/GameOver/Gift");
        // When a gift is available, the gift button is clickable and its TweenScale is playing.
        Assert.True(giftBtn.GetComponent<Button>().interactable);
        Assert.True(giftBtn.GetComponent<TweenScale>().isPlaying);
        int money = C.money;
        Do("click Canvas/GameOver/Gift", "wait 1");
        Assert.Equal("Gift", Current);
        // The gift pays 10 to 50 coins, counts one opening and sets a wait of 300 s (within 3). A
        // local notification is logged for the nextGift time.
        int gain = C.money - money;
        Assert.InRange(gain, 10, 50);
        Assert.Equal(1, C.giftOpened);
        Near(300, (float)C.restTime.TotalSeconds, 3);
        Seen("LocalNotif.addNotif Gift/1 at " + C.nextGift.ToString("yyyy-MM-dd HH:mm:ss"));
        Do("wait 1", "click Canvas/Gift/Box", "wait 1.5");
        Seen("Play giftExplosion");
        Assert.Equal("+" + gain, Text("Canvas/Gift/InPiece/Coins"));
        // About 300 s less the seconds waited since taking the gift keeps the label within
        // 00:04:5x.
        Assert.StartsWith("NEXT GIFT IN 00:04:5", Text("Canvas/Gift/Time"));
        var light = Go("Canvas/Gift/Light");
        Do("wait 4.5"); // its tweens loop (rotation) and pong (size)
        Assert.True(light.GetComponent<TweenRotation>().isPlaying && light.GetComponent<TweenSize>().isPlaying);
        Do("back", "wait 1.5");
        Assert.Equal(("GameOver", 0), (Current, NbMoving)); // no round started, no panel counted as moving
        // Back on game over, the gift button is no longer clickable, and its label counts down
        // from 00:04.
        Assert.False(giftBtn.GetComponent<Button>().interactable);
        Assert.StartsWith("00:04:", Text("Canvas/GameOver/Gift/Time"));
    }

    [Fact]
    public void Settings_VolumeFacebookAndLinks()
    {
        Start();
        // Sliding the volume to 0.3 must set soundVolume, store it in PlayerPrefs and apply it to
        // every clip.
        Do("click Canvas/Home/Settings", "wait 1.5", "slide Canvas/Settings/Volume 0.3");
        Assert.Equal(0.3f, C.soundVolume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("soundVolume"));
        Assert.All(SoundEventManager.I.clips, c => Assert.Equal(0.3f, c.globalMulVolume));
        Do("click Canvas/Settings/Privacy", "wait 0.6", "click Canvas/Settings/NewsLetter", "wait 0.6");
        // The click sound plays at the new volume of 0.30.
        Seen("Play click volume 0.30");
        Seen("privacypolicy/");
        Seen("OpenURL " + PluginScript.Instance.newsletterURl);
        // Each click on the Facebook button switches its label between CONNECT and DISCONNECT,
        // logging in and then out.
        Assert.Equal("CONNECT", Text("Canvas/Settings/Facebook/Label"));
        Do("click Canvas/Settings/Facebook");
        Seen("FacebookPlugin.Login connected");
        Assert.Equal("DISCONNECT", Text("Canvas/Settings/Facebook/Label"));
        Do("click Canvas/Settings/Facebook");
        Seen("FacebookPlugin.Logout");
        Assert.Equal("CONNECT", Text("Canvas/Settings/Facebook/Label"));
    }

    [Fact]
    public void GameServices_ConnectButtonsAndIcon()
    {
        Start(); // the first launch signs in
        C.bestScore = 7;
        Do("click Canvas/Home/Services", "wait 2");
        Assert.Equal("Services", Current);
        var ach = Go("Canvas/Services/Achievements").GetComponent<Button>();
        Assert.True(ach.interactable);
        Assert.Equal("DISCONNECT", Text("Canvas/Services/Connect/Label"));
        Do("click Canvas/Services/Achievements", "click Canvas/Services/Leaderboards");
        Seen("showAchievements achievement");
        Seen("showLeaderboards");
        Do("click Canvas/Services/Connect");
        Seen("GPGSLogout");
        Assert.Equal(("CONNECT", false), (Text("Canvas/Services/Connect/Label"), ach.interactable)); // at once
        Do("click Canvas/Services/Back", "wait 1.5");
        // The services icon on Home must show its signed-out state.
        Assert.True(Shown("Canvas/Home/Services/SignedOut"));
        Out.Clear();
        // The panel is opened and closed twice and then opened once more. While signed out, a
        // click on Achievements must not show them.
        for (int i = 0; i < 2; i++) Do("click Canvas/Home/Services", "wait 2", "click Canvas/Services/Back", "wait 1.5");
        Do("click Canvas/Home/Services", "wait 2", "click Canvas/Services/Achievements");
        NotSeen("showAchievements");
        Near(0.5f, ach.image.color.a); // dimmed is half, however often the panel opens
        // Signing in again submits the best score of 7 set earlier and makes the buttons clickable
        // again.
        Do("click Canvas/Services/Connect");
        Seen("GPGSLogin");
        Seen(".BestScore 7");
        Assert.True(ach.interactable);
        Assert.Equal("DISCONNECT", Text("Canvas/Services/Connect/Label"));
        Do("click Canvas/Services/Back", "wait 1.5");
        Assert.True(Shown("Canvas/Home/Services/SignedIn"));
    }

    [Fact]
    public void Achievements_SentFromPlay()
    {
        Start();
        Round(); // the first round: tutorial done
        Miss();  // one game played
        Do("wait 10");
        Seen("submitAchievement achievement.tutorial unlocked");
        Seen("submitAchievement achievement.first_game unlocked");
        Seen("submitAchievementIncrement achievement.games_played +1 1/50");
        // a game played signed out is sent with the next one, as the next sign-in reloads the steps
        void Connect() => Do("click Canvas/GameOver/Home", "wait 1.5", "click Canvas/Home/Services", "wait 2",
            "click Canvas/Services/Connect", "click Canvas/Services/Back", "wait 6");
        // Each Connect call clicks Connect once. The launch signed in, so the first call signs out
        // and the second signs back in, which means the round between them is played signed out.
        Connect();
        Round(); Miss();
        Connect();
        Round(); Miss();
        Do("wait 6");
        // The +2 brings the count to 3 out of 50: the game played signed out and the game played
        // after signing in.
        Seen("submitAchievementIncrement achievement.games_played +2 3/50");
    }

    [Fact]
    public void SocialAndStoreLinks()
    {
        Start();
        Do("click Canvas/Home/Share", "wait 0.6", "click Canvas/Home/Facebook", "wait 0.6", "click Canvas/Home/MoreGames", "wait 0.6");
        // The share text ends with the store link taken from PluginScript.
        Seen("share \"Share Ball Game\" subject \"Ball Game\" text \"I am playing Ball Game! Get it here: " + PluginScript.Instance.googlshare);
        Seen("showMagmaFacebook");
        Seen("showMoreGames");
        ToGameOver();
        int score = GM.score.rebond;
        Do("click Canvas/GameOver/ShareFB", "wait 0.6");
        Seen("FacebookPlugin.Login connected");
        // Sharing from game over logs in to Facebook first, then posts the bounce count.
        Seen("statusFeed \"Ball Game\" caption \"I kept the ball up for " + score + " bounces!\"");
        Do("click Canvas/GameOver/OtherGames", "wait 0.6");
        Seen("track GameOver/OtherGames");
        Seen("showOtherGames");
        // The quit panel, opened by the back key on Home, has its own OtherGames button, which is
        // tracked separately from the game-over one.
        Do("click Canvas/GameOver/Home", "wait 1.5", "back", "wait 1.5", "click Canvas/Quit/OtherGames", "wait 0.6");
        Seen("track Quit/OtherGames");
    }

    [Fact]
    public void RewardedVideo()
    {
        Start();
        ToGameOver();
        int money = C.money;
        // A finished video is tracked and pays 10 coins.
        Do("click Canvas/GameOver/WatchVideo");
        Seen("track unityads/Finished");
        Seen("track Skin/WatchVideo");
        Assert.Equal(money + 10, C.money);
        // Skipped and failed endings are tracked but pay nothing, so the money stays at the
        // earlier total plus 10.
        foreach (var end in new[] { ShowResult.Skipped, ShowResult.Failed }) // the viewer skips it, or it fails
        {
            Advertisement.ending = end;
            Do("click Canvas/GameOver/WatchVideo");
        }
        Seen("track unityads/Skipped");
        Seen("track unityads/Failed");
        Assert.Equal(money + 10, C.money);
        Start();
        Advertisement.Reset(); // no ad ready at the first game over
        ToGameOver();
        Assert.False(Shown("Canvas/GameOver/WatchVideo"));
    }

    [Fact]
    public void AppOfTheDay_IconCachedAndClick()
    {
        Start();
        Do("wait 1");
        // The app of the day arrives as one output line with fields split on §. Adding 16 skips
        // the marker and its space. Field 1 hashed with MD5, as lowercase hex, names the cached
        // icon file under imgcache; field 2 is logged on click, and field 3 is opened.
        var line = Out.First(l => l.Contains("sendAppOfTheDay"));
        var app = line.Substring(line.IndexOf("sendAppOfTheDay ") + 16).Split('§');
        var icon = Go("Canvas/Home/AOTD/Icon").GetComponent<RawImage>();
        Assert.True(icon.enabled && icon.texture != null);
        var md5 = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(app[1]));
        Assert.True(File.Exists(Path.Combine(Dir, "imgcache", Convert.ToHexString(md5).ToLowerInvariant())));
        Do("click Canvas/Home/AOTD", "wait 0.6");
        Seen("logAppOfDayClick " + app[2]);
        Seen("OpenURL " + app[3]);
    }

    [Fact]
    public void RatePopUp_TextDontAskAgainBack()
    {
        Start();
        // With 9 games played, the next game over opens the rate pop-up, and the banner stays
        // hidden while the pop-up is open.
        C._gamePlayed.val = 9;
        ToGameOver();
        Assert.True(Shown("Canvas/PopUp/Ask4Rate"));
        Assert.False(Ads.Banner.isShowing);
        Assert.Equal("DO YOU ENJOY BALL GAME? PLEASE TAKE A MOMENT TO RATE IT.", Text("Canvas/PopUp/Ask4Rate/Text"));
        // The back key closes the pop-up, stays on GameOver and shows the banner again.
        Do("back", "wait 1");
        Assert.False(PopUp.Instance.isOpen);
        Assert.False(Shown("Canvas/PopUp/Ask4Rate"));
        Assert.Equal("GameOver", Current);
        Assert.True(Ads.Banner.isShowing);
        // At 19 games the pop-up opens again. DontAsk stores dontAskAgain as 1, and Rate still
        // opens the market page and is tracked.
        C._gamePlayed.val = 19;
        Round(); Miss();
        Do("click Canvas/PopUp/Ask4Rate/DontAsk");
        Assert.True(C.dontAskAgain);
        Assert.Equal(1, PlayerPrefs.GetInt("dontAskAgain"));
        Do("click Canvas/PopUp/Ask4Rate/Rate", "wait 1");
        Seen("rate opens market://details?id=" + PluginScript.Instance.getPName());
        Seen("track RateYes");
        Assert.False(PopUp.Instance.isOpen);
        // At 29 games, after DontAsk, the pop-up no longer opens.
        C._gamePlayed.val = 29;
        Round(); Miss();
        Assert.False(PopUp.Instance.isOpen);
    }

    [Fact]
    public void CloudSave_WrittenOnChangeMergedOnSignIn()
    {
        // The second folder holds the cloud folder, which both runs share, and it is used as the
        // second device's folder.
        string dir2 = Path.Combine(Path.GetTempPath(), "balltest-" + Guid.NewGuid().ToString("N")), cloud = Path.Combine(dir2, "cloud");
        Start(1, null, cloud); // the first device; the slot is the service's, in the cloud folder
        C.earnMoney(30);
        // The checks expect money as a 32-bit int at byte 200 of the Common slot and one byte per
        // theme unlock from byte 0. Setting bytes 3 and 4 therefore unlocks themes 3 and 4.
        var slot = File.ReadAllBytes(Path.Combine(cloud, "Common"));
        Assert.Equal(30, BitConverter.ToInt32(slot, 200));
        Assert.Equal(1, slot[0]);
        slot[3] = 1; slot[4] = 1;
        BitConverter.GetBytes(150).CopyTo(slot, 200); // 150 + 3 themes beats 30 + 1 theme
        File.WriteAllBytes(Path.Combine(cloud, "Common"), slot);
        // Connect is clicked twice, signing out and then in. The sign-in reads the slot and merges
        // it, giving themes 0, 3 and 4 and 150 coins.
        Do("click Canvas/Home/Services", "wait 2", "click Canvas/Services/Connect", "click Canvas/Services/Connect");
        Seen("SavedGame.Read Common");
        Assert.True(C.isUnlocked(0) && C.isUnlocked(3) && C.isUnlocked(4));
        Assert.Equal(150, C.money);
        // a second device of the same player: its first launch signs in and takes the slot before writing over it
        End();
        // Start with 3 and the second folder but the same cloud folder, so the unlocks and coins
        // can only come from the slot.
        Start(3, dir2, cloud);
        Assert.True(C.isUnlocked(3) && C.isUnlocked(4));
        Assert.Equal(150, C.money);
    }

    [Fact]
    public void ABTesting_GroupDrawnOnceAndTracked()
    {
        Start();
        // The group is stored in PlayerPrefs by the first launch and tracked with its number.
        Assert.True(PlayerPrefs.HasKey("abtesting_group"));
        int group = PlayerPrefs.GetInt("abtesting_group");
        Seen("track ABTesting/group" + group + "/version1");
    }

    [Fact]
    public void SceneBehaviours()
    {
        Start();
        Assert.Null(GameObject.Find("Canvas/Home/GameCenter"));   // KillMeIfNecessary (Android)
        var services = Go("Canvas/Home/Services");
        var sparkle = Get<ParticleSystem[]>(ParticleManager.Instance.particles[0], "list")[0].GetComponent<Renderer>();
        Assert.Equal(("Effects", 10), (sparkle.sortingLayerName, sparkle.sortingOrder)); // SetSortingLayer
        var bg = GM.bgScroll.First(b => b.gameObject.activeSelf).GetComponent<RectTransform>();
        // y0 is read before the wait, so a lower y afterwards shows that the background scrolls
        // down.
        float y0 = bg.anchoredPosition.y;
        var glow = Go("Canvas/Home/Logo/Glow").GetComponent<TweenColor>();
        var glowImg = glow.GetComponent<Image>();
        Near(glow.from.a, glowImg.color.a); // delay 0.5 s after the home panel opened
        Do("wait 1");
        Assert.True(bg.anchoredPosition.y < y0);                   // BackgroundScroll
        Near(glow.to.a, glowImg.color.a, 0.05f); // play on start
        Do("wait 1.6");
        Near(glow.from.a, glowImg.color.a, 0.05f); // pong, delay again
        glow.effect = TweenColor.Effect.Loop; glow.delay = 0; // a loop played in reverse runs in reverse again
        glow.PlayReverse();
        Do("wait 1.1");
        Near(glow.to.a - 0.06f, glowImg.color.a, 0.03f);
        // logo letters: staggered by 0.2 s each time the home panel opens
        var letters = Go("Canvas/Home/Logo").GetComponent<LogoAnim>().tp;
        // Home is left and opened again so the letters replay. 0.3 s after the first letter is
        // active, it plays while the second does not.
        Do("wait 2", "click Canvas/Home/Settings", "wait 2", "click Canvas/Settings/Back");
        Until(() => letters[0].gameObject.activeInHierarchy);
        Do("wait 0.3");
        Assert.True(letters[0].isPlaying && !letters[1].isPlaying);
        letters[0].effect = Tween.Effect.Loop; // as the glow's, from y 0 to 400 again
        letters[0].PlayReverse();
        Do("wait 0.55");
        Assert.InRange(letters[0].transform.localPosition.y, 0, 200);
        // the racket left still: a bounce reaches the top, where the cursor marks the ball's x; an
        // obstacle or a thrown object knocks it off the racket's line and it is lost
        var arrow = Go("Canvas/Cursor").transform.Find("Arrow").gameObject;
        var cursor = Go("Canvas/Cursor").GetComponent<RectTransform>();
        bool marked = false;
        Round();
        // The round is given up to 180 to end. marked is set once the arrow shows at the ball's x,
        // within 1.
        Assert.True(Until(() => { marked |= arrow.activeSelf && Math.Abs(cursor.anchoredPosition.x - GM.ball.rt.anchoredPosition.x) < 1; return !GM.isPlaying; }, 180));
        Assert.True(marked);
        Assert.True(Math.Abs(GM.ball.transform.localPosition.x) > 100); // off the line of the racket (x 0)
        Assert.False(arrow.activeSelf);
        // score labels, Pastille, ThemeChange in the shop and game over
        C.earnMoney(100);
        Do("wait 1.5");
        Assert.Equal(C.lastScore.ToString(), Text("Canvas/GameOver/Score"));
        // Setting bestScore must update the game-over label at once.
        C.bestScore = 99;
        Assert.Equal("99", Text("Canvas/GameOver/Best"));
        // Dot1 selects the second page: its dot is at full alpha and the other dot at half.
        Do("click Canvas/GameOver/Shop", "wait 1.5", "click Canvas/Shop/Dots/Dot1");
        Near(1, Go("Canvas/Shop/Dots/Dot1").GetComponent<Image>().color.a);
        Near(0.5f, Go("Canvas/Shop/Dots/Dot0").GetComponent<Image>().color.a);
        var frame = Go("Canvas/Shop/Frame").GetComponent<Image>();
        // to is theme 3's co[0]. 0.23 s after the tile's click, the frame's red lies between from
        // and to. 0.5 s later the frame is to, keeping from's alpha.
        Color from = frame.color, to = ThemeManager.Instance.themes[3].co[0];
        Do("click Canvas/Shop/Scroll/Content/Page(Clone)/Tile(Clone)[3]", "wait 0.23");
        Assert.InRange(frame.color.r, Math.Min(from.r, to.r) + 0.01f, Math.Max(from.r, to.r) - 0.01f);
        Do("wait 0.5");
        Same(to, frame.color);
        Near(from.a, frame.color.a);
        var shadow = Go("Canvas/BallShadow").GetComponent<RectTransform>(); // FollowPos, FollowRot
        GM.ball.rt.anchoredPosition = new Vector2(120, 140);
        GM.ball.transform.rotation = Quaternion.Euler(0, 0, 30);
        var top = Go("Canvas/BorderTop");                          // ColliderSize, when asked to update: 10% more
        top.GetComponent<ColliderSize>().update = true;
        Do("wait 0.1");
        Assert.Equal(GM.ball.rt.anchoredPosition, shadow.anchoredPosition);
        Near(30, shadow.rotation.eulerAngles.z);
        // The width of 1408 is 1280 plus 10%.
        Assert.Equal(new Vector2(1408, 228), top.GetComponent<BoxCollider2D>().size);
        // AvailableOnPlatform: a copy made for no platform goes
        services.GetComponent<AvailableOnPlatform>().available = new bool[(int)RuntimePlatform.Android + 1];
        // available is all false up to Android, so the copy is destroyed within 0.1 s while the
        // source remains.
        var copy = UnityEngine.Object.Instantiate(services);
        Do("wait 0.1");
        Assert.True(copy == null && services != null);
    }

    [Fact]
    public void ColorHsl_ThemeColoursBothWays()
    {
        Start();
        // the scene builds each theme colour from HSL; read back, each gives its HSL and its colour again
        Same(new Color(.4f, .6f, .8f), new ColorHsl(210, .5f, .6f).getRGBColor());
        foreach (var t in ThemeManager.Instance.themes)
        {
            var hsl = new ColorHsl(t.co[2]);
            // The theme hues are listed in theme order, one per theme.
            int hue = new[] { 200, 190, 120, 20, 320, 240, 45, 350, 160 }[ThemeManager.Instance.themes.IndexOf(t)];
            // the hue is kept in whole degrees, cut down: one degree less at most
            Assert.InRange(hsl.h, hue - 1, hue);
            Assert.Equal((.7f, .5f), ((float)Math.Round(hsl.s, 3), (float)Math.Round(hsl.l, 3)));
            // Every colour of the theme goes to HSL and back within 0.015 per channel.
            foreach (var c in t.co) { var back = new ColorHsl(c).getRGBColor(); Near(c.r, back.r, .015f); Near(c.g, back.g, .015f); Near(c.b, back.b, .015f); }
        }
    }
}
