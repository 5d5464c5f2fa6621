/*
 * Shows a full-screen image on the black-screen layer, either set straight to a colour or faded
 * from its current alpha down to zero. FadeOut records the start alpha and restarts the timer, and
 * each runner tick lowers the alpha linearly until the rate reaches 1. The static calls go through
 * Instance, which is assigned only in InitUI, so they rely on ShowUI having initialised the panel
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen colour on the black-screen layer that fades out over a given time, then
/// dispatches OnFadeComplete. Its listeners hide it.
/// </summary>
public class BlackUI : BaseUI
{
    public const string UIName = "BlackUI";
    private static BlackUI Instance;
    /// <summary>
    /// Created on first access and shared by all listeners for the whole session.
    /// </summary>
    private static EventDispatcher<EventData> onFadeCompleteDispatcher;

    private Image img;
    private GameRunner runner;
    private float fadeTime;
    private float passTime;
    private float startAlpha;

    public BlackUI(GameObject _assets) : base(_assets) { }

    public static EventDispatcher<EventData> OnFadeComplete
    {
        get
        {
            if (onFadeCompleteDispatcher == null)
            {
                onFadeCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onFadeCompleteDispatcher;
        }
    }

    //显示为该颜色
    public static void SetDefaultColor(Color color)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        // The alpha of this colour becomes the starting point of the next FadeOut.
        Instance.img.color = color;
    }

    //在time秒内淡出
    public static void FadeOut(float time)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.fadeTime = time;
        Instance.passTime = 0;
        // For example, with a start alpha of 1 and a time of 2, after 0.5 seconds the rate is 0.25
        // and the alpha is 0.75.
        Instance.startAlpha = Instance.img.color.a;
        Instance.runner.Start();
    }

    protected override void InitUI()
    {
        base.InitUI();
        Instance = this;
        img = transfrom.GetComponent<Image>();
        runner = new GameRunner(OnRunnerHandle, 0, 0);
    }

    private void OnRunnerHandle(float t)
    {
        // t is added as elapsed time on each tick.
        passTime += t;
        // Min caps the rate so the alpha never goes below zero on the final tick.
        float rate = Mathf.Min(passTime / fadeTime, 1);
        Color color = img.color;
        color.a = startAlpha * (1 - rate);
        img.color = color;
        if (rate >= 1)
        {
            // The runner is stopped before dispatching, so a listener that calls FadeOut again
            // restarts a fresh fade.
            runner.Stop();
            OnFadeComplete.Dispatcher();
        }
    }
}
