/*
 * Scans the running news for effect codes. Each lookup returns the first match in list order, or a
 * neutral value when nothing matches.
 */
using System.Collections.Generic;

//新闻：正在进行的新闻及其效果
public class NewsManager
{
    public List<NewsVO> currNewsList = new List<NewsVO>();

    //效果"2,供应商ID"的新闻让该供应商停止供货，没有时为-1
    public int Get停供供应商()
    {
        foreach (NewsVO vo in currNewsList)
        {
            string[] temp = vo.effect.Split(',');
            if (temp[0] == "2")
                return int.Parse(temp[1]);
        }
        return -1;
    }

    //效果"1,折扣百分比"的新闻让家具城打折，没有时为1
    public float Get家具城折扣()
    {
        foreach (NewsVO vo in currNewsList)
        {
            string[] temp = vo.effect.Split(',');
            if (temp[0] == "1")
                return 1 - int.Parse(temp[1]) / 100f;
        }
        return 1;
    }
}
