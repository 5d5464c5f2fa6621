/*
 * Holds one talent's runtime state; assigning id through this type also loads its TalentVO from
 * ConfigManager, because the property hides BaseVO.id.
 */
using UnityEngine;

//个人技数据
public class TalentData : BaseVO
{
    public new int id
    {
        get { return base.id; }
        set
        {
            tVO = BaseSingle<ConfigManager>.GetInstance().GetTalentVO(value);
            base.id = value;
        }
    }
    public TalentVO tVO;//个人技配置数据
    public bool isActivity;//是否已激活
    public bool isOpen;//是否已开启
    public int completeTime;//已完成的次数
}
