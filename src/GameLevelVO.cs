/*
 * Holds one game level row for one life type. The lv column becomes level; exp, type, rankup and
 * reward are parsed as integers; effect is kept as its raw text.
 */
using UnityEngine;

public class GameLevelVO : BaseVO{	
	public int level;//等级
	public int type;//生命种类 1. 享乐 2. 博览 3.公益
	public int exp;//升级经验值
	public string effect;//包含的能力1|5|10|12|15|17|20

	public int rankup;//评级类型 1:A 2:AA 3:3A
	public int reward;//额外奖励（只适用于博览型）

	public override void EncodeJson (LitJson.JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());

		this.level = int.Parse(jsonData["lv"].ToString());

		this.exp = int.Parse(jsonData["exp"].ToString());

		this.type = int.Parse(jsonData["type"].ToString());

		this.effect = jsonData["effect"].ToString();		

		this.rankup = int.Parse(jsonData["rankup"].ToString());	

		this.reward = int.Parse(jsonData["reward"].ToString());	
	}
}
