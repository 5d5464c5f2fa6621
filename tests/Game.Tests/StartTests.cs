/*
 * Checks the game state right after boot and how the street follows game time. After one engine
 * second the top bar shows the street name, 5000 money and day 1 08:02, with two clerks hired. The
 * day-part test runs the engine in half-second steps and checks the night mask color and the star
 * and moon layers at hours 17, 20 and 5. The last test calls the seconds-to-day-part function
 * directly at its boundaries.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGameStartsOnTheStreetWithItsTopBar()
    {
        TestGame.Boot();
        EngineHost.Run(1);
        string screen = EngineHost.DescribeScreen();
        Assert.Contains("txt_name: Text \"老街\"", screen);
        Assert.Contains("txt_money: Text \"5000\"", screen);
        // One engine second shows 08:02, which matches 30 engine seconds per game hour (2 game
        // minutes per second). The later Run calls are sized on that rate.
        Assert.Contains("txt_time: Text \"第1天 08:02\"", screen);
        Assert.Contains("assets: SpriteRenderer street_01", screen);
        Assert.False(TestGame.Shows("BlackScreenLayer/BlackUI(Clone)"));
        Assert.Equal(2, BaseSingle<GameManager>.GetInstance().GetClerkDic().Count);
    }

    [Fact]
    public void TheStreetTurnsToDuskNightAndDawnAsGameTimePasses()
    {
        TestGame.Boot();
        Transform street = TestGame.Root("Street(Clone)");
        GameManager gm = BaseSingle<GameManager>.GetInstance();
        // 9 * 30 s covers the nine hours from 08:00 to 17:00, and the extra 5 s lands just past
        // the hour.
        EngineHost.Run(9 * 30 + 5, 0.5f);
        Assert.Equal(17, gm.GetCurrHour());
        Assert.True(street.Find("nightMask").gameObject.activeSelf);
        Assert.True(street.Find("nightMask").GetComponent<SpriteRenderer>().color == GameConst.duskColor);
        Assert.False(street.Find("starLayer").gameObject.activeSelf);

        // Another 3 * 30 s moves the clock to 20:00, when the mask turns to night color and the
        // stars and moon appear.
        EngineHost.Run(3 * 30, 0.5f);
        Assert.Equal(20, gm.GetCurrHour());
        Assert.True(street.Find("nightMask").GetComponent<SpriteRenderer>().color == GameConst.nightColor);
        Assert.True(street.Find("starLayer").gameObject.activeSelf);
        Assert.True(street.Find("moonLayer").gameObject.activeSelf);
        Assert.Equal(0, street.Find("moonLayer").eulerAngles.z);

        // Nine more hours wrap past midnight to 05:00, bringing the dawn color and hiding the
        // moon.
        EngineHost.Run(9 * 30, 0.5f);
        Assert.Equal(5, gm.GetCurrHour());
        Assert.True(street.Find("nightMask").GetComponent<SpriteRenderer>().color == GameConst.dawnColor);
        Assert.False(street.Find("moonLayer").gameObject.activeSelf);
    }

    [Fact]
    public void EnteringScene101ShowsItsNoviceConversationOnce()
    {
        TestGame.Boot();
        SceneController scenes = BaseSingle<SceneController>.GetInstance();
        // The first entry into scene 101 opens a two-line novice conversation.
        scenes.EnterScene(StreetSC.SceneName, 101);
        Assert.True(TestGame.Shows("PopLayer/ConversationUI(Clone)"));
        Text content = TestGame.Root("UIRoot").Find("PopLayer/ConversationUI(Clone)/txt_content").GetComponent<Text>();
        Assert.Equal("这就是我们的小街", content.text);
        Button next = TestGame.Root("UIRoot").Find("PopLayer/ConversationUI(Clone)").GetComponent<Button>();
        next.onClick.Invoke();
        Assert.Equal("以后就在这里开店了", content.text);
        next.onClick.Invoke();
        Assert.False(TestGame.Shows("PopLayer/ConversationUI(Clone)"));

        // Leaving for scene 1 and coming back to 101 shows no conversation, so it plays only once.
        // The street sprite still follows scene 101.
        scenes.EnterScene(StreetSC.SceneName, 1);
        scenes.EnterScene(StreetSC.SceneName, 101);
        Assert.False(TestGame.Shows("PopLayer/ConversationUI(Clone)"));
        Assert.Equal("street_101", TestGame.Root("Street(Clone)").Find("assets").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void PartsOfTheDayChangeAtTheirHours()
    {
        int day = GameConst.DAY_SECONDS;
        // The argument is in seconds. 5 * 3600 - 1 (04:59:59) is still night and 5 * 3600 is dawn.
        // Whole DAY_SECONDS offsets leave the result unchanged.
        Assert.Equal(DayTimeType.night, DateTimeUtility.FormatMorningEvening(5 * 3600 - 1));
        Assert.Equal(DayTimeType.dawn, DateTimeUtility.FormatMorningEvening(5 * 3600));
        Assert.Equal(DayTimeType.dayTime, DateTimeUtility.FormatMorningEvening(day + 7 * 3600));
        Assert.Equal(DayTimeType.dusk, DateTimeUtility.FormatMorningEvening(17 * 3600));
        Assert.Equal(DayTimeType.night, DateTimeUtility.FormatMorningEvening(2 * day + 20 * 3600));
    }
}
