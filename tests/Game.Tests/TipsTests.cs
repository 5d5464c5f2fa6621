/*
 * Tests for the tip factories in StoreEntityTipsUI, its auto-running tips and AudienceIconUI,
 * driven through frames with EngineHost. Each test calls TestGame.Boot first, so it can build tips
 * without depending on earlier tests.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TipsTests
{
    /// <summary>
    /// Every numeric tip keeps its label at the child path obj/txt_num, so one lookup serves all
    /// the count checks.
    /// </summary>
    static Text Num(RectTransform tip) { return tip.Find("obj/txt_num").GetComponent<Text>(); }

    [Fact]
    public void FactoriesFillTheirTipsAndRunningTipsRiseUntilTheirDistanceIsUsed()
    {
        TestGame.Boot();
        Assert.Equal("5", Num(StoreEntityTipsUI.GetTipsCoinEntity(5)).text);
        Assert.Equal("+7", Num(StoreEntityTipsUI.GetNewCashTipEntity(7)).text);
        RectTransform props = StoreEntityTipsUI.GetNewPropsTipEntity("cola", 3);
        Assert.Equal("x3", Num(props).text);
        Assert.Equal("cola", props.Find("obj/obj_icon/icon").GetComponent<Image>().sprite.name);
        Assert.Equal("tea", StoreEntityTipsUI.GetBuyPropsTipEntity("tea").Find("obj/img_icon").GetComponent<Image>().sprite.name);
        Assert.Equal("star", StoreEntityTipsUI.GetEffectTipAnimaEntity("star").Find("popup").GetComponent<Image>().sprite.name);
        Assert.False(StoreEntityTipsUI.GetEffectTipSpriteEntity("star").GetComponent<Image>().raycastTarget);

        RectTransform tip = StoreEntityTipsUI.GetExpTipEntity(), other = StoreEntityTipsUI.GetCompleteTipEntity();
        // The other tip's much larger distance keeps it alive, showing that removal happens per
        // tip.
        StoreEntityTipsUI.AddAutoRunningTips(tip, 10);
        StoreEntityTipsUI.AddAutoRunningTips(other, 100);
        EngineHost.Run(3 / 30f);
        // The height asserted below is already past the first 10, so the test relies on this
        // second call on the same tip keeping it running.
        StoreEntityTipsUI.AddAutoRunningTips(tip, 10);
        EngineHost.Run(5 / 30f);
        // 13.3–13.4 is where the tip sits after eight frames of 1/30 s.
        Assert.InRange(tip.anchoredPosition.y, 13.3f, 13.4f);
        EngineHost.Step(1 / 30f);
        // Unity's overloaded equality makes a destroyed object compare equal to null.
        Assert.True(tip == null);
        Assert.False(other == null);
    }

    [Fact]
    public void RatingTipsSplitOnPositiveAndZeroCountsHideTheNumber()
    {
        TestGame.Boot();
        Assert.Equal("TipsRating(Clone)", StoreEntityTipsUI.GetNewRatingTipEntity(1).name);
        // Zero counts as negative.
        Assert.Equal("TipsDIslike(Clone)", StoreEntityTipsUI.GetNewRatingTipEntity(0).name);
        Assert.Equal("TipsDIslike(Clone)", StoreEntityTipsUI.GetNewRatingTipEntity(-1).name);
        Assert.False(Num(StoreEntityTipsUI.GetTipsCoinEntity(0)).gameObject.activeSelf);
        Assert.False(Num(StoreEntityTipsUI.GetNewCashTipEntity(0)).gameObject.activeSelf);
        Assert.False(Num(StoreEntityTipsUI.GetNewPopTipEntity(0)).gameObject.activeSelf);
        Assert.False(Num(StoreEntityTipsUI.GetNewPropsTipEntity("cola", 0)).gameObject.activeSelf);
    }

    [Fact]
    public void AudienceIconsAreReplacedBySetIcons()
    {
        TestGame.Boot();
        AudienceIconUI icons = new AudienceIconUI(new GameObject("icons"));
        icons.SetIcons(new List<int> { 1, 2, 3 });
        // The step lets the frame finish before the children are counted.
        EngineHost.Step(1 / 30f);
        Assert.Equal(3, icons.transfrom.childCount);
        icons.SetIcons(new List<int> { 4 });
        EngineHost.Step(1 / 30f);
        Assert.Equal(1, icons.transfrom.childCount);
    }
}
