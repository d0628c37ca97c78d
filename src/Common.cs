/*
 * Lazily found shared store for the player's persistent data: best score, games played, coins,
 * theme unlocks and selection, sound volume, ad, tutorial and first-launch flags, and a timed
 * gift. Each value lives in a PlayerPreference field whose val the properties read and write. As a
 * DataBehaviour it packs theme unlocks and coins into a 204-byte block, merges such a block back
 * in, and hooks change callbacks on those two preferences. Opening a gift schedules the next one
 * and posts a local notification for it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Ads;
using Cloud;

/// <summary>
/// Common
/// </summary>
public class Common : DataBehaviour {

    public const int SHOP_PRICE = 100;

    /// <summary>
    /// The instance.
    /// </summary>
    private static Common instance;

    [Header("PlayerPrefs")]
    public PlayerPreferenceBool _firstLaunch;
    //Score
    public PlayerPreference _bestScore;
    public PlayerPreference _gamePlayed;
    public PlayerPreference _money;
    //theme
    public PlayerPreferenceArrayBool _themes;
    public PlayerPreference _themesUnlocked;
    public PlayerPreference _currentTheme;
    //Sound
    public PlayerPreferenceFloat _soundVolume;
    //Ads
    public PlayerPreferenceBool _dontAskAgain;
    //Tutorial
    public PlayerPreferenceBool _tutorial;
    //Gitf
    public PlayerPreferenceDateTime _nextGift;
    public PlayerPreference _giftOpened;
    public PlayerPreference _luck;

    [Header("UnityAds")]
    public string unityAdsAndroid;
    public string unityAdsIOS;

    private int _lastScore;
    public int lastMoney;

    private bool notifSend;

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static Common Instance
    {
        get
        {
            // The first access finds the component with FindObjectOfType and caches it; it stays
            // null if no Common exists.
            if (instance == null)
                instance = FindObjectOfType<Common>();
            return instance;
        }
    }

    void Awake()
    {
    }

    void Start()
    {
        UnityAds.Init(unityAdsAndroid, false);

        // Theme 0 is marked unlocked on every start, so there is always a default theme.
        _themes[0] = true;

        // Assigning through the property runs its setter, which pushes the stored volume into
        // every SoundEventManager clip.
        soundVolume = _soundVolume.val;
        lastMoney = _money.val;
    }

    public int lastScore
    {
        set { _lastScore = value; }
        get { return _lastScore; }
    }

    #region BestScore
    public int bestScore
    {
        get { return _bestScore.val; }
        set
        {
            // Only higher values are stored, so bestScore keeps the maximum ever set.
            if (value > _bestScore.val)
                _bestScore.val = value;
        }
    }

    public int gamePlayed
    {
        get { return _gamePlayed.val; }
    }

    public void incrementGamePlayed()
    {
        _gamePlayed.val++;
    }
    #endregion

    #region Money

    public int money
    {
        get { return _money.val; }
    }

    public bool spendMoney(int price)
    {
        // lastMoney keeps the balance from before the change; a price above the balance changes
        // nothing and returns false.
        if (_money.val >= price)
        {
            lastMoney = _money.val;
            _money.val = _money.val - price;
            return true;
        }
        return false;
    }

    public void earnMoney(int earn)
    {
        lastMoney = _money.val;
        _money.val = _money.val + earn;
    }

    public int pourcentThemeUnlocked(int max)
    {
        // Integer percentage based on SHOP_PRICE (100): 3 unlocked of max 12 gives 3*100/12 = 25;
        // max must be positive.
        return Mathf.Clamp(themesUnlocked, 0, max) * SHOP_PRICE / max;
    }

    #endregion

    #region Theme
    public int themesUnlocked
    {
        get { return _themesUnlocked.val; }
    }

    public bool themes(int index)
    {
        return _themes[index];
    }

    public void unlock(int index, bool cloud)
    {
        // The counter rises on every call, including for an index that was already unlocked.
        _themes[index] = true;
        _themesUnlocked.val = _themesUnlocked.val+1;
    }

    public bool isUnlocked(int index)
    {
        return _themes[index];
    }
    #endregion

    #region currentTheme
    public int currentTheme
    {
        get { return _currentTheme.val; }
    }

    public void changeCurrentTheme(int index)
    {
        _currentTheme.val = index;
    }
    #endregion

    #region sound volume
    public float soundVolume
    {
        get { return _soundVolume.val; }
        set
        {
            _soundVolume.val = value;
            for (int i = 0; i < SoundEventManager.I.clips.Count; i++)
            {
                SoundEventManager.I.clips[i].globalMulVolume = value;
            }
        }
    }
    #endregion

    #region ads
    public bool dontAskAgain
    {
        get
        {
            return _dontAskAgain.val;
        }
        set
        {
            _dontAskAgain.val = value;
        }
    }
    #endregion

    #region tutorial
    public bool tutorial
    {
        get
        {
            return _tutorial.val;
        }
        set
        {
            _tutorial.val = value;
        }
    }
    #endregion

    #region First Launch
    public bool firstLaunch
    {
        get { return _firstLaunch.val; }
        set { _firstLaunch.val = value; }
    }
    #endregion

    #region Gift
    public int giftOpened
    {
        get { return _giftOpened.val; }
    }

    public DateTime nextGift
    {
        get { return _nextGift.val; }
        set { _nextGift.val = value; }
    }

    public TimeSpan restTime
    {
        get
        {
            // Negative once the gift time has passed.
            return _nextGift.val - DateTime.Now;
        }
    }

    public string restTimeString
    {
        get
        {
            // Formats as HH:MM:SS with zero padding, e.g. 1 h 5 min 9 s gives "01:05:09"; days are
            // dropped, and times already past give negative parts.
            TimeSpan ts = _nextGift.val - DateTime.Now;

            string m = string.Empty;

            if (ts.Hours < 10)
                m += "0";
            m += ts.Hours + ":";

            if (ts.Minutes < 10)
                m += "0";
            m += ts.Minutes + ":";

            if (ts.Seconds < 10)
                m += "0";
            m += ts.Seconds;

            return m;
        }
    }

    public int getGift()
    {
        _giftOpened.val++;

        // Each opening adds 5 minutes to the wait, up to 144: after the 3rd opening, the next gift
        // is due in 15 minutes.
        _nextGift.val = DateTime.Now.AddMinutes(Mathf.Clamp(giftOpened * 5,0,144));

        // The draw is in [luck, 100-luck], so luck 20 gives Range(20, 81), 61 values. Each miss
        // adds 2 to luck and narrows the range toward 50; at luck 50 the draw is certainly 50. A
        // hit resets luck to 0.
        int gift = UnityEngine.Random.Range(_luck.val, 101-_luck.val);
        int amount = 0;

        if (gift == 50)
        {
            List<int> indexUnlocked = new List<int>();

            List<Theme> th = ThemeManager.Instance.themes;
            for (int i = 0; i < th.Count; i++) 
            {
                if(th[i].winByGift && !th[i].unlock && !isUnlocked(i))
                {
                    indexUnlocked.Add(i);
                }
            }

            if(indexUnlocked.Count > 0)
            {
                // A theme prize is returned as its negated index, while coin prizes are positive
                // amounts.
                amount = -indexUnlocked[UnityEngine.Random.Range(0, indexUnlocked.Count)];
                instance.unlock(-amount, true);
            }
            else
            {
                // With no eligible theme left, the jackpot pays 50 to 200 coins; a miss pays 10 to
                // 50.
                amount = UnityEngine.Random.Range(50, 201);
                earnMoney(amount);
            }

            _luck.val = 0;
        }
        else
        {
            _luck.val = _luck.val + 2;
            amount = UnityEngine.Random.Range(10, 51);

            earnMoney(amount);
        }

        // Every gift schedules a notification for the next gift time.
        SendNotif();

        return amount;
    }
    #endregion

    public override int length()
    {
        // 200 theme + 4 int (money)
        return 200 + 4;
    }

    public override void fill(byte[] data, int start)
    {
        // _themes must hold at least 200 entries.
        for (int i = 0; i < 200; i++)
        {
            data[start + i] = (byte)(_themes[i]?1:0);
        }

        int curs = start + 200;
        byte[] money = BitConverter.GetBytes(this._money.val);

        foreach (byte b in money)
        {
            data[curs++] = b;
        }
    }

    public override void sync(byte[] data, int start, int size, DataVersion exVersion)
    {
        int local = 0;
        int cloud = 0;

        bool unlock = false;

        // Unlocks merge as a union. Coins are compared by total wealth, counting 100 per unlocked
        // theme on each side, and the cloud balance wins only if its total is larger: cloud 3
        // themes and 50 coins (350) beats local 1 theme and 200 coins (300), so the balance
        // becomes 50.
        for (int i = 0; i < 200; i++)
        {
            if (data[start + i] == 1) { cloud++; unlock = true; }
            if (_themes[i]) local++;

            _themes[i] = _themes[i] || unlock;

            unlock = false;
        }

        int cloudMoney = BitConverter.ToInt32(data, start + 200);

        int money = cloudMoney;
        int localMoney = this.money;

        money += cloud * Common.SHOP_PRICE;
        localMoney += local * Common.SHOP_PRICE;

        if (money > localMoney)
            this._money.val = cloudMoney;
    }

    public override void register_onchange(Action onchange)
    {
        this._themes.addOnChange(onchange);
        this._money.addOnChange(onchange);
    }

    private void SendNotif()
    {
        // Each notification is tagged "Gift/" plus the opening count.
        LocalNotif.I.addNotif(new NotifParams(this._nextGift.val, TextManager.translate["res_notif_new_gift"], "Gift/" + this._giftOpened.val));
        notifSend = true;
    }

    void OnApplicationPause(bool pause)
    {
        // On pause, a notification is scheduled only if none was sent during this run.
        if(pause && !notifSend)
            SendNotif();
    }

    /// <summary>
    /// Pads with zeros on the left to two digits, so 7 gives "07"; values over 99 are returned
    /// unchanged.
    /// </summary>
    public static string int2String00(int num)
    {
        if (num > 99)
            return num.ToString();

        string zerosTemplate = "00";
        string numAsString = num + "";

        return zerosTemplate.Substring(0, zerosTemplate.Length - numAsString.Length) + numAsString;
    }

    /// <summary>
    /// Same as above but to three digits, so 7 gives "007".
    /// </summary>
    public static string int2String000(int num)
    {
        if (num > 999)
            return num.ToString();

        string zerosTemplate = "000";
        string numAsString = num + "";

        return zerosTemplate.Substring(0, zerosTemplate.Length - numAsString.Length) + numAsString;
    }

    /// <summary>
    /// Same as above but to four digits, so 42 gives "0042".
    /// </summary>
    public static string int2String0000(int num)
    {
        if (num > 9999)
            return num.ToString();

        string zerosTemplate = "0000";
        string numAsString = num + "";

        return zerosTemplate.Substring(0, zerosTemplate.Length - numAsString.Length) + numAsString;
    }
}
