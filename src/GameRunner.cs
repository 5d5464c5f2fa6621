using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A repeated call driven by the main runner's frames. (0, 0) calls the handler every frame;
/// otherwise the first call comes after delay seconds and the next ones every interval seconds.
/// The handler gets the seconds since its last call.
/// </summary>
public class GameRunner
{
    private static List<GameRunner> runnerList = new List<GameRunner>();

    private Action<float> handler;
    private float delay;
    private float interval;
    private float waitTime;
    private float passTime;

    public GameRunner(Action<float> handler, float delay, float interval)
    {
        this.handler = handler;
        this.delay = delay;
        this.interval = interval;
    }

    /// <summary>
    /// The MonoBehaviour that ticks the runners and hosts coroutines.
    /// </summary>
    public static MonoBehaviour CurrMainRunner { get; set; }

    //已在运行时不重新计时
    public void Start()
    {
        if (!runnerList.Contains(this))
        {
            waitTime = delay;
            passTime = 0;
            runnerList.Add(this);
        }
    }

    public void Stop()
    {
        runnerList.Remove(this);
    }

    //主循环每帧调用
    public static void UpdateRunners(float deltaTime)
    {
        foreach (GameRunner runner in runnerList.ToArray())
        {
            if (runnerList.Contains(runner))
            {
                runner.Tick(deltaTime);
            }
        }
    }

    private void Tick(float deltaTime)
    {
        passTime += deltaTime;
        waitTime -= deltaTime;
        if (waitTime <= 0)
        {
            waitTime += interval;
            float t = passTime;
            passTime = 0;
            handler(t);
        }
    }
}
