/*
 * Holds one clerk's record: art asset names, education, level, pay, stamina, the six base
 * attributes and their separate add-bonuses, and skill ids. The formulas always sum a base
 * attribute with its add field.
 */
using System.Collections.Generic;

//店员数据
public class ClerkData : BaseVO
{
    public string name;
    public string headAssets;//头像
    public string bodyAssets;//形象
    public int eduType;//学历
    public int baseLV;//等级
    public int salary;//工资
    /// <summary>
    /// Starts each clerk at the game's maximum stamina.
    /// </summary>
    public int hp = GameConst.CLERK_MAX_HP;//体力
    public int missionId;//进修计划ID
    //基础属性
    public int speed;
    public int cashier;
    public int eloq;
    public int arrange;
    public int carry;
    public int restock;
    //属性加成
    public int addSpeed;
    public int addCashier;
    public int addEloq;
    public int addArrange;
    public int addCarry;
    public int addRestock;
    public int skillMaxCount;//技能槽数量
    public List<int> skills = new List<int>();//技能ID

    //体力用完
    public bool IsTired
    {
        // hp can drop below zero, and any value at or below zero counts as tired.
        get { return hp <= 0; }
    }

    public string ColorName
    {
        get
        {
            // Level 1 and any unlisted level share the green colour.
            switch (baseLV)
            {
                case 2:
                    // The result is rich-text markup wrapping the name; for example, a level-3
                    // clerk gets the third colour tag.
                    return "<color=#00deff>" + name + "</color>";
                case 3:
                    return "<color=#ffcc00>" + name + "</color>";
                default:
                    return "<color=#00ff00>" + name + "</color>";
            }
        }
    }
}
