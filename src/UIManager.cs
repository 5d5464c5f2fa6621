using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panels by class name. A panel is made on first use from the view UI/<name> with the BaseUI
/// class of the same name, so its static Instance is set when ShowUI returns.
/// </summary>
public class UIManager
{
    private Dictionary<string, BaseUI> uiDic = new Dictionary<string, BaseUI>();

    public RectTransform NormalLayer { get; set; }
    public RectTransform PopLayer { get; set; }

    public void ShowUI(string uiName, RectTransform parent = null)
    {
        BaseUI ui;
        if (!uiDic.TryGetValue(uiName, out ui))
        {
            GameObject assets = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + uiName));
            ui = (BaseUI)Activator.CreateInstance(Type.GetType(uiName), new object[] { assets });
            uiDic[uiName] = ui;
        }
        ui.SetParent(parent == null ? NormalLayer : parent);
        ui.ShowUI();
    }

    public void HideUI(string uiName)
    {
        BaseUI ui;
        if (uiDic.TryGetValue(uiName, out ui))
        {
            ui.HideUI();
        }
    }
}
