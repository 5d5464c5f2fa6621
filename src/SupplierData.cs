/*
 * Tracks a supplier's runtime state. Assigning id loads its SupplierVO, GetRelationLV turns
 * sellCount into a relation level against the sVO.relation steps, and GetCanSignPropsCount uses
 * that level to count the supplier's props that can still be signed.
 */
using System.Collections.Generic;
using UnityEngine;

//厂商数据
public class SupplierData : BaseVO
{
    public new int id
    {
        get
        {
            return base.id;
        }
        set
        {
            sVO = BaseSingle<ConfigManager>.GetInstance().GetSupplierVO(value);
            base.id = value;
        }
    }
    public SupplierVO sVO;//厂商配置数据
    public int sellCount;//销售数量
    public bool isCorp;//是否已达成战略合作
    public bool isNew;//是否是新开启的厂商
    public List<int> newList;//新解锁的道具列表 - 道具序号

    public override void CleanUp()
    {
        base.CleanUp();
        // newList must be set before CleanUp runs, and id = -1 runs the setter's lookup, whose
        // result the following line discards.
        newList.Clear();
        newList = null;
        id = -1;
        sVO = null;
    }

    public int GetRelationLV()
    {
        int rel = 0;
        int count = sellCount;
        // Steps are consumed cumulatively: with steps 10,20,30 and sellCount 35, 10 leaves 25, 20
        // leaves 5, and 5 falls short of 30, so the level is 2.
        foreach (var relation in sVO.relation)
        {
            if (count >= relation)
            {
                rel++;
                count -= relation;
            }else{
                break;
            }
        }
        return rel;
    }

    public int GetCanSignPropsCount()
    {
        int result = 0;
        // Without strategic cooperation, the count is always 0.
        if (!isCorp)
            return result;

        int lv = GetRelationLV();
        List<PropsVO> plist = BaseSingle<ConfigManager>.GetInstance().GetPropsWithSupplier(id);
        GameManager gm = BaseSingle<GameManager>.GetInstance();

        foreach (var pvo in plist)
        {
            // A prop counts when the relation level reaches its relation value and its inventory
            // entry is not yet signed.
            if (lv >= pvo.relation)
            {
                StorePropsInfoData pi =gm.GetStorePropsInfoData(pvo.id);
                if (!pi.isSign)
                {
                    result++;
                }
            }
        }

        return result;
    }
}
