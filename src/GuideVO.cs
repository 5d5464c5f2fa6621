/*
 * Holds one tutorial step. The content cell fills two dictionaries that share the same keys,
 * reward and preTalk become string lists, and the picture fields are copied as text.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideVO  : BaseVO{	
	public Dictionary<int,string> content;
	public List<string> reward;
	public Dictionary<int,int> condition;//操作组合条件
	public List<string> preTalk;//通过心声显示的文本
	public string guidePic;
	public string guidePicText;

	public override void EncodeJson (LitJson.JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.content = new Dictionary<int,string> ();
		this.condition = new Dictionary<int, int> ();

		string[] temp = jsonData["content"].ToString().Split('|');
		string[] temp1;
		foreach (var item in temp) {
			// Each '|' entry is key,text,condition, e.g. 3,Tap here,1 gives content[3] and
			// condition[3] = 1. The text must not contain a comma, and a repeated key makes Add
			// throw.
			temp1 = item.Split(',');
			this.content.Add(int.Parse(temp1[0]), temp1[1]);
			this.condition.Add(int.Parse(temp1[0]), int.Parse(temp1[2]));
		}

		this.reward = new List<string> ();
		temp = jsonData["reward"].ToString().Split('|');
		foreach (var item in temp) {
			this.reward.Add(item);
		}


		this.preTalk = new List<string> ();
		string preTalkStr = jsonData["preTalk"].ToString();
		// The value -1 leaves preTalk empty rather than null.
		if (preTalkStr != "-1") {
			temp = preTalkStr.Split ('|');
			foreach (var item in temp) {
				this.preTalk.Add(item);
			}
		}

		guidePic = jsonData["guidePic"].ToString();
		guidePicText = jsonData["guidePicText"].ToString();
	}
}
