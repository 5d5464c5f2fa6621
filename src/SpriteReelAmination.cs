/*
 * Scrolls a row of sprite clones horizontally, wrapping them around to make an endless strip. The
 * constructor lays clones side by side, spaced by gap, until the row spans twice the computed
 * screen width, then removes the original's renderer. Play picks a left or right step from the
 * sign of moveSpeed and starts a GameRunner whose ticks call that step. itemList stays ordered
 * left to right, which the wrap logic relies on.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 序列帧轉盤動畫
/// </summary>
public class SpriteReelAmination
{
    /// <summary>
    /// 是否开始
    /// </summary>
    private bool isPlaying;
    /// <summary>
    /// 循环对象
    /// </summary>
    private List<Transform> itemList;
    /// <summary>
    /// 循环物体个数
    /// </summary>
    private int itemCount;
    /// <summary>
    /// 每个物体长度
    /// </summary>
    private float itemWidth;
    /// <summary>
    /// 屏幕宽度
    /// </summary>
    private float screenWidth;
    /// <summary>
    /// 间隔
    /// </summary>
    private float gap;
    /// <summary>
    /// 移动速度
    /// </summary>
    private float moveSpeed;
    private GameRunner runner;
    private System.Action runnerFun;
    /// <summary>
    /// 是否关联时间缩放
    /// </summary>
    private bool unscaledTime;

    public SpriteReelAmination(Transform assets, float _moveSpeed, float _gap, bool _unscaledTime = false)
    {
        moveSpeed = _moveSpeed;
        gap = _gap;
        unscaledTime = _unscaledTime;

        SpriteRenderer render = assets.GetComponent<SpriteRenderer>();
        // Orthographic size is half the view height, so the aspect ratio times it gives half the
        // view width in world units.
        screenWidth = (float)Screen.width / Screen.height * Camera.main.orthographicSize;
        itemList = new List<Transform>();
        itemWidth = render.sprite.rect.width * 0.01f;
        float posX = -itemWidth;
        Transform itemU = assets;
        while (true)
        {
            posX += itemWidth;
            itemU = GameObject.Instantiate(itemU.gameObject).transform;
            itemU.SetParent(assets);
            itemU.localPosition = new Vector2(posX, 0);
            itemList.Add(itemU);
            // Clones go at 0, w+gap, 2(w+gap) and so on until one reaches 2 * screenWidth: width
            // 4, gap 1 and screenWidth 5 give clones at 0, 5 and 10.
            if (posX >= screenWidth * 2)
            {
                break;
            }
            posX += gap;
        }
        itemCount = itemList.Count;
        runner = new GameRunner(OnRunnerHandle, 0f, 0f);
        // The clones keep their own renderers, and removing the original's stops the parent from
        // drawing too.
        GameObject.Destroy(render);
        isPlaying = false;
    }

    public void Play()
    {
        if (isPlaying) return;
        if (moveSpeed > 0)
        {
            runnerFun = MoveRightFun;
        }
        else if (moveSpeed < 0)
        {
            runnerFun = MoveLeftFun;
        }
        else
        {
            // Zero speed has no direction, so Play just stops.
            Stop(); return;
        }
        isPlaying = true;
        runner.Start();
    }

    public void Stop()
    {
        isPlaying = false;
        runnerFun = null;
        runner.Stop();
    }

    private void OnRunnerHandle(float t)
    {
        runnerFun();
    }

    /// <summary>
    /// 向左移动
    /// </summary>
    private void MoveLeftFun()
    {
        float deltaTime;
        if (unscaledTime)
        {
            deltaTime = Time.unscaledDeltaTime;
        }
        else
        {
            deltaTime = Time.deltaTime;
        }
        float deltaDis = moveSpeed * deltaTime;
        Vector3 pos;
        Transform item;
        // Walks right to left, so moving a wrapped item to the end never shifts an item not yet
        // moved this frame. An item past -(itemWidth + screenWidth) jumps to one item plus gap
        // right of the current last; if it is the last itself, it goes to x = itemWidth.
        for (int i = itemCount - 1; i >= 0; i--)
        {
            item = itemList[i];
            pos = item.position;
            pos.x += deltaDis;
            if (pos.x <= -(itemWidth + screenWidth))
            {
                if (i == itemCount - 1)
                {
                    pos.x = itemWidth;
                }
                else
                {
                    pos.x = itemList[itemCount - 1].position.x + itemWidth + gap;
                    itemList.Remove(item); itemList.Add(item);
                }
            }
            item.position = pos;
        }
    }

    /// <summary>
    /// 向右移动
    /// </summary>
    private void MoveRightFun()
    {
        float deltaTime;
        if (unscaledTime)
        {
            deltaTime = Time.unscaledDeltaTime;
        }
        else
        {
            deltaTime = Time.deltaTime;
        }
        Vector3 pos;
        Transform item;
        // Mirrors MoveLeftFun by walking left to right. An item reaching screenWidth goes one item
        // plus gap left of the current first and is inserted at index 0.
        for (int i = 0; i < itemCount; i++)
        {
            item = itemList[i];
            pos = item.position;
            pos.x += (moveSpeed * deltaTime);
            if (pos.x >= screenWidth)
            {
                if (i == 0)
                {
                    pos.x = -itemWidth;
                }
                else
                {
                    pos.x = itemList[0].position.x - itemWidth - gap;
                    itemList.Remove(item); itemList.Insert(0, item);
                }
            }
            item.position = pos;
        }
    }

    public float MoveSpeed
    {
        get
        {
            return moveSpeed;
        }
        set
        {
            moveSpeed = value;
            // Changing the sign while playing switches direction at once; setting zero stops the
            // reel.
            if (isPlaying)
            {
                if (moveSpeed > 0)
                {
                    runnerFun = MoveRightFun;
                }
                else if (moveSpeed < 0)
                {
                    runnerFun = MoveLeftFun;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}
