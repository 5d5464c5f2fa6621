/*
 * Checks that ConfigManager loads every table and that single value-object rows read their packed
 * cells. Parse builds one object from a one-row JSON string, using LitJson's JsonMapper.ToObject
 * and then the object's EncodeJson. The row tests fill the cell under test into a template through
 * a {0} or {1} placeholder, so each case changes only one field. The assembly attribute makes
 * every test in the assembly run one at a time, and the tests reach shared BaseSingle instances
 * and one engine host.
 */
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConfigTests
{
    /// <summary>
    /// The new() constraint lets any BaseVO subtype be built empty and then filled from the parsed
    /// row.
    /// </summary>
    static T Parse<T>(string row) where T : BaseVO, new()
    {
        T vo = new T();
        vo.EncodeJson(JsonMapper.ToObject(row));
        return vo;
    }

    [Fact]
    public void TablesLoadAndRowsReadBackById()
    {
        ConfigManager config = new ConfigManager();
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The current culture is swapped so the test can prove that decimals such as 0.8 and 0.05
        // parse the same under a comma-decimal culture. The finally block puts the culture back
        // even when loading throws.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // 小数点是逗号的设备
        try { config.LoadConfig(); }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.Equal(0.8f, config.GetClerkAttribVO(1).eloq);
        Assert.Equal(0.05f, config.GetVOList<CommissionVO>()[0].effMinValue);
        // An empty mutex cell gives an empty list, not null.
        Assert.Empty(config.GetClerkPreferenceVO(21).mutex);

        PropsVO props = config.GetPropsVO(1);
        Assert.NotNull(props);
        // profit is derived as price minus cost.
        Assert.Equal(props.price - props.cost, props.profit);
        // Every prop returned for a supplier carries that supplier's ID.
        Assert.All(config.GetPropsWithSupplier(props.supplierID), p => Assert.Equal(props.supplierID, p.supplierID));
        Assert.NotNull(config.GetSupplierVO(props.supplierID));
        Assert.Equal(5, config.GetGameLevelVO(GameLevelType.fame, 5).level);
        // Placeholders such as [recruitCount] are kept verbatim in the conversation lines.
        Assert.Contains(config.GetConvContentVO(114).contentList, g => g.Exists(line => line.Contains("[recruitCount]")));
        Assert.NotNull(config.GetClerkAttribVO(4));
        // An unknown ID gives null rather than an exception.
        Assert.Null(config.GetPropsVO(-1));
        Assert.Null(config.GetSupplierVO(-1));
    }

    [Fact]
    public void CaseAudienceTriplesSkipZerosAndMinusOneLeavesBothEmpty()
    {
        string row = "{\"id\":\"1\",\"name\":\"a\",\"desc\":\"\",\"type\":\"1\",\"subtype\":\"1\",\"assets\":\"c\",\"box\":\"b\",\"condition\":\"0\",\"maintain\":\"0\",\"size\":\"1_1_1\",\"maxCount\":\"4\",\"effect\":\"\",\"price\":\"300\",\"caseSupplierID\":\"1\",\"level\":\"2\",\"feedbackText\":\"\",\"addPop\":\"0\",\"limit\":\"1\",\"effRange\":\"\",\"rangeEff\":\"\",\"audience\":\"{0}\"}";
        // Each triple is type_audience_feedback, and zero parts are skipped. So "1_5_0" adds only
        // audience 1→5, and "2_0_3" adds only feedback 2→3.
        CaseVO vo = Parse<CaseVO>(row.Replace("{0}", "1_5_0,2_0_3"));
        Assert.Equal(new Dictionary<int, int> { { 1, 5 } }, vo.audience);
        Assert.Equal(new Dictionary<int, int> { { 2, 3 } }, vo.audFeedback);

        // A cell of -1 leaves both dictionaries empty, not null.
        vo = Parse<CaseVO>(row.Replace("{0}", "-1"));
        Assert.Empty(vo.audience);
        Assert.Empty(vo.audFeedback);
    }

    [Fact]
    public void PropsTopAudienceKeepsFirstOnTiesAndComboSortsItsFlag()
    {
        string row = "{\"id\":\"1\",\"name\":\"a\",\"icon\":\"i\",\"type\":\"1\",\"level\":\"1\",\"pop\":\"0\",\"like\":\"0\",\"heat\":\"0\",\"cost\":\"10\",\"price\":\"41\",\"appearance\":\"10\",\"quality\":\"20\",\"supplierID\":\"1\",\"relation\":\"0\",\"signCost\":\"0\",\"audience\":\"{0}\"}";
        // Types 2 and 3 tie at 50, and the first one reached (2) is kept as the top type.
        // totalAudience sums 30+50+50 = 130.
        PropsVO props = Parse<PropsVO>(row.Replace("{0}", "1_30,2_50,3_50"));
        Assert.Equal(2, props.topAudienceType);
        Assert.Equal(130, props.totalAudience);
        Assert.Equal(20, props.total);
        // A cell of "0" gives no audience entries and top type 0.
        props = Parse<PropsVO>(row.Replace("{0}", "0"));
        Assert.Equal(0, props.topAudienceType);
        Assert.Empty(props.audience);

        PropsComboVO combo = Parse<PropsComboVO>("{\"id\":\"1\",\"combo\":\"5,2,9\",\"effect\":\"1,10\"}");
        // The combo IDs 5,2,9 are sorted into the flag "2,5,9".
        Assert.Equal("2,5,9", combo.comboFlag);
        // A match needs every combo ID to be present. Extra IDs such as 7 are ignored, and missing
        // 2 fails.
        Assert.True(combo.CheckMatching(new List<int> { 9, 5, 2, 7 }));
        Assert.False(combo.CheckMatching(new List<int> { 9, 5 }));
    }

    [Fact]
    public void ClerkInitWeightedPicksNeverGiveAZeroWeight()
    {
        // The row's ID comes from its source cell. The level weights 0+70+30 give maxLevelValue
        // 100.
        ClerkInitVO vo = Parse<ClerkInitVO>("{\"source\":\"2\",\"level\":\"1,0|2,70|3,30\",\"edu\":\"1,99|4,1\"}");
        Assert.Equal(2, vo.id);
        Assert.Equal(100, vo.maxLevelValue);
        // A fixed seed makes the 2000 draws repeatable.
        Random.InitState(7);
        HashSet<int> levels = new HashSet<int>();
        HashSet<int> edus = new HashSet<int>();
        for (int i = 0; i < 2000; i++)
        {
            levels.Add(vo.GetRandomLevel());
            edus.Add(vo.GetRandomEdu());
        }
        // Level 1 has weight 0 and never comes out. Edu 4 has weight 1 and still appears within
        // 2000 draws.
        Assert.Equal(new HashSet<int> { 2, 3 }, levels);
        Assert.Equal(new HashSet<int> { 1, 4 }, edus);
    }

    [Fact]
    public void OptionalCellsOfPlanNewsMissionsAndConversations()
    {
        string plan = "{\"id\":\"1\",\"name\":\"p\",\"type\":\"1\",\"value\":\"5\",\"time\":\"2\",\"desc\":\"\",\"cost\":\"{0}\",\"condition\":\"{1}\"}";
        // A cost of "0" gives no money cost. A lone condition "3" sets the type and leaves the
        // value at 0.
        PlanVO vo = Parse<PlanVO>(plan.Replace("{0}", "0").Replace("{1}", "3"));
        Assert.Equal(0, vo.costMoney);
        Assert.Equal(3, vo.conditionType);
        Assert.Equal(0, vo.conditionValue);
        // A cost of "100|2" splits into money|coin, and the condition "2,8" into type,value.
        vo = Parse<PlanVO>(plan.Replace("{0}", "100|2").Replace("{1}", "2,8"));
        Assert.Equal(100, vo.costMoney);
        Assert.Equal(2, vo.costCoin);
        Assert.Equal(8, vo.conditionValue);

        string news = "{\"id\":\"1\",\"title\":\"t\",\"effect\":\"\",\"beginTips\":\"\",\"endTips\":\"\",\"weight\":\"1\",\"delay\":\"0\",\"content\":\"a|b\",\"time\":\"3,4\",\"condition\":\"{0}\"}";
        // A condition of -1 is kept as type -1. The time "3,4" gives an effect duration of 4, and
        // the content splits on '|'.
        NewsVO nvo = Parse<NewsVO>(news.Replace("{0}", "-1"));
        Assert.Equal(-1, nvo.conditionType);
        Assert.Equal(4, nvo.effectDuration);
        Assert.Equal(new List<string> { "a", "b" }, nvo.contentList);
        Assert.Equal(6, Parse<NewsVO>(news.Replace("{0}", "2,6")).conditionValue);

        string mission = "{\"id\":\"1\",\"title\":\"t\",\"type\":\"1\",\"time\":\"2\",\"icon\":\"i\",\"desc\":\"\",\"condition\":\"1\",\"cost\":\"500|0\",\"ability\":\"\",\"award\":\"{0}\"}";
        // The award "4,2" becomes {4: 2}, and an empty cell gives an empty dictionary.
        Assert.Equal(new Dictionary<int, int> { { 4, 2 } }, Parse<ClerkMissionVO>(mission.Replace("{0}", "4,2")).award);
        Assert.Empty(Parse<ClerkMissionVO>(mission.Replace("{0}", "")).award);

        ConvContentVO conv = Parse<ConvContentVO>("{\"id\":\"1\",\"content\":\"a|b@c\"}");
        // '@' separates groups and '|' separates the lines within a group.
        Assert.Equal(new List<List<string>> { new List<string> { "a", "b" }, new List<string> { "c" } }, conv.contentList);
    }
}
