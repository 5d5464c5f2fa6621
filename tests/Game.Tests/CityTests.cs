/*
 * Checks the city scene's train intro, its parallax strips and the strip reel on their own. Each
 * test calls TestGame.Boot first and then advances simulated time with EngineHost.Run. Every test
 * reads positions straight from transforms. The reel test sorts child x positions so that it can
 * check the wrap-around order and spacing whatever the child order is.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CityTests
{
    [Fact]
    public void TheTrainEasesInWhileTheCameraWaitsThenItPansAndTheMovieEndsOnce()
    {
        TestGame.Boot();
        CitySC sc = new CitySC();
        // The movie takes the scene's own trainLayer. Its completion is counted through OnComplete
        // so the test can prove the event fires exactly once.
        TrainComeInMovice movie = new TrainComeInMovice(sc);
        int ends = 0;
        movie.OnComplete.AddListener(e => ends++);
        movie.TrainComeIn();
        Transform cam = Camera.main.transform;
        EngineHost.Run(1);
        // After one second the train has only just started easing in, while the camera still sits
        // at its starting position.
        Assert.InRange(sc.trainLayer.localPosition.x, -7.2f, -6.8f);
        Assert.Equal(new Vector3(-2.3f, -1.3f, -10), cam.localPosition);
        // After 6.5 seconds in all, the train is at rest at -0.85 and the camera has panned to
        // 2.3, but the movie has not yet reported completion.
        EngineHost.Run(5.5f);
        Assert.Equal(-0.85f, sc.trainLayer.localPosition.x);
        Assert.Equal(2.3f, cam.localPosition.x);
        Assert.Equal(0, ends);
        // Completion fires between 6.5 and 7.5 seconds. The further two seconds show that it never
        // fires again.
        EngineHost.Run(1);
        Assert.Equal(1, ends);
        EngineHost.Run(2);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void TheCityScrollsItsStripsAndStopsThemWhenLeft()
    {
        TestGame.Boot();
        SceneController scenes = BaseSingle<SceneController>.GetInstance();
        scenes.EnterScene(CitySC.SceneName, 0);
        Transform city = TestGame.Root("City(Clone)");
        Transform far = city.Find("farLayer/strip"), near = city.Find("nearLayer/strip");
        // The far strip holds four sprite copies for the reel to cycle.
        Assert.Equal(4, far.childCount);
        Assert.Contains("strip(Clone): SpriteRenderer nearLayer", EngineHost.DescribeScreen());
        EngineHost.Run(1);
        // In the same second the near strip moves farther than the far one (-0.8 against -0.3),
        // which gives the parallax.
        Assert.Equal(-0.3f, far.GetChild(0).localPosition.x, 2);
        Assert.Equal(-0.8f, near.GetChild(0).localPosition.x, 2);
        Assert.True(city.Find("trainLayer").localPosition.x > -11);
        Assert.False(TestGame.Shows("NormalLayer/StorefrontUI(Clone)"));

        // 在城市里店照常营业：卡车到了，店员卸货上架
        EngineHost.Run(40, 0.5f);
        // Entering the street scene deactivates the city root. The near strip's x must then stay
        // fixed for a whole second, which shows that the scroll stopped.
        scenes.EnterScene(StreetSC.SceneName, 1);
        Assert.False(city.gameObject.activeSelf);
        Assert.True(TestGame.Shows("NormalLayer/StorefrontUI(Clone)/streetLayer/StoreClerkEntity(Clone)"));
        float x = near.GetChild(0).localPosition.x;
        EngineHost.Run(1);
        Assert.Equal(x, near.GetChild(0).localPosition.x);
    }

    [Fact]
    public void StripsWrapAroundKeepingTheirGapAndTurnWithTheSignOfTheSpeed()
    {
        TestGame.Boot();
        GameObject go = new GameObject("strip");
        go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/City/test");
        // Starts at speed -1, so the strip moves left. AssertGaps expects neighbouring copies 1.5
        // apart.
        SpriteReelAmination reel = new SpriteReelAmination(go.transform, -1f, 0.5f);
        // The first child is kept so the test can follow it as it wraps.
        Transform first = go.transform.GetChild(0);
        reel.Play();
        // 屏幕半宽3.6：越过左边-4.6的移到最后一个之后
        EngineHost.Run(5);
        float[] xs = Xs(go.transform);
        // Five seconds at speed -1 carries the first copy past the left limit, so it is moved to
        // the rightmost place.
        Assert.Equal(xs.Last(), first.position.x);
        Assert.True(xs[0] > -4.6f);
        AssertGaps(xs);

        reel.Stop();
        EngineHost.Run(1);
        // Stop freezes every copy in place.
        Assert.Equal(xs, Xs(go.transform));

        // 反向后越过右边3.6的移到第一个之前
        Transform second = go.transform.GetChild(1);
        float x = second.position.x;
        reel.Play();
        reel.MoveSpeed = 2f;
        EngineHost.Run(0.5f);
        // Speed 2 for 0.5 s moves a copy exactly one unit to the right.
        Assert.Equal(x + 1, second.position.x, 3);
        // The old rightmost copy crosses the right limit and is moved to the leftmost place.
        Assert.Equal(Xs(go.transform)[0], first.position.x);
        EngineHost.Run(3);
        xs = Xs(go.transform);
        Assert.True(xs.Last() < 3.6f);
        AssertGaps(xs);

        // A speed of zero freezes the strip just as Stop does.
        reel.MoveSpeed = 0;
        EngineHost.Run(1);
        Assert.Equal(xs, Xs(go.transform));
    }

    /// <summary>
    /// Returns the children's world x positions sorted ascending, so hierarchy order doesn't
    /// matter.
    /// </summary>
    static float[] Xs(Transform strip)
    {
        return Enumerable.Range(0, strip.childCount).Select(i => strip.GetChild(i).position.x).OrderBy(x => x).ToArray();
    }

    /// <summary>
    /// Each pair of sorted neighbours must be 1.5 apart, to three decimal places.
    /// </summary>
    static void AssertGaps(float[] xs)
    {
        for (int i = 1; i < xs.Length; i++)
            Assert.Equal(1.5f, xs[i] - xs[i - 1], 3);
    }
}
