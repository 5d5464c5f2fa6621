/*
 * Static factories that instantiate tip prefabs from Resources, fill in an icon or number, and
 * return the RectTransform without a parent for the caller to place. AddAutoRunningTips and
 * OnRunnerHandle share one lazily created GameRunner and a dictionary of remaining distances. Each
 * frame, every registered tip rises at 50 units per second and is destroyed once it has covered
 * its distance, and the runner stops when no tips remain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoreEntityTipsUI
{
    static GameRunner runner;
    /// <summary>
    /// Maps each floating tip to the distance it still has to rise; created at the same time as
    /// runner.
    /// </summary>
    static Dictionary<RectTransform, float> autoRunnerDic;

    /// <summary>
    /// Builds a bare Image object at the sprite's native size; raycastTarget is off so the tip does
    /// not take clicks meant for what lies beneath it.
    /// </summary>
    public static RectTransform GetEffectTipSpriteEntity(string str) {
        GameObject obj = new GameObject();
        Image img = obj.AddComponent<Image>();
        img.sprite = Resources.Load<Sprite>("Image/EffTips/" + str);
        img.SetNativeSize();
        img.raycastTarget = false;
        return img.rectTransform;
    }

    public static RectTransform GetEffectTipAnimaEntity(string str) {
        RectTransform anima = Object.Instantiate(Resources.Load<GameObject>("UI/Tips/EffTips")).transform as RectTransform;
        Image img = anima.GetComponentByChild<Image>("popup");
        img.sprite = Resources.Load<Sprite>("Image/EffTips/" + str);
        img.SetNativeSize();
        return anima;
    }

    public static RectTransform GetTipEntity(string str)
    {
        RectTransform obj = Object.Instantiate(Resources.Load<GameObject>("UI/Tips/" + str)).transform as RectTransform;
        return obj;
    }

    public static RectTransform GetExpTipEntity()
    {
        RectTransform obj = Object.Instantiate(Resources.Load<GameObject>("UI/Tips/TipsXpUp")).transform as RectTransform;
        return obj;
    }

    public static RectTransform GetTipsCoinEntity(int num)
    {
        RectTransform obj = Object.Instantiate(Resources.Load<GameObject>("UI/Tips/TipsCoin")).transform as RectTransform;
        RectTransform childObj = obj.GetComponentByChild<RectTransform>("obj");
        Text txt_num = childObj.GetComponentByChild<Text>("txt_num");
        // A zero amount hides the number entirely. Any other value shows as plain digits here,
        // with a "+" prefix in the cash and pop tips and an "x" prefix in the props tip.
        if (num == 0)
        {
            txt_num.gameObject.SetActive(false);
        }
        else
        {
            txt_num.text = string.Empty + num;
        }

        return obj;
    }

    public static RectTransform GetCompleteTipEntity()
    {
        RectTransform obj = Object.Instantiate(Resources.Load<GameObject>("UI/Tips/TipsDone")).transform as RectTransform;
        return obj;
    }

    public static RectTransform GetNewCashTipEntity(int num)
    {
        RectTransform obj = Object.Instantiate(Resources.Load<GameObject>("UI/Tips/TipsCash")).transform as RectTransform;
        RectTransform childObj = obj.GetComponentByChild<RectTransform>("obj");
        Text txt_num = childObj.GetComponentByChild<Text>("txt_num");
        if (num == 0)
        {
            txt_num.gameObject.SetActive(false);
        }
        else
        {
            txt_num.text = "+" + num;
        }

        return obj;
    }

    public static RectTransform GetNewPopTipEntity(int num)
    {
        RectTransform obj = Object.Instantiate(Resources.Load<GameObject>("UI/Tips/TipsPop")).transform as RectTransform;
        RectTransform childObj = obj.GetComponentByChild<RectTransform>("obj");
        Text txt_num = childObj.GetComponentByChild<Text>("txt_num");
        if (num == 0)
        {
            txt_num.gameObject.SetActive(false);
        }
        else
        {
            txt_num.text = "+" + num;
        }

        return obj;
    }

    public static RectTransform GetNewRatingTipEntity(int num)
    {
        string path;
        // Only a positive amount uses the rating tip; zero and negative amounts both get the
        // dislike tip.
        if (num > 0)
            path = "UI/Tips/TipsRating";
        else
            path = "UI/Tips/TipsDIslike";
        RectTransform obj = Object.Instantiate(Resources.Load<GameObject>(path)).transform as RectTransform;
        return obj;
    }

    public static RectTransform GetBuyPropsTipEntity(string icon)
    {
        RectTransform obj = Object.Instantiate(Resources.Load<GameObject>("UI/Tips/TipsBuyProps")).transform as RectTransform;
        RectTransform childObj = obj.GetComponentByChild<RectTransform>("obj");
        Image img_icon = childObj.GetComponentByChild<Image>("img_icon");
        img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + icon);
        img_icon.SetNativeSize();
        return obj;
    }

    public static RectTransform GetNewPropsTipEntity(string icon, int count)
    {
        RectTransform obj = Object.Instantiate(Resources.Load<GameObject>("UI/Tips/TipsProps")).transform as RectTransform;
        RectTransform childObj = obj.GetComponentByChild<RectTransform>("obj");
        Text txt_num = childObj.GetComponentByChild<Text>("txt_num");
        if (count == 0)
        {
            txt_num.gameObject.SetActive(false);
        }
        else
        {
            txt_num.text = "x" + count;
        }
        childObj = childObj.GetComponentByChild<RectTransform>("obj_icon");
        Image img_icon = childObj.GetComponentByChild<Image>("icon");
        img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + icon);
        img_icon.SetNativeSize();

        return obj;
    }

    public static void AddAutoRunningTips(RectTransform tip, float dis)
    {
        if (runner == null)
        {
            runner = new GameRunner(OnRunnerHandle, 0f, 0f);
            autoRunnerDic = new Dictionary<RectTransform, float>();
        }
        // Registering a tip that is already moving resets its remaining distance instead of adding
        // to it.
        if (!autoRunnerDic.ContainsKey(tip))
        {
            autoRunnerDic.Add(tip, dis);
        }
        else
        {
            autoRunnerDic[tip] = dis;
        }
        // Started on every call, so a runner that stopped after the last tip finished resumes.
        runner.Start();
    }

    static void OnRunnerHandle(float t)
    {
        // Keys are copied because tips are removed from the dictionary inside the loop.
        List<RectTransform> keyList = new List<RectTransform>(autoRunnerDic.Keys);
        foreach (RectTransform tip in keyList)
        {
            Vector2 aPos = tip.anchoredPosition;
            // The step uses Time.deltaTime, not the argument t. At 60 frames per second a step is
            // about 0.83 units, so a distance of 100 takes roughly two seconds.
            float dis = Time.deltaTime * 50;
            aPos.y += dis;
            tip.anchoredPosition = aPos;
            float remainDis = autoRunnerDic[tip];
            remainDis -= dis;
            // The full step is applied before the remaining distance is checked, so a tip can
            // overshoot its distance slightly on its last frame.
            if (remainDis <= 0)
            {
                autoRunnerDic.Remove(tip);
                Object.Destroy(tip.gameObject);
            }
            else
            {
                autoRunnerDic[tip] = remainDis;
            }
        }

        if (autoRunnerDic.Count <= 0)
        {
            runner.Stop();
        }
    }
}
