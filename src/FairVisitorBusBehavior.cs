/*
 * Counts down to a bus arrival, then brings the bus in, unloads its passengers and drives it away.
 * EnterBehavior shows a countdown tip and listens to game time changes. At the set time the bus
 * moves to x 0, takes the fair's bus visitor list and stops listening. ReachCallBack,
 * UnderThePassenger, WaitToLeave and LeaveCallBack then follow one another through fun, ending
 * with the bus recycling itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游客巴士
/// </summary>
public class FairVisitorBusBehavior : BaseFairVisitorBusBehavior
{
    /// <summary>
    /// 每个游客到达前在时间
    /// </summary>
    private float underInterval;
    /// <summary>
    /// 开场提示框
    /// </summary>
    private RectTransform tipUI;
    /// <summary>
    /// 提示文本
    /// </summary>
    private Text txt;
    /// <summary>
    /// 开始刷客时间
    /// </summary>
    private int comeTime;

    public FairVisitorBusBehavior()
    {
        this.type = FairVisitorBusBehaviorType.visitorBus;
    }

    public override void EnterBehavior(FairVisitorBusEntity _busEty)
    {
        base.EnterBehavior(_busEty);
        // Arrival is 3600 game seconds after entry, shown as 60 minutes; fun stays null, so the
        // bus waits unmoved until then.
        comeTime = BaseSingle<GameManager>.GetInstance().GamePassTime + 3600;

        //开场提示
        tipUI = StoreEntityTipsUI.GetTipEntity("TipsFairWarn");
        tipUI.SetParent(busEty.mgr.storeUI.tipsLayer);
        tipUI.anchoredPosition = new Vector2(-246f, -559f);
        tipUI.localScale = Vector3.one;
        Transform bgU = tipUI.Find("obj");
        bgU = bgU.Find("bg");
        txt = UIUtility.GetComponentByChild<Text>(bgU, "txt_tips");
        txt.text = "<color=#09FF00>60分钟后</color>迎来购物高峰";
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.AddListener(OnGameTimeChangeHandle);

        fun = null;
    }

    public override void ExitBehavior()
    {
        // A bus cleaned up before it arrives takes its countdown and tip with it.
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
        // txt doubles as the marker that the tip still exists, because arrival destroys the tip
        // and nulls txt.
        if (txt != null) GameObject.Destroy(tipUI.gameObject);
        txt = null;
        base.ExitBehavior();
    }

    private void OnGameTimeChangeHandle(EventData e)
    {
        int waitSecond = comeTime - BaseSingle<GameManager>.GetInstance().GamePassTime;
        if (waitSecond <= 0)
        {
            MoveToPos(0f, ReachCallBack);
            GameObject.Destroy(tipUI.gameObject);
            txt = null;
            busEty.data.visitor = BaseSingle<FairManager>.GetInstance().GetFairBusVisitorList();
            BaseSingle<GameManager>.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
            return;
        }
        // Minutes round up: 3590 seconds left shows 60, and 61 shows 2.
        txt.text = "<color=#09FF00>" + Mathf.CeilToInt(waitSecond / 60f) + "分钟后</color>迎来购物高峰";
    }

    /// <summary>
    /// 到达回调
    /// </summary>
    private void ReachCallBack()
    {
        underInterval = 0;
        fun = UnderThePassenger;
    }

    /// <summary>
    /// 按顺序从车上下来
    /// </summary>
    private void UnderThePassenger()
    {
        underInterval += Time.deltaTime;
        // One passenger leaves every 0.25 s, and subtracting keeps leftover time after a slow
        // frame. Each entry is a "storeIndex,type" string picked at random.
        if (underInterval >= 0.25f)
        {
            underInterval -= 0.25f;
            int count = busEty.data.visitor.Count;
            if (count <= 0)
            {
                fun = WaitToLeave;
                return;
            }
            int randomIndex = Random.Range(0, count);
            string vStr = busEty.data.visitor[randomIndex];
            busEty.data.visitor.RemoveAt(randomIndex);
            string[] temp = vStr.Split(',');
            busEty.mgr.CreateBusVisitor(int.Parse(temp[0]), int.Parse(temp[1]));
        }
    }

    private void WaitToLeave()
    {
        underInterval += Time.deltaTime;
        // underInterval carries on from unloading; once MoveToPos swaps fun this step stops
        // running, so the departure starts once.
        if (underInterval >= 1f)
        {
            MoveToPos(550f, LeaveCallBack);
        }
    }

    private void LeaveCallBack()
    {
        busEty.Recovery();
    }
}
