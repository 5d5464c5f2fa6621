/*
 * Keeps one pooled avatar slot per visitor and one per clerk under this panel, keyed by their data
 * objects. The add methods take a slot from StoreCaseVisitorSlotItemUI's pool only for a key not
 * already present. The remove methods return the slot to the pool and report whether anything was
 * removed, and CleanUp returns every slot before the base cleanup.
 */
using System.Collections.Generic;
using UnityEngine;

//陈列柜客流插槽界面
public class StoreCaseVisitorSlotUI : BaseUI
{
    //客流Entity字典
    Dictionary<StoreVisitorEntityData, StoreCaseVisitorSlotItemUI> visitorDic;
    
    //员工Entity字典
    Dictionary<ClerkData, StoreCaseVisitorSlotItemUI> clerkDic;
    
    //构造函数
    public StoreCaseVisitorSlotUI(GameObject _assets) : base(_assets) { }

    //创建新实体
    public static StoreCaseVisitorSlotUI GetNewEntity()
    {
        // Unlike its slot items, the panel itself is not pooled; each call instantiates a new copy
        // of the prefab.
        GameObject _assets = MonoBehaviour.Instantiate(Resources.Load<GameObject>("UI/StoreCaseVisitorSlotUI"));
        StoreCaseVisitorSlotUI itemUI = new StoreCaseVisitorSlotUI(_assets);
        return itemUI;
    }

    //初始化UI
    protected override void InitUI()
    {
        base.InitUI();

        visitorDic = new Dictionary<StoreVisitorEntityData, StoreCaseVisitorSlotItemUI>();
        clerkDic = new Dictionary<ClerkData, StoreCaseVisitorSlotItemUI>();
    }

    //添加客流
    public void AddVisitor(StoreVisitorEntityData etyDA)
    {
        // Adding a visitor that is already present does nothing, so each visitor has at most one
        // slot.
        if (!visitorDic.ContainsKey(etyDA))
        {
            StoreCaseVisitorSlotItemUI itemUI = StoreCaseVisitorSlotItemUI.GetNewEntity();
            itemUI.SetParent(transfrom);
            itemUI.SetData(etyDA);
            itemUI.ShowUI();

            visitorDic.Add(etyDA, itemUI);
        }
    }

    //添加员工
    public void AddClerk(ClerkData clerkDA)
    {
        if (!clerkDic.ContainsKey(clerkDA))
        {
            StoreCaseVisitorSlotItemUI itemUI = StoreCaseVisitorSlotItemUI.GetNewEntity();
            itemUI.SetParent(transfrom);
            itemUI.SetData(clerkDA);
            itemUI.ShowUI();

            clerkDic.Add(clerkDA, itemUI);
        }
    }

    //移除客流
    public bool RemoveVisitor(StoreVisitorEntityData etyDA)
    {
        StoreCaseVisitorSlotItemUI itemUI;
        // The null check makes removal after CleanUp return false instead of throwing.
        if (visitorDic != null && visitorDic.TryGetValue(etyDA,out itemUI))
        {
            StoreCaseVisitorSlotItemUI.RecoveryEntity(itemUI);
            visitorDic.Remove(etyDA);
            return true;
        }
        return false;
    }

    //移除员工
    public bool RemoveClerk(ClerkData clerkDA)
    {
        StoreCaseVisitorSlotItemUI itemUI;
        if (clerkDic != null && clerkDic.TryGetValue(clerkDA, out itemUI))
        {
            StoreCaseVisitorSlotItemUI.RecoveryEntity(itemUI);
            clerkDic.Remove(clerkDA);
            return true;
        }
        return false;
    }

    //清理UI
    public override void CleanUp()
    {
        foreach (StoreCaseVisitorSlotItemUI itemUI in visitorDic.Values)
        {
            StoreCaseVisitorSlotItemUI.RecoveryEntity(itemUI);
        }
        visitorDic.Clear();
        // Both dictionaries are set to null once their slots are recycled, which is why the remove
        // methods test for null.
        visitorDic = null;

        foreach (StoreCaseVisitorSlotItemUI itemUI in clerkDic.Values)
        {
            StoreCaseVisitorSlotItemUI.RecoveryEntity(itemUI);
        }
        clerkDic.Clear();
        clerkDic = null;

        base.CleanUp();
    }
}
