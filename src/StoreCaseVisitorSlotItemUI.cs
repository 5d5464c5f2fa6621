/*
 * Pooled avatar slot that shows either a visitor's NPC icon or a clerk's head image at native
 * size. GetNewEntity reuses the first pooled instance or instantiates the prefab, and
 * RecoveryEntity hides an item, moves it under the pool layer and returns it to the shared static
 * pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//陈列柜客流插槽UI
public class StoreCaseVisitorSlotItemUI : BaseUI
{
    Image img;              //头像图片

    //构造函数
    public StoreCaseVisitorSlotItemUI(GameObject _assets) : base(_assets) { }

    //创建新Entity
    public static StoreCaseVisitorSlotItemUI GetNewEntity()
    {
        StoreCaseVisitorSlotItemUI itemUI;
        if (poolItemList.Count > 0)
        { //缓存池中有对象
            itemUI = poolItemList[0];
            poolItemList.RemoveAt(0);
        }
        else
        {
            GameObject _assets = GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreCaseVisitorSlotItemUI"));
            itemUI = new StoreCaseVisitorSlotItemUI(_assets);
        }
        return itemUI;
    }

    //回收对象
    public static void RecoveryEntity(StoreCaseVisitorSlotItemUI item)
    {
        item.HideUI();
        item.SetParent(UITools.PoolLayer);
        poolItemList.Add(item);
    }

    //初始化UI
    protected override void InitUI()
    {
        base.InitUI();

        img = GetComponentByChild<Image>("Image");
    }

    //设置数据
    public void SetData(StoreVisitorEntityData etyDA)
    {
        // The sprite path is built from the icon name under Image/Npc, or under Image/Clerk in the
        // clerk overload.
        img.sprite = Resources.Load<Sprite>("Image/Npc/" + etyDA.sviDA.vVO.icon);
        img.SetNativeSize();
    }

    //设置数据
    public void SetData(ClerkData clerkDA)
    {
        img.sprite = Resources.Load<Sprite>("Image/Clerk/" + clerkDA.headAssets);
        img.SetNativeSize();
    }

    //关闭UI
    public override void HideUI()
    {
        base.HideUI();
    }

    //缓存池
    private static List<StoreCaseVisitorSlotItemUI> poolItemList = new List<StoreCaseVisitorSlotItemUI>();
}
