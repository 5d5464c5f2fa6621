/*
 * Plays a short intro on one GameRunner. The train layer slides in from x -11. After 1.5 s the
 * camera pans right from -2.3 to 2.3 with the background kept aligned, and 0.5 s later OnComplete
 * is dispatched. Steps run as handlers in the multicast fun, each removing itself when done, and
 * the runner stops on the first tick with fun empty.
 */
using UnityEngine;

/// <summary>
/// 火车進站電影
/// </summary>
public class TrainComeInMovice
{
    private EventDispatcher<EventData> onCompleteDispatcher;
    public EventDispatcher<EventData> OnComplete
    {
        get
        {
            // Created on first access; if nothing ever reads OnComplete, WaitFun skips the
            // dispatch.
            if (onCompleteDispatcher == null) onCompleteDispatcher = new EventDispatcher<EventData>();
            return onCompleteDispatcher;
        }
    }
    private CitySC sc;
    private GameRunner runner;
    private System.Action fun;
    private float camWaitTime;

    public TrainComeInMovice(CitySC _sc)
    {
        sc = _sc;
        runner = new GameRunner(OnRunnerHandle, 0f, 0f);
    }

    public void TrainComeIn()
    {
        Vector3 pos = sc.trainLayer.localPosition;
        pos.x = -11;
        sc.trainLayer.localPosition = pos;
        fun += TrainComeInFun;
        camWaitTime = 1.5f;
        pos = Camera.main.transform.localPosition;
        pos.x = -2.3f; pos.y = -1.3f;
        Camera.main.transform.localPosition = pos;
        sc.AlignmentBgLayer(pos);
        fun += CameraMoveFun;
        runner.Start();
    }

    private void OnRunnerHandle(float t)
    {
        if (fun == null)
        {
            runner.Stop();
        }
        else
        {
            fun();
        }
    }

    /// <summary>
    /// 火車進站
    /// </summary>
    private void TrainComeInFun()
    {
        Vector3 pos = sc.trainLayer.localPosition;
        // Speed shrinks with distance to 0, easing in: 5 units/s at x -11 and about 0.39 at -0.85,
        // where the train stops.
        float moveSpeed = (0 - pos.x) / 11 * 5;
        pos.x += moveSpeed * Time.deltaTime;
        if (pos.x >= -0.85f)
        {
            pos.x = -0.85f;
            fun -= TrainComeInFun;
        }
        sc.trainLayer.localPosition = pos;
    }

    /// <summary>
    /// 相機移動
    /// </summary>
    private void CameraMoveFun()
    {
        if (camWaitTime >= 0)
        {
            camWaitTime -= Time.deltaTime;
            return;
        }
        Vector3 pos = Camera.main.transform.localPosition;
        // Pans at one unit per second, so the 4.6 units take about 4.6 s.
        pos.x += Time.deltaTime;
        if (pos.x >= 2.3f)
        {
            pos.x = 2.3f;
            fun -= CameraMoveFun;
            fun += WaitFun;
            camWaitTime = 0.5f;
        }
        // The background is aligned to the clamped camera position.
        sc.AlignmentBgLayer(pos);
        Camera.main.transform.localPosition = pos;
    }

    /// <summary>
    /// 等待結束
    /// </summary>
    private void WaitFun()
    {
        // Counts down while the time is not yet negative, so this step ends on the frame after it
        // drops below zero.
        if (camWaitTime >= 0)
        {
            camWaitTime -= Time.deltaTime;
            return;
        }
        fun -= WaitFun;
        if (onCompleteDispatcher != null) onCompleteDispatcher.Dispatcher(null);
    }
}
