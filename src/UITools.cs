using UnityEngine;

/// <summary>
/// Layers of the UI root that the start builds.
/// </summary>
public static class UITools
{
    //回收的界面放在此层
    public static RectTransform PoolLayer { get; set; }

    public static RectTransform BlackScreenLayer { get; set; }
}
