/*
 * Maps one feedback score band, minRange to maxRange from the value cell, to an effect and a
 * level.
 */
using System.Globalization;
using UnityEngine;


//反馈评论的数据
public class FeedbackVO : BaseVO{	
	public int minRange;//范围
	public int maxRange;
	public float effect;//效果
	public int level;//等级
	public override void EncodeJson(LitJson.JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());

		string[] range = jsonData["value"].ToString().Split(',');
		this.minRange = int.Parse(range[0]);
		this.maxRange = int.Parse(range[1]);
		// effect is stored as a percentage, so 15 becomes 0.15.
		this.effect = float.Parse(jsonData["effect"].ToString(), CultureInfo.InvariantCulture)*0.01f;
		this.level = int.Parse(jsonData["level"].ToString());
	}
}
