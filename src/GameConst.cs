using UnityEngine;

public static class GameConst
{
    public const int DAY_SECONDS = 86400;
    //游戏时间流速：现实一秒等于游戏中的秒数
    public const float GAME_TIME_RATE = 120;
    //新游戏从第一天早上8点开始
    public const int NEW_GAME_TIME = 8 * 3600;

    //街道遮罩颜色
    public static Color dawnColor = new Color(0.4f, 0.4f, 0.7f, 0.3f);
    public static Color duskColor = new Color(0.9f, 0.5f, 0.2f, 0.3f);
    public static Color nightColor = new Color(0.05f, 0.05f, 0.25f, 0.6f);
}
