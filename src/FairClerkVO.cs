/*
 * Holds one fair exhibitor clerk: name and image text plus two integer lists, ability and skills,
 * each parsed from a '|' separated cell.
 */
using System.Collections.Generic;
using UnityEngine;

//博览会参展店员配置数据
public class FairClerkVO : BaseVO
{
    public string name;
    public string image;
    public List<int> ability;//属性
    public List<int> skills;//嗜好

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.image = jsonData["image"].ToString();

        ability = new List<int>();
        // Every segment must be an integer, so an empty cell or a trailing '|' makes int.Parse
        // throw.
        string[] temp = jsonData["ability"].ToString().Split('|');
        foreach (var item in temp)
        {
            ability.Add(int.Parse(item));
        }

        skills = new List<int>();
        temp = jsonData["skills"].ToString().Split('|');
        foreach (var item in temp)
        {
            skills.Add(int.Parse(item));
        }
    }
}
