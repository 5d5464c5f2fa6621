/*
 * Holds the state of a run and drives the game clock. NewGame must run before any getter or
 * AddNewClerk, because it creates the clerk, props and case dictionaries. It ends by passing the
 * same config row to MyStoreManager, so the store can attach its boxes to the props entries made
 * here. A main loop feeds frame time into UpdateGameTime, which raises onGameTimeChange once per
 * whole game second. Panels stop and restart the clock through the PAUSE_GAME and PLAY_GAME events
 * caught in the constructor.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The player's game: money, clerks, stock and the game clock. The clock counts game seconds
/// (86400 a day) at GameConst.GAME_TIME_RATE per real second and stops while any panel that sent
/// PAUSE_GAME has not sent PLAY_GAME.
/// </summary>
public class GameManager
{
    /// <summary>
    /// Dispatched from UpdateGameTime only when the whole-second GamePassTime changes, not on every
    /// frame.
    /// </summary>
    public EventDispatcher<EventData> onGameTimeChange = new EventDispatcher<EventData>();

    public int Money { get; set; }
    public int Coin { get; set; }
    public int GamePassTime { get; private set; }
    public int MaxClerkCount { get; private set; }

    /// <summary>
    /// Fractional clock; GamePassTime is its truncated copy, so sub-second frame steps add up here.
    /// </summary>
    private double gameTime;
    private HashSet<object> pauseSet = new HashSet<object>();//暂停游戏的界面
    private int nextClerkId;
    private Dictionary<int, ClerkData> clerkDic;
    private List<ClerkData> outClerkList;//落选的应聘者
    private Dictionary<int, StorePropsInfoData> propsInfoDic;
    private Dictionary<int, StoreCaseInfoData> caseInfoDic;

    public GameManager()
    {
        EventManager eventManager = BaseSingle<EventManager>.GetInstance();
        // Keyed by the sending panel, so repeated pauses from one panel count once, and one
        // PLAY_GAME from that panel clears them.
        eventManager.AddListener("PAUSE_GAME", e => pauseSet.Add(e.GetParameter<object>("ui")));
        eventManager.AddListener("PLAY_GAME", e => pauseSet.Remove(e.GetParameter<object>("ui")));
        //签约新店员花费金币
        eventManager.AddListener("GET_NEW_CLERK", e => Coin -= ClerkFormulaUtility.GetClerkSignCost(e.GetParameter<ClerkData>("clerkDA")));
    }

    /// <summary>
    /// Starts from the one row of Config/NewGame. Clerks are '|' separated
    /// "name,head,body,edu,lv,salary,speed,cashier,eloq,arrange,carry,restock,skillMaxCount";
    /// props are "id_storeCount_purchaseCount" and cases "id_count", ',' separated.
    /// </summary>
    public void NewGame()
    {
        // Only element 0 of the JSON array is read, and any cell that fails int.Parse throws
        // FormatException.
        JsonData row = JsonMapper.ToObject(Resources.Load<TextAsset>("Config/NewGame").text)[0];
        Money = int.Parse(row["money"].ToString());
        Coin = int.Parse(row["coin"].ToString());
        MaxClerkCount = int.Parse(row["maxClerkCount"].ToString());
        // Both clocks start equal, so the first dispatch waits until a whole game second has
        // passed.
        gameTime = GamePassTime = GameConst.NEW_GAME_TIME;
        // Clears pauses left from a previous run, which would otherwise freeze the new clock.
        pauseSet.Clear();

        // Ids restart at 1, so the starting clerks get 1, 2, 3 and so on in row order.
        nextClerkId = 1;
        clerkDic = new Dictionary<int, ClerkData>();
        outClerkList = new List<ClerkData>();
        foreach (var item in row["clerks"].ToString().Split('|'))
        {
            string[] temp = item.Split(',');
            ClerkData cDA = new ClerkData();
            cDA.name = temp[0];
            cDA.headAssets = temp[1];
            cDA.bodyAssets = temp[2];
            cDA.eduType = int.Parse(temp[3]);
            cDA.baseLV = int.Parse(temp[4]);
            cDA.salary = int.Parse(temp[5]);
            cDA.speed = int.Parse(temp[6]);
            cDA.cashier = int.Parse(temp[7]);
            cDA.eloq = int.Parse(temp[8]);
            cDA.arrange = int.Parse(temp[9]);
            cDA.carry = int.Parse(temp[10]);
            cDA.restock = int.Parse(temp[11]);
            cDA.skillMaxCount = int.Parse(temp[12]);
            AddNewClerk(cDA);
        }

        // Created before the props loop because GetStorePropsInfoData adds to it. A repeated props
        // id reuses its entry, and the later cell's counts win.
        propsInfoDic = new Dictionary<int, StorePropsInfoData>();
        foreach (var item in row["props"].ToString().Split(','))
        {
            string[] temp = item.Split('_');
            StorePropsInfoData piDA = GetStorePropsInfoData(int.Parse(temp[0]));
            piDA.storeCount = int.Parse(temp[1]);
            piDA.purchaseCount = int.Parse(temp[2]);
            piDA.isSign = true;//开局的道具都已签约
        }

        caseInfoDic = new Dictionary<int, StoreCaseInfoData>();
        foreach (var item in row["cases"].ToString().Split(','))
        {
            string[] temp = item.Split('_');
            StoreCaseInfoData ciDA = new StoreCaseInfoData();
            ciDA.id = int.Parse(temp[0]);
            ciDA.storeCount = int.Parse(temp[1]);
            ciDA.isNew = true;//开局的展柜都是新的
            // A repeated case id throws ArgumentException from Add.
            caseInfoDic.Add(ciDA.id, ciDA);
        }

        // Must run last, because the store's boxes look up props entries through
        // GetStorePropsInfoData.
        BaseSingle<MyStoreManager>.GetInstance().NewGame(row);
    }

    //主循环每帧调用，推进游戏时间
    public void UpdateGameTime(float deltaTime)
    {
        // While any panel is in pauseSet the clock stops, and the frame time spent paused is
        // dropped, not saved up.
        if (pauseSet.Count > 0)
        {
            return;
        }
        gameTime += deltaTime * GameConst.GAME_TIME_RATE;
        // Example: gameTime moving from 100.7 to 101.2 sets GamePassTime to 101 and dispatches
        // once; moving from 100.2 to 100.9 dispatches nothing. A frame that jumps several seconds
        // still dispatches only once.
        if ((int)gameTime != GamePassTime)
        {
            GamePassTime = (int)gameTime;
            onGameTimeChange.Dispatcher();
        }
    }

    public int GetCurrHour()
    {
        // With a day of 86400 seconds, 90000 % 86400 = 3600, and 3600 / 3600 gives hour 1; integer
        // division drops the minutes.
        return GamePassTime % GameConst.DAY_SECONDS / 3600;
    }

    public Dictionary<int, ClerkData> GetClerkDic()
    {
        return clerkDic;
    }

    public List<ClerkData> GetOutClerkList()
    {
        return outClerkList;
    }

    //雇佣店员，分配新的ID
    public void AddNewClerk(ClerkData clerkDA)
    {
        // The counter only grows, so Add never meets a taken id; the caller's object gets its id
        // written in place.
        clerkDA.id = nextClerkId++;
        clerkDic.Add(clerkDA.id, clerkDA);
    }

    /// <summary>
    /// Every props has one stock entry, made unstocked and not on a shelf when first asked for.
    /// </summary>
    public StorePropsInfoData GetStorePropsInfoData(int propsId)
    {
        StorePropsInfoData piDA;
        if (!propsInfoDic.TryGetValue(propsId, out piDA))
        {
            piDA = new StorePropsInfoData();
            piDA.id = propsId;
            // An empty caseBoxPos marks a props that is in no box; MyStoreManager.NewGame writes
            // the real position.
            piDA.caseBoxPos = string.Empty;
            propsInfoDic.Add(propsId, piDA);
        }
        return piDA;
    }

    public Dictionary<int, StorePropsInfoData> GetStorePropsInfoDic()
    {
        return propsInfoDic;
    }

    public Dictionary<int, StoreCaseInfoData> GetStoreCaseInfoDic()
    {
        return caseInfoDic;
    }
}
