using UnityEngine;

/// <summary>
/// A view object and the code that drives it. The constructor finds the view's parts through
/// InitUI, so a new UI is usable at once.
/// </summary>
public class BaseUI
{
    public GameObject gameObject;
    public RectTransform transfrom;

    public BaseUI(GameObject _assets)
    {
        gameObject = _assets;
        transfrom = _assets.transform as RectTransform;
        InitUI();
    }

    protected virtual void InitUI()
    {
    }

    public virtual void ShowUI()
    {
        gameObject.SetActive(true);
    }

    public virtual void HideUI()
    {
        gameObject.SetActive(false);
    }

    //销毁界面对象
    public virtual void CleanUp()
    {
        Object.Destroy(gameObject);
    }

    protected virtual void AddListener()
    {
    }

    protected virtual void RemoveListener()
    {
    }

    protected T GetComponentByChild<T>(string childName) where T : Component
    {
        return transfrom.GetComponentByChild<T>(childName);
    }

    //保持本地坐标
    public void SetParent(Transform parent)
    {
        transfrom.SetParent(parent, false);
    }
}
