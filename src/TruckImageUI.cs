/*
 * Wraps the truck image: InitUI finds img_truck, and SetAssets loads the sprite named assetsName
 * from Image/Truck under Resources, replacing the sprite shown before.
 */
using UnityEngine;
using UnityEngine.UI;

//车辆的图片
public class TruckImageUI : BaseUI
{
    private Image img_truck;

    public TruckImageUI(GameObject _assets) : base(_assets) { }

    public static TruckImageUI GetNewEntity()
    {
        return new TruckImageUI(Object.Instantiate(Resources.Load<GameObject>("UI/TruckImageUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        img_truck = GetComponentByChild<Image>("img_truck");
    }

    public void SetAssets(string assetsName)
    {
        img_truck.sprite = Resources.Load<Sprite>("Image/Truck/" + assetsName);
    }
}
