/*
 * ShowStreetUI writes the scene name through the static Instance that InitUI records, so the UI
 * must be initialised first; it then refreshes the other fields. Showing this bar also shows
 * StorefrontUI and hooks Refresh to onGameTimeChange. Hiding undoes both, so the bar updates only
 * while it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The street's top bar: the scene's name, money, coin and the game day and time. The storefront
/// shows and hides with it.
/// </summary>
public class StreetUI : BaseUI
{
    private static StreetUI Instance;

    private Text txt_name;
    private Text txt_money;
    private Text txt_coin;
    private Text txt_time;

    public StreetUI(GameObject _assets) : base(_assets) { }

    public static void ShowStreetUI(SceneVO vo)
    {
        Instance.txt_name.text = vo.name;
        // Refresh ignores its event argument, so null is enough.
        Instance.Refresh(null);
    }

    protected override void InitUI()
    {
        base.InitUI();
        Instance = this;
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_money = GetComponentByChild<Text>("txt_money");
        txt_coin = GetComponentByChild<Text>("txt_coin");
        txt_time = GetComponentByChild<Text>("txt_time");
    }

    public override void ShowUI()
    {
        base.ShowUI();
        BaseSingle<UIManager>.GetInstance().ShowUI("StorefrontUI");
        // Removing first means showing twice does not refresh twice.
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.RemoveListener(Refresh);
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.AddListener(Refresh);
    }

    public override void HideUI()
    {
        base.HideUI();
        BaseSingle<UIManager>.GetInstance().HideUI("StorefrontUI");
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.RemoveListener(Refresh);
    }

    private void Refresh(EventData e)
    {
        GameManager gm = BaseSingle<GameManager>.GetInstance();
        int time = gm.GamePassTime;
        txt_money.text = gm.Money.ToString();
        txt_coin.text = gm.Coin.ToString();
        // Day is GamePassTime / DAY_SECONDS + 1, and the minute is the seconds within the hour
        // divided by 60: a time of 3725 gives minute 2, shown as "02".
        txt_time.text = string.Format("第{0}天 {1:00}:{2:00}", time / GameConst.DAY_SECONDS + 1, gm.GetCurrHour(), time % 3600 / 60);
    }
}
