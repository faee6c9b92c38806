/*
 * Keeps one persistent player-profile object that holds general settings and coins, and records
 * weapon ownership and per-enemy stage progress. General data lives in a MyData object. It is
 * stored as one base64 BinaryFormatter string in ObscuredPrefs and is rewritten by SaveData after
 * each change. Weapon ownership and stage progress are separate ObscuredPrefs booleans and ints,
 * each named by composing format strings. Clearing a stage raises its stored rank and sets lock
 * flags on the next difficulty or the next enemy. The matching watch-chain calls then clear those
 * flags. Awake must run first, because it loads MyData, seeds the displayed coin count and builds
 * the weapon lookup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class PlayerInfo : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake, and that instance keeps it; any later copy destroys
    /// itself in Awake.
    /// </summary>
    public static PlayerInfo Instance = null;

    public MyData myData;

    private const string MYDATA = "MyData";

    /// <summary>
    /// Coin value shown on screen. CoinCoroutine moves it toward myData.coin, so it can lag behind
    /// the saved total for about 0.2 seconds.
    /// </summary>
    public int SHOWCOIN { get; set; }

    /// <summary>
    /// 선택한 게임모드
    /// </summary>
    public EGameMode SELECTEDGAMEMODE { get; set; }
    public EStageLevel STAGELEVEL { get; set; }
    public StageSlotData SelectStageData { get; set; }

    private const string weaponKey = "Weapon_";

    public bool isBonusHeart = false;


    public List<WeaponData> weaponDatalist;
    /// <summary>
    /// Built from weaponDatalist in Awake, keyed by weaponType.
    /// </summary>
    Dictionary<EWeapon, WeaponData> weaponDic = new Dictionary<EWeapon, WeaponData>();

    #region Public
    public float SYNCOFFSET
    {
        get
        {
            return myData.syncOffset;
        }
    }
    #endregion


    #region Stage
    /// <summary>
    /// Stage keys nest: enemy value 3 gives "Stage_3", then "Stage_3_Easy", its rank key
    /// "Stage_3_Easy_Rank" and its first-clear key "Stage_3_Easy_ShowUnLock". The chain flag is
    /// that first-clear key with a fixed suffix appended.
    /// </summary>
    private const string stageKey = "Stage_{0}";
    private const string stageEasy = "{0}_Easy";
    private const string stageNormal = "{0}_Normal";
    private const string stageHard = "{0}_Hard";
    private const string rankKey = "{0}_Rank";
    /// <summary>
    /// Formatted with the raw enemy value, not the stage key, so enemy 3 uses "3_RewardRecive".
    /// </summary>
    private const string receivedReward = "{0}_RewardRecive";
    private const string stageFirstClear = "{0}_ShowUnLock";
    #endregion

    #region Enemies

    [Header("Enemies")]
    [SerializeField]
    private Sprite golemProfileSprite;
    [SerializeField]
    private Sprite ballProfileSprite;
    [SerializeField]
    private Sprite mushroomProfileSprite;
    [SerializeField]
    private Sprite tentaclopsProfileSprite;
    [SerializeField]
    private Sprite slimeProfileSprite;
    [SerializeField]
    private Sprite mushroomChefProfileSprite;
    [SerializeField]
    private Sprite ballRedProfileSprite;

    #endregion

    #region BasicMethod
    private void Awake()
    {
        if (Instance == null)
        {
            // LoadData must come before SHOWCOIN is set, because myData is null until it runs.
            Instance = this;
            DontDestroyOnLoad(this);

            
            Application.targetFrameRate = 60;

            LoadData();

            SHOWCOIN = (int)myData.coin;
        }
        else
        {
            Destroy(gameObject);
            // Returning here keeps a destroyed duplicate from filling its own weapon lookup.
            return;
        }

        for (int i = 0; i < weaponDatalist.Count; i++)
        {
            // Dictionary.Add throws if two list entries share a weaponType.
            weaponDic.Add(weaponDatalist[i].weaponType, weaponDatalist[i]);
        }

    }

    #endregion

    #region Weapon

    public bool IsHaveWeapon(EWeapon weaponType)
    {
        // The key is the enum name, for example "Weapon_Wood_Short", and an unknown weapon reads
        // as not owned.
        bool isHave = ObscuredPrefs.GetBool(weaponKey + weaponType, false);

        return isHave;
    }

    public void BuyWeapon(EWeapon weaponType)
    {
        ObscuredPrefs.SetBool(weaponKey + weaponType, true);
    }

    public WeaponData GetWeaponData(EWeapon weaponType)
    {
        // Returns null for weapon types missing from weaponDatalist, so callers must check.
        if (weaponDic.ContainsKey(weaponType))
        {
            return weaponDic[weaponType];
        }

        return null;
    }

    #endregion

    #region Enemy

    public string GetEnemyNameText(EEnemy enemyType)
    {
        // Enemy types without a case return this empty string.
        string enemyNameText = string.Empty;

        switch (enemyType)
        {
            case EEnemy.GOLEM:
                enemyNameText = "魔像";
                break;
            case EEnemy.MUSHROOM:
                enemyNameText = "双子菇";
                break;
            case EEnemy.MUSHROOM_CHEF:
                enemyNameText = "厨师菇";
                break;
            case EEnemy.BALL_BLUE:
                enemyNameText = "蓝球";
                break;
            case EEnemy.EYE:
                enemyNameText = "八爪蹄";
                break;
            case EEnemy.SLIME:
                enemyNameText = "史莱姆";
                break;
            case EEnemy.BALL_RED:
                enemyNameText = "红球";
                break;
        }

        return enemyNameText;
    }

    public Sprite GetEnemyProfileImage(EEnemy enemyType)
    {
        // Enemy types without a case return null.
        Sprite image = null;

        switch (enemyType)
        {
            case EEnemy.GOLEM:
                image = golemProfileSprite;
                break;
            case EEnemy.MUSHROOM:
                image = mushroomProfileSprite;
                break;
            case EEnemy.MUSHROOM_CHEF:
                image = mushroomChefProfileSprite;
                break;
            case EEnemy.BALL_BLUE:
                image = ballProfileSprite;
                break;
            case EEnemy.EYE:
                image = tentaclopsProfileSprite;
                break;
            case EEnemy.SLIME:
                image = slimeProfileSprite;
                break;
            case EEnemy.BALL_RED:
                image = ballRedProfileSprite;
                break;
        }

        return image;
    }
    #endregion

    #region Stage

    /// <summary>
    /// Fills a stage slot from storage. Clear flags and watch-chain flags default to false when
    /// missing, but first-clear flags default to true, so a stage never played counts as not yet
    /// first-cleared.
    /// </summary>
    public void StageClearCheck(StageSlotData stage)
    {

        string key = string.Format(stageKey, (int)stage.enemyType);

        string stageEasyKey = string.Format(stageEasy, key);
        string stageNormalKey = string.Format(stageNormal, key);
        string stageHardKey = string.Format(stageHard, key);


        string stageEasyFirstClearKey = string.Format(stageFirstClear, stageEasyKey);
        string stageNormalFirstClearKey = string.Format(stageFirstClear, stageNormalKey);
        string stageHardFirstClearKey = string.Format(stageFirstClear, stageHardKey);

        stage.isEasyClear = ObscuredPrefs.GetBool(stageEasyKey);
        stage.isNormalClear = ObscuredPrefs.GetBool(stageNormalKey);
        stage.isHardClear = ObscuredPrefs.GetBool(stageHardKey);

        stage.isEasyFirstClear = ObscuredPrefs.GetBool(stageEasyFirstClearKey, true);
        stage.isNormalFirstClear = ObscuredPrefs.GetBool(stageNormalFirstClearKey, true);
        stage.isHardFirstClear = ObscuredPrefs.GetBool(stageHardFirstClearKey, true);

        stage.isEasyWatchChain = ObscuredPrefs.GetBool(stageEasyFirstClearKey + "枷锁");
        stage.isNormalWatchChain = ObscuredPrefs.GetBool(stageNormalFirstClearKey + "枷锁");
        stage.isHardWatchChain = ObscuredPrefs.GetBool(stageHardFirstClearKey + "枷锁");

        stage.isReceivedReward = ObscuredPrefs.GetBool(String.Format(receivedReward, (int)stage.enemyType));

        // Ranks are read only for cleared difficulties, so the rank fields of uncleared ones keep
        // whatever the slot already held.
        if (stage.isEasyClear)
        {
            string easyRank = string.Format(rankKey, stageEasyKey);
            stage.easyClearRank = (ERank)ObscuredPrefs.GetInt(easyRank);
        }
        if (stage.isNormalClear)
        {
            string normalRank = string.Format(rankKey, stageNormalKey);
            stage.normalClearRank = (ERank)ObscuredPrefs.GetInt(normalRank);
        }
        if (stage.isHardClear)
        {
            string hardRank = string.Format(rankKey, stageHardKey);
            stage.hardClearRank = (ERank)ObscuredPrefs.GetInt(hardRank);
        }
    }

    public bool StageRewardReceive(StageSlotData stage)
    {
        // Always returns true. It does not check whether the reward was already taken.
        stage.isReceivedReward = true;

        ObscuredPrefs.SetBool(String.Format(receivedReward, (int)stage.enemyType), stage.isReceivedReward);

        return stage.isReceivedReward;
    }

    /// <summary>
    /// Marks easy as cleared. While the easy first-clear flag is still unset or true, it also sets
    /// the chain flag on the normal difficulty of the same enemy.
    /// </summary>
    public void StageEasyClear(EEnemy enemyType, ERank rank)
    {

        string key = string.Format(stageKey, (int)enemyType);

        string stageEasyKey = string.Format(stageEasy, key);
        string easyRank = string.Format(rankKey, stageEasyKey);

        ObscuredPrefs.SetBool(stageEasyKey, true);


        string stageNormalKey = string.Format(stageNormal, key);

        string stageNormalFirstClearKey = string.Format(stageFirstClear, stageNormalKey);
        string stageEasyFirstClearKey = string.Format(stageFirstClear, stageEasyKey);

        if (ObscuredPrefs.GetBool(stageEasyFirstClearKey, true))
        {
            ObscuredPrefs.SetBool(stageNormalFirstClearKey + "枷锁", true);
        }


        // A missing rank reads as 0, and the stored rank only rises. A stored rank of 5 with a new
        // rank of 3 leaves 5 in place.
        int savedRank = ObscuredPrefs.GetInt(easyRank);
        if (savedRank < (int)rank)
        {
            ObscuredPrefs.SetInt(easyRank, (int)rank);
        }
    }

    /// <summary>
    /// Clears the easy chain flag set by the previous enemy's normal clear.
    /// </summary>
    public void StageEasyWatchChain(EEnemy enemyType)
    {
        string key = string.Format(stageKey, (int)enemyType);

        string stageEasyKey = string.Format(stageEasy, key);
        string stageEasyFirstClearKey = string.Format(stageFirstClear, stageEasyKey);

        ObscuredPrefs.SetBool(stageEasyFirstClearKey + "枷锁", false);
    }

    public void StageNormalClear(EEnemy enemyType, ERank rank)
    {
        string key = string.Format(stageKey, (int)enemyType);

        string stageNormalKey = string.Format(stageNormal, key);
        string normalRank = string.Format(rankKey, stageNormalKey);

        ObscuredPrefs.SetBool(stageNormalKey, true);



        //해제 조건

        string stageHardKey = string.Format(stageHard, key);

        string stageHardFirstClearKey = string.Format(stageFirstClear, stageHardKey);
        string stageNormalFirstClearKey = string.Format(stageFirstClear, stageNormalKey);

        // Only while normal's first-clear flag is still true, this puts chain flags on this
        // enemy's hard difficulty and on the next enemy's easy difficulty. The next enemy is found
        // as enemyType + 1, which assumes consecutive enum values.
        if(ObscuredPrefs.GetBool(stageNormalFirstClearKey, true))
        {
            ObscuredPrefs.SetBool(stageHardFirstClearKey + "枷锁", true);


            string stageNextEnemyKey = string.Format(stageKey, (int)enemyType + 1);
            string stageNextEnemyEasyKey = string.Format(stageEasy, stageNextEnemyKey);
            string stageNextEnemyEasyFirstClearKey = string.Format(stageFirstClear, stageNextEnemyEasyKey);
            ObscuredPrefs.SetBool(stageNextEnemyEasyFirstClearKey + "枷锁", true);
        }

        int savedRank = ObscuredPrefs.GetInt(normalRank);
        if (savedRank < (int)rank)
        {
            ObscuredPrefs.SetInt(normalRank, (int)rank);
        }

    }

    /// <summary>
    /// Turns off easy's first-clear flag along with normal's chain flag. After that, StageEasyClear
    /// no longer sets the normal chain flag again.
    /// </summary>
    public void StageNormalWatchChain(EEnemy enemyType)
    {
        string key = string.Format(stageKey, (int)enemyType);

        string stageNormalKey = string.Format(stageNormal, key);

        string stageNormalFirstClearKey = string.Format(stageFirstClear, stageNormalKey);

        string stageEasyKey = string.Format(stageEasy, key);

        string stageEasyFirstClearKey = string.Format(stageFirstClear, stageEasyKey);

        // Writes the plain first-clear key without the suffix, which is a different key from the
        // chain flag.
        ObscuredPrefs.SetBool(stageEasyFirstClearKey, false);
        ObscuredPrefs.SetBool(stageNormalFirstClearKey + "枷锁", false);
    }

    /// <summary>
    /// Follows the same pattern as the other clear methods, but here the chain flag it may set
    /// belongs to hard itself.
    /// </summary>
    public void StageHardClear(EEnemy enemyType, ERank rank)
    {
        string key = string.Format(stageKey, (int)enemyType);

        string stageHardKey = string.Format(stageHard, key);
        string hardRank = string.Format(rankKey, stageHardKey);

        ObscuredPrefs.SetBool(stageHardKey, true);

        


        string stageHardFirstClearKey = string.Format(stageFirstClear, stageHardKey);

        if (ObscuredPrefs.GetBool(stageHardFirstClearKey, true))
        {
            ObscuredPrefs.SetBool(stageHardFirstClearKey + "枷锁", true);
        }

        int savedRank = ObscuredPrefs.GetInt(hardRank);
        if (savedRank < (int)rank)
        {
            ObscuredPrefs.SetInt(hardRank, (int)rank);
        }


    }

    /// <summary>
    /// Turns off normal's first-clear flag, which stops StageNormalClear from setting the hard and
    /// next-enemy chain flags again, and clears hard's own chain flag.
    /// </summary>
    public void StageHardWatchChain(EEnemy enemyType)
    {
        string key = string.Format(stageKey, (int)enemyType);

        string stageHardKey = string.Format(stageHard, key);

        string stageHardFirstClearKey = string.Format(stageFirstClear, stageHardKey);

        string stageNormalKey = string.Format(stageNormal, key);

        string stageNormalFirstClearKey = string.Format(stageFirstClear, stageNormalKey);

        ObscuredPrefs.SetBool(stageNormalFirstClearKey, false);
        ObscuredPrefs.SetBool(stageHardFirstClearKey + "枷锁", false);
    }

    /// <summary>
    /// GOLEM is always open. Any other enemy is open only once the enemy whose value is one lower
    /// has its normal difficulty cleared. This depends on Check filling the slot's flags.
    /// </summary>
    public bool IsEasyOpen(EEnemy enemyType)
    {
        //0스테이지(온보딩)일때는 이지 오픈
        if (enemyType == EEnemy.GOLEM)
        {
            return true;
        }

        StageSlotData stage = new StageSlotData();
        stage.enemyType = enemyType - 1;
        stage.Check();

        return stage.isNormalClear;
    }

    /// <summary>
    /// Returns the previous enemy's normal watch-chain flag, and always false for GOLEM.
    /// </summary>
    public bool IsPrevNormalFirstClear(EEnemy myEnemyType)
    {
        if (myEnemyType == EEnemy.GOLEM)
        {
            return false;
        }

        StageSlotData stage = new StageSlotData();
        stage.enemyType = myEnemyType - 1;
        stage.Check();

        return stage.isNormalWatchChain;
    }

    public string GetRankText(ERank rank)
    {
        // Rank values without a case return this empty string.
        string rankText = string.Empty;
        switch (rank)
        {
            case ERank.F:
                rankText = "F";
                break;
            case ERank.C_M:
                rankText = "C-";
                break;
            case ERank.C:
                rankText = "C";
                break;
            case ERank.C_P:
                rankText = "C+";
                break;
            case ERank.B_M:
                rankText = "B-";
                break;
            case ERank.B:
                rankText = "B";
                break;
            case ERank.B_P:
                rankText = "B+";
                break;
            case ERank.A_M:
                rankText = "A-";
                break;
            case ERank.A:
                rankText = "A";
                break;
            case ERank.A_P:
                rankText = "A+";
                break;
            case ERank.S:
                rankText = "S";
                break;
        }

        return rankText;
    }
    #endregion

    #region Data

    public void SaveData()
    {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();

        // The whole MyData object is saved each time, so any change to its serializable fields
        // changes the stored format that LoadData must read.
        bf.Serialize(ms, myData);

        ObscuredPrefs.SetString(MYDATA, Convert.ToBase64String(ms.GetBuffer()));
        // Save flushes the stored values right away instead of waiting for the application to
        // quit.
        ObscuredPrefs.Save();
    }

    private void LoadData()
    {
        string data = ObscuredPrefs.GetString(MYDATA);

        // An empty or missing string means a first run, which takes the defaults branch below.
        if(!string.IsNullOrEmpty(data))
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream(Convert.FromBase64String(data));

            myData = (MyData)bf.Deserialize(ms);
        }
        else
        {
            myData = new MyData();

            // A first run grants the starting weapon through its ownership flag and also selects
            // it in MyData.
            BuyWeapon(EWeapon.Wood_Short);

            myData.selectedWeapon = EWeapon.Wood_Short;

            myData.syncOffset = 0.2f;

            // Saving here means later runs load this profile and skip the defaults branch.
            SaveData();
        }
    }

    public void SoundOn()
    {
        myData.isSoundOn = true;
        SaveData();
    }
    public void SoundOff()
    {
        myData.isSoundOn = false;
        SaveData();
    }
    public void MusicOn()
    {
        myData.isMusicOn = true;
        SaveData();
    }
    public void MusicOff()
    {
        myData.isMusicOn = false;
        SaveData();
    }
    /// <summary>
    /// Adds to the saved coin total at once, then restarts the display animation. Stopping the
    /// running coroutine first means only one animation changes SHOWCOIN at a time.
    /// </summary>
    public void AddCoin(int amount)
    {
        myData.coin += amount;
        SaveData();

        // Stopping by name only affects coroutines started by that same name, which is why
        // StartCoroutine also uses the string.
        StopCoroutine("CoinCoroutine");
        StartCoroutine("CoinCoroutine");

    }

    /// <summary>
    /// Moves SHOWCOIN from its value at start to myData.coin over 0.2 seconds. Starting at 100 with
    /// a coin total of 150, after 0.1 seconds ratio is 0.5 and SHOWCOIN shows 125.
    /// </summary>
    IEnumerator CoinCoroutine()
    {
        int startCoin = SHOWCOIN;
        float totalTime = 0;
        float duration = 0.2f;
        while (true)
        {
            totalTime += Time.deltaTime;
            float ratio = totalTime / duration;

            // Mathf.Lerp clamps ratio to the range 0 to 1, so the final frame lands exactly on the
            // coin total even if ratio goes past 1.
            SHOWCOIN = (int)Mathf.Lerp(startCoin, myData.coin, ratio);

            if (ratio >= 1)
            {
                break;
            }

            yield return null;

        }
    }

    #endregion
}
