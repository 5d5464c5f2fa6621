/*
 * LoadConfig fills tableDic once, keyed by VO type, and every getter reads from it afterwards, so
 * it must run before any lookup; a table that was never loaded makes the dictionary index throw
 * KeyNotFoundException. The typed getters only wrap the generic GetVO. GetPropsWithSupplier and
 * GetGameLevelVO instead scan a whole table on every call, so their cost grows with the table's
 * row count.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Every config table, loaded once from Resources/Config/<Name>.json (the VO class name less "VO"),
/// one VO per row through EncodeJson, kept by id. Unknown ids give null.
/// </summary>
public class ConfigManager
{
    /// <summary>
    /// Outer key is the VO type, inner key is each row's id.
    /// </summary>
    private Dictionary<Type, Dictionary<int, BaseVO>> tableDic;

    public void LoadConfig()
    {
        // Later calls return at once, so tables are never reloaded during the session.
        if (tableDic != null)
        {
            return;
        }
        tableDic = new Dictionary<Type, Dictionary<int, BaseVO>>();
        LoadTable<CaseSupplierVO>();
        LoadTable<CaseVO>();
        LoadTable<ClerkAttribVO>();
        LoadTable<ClerkInitVO>();
        LoadTable<ClerkMissionVO>();
        LoadTable<ClerkPreferenceVO>();
        LoadTable<CommissionVO>();
        LoadTable<ConvContentVO>();
        LoadTable<FairClerkVO>();
        LoadTable<FairStoreVO>();
        LoadTable<FeedbackVO>();
        LoadTable<FloorThemeVO>();
        LoadTable<GameLevelVO>();
        LoadTable<GuideVO>();
        LoadTable<NewsVO>();
        LoadTable<PeddleVO>();
        LoadTable<PlanVO>();
        LoadTable<PropsComboVO>();
        LoadTable<PropsVO>();
        LoadTable<QuestVO>();
        LoadTable<VisitorVO>();
        LoadTable<SupplierVO>();
        LoadTable<TalentVO>();
        LoadTable<TaskVO>();
        LoadTable<RecruitListVO>();
        LoadTable<SceneVO>();
    }

    private void LoadTable<T>() where T : BaseVO, new()
    {
        string name = typeof(T).Name;
        // The last two characters are cut, so CaseVO loads Config/Case; a missing asset comes back
        // null from Resources.Load and then fails on .text.
        TextAsset asset = Resources.Load<TextAsset>("Config/" + name.Substring(0, name.Length - 2));
        // The root must be a JSON array, since rows are read by index up to Count.
        JsonData rows = JsonMapper.ToObject(asset.text);
        Dictionary<int, BaseVO> table = new Dictionary<int, BaseVO>();
        for (int i = 0; i < rows.Count; i++)
        {
            T vo = new T();
            vo.EncodeJson(rows[i]);
            // Rows sharing an id overwrite one another, and the last one read wins.
            table[vo.id] = vo;
        }
        tableDic[typeof(T)] = table;
    }

    private T GetVO<T>(int id) where T : BaseVO
    {
        BaseVO vo;
        // On a miss TryGetValue leaves vo null, so the cast below also gives null.
        tableDic[typeof(T)].TryGetValue(id, out vo);
        return vo as T;
    }

    //一张表的全部配置
    public List<T> GetVOList<T>() where T : BaseVO
    {
        List<T> list = new List<T>();
        // The list follows the dictionary's enumeration order, which is not guaranteed to be
        // sorted by id.
        foreach (BaseVO vo in tableDic[typeof(T)].Values)
        {
            list.Add((T)vo);
        }
        return list;
    }

    public TalentVO GetTalentVO(int id)
    {
        return GetVO<TalentVO>(id);
    }

    public TaskVO GetTaskVO(int id)
    {
        return GetVO<TaskVO>(id);
    }

    public SupplierVO GetSupplierVO(int id)
    {
        return GetVO<SupplierVO>(id);
    }

    public PropsVO GetPropsVO(int id)
    {
        return GetVO<PropsVO>(id);
    }

    public VisitorVO GetVisitorVO(int id)
    {
        return GetVO<VisitorVO>(id);
    }

    public ClerkMissionVO GetClerkMissionVO(int id)
    {
        return GetVO<ClerkMissionVO>(id);
    }

    public ConvContentVO GetConvContentVO(int id)
    {
        return GetVO<ConvContentVO>(id);
    }

    public CaseVO GetCaseVO(int id)
    {
        return GetVO<CaseVO>(id);
    }

    public SceneVO GetSceneVO(int id)
    {
        return GetVO<SceneVO>(id);
    }

    //按学历类型取
    public ClerkAttribVO GetClerkAttribVO(int id)
    {
        return GetVO<ClerkAttribVO>(id);
    }

    public ClerkPreferenceVO GetClerkPreferenceVO(int id)
    {
        return GetVO<ClerkPreferenceVO>(id);
    }

    //该经销商的全部道具
    public List<PropsVO> GetPropsWithSupplier(int supplierId)
    {
        List<PropsVO> list = new List<PropsVO>();
        // Linear scan over every prop; an unknown supplier id yields an empty list, never null.
        foreach (PropsVO vo in tableDic[typeof(PropsVO)].Values)
        {
            if (vo.supplierID == supplierId)
            {
                list.Add(vo);
            }
        }
        return list;
    }

    public GameLevelVO GetGameLevelVO(GameLevelType type, int lv)
    {
        foreach (GameLevelVO vo in tableDic[typeof(GameLevelVO)].Values)
        {
            // Returns the first row matching both type and level, or null if none does.
            if (vo.type == (int)type && vo.level == lv)
            {
                return vo;
            }
        }
        return null;
    }
}
