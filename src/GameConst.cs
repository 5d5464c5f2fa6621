/*
 * Tunable constants for game time, store layout, visitors, clerks, the fair and the street tint
 * colours.
 */
using UnityEngine;

public static class GameConst
{
    public const int DAY_SECONDS = 86400;
    //游戏时间流速：现实一秒等于游戏中的秒数
    public const float GAME_TIME_RATE = 120;
    //新游戏从第一天早上8点开始
    public const int NEW_GAME_TIME = 8 * 3600;

    //商店营业时间：9点开门，22点关门
    public const int STORE_OPEN_HOUR = 9;
    public const int STORE_CLOSE_HOUR = 22;
    //商店各层的Y：0为门前，1-5为楼层里的展柜层
    public static readonly float[] STORE_LAYER_POS_Y = { 411, 244, 77, -89, -254, -426 };
    //道具箱的容量
    public const int CASE_BOX_CAPACITY = 10;
    //营业时和展会上每隔多少游戏秒来一位顾客；排队多少秒后不满；参观展柜的秒数；顾客群体数（从1起）
    public const int STORE_VISITOR_INTERVAL = 600;
    public const float PAYMENT_FEEDBACK_TIME = 10;
    public const float VISIT_CASE_TIME = 3;
    public const int VISITOR_TYPE_COUNT = 4;
    //店员体力上限，休息和抽烟的秒数
    public const int CLERK_MAX_HP = 100;
    public const float CLERK_REST_TIME = 5;
    public const float CLERK_SMOKE_TIME = 3;

    //展会：闭展的整点；巴士每隔几小时一班；每种参展道具的数量；每多少人气来一位巴士游客
    public const int FAIR_CLOSE_HOUR = 18;
    public const int FAIR_BUS_INTERVAL = 3;
    public const int FAIR_PROPS_COUNT = 20;
    public const int FAIR_HEAT_PER_VISITOR = 5;
    //每家店每隔多少游戏秒进攻一次（第n家店开展n+1小时后第一次）
    public const int FAIR_ATTACK_INTERVAL = 3600;

    //街道遮罩颜色
    public static Color dawnColor = new Color(0.4f, 0.4f, 0.7f, 0.3f);
    public static Color duskColor = new Color(0.9f, 0.5f, 0.2f, 0.3f);
    public static Color nightColor = new Color(0.05f, 0.05f, 0.25f, 0.6f);
}
