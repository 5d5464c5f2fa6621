/*
 * Reads a supplier's id and relation thresholds from JSON. EncodeJson builds a new list on each
 * call, so reading again replaces the old thresholds.
 */
using System.Collections.Generic;

//经销商配置数据
public class SupplierVO : BaseVO
{
    public List<int> relation;//关系等级的阈值

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        relation = new List<int>();
        // relation is a '|' list of thresholds, e.g. "10|30|60".
        foreach (var item in jsonData["relation"].ToString().Split('|'))
        {
            relation.Add(int.Parse(item));
        }
    }
}
