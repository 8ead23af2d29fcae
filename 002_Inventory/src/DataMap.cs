/*
 * Loads a SQLite database shipped in an asset bundle into in-memory dictionaries and answers
 * lookups from them. GetConnectionStringBundle writes the bundled bytes to the persistent data
 * path and GetConnection opens that copy. Load reads the IndexClient table to learn which tables
 * exist, then reads every row of each one. Each cell is stored three ways: under a
 * "table:column:id" key in intDic or strDic, appended to a per-column list, and inside a per-ID
 * row list whose key 0 holds the column names. Public accessors call Lazyloading first, so the
 * first read triggers the load, and Reload clears everything and reads again.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

public class DataMap
{
    /// <summary>
    /// Names the table whose Data column lists, one row each, the tables that Load reads.
    /// </summary>
    private const string ClientTableListName = "IndexClient";
    /// <summary>
    /// Passed to GameUtility.IsFileExists before a connection string is built.
    /// </summary>
    private const string DBPath = "LineDozerZ_DB_01.sqlite";
    /// <summary>
    /// Asset name looked up in the "DB" asset bundle.
    /// </summary>
    private const string DBFileName = "LineDozerZ_DB_01";
    /// <summary>
    /// Static, so it is shared by every DataMap instance, whereas the dictionaries it guards belong
    /// to each instance.
    /// </summary>
    private static bool bLoaded = false;


    /// <summary>
    /// Values are explicit and have gaps: 13 and 38 to 46 have no member, so code that converts
    /// from a number must not assume a continuous range.
    /// </summary>
    public enum GAME_INFO_TYPE
	{
	    TRIAL_FREE_COIN_TIMING = 1,     //無料コインタイミング
        TRIAL_FREE_COIN_COUNT = 2,      //無料コイン個数
        COIN_RECHARGE_COUNT = 3,

        FRIEND_SEND_REQUEST_TIME = 4,
        COIN_LIMIT_COUNT = 5,
        COIN_TRAFFIC_LIGHT_ON_TIME = 6,
        DOZER_PULL_SPEED = 7,
        DOZER_STOP_TIME = 8,
        ROULETTE_SPIN_TIME = 9,
        ROULETTE_TIMELAG = 10,
        ROULETTE_STOP_TIME = 11,
        FRIEND_INVITE_REWARD = 12,
        COIN_TRAFFIC_LIGHT_ON_TIME_REST = 14,
        JACKPOT_TENSION_1 = 15,
        JACKPOT_TENSION_2 = 16,
        SLOT_BIG_CHANGE_COUNT = 17,
        SLOT_LONG_CHANGE_COUNT = 18,
        SPIN_BET_COST_1 = 19,
        SPIN_BET_COST_2 = 20,
        COIN_ICON_EMPTY = 21,
        COIN_ICON_LITTLE = 22,
        BEAN_ICON_EMPTY = 23,
        BEAN_ICON_LITTLE = 24,
        STAMP_SELL_COST = 25,
        FREE_MAX_COUNT = 26,
        FRER_CHARGE_TIME = 27,
        FREE_CHARGE_COIN = 28,
        SPIN_ROTATE_COUNT = 29,
        SPIN_ROTATE_TIME = 30,
        JACKPOT_TYPING_DROP = 31,
        CHAINCOMBO_OPEN_LEVEL = 32,
        JACKPOT_OPEN_LEVEL = 33,
        LAST_JACKPOT_1GRADE = 34,
        LAST_JACKPOT_2GRADE = 35,
        LAST_JACKPOT_3GRADE = 36,
        PUSHPUSH_COIN_COUNT = 37,
		RARE_CHECK_START_TIME = 47,		//常駐演出判定開始時間(秒)
        WEEKLY_LANKING_TERM = 48,       //ウィークリーランキング開催期間
        JACKPOT_ONE_MORE_RUBY = 49,
        EVENT_MOON_BONUS_COIN = 50,
        JACKPOT_ONE_MORE_RUBY_SALE = 51,
        SLEEPER_CHECK_TIME = 52,
        SLEEPER_COMEBACK_WAITING_TIME = 53,
        SLOT_CHIP_CHANGE_COUNT = 54,
        DEFINE_1 = 55,
        SLOT_BIG_CHANGE_SIZE = 56,
        SLOT_LONG_CHANGE_SIZE = 57
	};

    /// <summary>大小判定用</summary>
    public enum Condition
	{
		/// <summary>
		/// Each member compares the stored cell against the check value, with the cell on the left:
		/// Large means cell &gt; check and SameSmall means cell &lt;= check. See ConditionCheck.
		/// </summary>
		Same,
		Large,
		Small,
		SameLarge,
		SameSmall,
	}

    public enum TABLE
    {
        GachaTicket,
    }

    public enum GachaTicket
    {
        TicketID,
        Amount,
        HookingCount,
        HowToGet,
    }

    public enum DefTable
    {
        InviteRegIncentive_Coin = 58,
        InviteRegIncentive_Chip = 59,
    }


    /// <summary>
    /// Integer cells keyed "table:column:id" as built by GetKeyStr; the first value stored for a
    /// key wins.
    /// </summary>
    Dictionary<string, int> intDic = new Dictionary<string, int>();
	/// <summary>
	/// Text cells under the same "table:column:id" keys, also first-wins.
	/// </summary>
	Dictionary<string, string> strDic = new Dictionary<string, string> ();
    /// <summary>
    /// Row count per table, counting every row the reader returned, including rows skipped for
    /// lacking an ID.
    /// </summary>
    Dictionary<string, int> lengthDic = new Dictionary<string, int>();
    /// <summary>
    /// Table name to row ID to that row's values as strings in column order; key 0 holds the column
    /// names instead of data.
    /// </summary>
    Dictionary<string, Dictionary<System.Int32, List<object>>> tableDictionary = new Dictionary<string, Dictionary<int, List<object>>>();
    /// <summary>
    /// Table name to column name to every parsed integer in that column, in read order.
    /// </summary>
    Dictionary<string, Dictionary<string, List<int>>> intTableDictionary = new Dictionary<string, Dictionary<string, List<int>>>();
    /// <summary>
    /// Table name to column name to every text value in that column, in read order.
    /// </summary>
    Dictionary<string, Dictionary<string, List<string>>> stringTableDictionary = new Dictionary<string, Dictionary<string, List<string>>>();

    public DataMap()
	//--------------------------------------------------------------
	//	初期化
	//--------------------------------------------------------------
	{
    }
	
    /// <summary>
    /// Created on first request by GetInstance; the condition and row-id lookups in this class
    /// fetch their data through it rather than through this.
    /// </summary>
    static DataMap dataMap = null;
    public static DataMap GetInstance()
    {
        if (dataMap == null)
        {
            dataMap = new DataMap();
        }

        return dataMap;
    }

	/// <summary>
	/// The load result is discarded here, so a failure only shows up as empty results from later
	/// accessors, which retry the load.
	/// </summary>
	public void ConfigLoad() 
	//--------------------------------------------------------------
	//	DBデータをロード
	//--------------------------------------------------------------
	{
        Lazyloading();
	}
	
	string GetPathForStreamingAssets()
	{
        return "jar:file://" + Application.dataPath + "!/assets/";
    }
	
	string GetConnectionString()
	{
		string connectionString = string.Empty;

		switch(Application.platform)
		{
		case RuntimePlatform.Android:
            string dbPath = Application.persistentDataPath + "/LineDozerZ_DB_01.sqlite";
            WWW www = new WWW("jar:file://" + Application.dataPath + "!/assets/LineDozerZ_DB_01.sqlite");
            while (!www.isDone) ;
            File.WriteAllBytes(dbPath, www.bytes);
            connectionString = "URI=file:" + dbPath;
			break;
		case RuntimePlatform.IPhonePlayer:
			connectionString = "URI=file:" + GetPathForStreamingAssets() + DBPath;
			break;
		default:
			connectionString = "URI=file:" + GetPathForStreamingAssets() + DBPath;
			break;
		}
		
		return connectionString;
	}
	
    string GetConnectionStringBundle()
    {
        // The persistent copy is rewritten from the bundle on each call, overwriting any earlier
        // file.
        TextAsset assetObject = AssetBundlePatchManager.Instance.Load<TextAsset>("DB", DBFileName);
        if (assetObject != null)
        {
            string dbPath = Application.persistentDataPath + "/LineDozerZ_DB_01.sqlite";
            Debug.LogWarning("DB path = " + dbPath);
            File.WriteAllBytes(dbPath, assetObject.bytes);
        }
        // An empty string here makes GetConnection return null and Load fail. A missing bundle
        // asset alone does not stop the load if this check passes.
        if (!GameUtility.IsFileExists(DBPath))
        {
            return String.Empty;
        }
        return "URI=file:" + Application.persistentDataPath + "/LineDozerZ_DB_01.sqlite";
    }

	SqliteConnection GetConnection()
	{

		// Null is returned when no connection string was produced. If construction or Open throws,
		// the exception is logged and whatever connection object exists is returned.
		SqliteConnection connection = null;
		string connectionString = GetConnectionStringBundle();

		if (string.IsNullOrEmpty(connectionString))
		{
			return connection;
		}
		
		try 
		{
			connection = new SqliteConnection(connectionString);
			
			connection.Open();
            
        } 
		catch (Exception e)
        {
            Debug.LogException(e);
		}

		return connection;
	}

	List<string> GetTableNameList(SqliteCommand command)
	{
        List<string> tableNameList = new List<string>();
		// Each value in IndexClient's Data column is taken as one table name.
		command.CommandText = " SELECT Data FROM " + ClientTableListName;

		try 
		{
			SqliteDataReader reader = command.ExecuteReader();
            while (reader.Read())
			{
				tableNameList.Add(reader.GetString(0));
			}
			
			reader.Close();
		}
        catch (Exception e)
        {
			Debug.LogException(e);
            // Null, rather than an empty list, signals failure; Load checks for it with
            // GameUtility.IsNull.
            return null;
		}

        return tableNameList;
	}

	/// <summary>
	/// データテーブル id の取得
	/// </summary>
	public int GetID(string tableName, string fieldName, int max, int data)
	{
		// Scans IDs 1 to max and returns the first ID whose fieldName value equals data, or 0 if
		// none does. Example: IDs 1 to 3 holding 10, 20, 20 with data 20 give 2. A missing key
		// reads as 0, so data 0 matches the first absent ID.
		int id = 0;
		
		for(int i = 1; i <= max; ++i)
		{
            id = GetIntData(tableName, fieldName, i.ToString());
			
			if( id.Equals(data) )
			{
				return i;
			}
		}

		return 0;
	}

    /// <summary>
    /// Finds the column named exactly "ID" and returns its value as text. The result is empty when
    /// the reader is null, the column is absent or reading throws, and Load then skips the row.
    /// </summary>
    string GetID(SqliteDataReader reader)
    {
        if (reader == null)
        {
            return string.Empty;
        }

        try
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (reader.GetName(i).Equals("ID"))
                {
                    return reader.GetValue(i).ToString();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return string.Empty;
    }

    /// <summary>
    /// Copies one row into the three stores. The row list is registered under its integer ID when
    /// the ID column is reached; because the list is shared by reference, columns read later still
    /// land in it. Rows whose ID does not parse or is already present stay out of rowDictionary,
    /// but their other cells still reach the column lists and keyed dictionaries. Key 0 already
    /// holds the header, so an ID of 0 never becomes a row.
    /// </summary>
    void AddData(SqliteDataReader reader, string tableName, string id, ref Dictionary<string, List<int>> intColumnDictionary, ref Dictionary<string, List<string>> stringColumnDictionary, ref Dictionary<int, List<object>> rowDictionary)
    {
        object data = string.Empty;

        if (reader == null)
        {
            return;
        }
        int intId = 0;

        // Called for every row, but only the first call for a table stores the header.
        SetColumnNameList(reader, rowDictionary);

        List<object> dataList = new List<object>();
        try
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                data = reader.GetValue(i);
                if (reader.GetName(i).Equals("ID"))
                {

                    if (int.TryParse(data.ToString(), out intId))
                    {
                        if (!rowDictionary.ContainsKey(intId))
                        {
                            // Stores the parsed form of the ID, so a cell reading "007" enters the
                            // row list as "7".
                            AddDataListValue(reader, tableName, intId.ToString(), dataList, i);
                            rowDictionary.Add(intId, dataList);
                        }
                    }
                }
                else
                {
                    AddDataListValue(reader, tableName, data.ToString(), dataList, i);

                    // Only Int64 and Decimal columns feed the integer stores, and only string
                    // columns feed the text stores; cells of any other field type appear only in
                    // the row list.
                    if (reader.GetFieldType(i) == typeof(System.Int64) || reader.GetFieldType(i) == typeof(System.Decimal))
                    {
                        SetIntValue(reader, tableName, id, intColumnDictionary, data, i);
                    }
                    else if (reader.GetFieldType(i) == typeof(string))
                    {
                        SetStringValue(reader, tableName, id, stringColumnDictionary, data, i);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    void AddDataListValue(SqliteDataReader reader, string tableName, string Value, List<object> dataList, int i)
    {
        // Every cell enters the row list as text, so row consumers compare strings or parse them,
        // as ConditionCheck does.
        dataList.Add(Value);
        return;
 
    }

    /// <summary>
    /// Builds the distinct column names in reader order and stores them under key 0 only if that
    /// key is still free.
    /// </summary>
    void SetColumnNameList(SqliteDataReader reader, Dictionary<int, List<object>> rowDictionary)
    {
        int intRow = 0;
        List<object> dataList = new List<object>();
        for (int i = 0; i < reader.FieldCount; i++)
        {
            if (dataList.Count >= reader.FieldCount) 
            {
                continue;
            }
            if (!dataList.Contains(reader.GetName(i)))
            {
                dataList.Add(reader.GetName(i));
            }
        }
        if (!rowDictionary.ContainsKey(intRow))
        {
            rowDictionary.Add(intRow, dataList);
        }
    }

    /// <summary>
    /// The value is parsed from its text, so a decimal such as 2.5 or an integer beyond int range
    /// such as 3000000000 fails TryParse. It is then logged with the column's index and left out of
    /// both stores.
    /// </summary>
    void SetIntValue(SqliteDataReader reader, string tableName, string id, Dictionary<string, List<int>> intColumnDictionary, object Value, int i)
    {
        List<int> intData;
        if (!intColumnDictionary.ContainsKey(reader.GetName(i)))
        {
            intData = new List<int>();
            intColumnDictionary.Add(reader.GetName(i), intData);
        }
        else
        {
            intData = intColumnDictionary[reader.GetName(i)];
        }

        int intValue = 0;

        if (int.TryParse(Value.ToString(), out intValue))
        {
            AddData(tableName,
            reader.GetName(i),
            id,
            intValue);

            // The keyed entry is first-wins but the list append always happens, so a repeated ID
            // adds to the column list while the keyed value stays the first one.
            intData.Add(intValue);
        }
        else
        {
            Debug.LogError(string.Format("int.tryparse error, Table is {0}, {1} Column",tableName, i));
        }
    }
    
    void SetStringValue(SqliteDataReader reader, string tableName, string id, Dictionary<string, List<string>> stringColumnDictionary, object Value, int i)
    {
        List<string> stringData;

        if (!stringColumnDictionary.ContainsKey(reader.GetName(i)))
        {
            stringData = new List<string>();
            stringColumnDictionary.Add(reader.GetName(i), stringData);
        }
        else
        {
            stringData = stringColumnDictionary[reader.GetName(i)];
        }

        // Text values are never filtered, so the column list gets every row's value even when the
        // keyed entry for a repeated ID keeps the first.
        stringData.Add(Value.ToString());
        AddData(tableName,
        reader.GetName(i),
        id,
        Value.ToString());
    }

    /// <summary>
    /// Reads the whole database in one pass and returns false on any failure. One command is
    /// reused, first for the table list and then for each table. Per-table dictionaries are built
    /// locally and registered only after their reader finishes, so a table whose read throws is not
    /// registered, while tables registered earlier stay in memory. A name listed twice in
    /// IndexClient makes the second Add throw, ending the load with false.
    /// </summary>
    bool Load()
    {
        var connection = GetConnection();

        if (connection == null)
        {
            return false;
        }

        SqliteCommand command = null;
        try
        {
            command = connection.CreateCommand();
        }
        catch (Exception e) 
        {
            connection.Dispose();
            connection.Close();
            Debug.LogException(e);
            return false;
        }

        List<string> tableNameList = GetTableNameList(command);

        if (GameUtility.IsNull(tableNameList))
        {
            command.Dispose();
            connection.Dispose();
            connection.Close();
            return false;
        }

        try 
        {
            SqliteDataReader reader = null;
			
            foreach (var tableName in tableNameList)
			{
				// Quotes inside the name are doubled and the name is wrapped in quotes, so SQLite
				// reads it as one identifier even when it contains spaces or quotes.
				command.CommandText = "SELECT * FROM \"" + tableName.Replace("\"", "\"\"") + "\";";
				reader = command.ExecuteReader();

                string id = string.Empty;
				int length = 0;

                Dictionary<int, List<object>> rowDictionary = new Dictionary<int, List<object>>();

                Dictionary<string, List<int>> intColumnDictionary = new Dictionary<string, List<int>>();
                Dictionary<string, List<string>> stringColumnDictionary = new Dictionary<string, List<string>>();

                while (reader.Read())
				{
					// Counted before the ID check, so rows skipped for a missing ID still count
					// toward GetDataLength.
					length++;

                    id = GetID(reader);

                    if (string.Empty == id)
                    {
                        continue;
                    }

                    AddData(reader, tableName, id, ref intColumnDictionary, ref stringColumnDictionary, ref rowDictionary);
				}

				reader.Close();
                tableDictionary.Add(tableName, rowDictionary);
                intTableDictionary.Add(tableName, intColumnDictionary);
                stringTableDictionary.Add(tableName, stringColumnDictionary);
                AddLengthData(tableName, length);
			}
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }
        finally
        {
            // Runs on both success and failure, so the command and connection are released after
            // every load attempt that gets past the table list.
            command.Dispose();
            connection.Dispose();
            connection.Close();
        }

        return true;
    }

    /// <summary>
    /// Loads only while bLoaded is false. A failed load leaves it false, so the next accessor tries
    /// again; after a success every call returns true without touching the database.
    /// </summary>
    bool Lazyloading()
    {
        bool bRet = true;
        if(!bLoaded)
        {
            bLoaded = bRet = Load();
        }
        return bRet;
    }

    public void Reload()
    {
        // All six stores only ever add, and the keyed ones keep the first value, so without this
        // clearing stale values would win and the table Adds in Load would throw.
        intDic.Clear();
        strDic.Clear();
        lengthDic.Clear();
        tableDictionary.Clear();
        intTableDictionary.Clear();
        stringTableDictionary.Clear();
        bLoaded = Load();
    }

    public bool IsEmpty()
    {
        // Does not trigger a load, so it reports true before the first accessor call as well as
        // after a load that stored nothing.
        return (GetIntDataCount() == 0) && (GetStrDataCount() == 0);
    }

    public int GetIntDataCount()
    {
        return this.intDic.Count;
    }

    public int GetStrDataCount()
    {
        return this.strDic.Count;
    }

    /// <summary>
    /// Returns 0 when loading fails and -1 for an unknown table, so a caller looping from 1 up to
    /// this value runs no iterations in either case.
    /// </summary>
    public int GetDataLength(string key1)
    {
        if (!Lazyloading())
        {
            return 0;
        }

        if (!lengthDic.ContainsKey(key1))
        {
            OcDebug.LogWarning("There is no " + key1 + " table in the sqlite");
            return -1;
        }

        return lengthDic[key1];
    }

    /// <summary>
    /// Only reports whether Key is present, logging a warning when it is not; no value is returned.
    /// </summary>
    public static bool GetDictionaryValueSafty<T1, T2>(Dictionary<T1, T2> data, T1 Key)
    {
        if (data.ContainsKey(Key))
        {
            return true;
        }
        else
        {
            OcDebug.LogWarning("There is no " + Key + " table in the sqlite");
            return false;
        }
    }

    /// <summary>
    /// Returns what GameUtility.DeepClone gives for the stored table, or a new empty dictionary
    /// when loading failed or that result is null, so callers never receive null.
    /// </summary>
    public Dictionary<int, List<object>> GetDataTable(string tableName)
    {
        if (!Lazyloading())
        {
            return new Dictionary<int, List<object>>();
        }

        var dic = GameUtility.GetDictionaryValueSecurely(tableDictionary, tableName);
        var returnDic = GameUtility.DeepClone(dic);

        return returnDic ?? new Dictionary<int, List<object>>();
    }

    public List<int> GetIntDataList(string tableName, string columnName)
    {
        if (!Lazyloading())
        {
            return new List<int>();
        }
        var tableDic = GameUtility.GetDictionaryValueSecurely(intTableDictionary, tableName);
        var list = GameUtility.GetDictionaryValueSecurely(tableDic, columnName);
        var returnList = GameUtility.DeepClone(list);

        return returnList ?? new List<int>();
    }

    /// <summary>
    /// Locates the column through the header at key 0, then keeps the IDs whose cell text equals
    /// conditionValue exactly. The table must exist with its header and columnName must be one of
    /// its columns, otherwise the indexing throws. The header row is tested too, so passing the
    /// column name itself as conditionValue returns 0 among the IDs.
    /// </summary>
    public List<int> GetIDListByCondition(string tableName, string columnName, string conditionValue)
    {
        Dictionary<int, List<object>> table = GetInstance().GetDataTable(tableName);

        int index = table[0].IndexOf(columnName);

        var list = table.Where(data => ConditionCheck(data.Value, index, conditionValue))
                        .Select(data => data.Key);

        List<int> returnList = new List<int>();
        foreach (var data in list)
        {
            returnList.Add(data);
        }

        return returnList;
    }

    /// <summary>
    /// Numeric form of the same lookup. Cells that fail to parse never match, which also excludes
    /// the header unless a column name parses as an int. Example: cells 3, 5 and 8 with checkValue
    /// 5 and Condition.Large yield only the ID holding 8.
    /// </summary>
    public List<int> GetIDListByCondition(string tableName, string columnName, int conditionValue, Condition condition = Condition.Same)
    {
        Dictionary<int, List<object>> table = GetInstance().GetDataTable(tableName);

        int index = table[0].IndexOf(columnName);

        var list = table.Where(data => ConditionCheck(data.Value, index, conditionValue, condition))
                        .Select(data=>data.Key);

        List<int> returnList = new List<int>();
        foreach (var data in list)
        {
            returnList.Add(data);
        }
        return returnList;
    }

    /// <summary>
    /// Returns the first ID GetIDListByCondition produced, or -1 when nothing matches; with several
    /// matches the pick follows the table dictionary's enumeration order.
    /// </summary>
    public int GetIDByCondition(string tableName, string columnName, int conditionValue, Condition condition)
    {
        List<int> listId = GetIDListByCondition(tableName, columnName, conditionValue, condition);

        if (listId == null || listId.Count == 0)
        {
            return -1;
        }

        return listId[0];
    }

    /// <summary>
    /// Text form: the first ID whose cell text equals conditionValue, or -1.
    /// </summary>
    public int GetIDByCondition(string tableName, string columnName, string conditionValue)
    {
        List<int> listId = GetIDListByCondition(tableName, columnName, conditionValue);

        if (listId == null || listId.Count == 0)
        {
            return -1;
        }
        return listId[0];
    }

    /// <summary>
    /// Compares text, so a cell "05" does not match "5".
    /// </summary>
    static bool ConditionCheck(List<object> data, int index, string conditionValue)
    {
        string dataValue = data[index].ToString();
        if (dataValue == conditionValue)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false for unparseable cells and for a Condition value outside the five handled.
    /// Example: SameSmall with checkValue 10 accepts 7 and 10 but not 11.
    /// </summary>
    static bool ConditionCheck(List<object> data, int index, int checkValue, Condition condition)
    {
        int dataValue;
        if (int.TryParse(data[index].ToString(), out dataValue))
        {

            switch (condition)
            {
                case Condition.Large:
                    if (dataValue > checkValue)
                    { return true; }
                    break;
                case Condition.SameLarge:
                    if (dataValue >= checkValue)
                    { return true; }
                    break;
                case Condition.Small:
                    if (dataValue < checkValue)
                    { return true; }
                    break;
                case Condition.SameSmall:
                    if (dataValue <= checkValue)
                    { return true; }
                    break;
                case Condition.Same:
                    if (dataValue == checkValue)
                    { return true; }
                    break;

            }

        }

        return false;
    }

    /// <summary>
    /// Returns the column's text values in read order, or an empty list when loading fails or the
    /// lookups and clone yield null.
    /// </summary>
    public List<string> GetStringDataList(string tableName, string columnName)
    {
        if (!Lazyloading())
        {
            return new List<string>();
        }
        var tableDic = GameUtility.GetDictionaryValueSecurely(stringTableDictionary, tableName);
        var list = GameUtility.GetDictionaryValueSecurely(tableDic, columnName);
        var returnList = GameUtility.DeepClone(list);

        return returnList ?? new List<string>();
    }

    /// <summary>
    /// rowIndex is the row's ID key, so 0 returns the column names rather than data.
    /// </summary>
    public List<object> GetDataRow(string tableName, int rowIndex)
    {
        if (!Lazyloading())
        {
            return new List<object>();
        }
        var table = GameUtility.GetDictionaryValueSecurely(tableDictionary, tableName);
        var row = GameUtility.GetDictionaryValueSecurely(table, rowIndex);
        var clonedRow = GameUtility.DeepClone(row);

        return clonedRow ?? new List<object>();
    }


    public int GetIntData(string key1, string key2, int key3)
    {
        return GetIntData(key1, key2, key3.ToString());
    }

	public string GetStrData(string key1, string key2, int key3)
	{
		return GetStrData(key1, key2, key3.ToString());
    }

    /// <summary>
    /// Builds the key with GetKeyStr, so ("Exp", "Value", "3") becomes "Exp:Value:3". A missing key
    /// logs warnings and returns 0, the same as a failed load, so 0 cannot tell an absent cell from
    /// a stored zero.
    /// </summary>
    public int GetIntData(string key1, string key2, string key3)
    {
        if (!Lazyloading())
        {
            return 0;
        }
        

		if(!intDic.ContainsKey(GetKeyStr(key1, key2, key3)))
		{
			Debug.LogWarning(GetKeyStr(key1, key2, key3));
		}
        
        int ret = 0;
        
        try
        {
            ret = intDic[GetKeyStr(key1, key2, key3)];
        }
        catch (KeyNotFoundException ex)
        {
            Debug.LogWarning("Not Find Key1 = " + key1 + " Key2 = " + key2 + " Key3 = " + key3 + " Message = " + ex.Message);
        }
        
        return ret;
    }

    /// <summary>
    /// Text counterpart: an absent key or a failed load yields an empty string.
    /// </summary>
    public string GetStrData(string key1, string key2, string key3)
    {
        if (!Lazyloading())
        {
            return string.Empty;

        }
		
		if(!strDic.ContainsKey(GetKeyStr(key1, key2, key3)))
		{
			Debug.LogWarning(GetKeyStr(key1, key2, key3));
		}
        
        string ret = string.Empty;

        try
        {
            ret = strDic[GetKeyStr(key1, key2, key3)];
        }
        catch (KeyNotFoundException ex)
        {
            Debug.LogWarning("Not Find Key1 = " + key1 + " Key2 = " + key2 + " Key3 = " + key3 + " Message = " + ex.Message);
        }
        
        return ret;
    }

    /// <summary>
    /// First count per table wins; Reload clears lengthDic before loading, so each count comes from
    /// that table's latest read.
    /// </summary>
    private void AddLengthData(string tableName, int i)
    {
        if (!lengthDic.ContainsKey(tableName))
        {
            lengthDic.Add(tableName, i);
        }
    }

    /// <summary>
    /// Parts are joined with ":", so a key is only unambiguous while table and column names contain
    /// no colon.
    /// </summary>
    private string GetKeyStr(string key1, string key2, string key3)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(key1).Append(":");
        sb.Append(key2).Append(":");
        sb.Append(key3);

        return sb.ToString();
    }
    /// <summary>
    /// Takes an already built "table:column:id" key, does not trigger a load and throws
    /// KeyNotFoundException when the key is absent.
    /// </summary>
    public int GetIntData(string key)
    {
        return intDic[key];
    }

    /// <summary>
    /// Text counterpart: same key form, no load, and a KeyNotFoundException for an absent key.
    /// </summary>
    public string GetStrData(string key)
    {
        return strDic[key];
    }

    /// <summary>
    /// Walks IDs 1 up to the table's row count and returns the first whose key2 cell equals key3,
    /// or -1. It relies on IDs running from 1 without gaps, and each absent ID logs a warning in
    /// GetIntData.
    /// </summary>
    public int GetRowId(string key1, string key2, int key3)
    {
        int rowSize = GetInstance().GetDataLength(key1);
        for (int i = 1; i <= rowSize; i++)
        {
            if (key3 == GetInstance().GetIntData(key1, key2, i))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Text variant; on no match it also sends an error report through ErrorReporter with the
    /// current stack trace.
    /// </summary>
    public int GetRowId(string key1, string key2, string key3)
    {
        int rowSize = GetInstance().GetDataLength(key1);
        for (int i = 1; i <= rowSize; i++)
        {
            if (key3 == GetInstance().GetStrData(key1, key2, i))
            {
                return i;
            }
        }
        string errorLog = string.Format("Warning  key1 :{0}/ key2 : {1}/ key3 : {2}",key1,key2,key3);
        Debug.LogWarning(errorLog);
        ErrorReporter.Instance.SendReport(errorLog, StackTraceUtility.ExtractStackTrace(), LogType.Error);

        return -1;
    }

    /// <summary>
    /// Keeps the first value for a key; later cells with the same table, column and ID are ignored.
    /// </summary>
    private void AddData(string key1, string key2, string key3, string str)
    {
        if (!strDic.ContainsKey(GetKeyStr(key1, key2, key3)))
        {
            strDic.Add(GetKeyStr(key1, key2, key3), str);
        }
    }

    private void AddData(string key1, string key2, string key3, int i)
    {
        if (!intDic.ContainsKey(GetKeyStr(key1, key2, key3)))
        {
            intDic.Add(GetKeyStr(key1, key2, key3), i);
        }
    }

    /// <summary>
    /// Like the other count helpers below, passes a fixed table name to GetFieldCount.
    /// </summary>
    public int GetRubyPriceFieldCount()
    {
        return GetFieldCount("RubyPrice");
    }

    /// <summary>
    /// Ignores whether the load succeeded and returns 0 for an absent table, unlike GetDataLength,
    /// which returns -1.
    /// </summary>
    int GetFieldCount(string tableName)
    {
        Lazyloading();
        if (lengthDic.ContainsKey(tableName))
        {
            return lengthDic[tableName];
        }
        return 0;
    }

    public int GetStoryInfoFieldCount()
    {
        return GetFieldCount("StoryInfo");
    }

    public int GetMissionFieldCount()
    {
        return GetFieldCount("MissionText");
    }

    public int GetTipTextFiledCount()
    {
        return GetFieldCount("TipText");
    }

    public int GetSlotItemTextFiledCount()
    {
        return GetFieldCount("SlotItemText");
    }

    public int GetCoinPirceFieldCount()
    {
        return GetFieldCount("CoinPrice");
    }
    
    public int GetItemCount()
    {
        return GetFieldCount("ItemPrice");
    }

    public int GetStageCount()
    {
        return GetFieldCount("StateUnlock");
    }

    public int GetStorySkipPriceFiledCount()
    {
        return GetFieldCount("StorySkipPrice");
    }

    public int GetStoryRateFiledCount()
    {
        return GetFieldCount("StoryRate");
    }

    public int GetExpFiledCount()
    {
        return GetFieldCount("Exp");
    }

    public int Get_SallySpecialLevelInfo_Stage(int stage, int rowId)
    {
        // The column name is "Stage" plus the number, so stage 2 reads column "Stage2" at ID
        // rowId.
        string dataStage = string.Format("Stage{0}", stage);

        return GetInstance().GetIntData("SallySpecialLevelInfo", dataStage, rowId);
    }

    public string Get_SallySpecialLevelInfo_Type(int rowId)
    {
        // Reads the Type text column of the same table at ID rowId.
        return GetInstance().GetStrData("SallySpecialLevelInfo", "Type", rowId);
    }
}
