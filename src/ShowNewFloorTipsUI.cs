/*
 * Shows a new-floor tip on the black-screen layer, with bloom effects spawned while it is open. A
 * GameRunner started on show calls RunnerHandle, which places a short-lived bloom at a random
 * spot; hiding stops the runner. Pressing the button hides the panel through UIManager. HideUI
 * then fires OnHide and removes its listeners.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowNewFloorTipsUI : BaseUI
{
    private static ShowNewFloorTipsUI Instance;

    /// <summary>
    /// 事件派发
    /// </summary>
    /// <value>The on hide.</value>
    private static EventDispatcher<EventData> onHideDispatcher;

    /// <summary>
    /// 界面名
    /// </summary>
    public const string UIName = "ShowNewFloorTipsUI";

    private Button btn;

    private GameRunner runner;
    public ShowNewFloorTipsUI(GameObject _assets) : base(_assets) { }


    public static void ShowShowNewFloorTipsUI()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
    }

    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();

        btn = GetComponentByChild<Button>("btn");
        // The runner is created once here and reused across showings. ShowUI starts it and HideUI
        // stops it.
        runner = new GameRunner(RunnerHandle, 3.5f, 0.5f);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        runner.Start();

        EventData pauseGame = new EventData("PAUSE_GAME");
        pauseGame.SetParameter("ui", this);
        pauseGame.Send();
        pauseGame.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        runner.Stop();

        // Listeners are dropped right after dispatch, so each OnHide subscription fires once and
        // must be added again before the next showing.
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }

        EventData playGame = new EventData("PLAY_GAME");
        playGame.SetParameter("ui", this);
        playGame.Send();
        playGame.CleanUp();
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }

    private void OnBtnClickHandle()
    {
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    private void RunnerHandle(float t)
    {
        // Each call spawns one ani_bloom under this panel. Its x is an integer from -400 to 399
        // and its y an integer from -700 to 699, because the int Random.Range excludes its
        // maximum. The bloom is scaled by a factor from 0.5 to 1.
        GameObject item = GameObject.Instantiate(Resources.Load<GameObject>("UI/ani_bloom"));
        item.transform.SetParent(transfrom);
        (item.transform as RectTransform).anchoredPosition = new Vector2(Random.Range(-400, 400), Random.Range(-700, 700));
        (item.transform as RectTransform).localScale = Vector3.one * Random.Range(0.5f, 1f);

        // Each bloom is destroyed after one second, so blooms do not pile up while the runner
        // keeps going.
        GameObject.Destroy(item, 1);
    }
    
}
