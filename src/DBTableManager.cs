/*
 * Builds the game's static lookup tables at startup. Initialize loads each CSV text asset from
 * Resources and hands it to SimpleCSV.Load with a matching row parser. Each parser reads its
 * columns by fixed position, converts them and adds entries to a public dictionary, most of them
 * keyed by the row's first column. The item, product, in-app and monster parsers then call a
 * sorter that appends the new key to a category list, so those lists keep the CSV row order. All
 * tables and lists are public fields on the singleton and are filled during Initialize.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public class DBTableManager : Singleton<DBTableManager> 
{
    public bool haveInAppList;

    /// <summary>
    /// Keys come from column 0 of Define_Item; the shop lists below hold subsets of these same
    /// keys.
    /// </summary>
    public Dictionary<int, DefineItem> defineItem = new Dictionary<int, DefineItem>();
    public Dictionary<int, DefineProductList> defineProductList = new Dictionary<int,DefineProductList>();
    public Dictionary<int, DefineInAppList> defineInAppList = new Dictionary<int, DefineInAppList>();
    public Dictionary<int, DefineAddStats> defineAddStats = new Dictionary<int, DefineAddStats>();
    public Dictionary<int, DefineMonster> defineMonster = new Dictionary<int, DefineMonster>();
    public Dictionary<int, DefineStage> defineStage = new Dictionary<int, DefineStage>();
    /// <summary>
    /// Byte-keyed tables can only hold indices 0 to 255, because Convert.ToByte throws
    /// OverflowException on a larger key.
    /// </summary>
    public Dictionary<byte, DefineDropRate> defineDropRate = new Dictionary<byte, DefineDropRate>();
    public Dictionary<byte, DefineDifficult> defineDifficult = new Dictionary<byte, DefineDifficult>();

    public Dictionary<int, RefWeapon> refWeapon = new Dictionary<int, RefWeapon>();
    public Dictionary<int, RefDefense> refDefense = new Dictionary<int,RefDefense>();
    public Dictionary<int, RefSkin> refSkin = new Dictionary<int, RefSkin>();
    public Dictionary<int, RefConsume> refConsume = new Dictionary<int, RefConsume>();
    public Dictionary<int, RefScroll> refScroll = new Dictionary<int, RefScroll>();
    public Dictionary<byte, RefRankTable> refRankTable = new Dictionary<byte, RefRankTable>();
    public Dictionary<byte, RefMissionType> refMissionType = new Dictionary<byte, RefMissionType>();
    /// <summary>
    /// Used as sets: every value is true, so only the presence of an item id carries information.
    /// </summary>
    public Dictionary<int, bool> refNewItem = new Dictionary<int, bool>();
    public Dictionary<int, bool> refEventItem = new Dictionary<int, bool>();

    /// <summary>
    /// Each list holds defineItem keys for one shop category, appended by ToShopList in the order
    /// the Define_Item rows arrive.
    /// </summary>
    public List<int> shopPrimary = new List<int>();
    public List<int> shopSecondary = new List<int>();
    public List<int> shopMelee = new List<int>();
    public List<int> shopHead = new List<int>();
    public List<int> shopFace = new List<int>();
    public List<int> shopBack = new List<int>();
    public List<int> shopFoot = new List<int>();
    public List<int> shopSkin = new List<int>();
    public List<int> shopBomb = new List<int>();
    public List<int> shopMedical = new List<int>();

    /// <summary>
    /// Filled by ToProductList and ToInAppList from Define_ProductList and Define_InAppList rows.
    /// </summary>
    public List<int> productScroll = new List<int>();
    public List<int> productGold = new List<int>();
    public List<int> inAppGem = new List<int>();

    /// <summary>
    /// One slot per episode: ToMonsterList puts episode N into monsterRate[N - 1], so monster
    /// episodes in the data must run from 1 to 5.
    /// </summary>
    public MonsterRate[] monsterRate = new MonsterRate[5];

    public override void Initialize()
    {
        // Base singleton setup runs before any table is filled.
        base.Initialize();

        TextAsset ta = null;

        // Paths are relative to a Resources folder, and each paired method receives the parsed
        // columns of one row as a string array.
        ta = Resources.Load<TextAsset>("csv/Define_Item");
        SimpleCSV.Load(ta, AddDictionaryDefineItem);
        ta = Resources.Load<TextAsset>("csv/Define_ProductList");
        SimpleCSV.Load(ta, AddDictionaryDefineProductList);
        ta = Resources.Load<TextAsset>("csv/Define_InAppList");
        SimpleCSV.Load(ta, AddDictionaryDefineInAppList);
        ta = Resources.Load<TextAsset>("csv/Define_AddStats");
        SimpleCSV.Load(ta, AddDictionaryDefineAddStats);
        ta = Resources.Load<TextAsset>("csv/Define_Monster");
        SimpleCSV.Load(ta, AddDictionaryDefineMonster);
        ta = Resources.Load<TextAsset>("csv/Define_Stage");
        SimpleCSV.Load(ta, AddDictionaryDefineStage);
        ta = Resources.Load<TextAsset>("csv/Define_DropRate");
        SimpleCSV.Load(ta, AddDictionaryDefineDropRate);
        ta = Resources.Load<TextAsset>("csv/Define_Difficult");
        SimpleCSV.Load(ta, AddDictionaryDefineDifficult);

        // Ref tables load after all Define tables. Within this class no parser reads another
        // table, so this order sets only the order of the lists' contents.
        ta = Resources.Load<TextAsset>("csv/Ref_Weapon");
        SimpleCSV.Load(ta, AddDictionaryRefWeapon);
        ta = Resources.Load<TextAsset>("csv/Ref_Defense");
        SimpleCSV.Load(ta, AddDictionaryRefDefense);
        ta = Resources.Load<TextAsset>("csv/Ref_Skin");
        SimpleCSV.Load(ta, AddDictionaryRefSkin);
        ta = Resources.Load<TextAsset>("csv/Ref_Consume");
        SimpleCSV.Load(ta, AddDictionaryRefConsume);
        ta = Resources.Load<TextAsset>("csv/Ref_Scroll");
        SimpleCSV.Load(ta, AddDictionaryRefScroll);
        ta = Resources.Load<TextAsset>("csv/Ref_RankTable");
        SimpleCSV.Load(ta, AddDictionaryRefRankTable);
        ta = Resources.Load<TextAsset>("csv/Ref_MissionType");
        SimpleCSV.Load(ta, AddDictionaryRefMissionType);
        ta = Resources.Load<TextAsset>("csv/Ref_NewItem");
        SimpleCSV.Load(ta, AddDictionaryRefNewItem);
        ta = Resources.Load<TextAsset>("csv/Ref_EventItem");
        SimpleCSV.Load(ta, AddDictionaryRefEventItem);
    }

    void AddDictionaryRefWeapon(string[] str)
    {
        // Column layout: 0 is the key, 1 to 11 are combat and crosshair values, 12 is the level
        // count, and 13 to 22 are ten level values.
        int refIndex = System.Convert.ToInt32(str[0]);
        int damage = System.Convert.ToInt32(str[1]);
        // Floats are parsed with InvariantCulture, so 0.25 reads the same on a device whose locale
        // uses a comma as the decimal separator.
        float distance = System.Convert.ToSingle(str[2], CultureInfo.InvariantCulture);
        float attackRate = System.Convert.ToSingle(str[3], CultureInfo.InvariantCulture);
        int clip = System.Convert.ToInt32(str[4]);
        int left = System.Convert.ToInt32(str[5]);
        float kickUp = System.Convert.ToSingle(str[6], CultureInfo.InvariantCulture);
        float kickSide = System.Convert.ToSingle(str[7], CultureInfo.InvariantCulture);
        float baseHip = System.Convert.ToSingle(str[8], CultureInfo.InvariantCulture);
        float maxHip = System.Convert.ToSingle(str[9], CultureInfo.InvariantCulture);
        float crosshairInc = System.Convert.ToSingle(str[10], CultureInfo.InvariantCulture);
        float crosshairDec = System.Convert.ToSingle(str[11], CultureInfo.InvariantCulture);

        // Convert.ToByte throws OverflowException above 255 and FormatException on non-numeric
        // text.
        byte lvLength = System.Convert.ToByte(str[12]);
        int lv0 = System.Convert.ToInt32(str[13]);
        int lv1 = System.Convert.ToInt32(str[14]);
        int lv2 = System.Convert.ToInt32(str[15]);
        int lv3 = System.Convert.ToInt32(str[16]);
        int lv4 = System.Convert.ToInt32(str[17]);
        int lv5 = System.Convert.ToInt32(str[18]);
        int lv6 = System.Convert.ToInt32(str[19]);
        int lv7 = System.Convert.ToInt32(str[20]);
        int lv8 = System.Convert.ToInt32(str[21]);
        int lv9 = System.Convert.ToInt32(str[22]);

        // ObscuredInt is the anti-cheat library's encrypted int. The plain ints read above convert
        // implicitly when they are assigned into the array.
        ObscuredInt[] lvValue = new ObscuredInt[lvLength];
        lvValue[0] = lv0;
        lvValue[1] = lv1;
        lvValue[2] = lv2;
        lvValue[3] = lv3;
        lvValue[4] = lv4;
        lvValue[5] = lv5;
        lvValue[6] = lv6;
        lvValue[7] = lv7;
        lvValue[8] = lv8;
        lvValue[9] = lv9;

        // Dictionary.Add throws ArgumentException on a refIndex that is already present, so a
        // repeated key in Ref_Weapon stops the load at that row.
        refWeapon.Add(refIndex, new RefWeapon
        {
            damage = damage,
            distance = distance,
            attackPerSec = attackRate,
            bulletPerClip = clip,
            bulletLeft = left,
            kickUpside = kickUp,
            kickSideways = kickSide,
            baseHIP = baseHip,
            maxHIP = maxHip,
            increaseTime = crosshairInc,
            decreaseTime = crosshairDec,
            lv = lvValue
        });
    }

    void AddDictionaryRefDefense(string[] str)
    {
        // Column layout: 0 is the key, 1 is defense, 2 is the option count, 3 to 6 hold up to four
        // options, 7 is the level count, and 8 to 17 are ten level values.
        int refIndex = System.Convert.ToInt32(str[0]);
        int defense = System.Convert.ToInt32(str[1]);

        byte optionLength = System.Convert.ToByte(str[2]);
        int option0 = System.Convert.ToInt32(str[3]);
        int option1 = System.Convert.ToInt32(str[4]);
        int option2 = System.Convert.ToInt32(str[5]);
        int option3 = System.Convert.ToInt32(str[6]);

        byte lvLength = System.Convert.ToByte(str[7]);
        int lv0 = System.Convert.ToInt32(str[8]);
        int lv1 = System.Convert.ToInt32(str[9]);
        int lv2 = System.Convert.ToInt32(str[10]);
        int lv3 = System.Convert.ToInt32(str[11]);
        int lv4 = System.Convert.ToInt32(str[12]);
        int lv5 = System.Convert.ToInt32(str[13]);
        int lv6 = System.Convert.ToInt32(str[14]);
        int lv7 = System.Convert.ToInt32(str[15]);
        int lv8 = System.Convert.ToInt32(str[16]);
        int lv9 = System.Convert.ToInt32(str[17]);

        // Only the first optionLength options are copied. For example, optionLength 2 gives
        // {option0, option1}, and options 2 and 3 are parsed but dropped. A count of 0 gives an
        // empty array, and a count above 4 leaves the extra slots at 0.
        int[] optionValue = new int[optionLength];
        if (optionLength >= 1)
            optionValue[0] = option0;
        if (optionLength >= 2)
            optionValue[1] = option1;
        if (optionLength >= 3)
            optionValue[2] = option2;
        if (optionLength >= 4)
            optionValue[3] = option3;

        // The level array is sized independently of the option array, from column 7.
        ObscuredInt[] lvValue = new ObscuredInt[lvLength];
        lvValue[0] = lv0;
        lvValue[1] = lv1;
        lvValue[2] = lv2;
        lvValue[3] = lv3;
        lvValue[4] = lv4;
        lvValue[5] = lv5;
        lvValue[6] = lv6;
        lvValue[7] = lv7;
        lvValue[8] = lv8;
        lvValue[9] = lv9;

        // Adding a duplicate refIndex throws ArgumentException.
        refDefense.Add(refIndex, new RefDefense
        {
            defense = defense,
            addOption = optionValue,
            lv = lvValue
        });
    }

    void AddDictionaryRefSkin(string[] str)
    {
        // The option layout matches Ref_Defense, but column 1 is health and there are no level
        // columns.
        int refIndex = System.Convert.ToInt32(str[0]);
        int health = System.Convert.ToInt32(str[1]);
        
        byte optionLength = System.Convert.ToByte(str[2]);
        int option0 = System.Convert.ToInt32(str[3]);
        int option1 = System.Convert.ToInt32(str[4]);
        int option2 = System.Convert.ToInt32(str[5]);
        int option3 = System.Convert.ToInt32(str[6]);

        // Sized by optionLength. For example, 3 gives {option0, option1, option2}, and option3 is
        // read but discarded.
        int[] optionValue = new int[optionLength];
        if (optionLength >= 1)
            optionValue[0] = option0;
        if (optionLength >= 2)
            optionValue[1] = option1;
        if (optionLength >= 3)
            optionValue[2] = option2;
        if (optionLength >= 4)
            optionValue[3] = option3;

        refSkin.Add(refIndex, new RefSkin
        {
            health = health,
            addOption = optionValue
        });
    }

    void AddDictionaryRefConsume(string[] str)
    {
        // Column layout: 0 is the key, 1 is the value, 2 is the buy price, 3 is the level count, 4
        // to 13 are level values, and 14 to 23 are per-level prices.
        int refIndex = System.Convert.ToInt32(str[0]);
        int refValue = System.Convert.ToInt32(str[1]);
        int buyPrice = System.Convert.ToInt32(str[2]);

        byte lvLength = System.Convert.ToByte(str[3]);
        int lv0 = System.Convert.ToInt32(str[4]);
        int lv1 = System.Convert.ToInt32(str[5]);
        int lv2 = System.Convert.ToInt32(str[6]);
        int lv3 = System.Convert.ToInt32(str[7]);
        int lv4 = System.Convert.ToInt32(str[8]);
        int lv5 = System.Convert.ToInt32(str[9]);
        int lv6 = System.Convert.ToInt32(str[10]);
        int lv7 = System.Convert.ToInt32(str[11]);
        int lv8 = System.Convert.ToInt32(str[12]);
        int lv9 = System.Convert.ToInt32(str[13]);

        int price0 = System.Convert.ToInt32(str[14]);
        int price1 = System.Convert.ToInt32(str[15]);
        int price2 = System.Convert.ToInt32(str[16]);
        int price3 = System.Convert.ToInt32(str[17]);
        int price4 = System.Convert.ToInt32(str[18]);
        int price5 = System.Convert.ToInt32(str[19]);
        int price6 = System.Convert.ToInt32(str[20]);
        int price7 = System.Convert.ToInt32(str[21]);
        int price8 = System.Convert.ToInt32(str[22]);
        int price9 = System.Convert.ToInt32(str[23]);

        ObscuredInt[] lvValue = new ObscuredInt[lvLength];
        lvValue[0] = lv0;
        lvValue[1] = lv1;
        lvValue[2] = lv2;
        lvValue[3] = lv3;
        lvValue[4] = lv4;
        lvValue[5] = lv5;
        lvValue[6] = lv6;
        lvValue[7] = lv7;
        lvValue[8] = lv8;
        lvValue[9] = lv9;

        // Prices use the same lvLength as the level array, so level index i pairs lvValue[i] with
        // priceValue[i].
        ObscuredInt[] priceValue = new ObscuredInt[lvLength];
        priceValue[0] = price0;
        priceValue[1] = price1;
        priceValue[2] = price2;
        priceValue[3] = price3;
        priceValue[4] = price4;
        priceValue[5] = price5;
        priceValue[6] = price6;
        priceValue[7] = price7;
        priceValue[8] = price8;
        priceValue[9] = price9;

        // Both arrays are stored as encrypted ObscuredInt values; refValue and buyPrice are passed
        // as the plain ints read above.
        refConsume.Add(refIndex, new RefConsume
        {
            refValue = refValue,
            buyPrice = buyPrice,
            lv = lvValue,
            price = priceValue
        });
    }

    void AddDictionaryRefScroll(string[] str)
    {
        // Columns 1 to 10 are the upgrade values and 11 to 20 the downgrade values. All are bytes,
        // so each must lie between 0 and 255.
        int refIndex = System.Convert.ToInt32(str[0]);

        byte upgrade1 = System.Convert.ToByte(str[1]);
        byte upgrade2 = System.Convert.ToByte(str[2]);
        byte upgrade3 = System.Convert.ToByte(str[3]);
        byte upgrade4 = System.Convert.ToByte(str[4]);
        byte upgrade5 = System.Convert.ToByte(str[5]);
        byte upgrade6 = System.Convert.ToByte(str[6]);
        byte upgrade7 = System.Convert.ToByte(str[7]);
        byte upgrade8 = System.Convert.ToByte(str[8]);
        byte upgrade9 = System.Convert.ToByte(str[9]);
        byte upgrade10 = System.Convert.ToByte(str[10]);

        byte downgrade1 = System.Convert.ToByte(str[11]);
        byte downgrade2 = System.Convert.ToByte(str[12]);
        byte downgrade3 = System.Convert.ToByte(str[13]);
        byte downgrade4 = System.Convert.ToByte(str[14]);
        byte downgrade5 = System.Convert.ToByte(str[15]);
        byte downgrade6 = System.Convert.ToByte(str[16]);
        byte downgrade7 = System.Convert.ToByte(str[17]);
        byte downgrade8 = System.Convert.ToByte(str[18]);
        byte downgrade9 = System.Convert.ToByte(str[19]);
        byte downgrade10 = System.Convert.ToByte(str[20]);

        // The twenty bytes are stored as separate named fields rather than as an array, so the
        // position-to-field mapping is fixed here.
        refScroll.Add(refIndex, new RefScroll
        {
            up1 = upgrade1,
            up2 = upgrade2,
            up3 = upgrade3,
            up4 = upgrade4,
            up5 = upgrade5,
            up6 = upgrade6,
            up7 = upgrade7,
            up8 = upgrade8,
            up9 = upgrade9,
            up10 = upgrade10,
            dw1 = downgrade1,
            dw2 = downgrade2,
            dw3 = downgrade3,
            dw4 = downgrade4,
            dw5 = downgrade5,
            dw6 = downgrade6,
            dw7 = downgrade7,
            dw8 = downgrade8,
            dw9 = downgrade9,
            dw10 = downgrade10
        });
    }

    void AddDictionaryRefRankTable(string[] str)
    {
        // The key is a byte from column 0, separate from the rank value in column 1 that is stored
        // inside the entry.
        byte refIndex = System.Convert.ToByte(str[0]);
        byte rank = System.Convert.ToByte(str[1]);
        int exp = System.Convert.ToInt32(str[2]);
        int gold = System.Convert.ToInt32(str[3]);
        int gem = System.Convert.ToInt32(str[4]);

        // Exp, gold and gem are ints, so they are not limited to the byte range of the key and
        // rank.
        refRankTable.Add(refIndex, new RefRankTable
        {
            rank = rank,
            needExp = exp,
            rewardGold = gold,
            rewardGem = gem
        });
    }
            
    void AddDictionaryRefMissionType(string[] str)
    {
        // Byte key, so a mission type index above 255 fails to parse.
        byte refIndex = System.Convert.ToByte(str[0]);
        string objName = System.Convert.ToString(str[1]);
        // Three HP values, one per difficulty column, read in the order easy, normal, hard.
        int easyHp = System.Convert.ToInt32(str[2]);
        int normalHp = System.Convert.ToInt32(str[3]);
        int hardHp = System.Convert.ToInt32(str[4]);

        refMissionType.Add(refIndex, new RefMissionType
        {
            objName = objName,
            easyHP = easyHp,
            normalHP = normalHp,
            hardHP = hardHp
        });
    }

    void AddDictionaryRefNewItem(string[] str)
    {
        // Row form: column 0 is a count n, followed by n item ids. For example, 3,101,102,103 adds
        // keys 101, 102 and 103, and any columns after the n-th are ignored. An id that repeats
        // within or across rows throws on Add.
        byte length = System.Convert.ToByte(str[0]);
        for (int i = 1; i <= length; i++)
        {
            int value = System.Convert.ToInt32(str[i]);
            // The value is always true; only the key matters.
            refNewItem.Add(value, true);
        }
    }

    void AddDictionaryRefEventItem(string[] str)
    {
        // Same count-then-ids layout as Ref_NewItem, filling refEventItem instead.
        byte length = System.Convert.ToByte(str[0]);
        for (int i = 1; i <= length; i++)
        {
            int value = System.Convert.ToInt32(str[i]);
            refEventItem.Add(value, true);
        }
    }

    void AddDictionaryDefineItem(string[] str)
    {
        // Column layout: 0 is the key, 1 is the item type, 2 is the part type, 3 to 5 are class,
        // slot and buy type, 6 is the price, and 7 is the object name.
        int refIndex = System.Convert.ToInt32(str[0]);
        byte itemType = System.Convert.ToByte(str[1]);
        byte partType = System.Convert.ToByte(str[2]);
        byte weaponClass = System.Convert.ToByte(str[3]);
        byte slotNum = System.Convert.ToByte(str[4]);
        byte buyType = System.Convert.ToByte(str[5]);
        int buyPrice = System.Convert.ToInt32(str[6]);
        // Trim removes leading and trailing whitespace, including any line-ending characters left
        // on this last column.
        string objName = System.Convert.ToString(str[7].Trim());

        defineItem.Add(refIndex, new DefineItem
        {
            itemType = itemType,
            partType = partType,
            weaponClass = weaponClass,
            slotNum = slotNum,
            buyType = buyType,
            buyPrice = buyPrice,
            objName = objName
        });

        // Runs after the Add, so a duplicate key throws before it reaches any shop list.
        ToShopList(refIndex, itemType, partType);
    }

    void AddDictionaryDefineProductList(string[] str)
    {
        int refIndex = System.Convert.ToInt32(str[0]);
        byte itemType = System.Convert.ToByte(str[1]);
        byte slotNum = System.Convert.ToByte(str[2]);
        // The product identifier is kept as text, not parsed.
        string id = System.Convert.ToString(str[3]);
        int amount = System.Convert.ToInt32(str[4]);
        byte buyType = System.Convert.ToByte(str[5]);
        int buyPrice = System.Convert.ToInt32(str[6]);
        // The final column is trimmed for the same reason as in Define_Item.
        string objName = System.Convert.ToString(str[7].Trim());

        defineProductList.Add(refIndex, new DefineProductList
        {
            itemType = itemType,
            slotNum = slotNum,
            productIdentifiers = id,
            amount = amount,
            buyType = buyType,
            buyPrice = buyPrice,
            objName = objName
        });

        // Only scroll and gold item types are placed in a product list. Other types stay in
        // defineProductList alone.
        ToProductList(refIndex, itemType);
    }

    void AddDictionaryDefineInAppList(string[] str)
    {
        int refIndex = System.Convert.ToInt32(str[0]);
        byte storeType = System.Convert.ToByte(str[1]);
        byte slotNum = System.Convert.ToByte(str[2]);
        string id = System.Convert.ToString(str[3]);
        int amount = System.Convert.ToInt32(str[4]);
        int bonus = System.Convert.ToInt32(str[5]);
        // Currency code, price and priceAmountMicros all stay strings; nothing here converts them
        // to numbers.
        string currencyCode = System.Convert.ToString(str[6]);
        string price = System.Convert.ToString(str[7]);
        string priceAmountMicros = System.Convert.ToString(str[8]);
        // The name is the tenth column (index 9), and it is trimmed like the other last columns.
        string objName = System.Convert.ToString(str[9].Trim());

        defineInAppList.Add(refIndex, new DefineInAppList
        {
            storeType = storeType,
            slotNum = slotNum,
            productIdentifiers = id,
            amount = amount,
            bonus = bonus,
            currencyCode = currencyCode,
            price = price,
            priceAmountMicros = priceAmountMicros,
            objName = objName
        });

        // Only the gem store type is listed, in inAppGem. Other store types are stored only in
        // defineInAppList.
        ToInAppList(refIndex, storeType);
    }

    void AddDictionaryDefineAddStats(string[] str)
    {
        int refIndex = System.Convert.ToInt32(str[0]);
        byte statsType = System.Convert.ToByte(str[1]);
        byte addType = System.Convert.ToByte(str[2]);
        // Amount is a byte, so a value above 255 throws while parsing.
        byte amount = System.Convert.ToByte(str[3]);
        string desc = System.Convert.ToString(str[4]);

        defineAddStats.Add(refIndex, new DefineAddStats
        {
            statsType = statsType,
            addType = addType,
            amount = amount,
            desc = desc
        });
    }

    void AddDictionaryDefineMonster(string[] str)
    {
        int refIndex = System.Convert.ToInt32(str[0]);
        byte episode = System.Convert.ToByte(str[1]);
        byte monsterType = System.Convert.ToByte(str[2]);
        // Unlike the Define_Item name, this column is not trimmed.
        string objName = System.Convert.ToString(str[3]);
        int exp = System.Convert.ToInt32(str[4]);
        int health = System.Convert.ToInt32(str[5]);
        int damage = System.Convert.ToInt32(str[6]);
        // Gold is a byte (0 to 255), while exp, health and damage are ints.
        byte gold = System.Convert.ToByte(str[7]);

        defineMonster.Add(refIndex, new DefineMonster
        {
            episode = episode,
            monsterType = monsterType,
            objName = objName,
            exp = exp,
            health = health,
            damage = damage,
            gold = gold
        });

        // Sorts the monster into its episode's base, boss or big-boss list inside monsterRate.
        ToMonsterList(refIndex, episode, monsterType);
    }

    void AddDictionaryDefineStage(string[] str)
    {
        int refIndex = System.Convert.ToInt32(str[0]);
        byte gameType = System.Convert.ToByte(str[1]);
        byte episode = System.Convert.ToByte(str[2]);
        byte stageNum = System.Convert.ToByte(str[3]);
        byte missionType = System.Convert.ToByte(str[4]);
        byte generation = System.Convert.ToByte(str[5]);
        // Spawn length and both chance values are bytes, so each must lie between 0 and 255.
        byte spawnLength = System.Convert.ToByte(str[6]);
        byte baseChance = System.Convert.ToByte(str[7]);
        byte bossChance = System.Convert.ToByte(str[8]);
        // The column is parsed with byte.Parse and then converted to bool. For example, "0" gives
        // false, and "1" or "2" gives true; text such as "true" throws FormatException.
        bool bigBoss = System.Convert.ToBoolean(byte.Parse(str[9]));
        // Health is a float parsed with InvariantCulture, so a decimal point reads the same on
        // every locale.
        float health = System.Convert.ToSingle(str[10], CultureInfo.InvariantCulture);
        int reward1 = System.Convert.ToInt32(str[11]);
        int reward2 = System.Convert.ToInt32(str[12]);
        int reward3 = System.Convert.ToInt32(str[13]);
        byte reqStage = System.Convert.ToByte(str[14]);
        string sceneName = System.Convert.ToString(str[15]);
        // Desc is the last column and is trimmed; sceneName in column 15 is not.
        string desc = System.Convert.ToString(str[16].Trim());

        defineStage.Add(refIndex, new DefineStage
        {
            gameType = gameType,
            episode = episode,
            stageNum = stageNum,
            missionType = missionType,
            generation = generation,
            spawnLength = spawnLength,
            baseChance = baseChance,
            bossChance = bossChance,
            bigBoss = bigBoss,
            health = health,
            reward1 = reward1,
            reward2 = reward2,
            reward3 = reward3,
            reqStage = reqStage,
            sceneName = sceneName,
            desc = desc
        });
    }

    void AddDictionaryDefineDropRate(string[] str)
    {
        // Byte key; rarity and chance are bytes as well, each 0 to 255.
        byte refIndex = System.Convert.ToByte(str[0]);
        byte itemType = System.Convert.ToByte(str[1]);
        byte rarity = System.Convert.ToByte(str[2]);
        byte chance = System.Convert.ToByte(str[3]);
        string objName = System.Convert.ToString(str[4]);

        defineDropRate.Add(refIndex, new DefineDropRate
        {
            itemType = itemType,
            rarity = rarity,
            chance = chance,
            objName = objName
        });
    }

    void AddDictionaryDefineDifficult(string[] str)
    {
        byte refIndex = System.Convert.ToByte(str[0]);
        // Four float values, all parsed with InvariantCulture so the decimal separator does not
        // depend on locale.
        float attack = System.Convert.ToSingle(str[1], CultureInfo.InvariantCulture);
        float health = System.Convert.ToSingle(str[2], CultureInfo.InvariantCulture);
        float gold = System.Convert.ToSingle(str[3], CultureInfo.InvariantCulture);
        float exp = System.Convert.ToSingle(str[4], CultureInfo.InvariantCulture);

        defineDifficult.Add(refIndex, new DefineDifficult
        {
            attack = attack,
            health = health,
            gold = gold,
            exp = exp
        });
    }

    /// <summary>
    /// Routes a defineItem key to one shop list by item type and part. Weapons and defense items
    /// split by part, skins ignore the part, and consumables split into bomb and medical. Any
    /// combination that matches no branch is left out of every shop list but stays in defineItem.
    /// </summary>
    void ToShopList(int idx, byte itemType, byte partType)
    {
        // The byte from the CSV is compared to enum values cast to byte, so the numbers in the
        // data must match the enum's underlying values.
        if (itemType == (byte)EItemType.Weapon)
        {
            if (partType == (byte)EPrimaryMelee.Primary)
            {
                shopPrimary.Add(idx);
            }
            else if (partType == (byte)EPrimaryMelee.Secondary)
            {
                shopSecondary.Add(idx);
            }
            else if (partType == (byte)EPrimaryMelee.Melee)
            {
                shopMelee.Add(idx);
            }
        }
        else if (itemType == (byte)EItemType.Defense)
        {
            if (partType == (byte)EDefensePart.Head)
            {
                shopHead.Add(idx);
            }
            else if (partType == (byte)EDefensePart.Face)
            {
                shopFace.Add(idx);
            }
            else if (partType == (byte)EDefensePart.Back)
            {
                shopBack.Add(idx);
            }
            else if (partType == (byte)EDefensePart.Foot)
            {
                shopFoot.Add(idx);
            }
        }
        else if (itemType == (byte)EItemType.CharacterSkin)
        {
            // Skins go into one list whatever their part value.
            shopSkin.Add(idx);
        }
        else if (itemType == (byte)EItemType.Consume)
        {
            // Consumables reuse the partType column to separate bombs from medical items.
            if (partType == (byte)EConsumePart.Bomb)
            {
                shopBomb.Add(idx);
            }
            else if (partType == (byte)EConsumePart.Medical)
            {
                shopMedical.Add(idx);
            }
        }
    }

    void ToProductList(int idx, byte itemType)
    {
        // Item types other than Scroll and Gold are not listed.
        if (itemType == (byte)EItemType.Scroll)
        {
            productScroll.Add(idx);
        }
        else if (itemType == (byte)EItemType.Gold)
        {
            productGold.Add(idx);
        }
    }

    void ToInAppList(int idx, byte storeType)
    {
        // Store types other than Gem are ignored here.
        if (storeType == (byte)EInAppType.Gem)
        {
            inAppGem.Add(idx);
        }
    }

    void ToMonsterList(int idx, byte episode, byte monsterType)
    {
        // Episodes in the data are 1-based, so subtracting 1 gives the 0-based slot. For example,
        // episode 2 with monsterType Boss appends idx to monsterRate[1].bossMonster.
        int subIdx = episode - 1;
        // A monster type that matches none of the three branches is not added to any list.
        if (monsterType == (byte)EMonsterType.Base)
        {
            monsterRate[subIdx].baseMonster.Add(idx);
        }
        else if (monsterType == (byte)EMonsterType.Boss)
        {
            monsterRate[subIdx].bossMonster.Add(idx);
        }
        else if (monsterType == (byte)EMonsterType.BigBoss)
        {
            monsterRate[subIdx].bigBossMonster.Add(idx);
        }
    }
}
