using UnityEngine;

/// <summary>
/// Attributes for one profession. Numeric fields use float.Parse, which follows the current
/// culture's decimal separator.
/// </summary>
public class ClerkAttribVO : BaseVO
{
    public string major; //职业
    public float eloq; //善谈
    public float cashier; //收银
    public float speed; //走路快慢
    public float restock; //补货
    public float carry; //大道具
    public float arrange; //整理

    public string desc;

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.major = jsonData["major"].ToString();
        this.eloq = float.Parse(jsonData["eloq"].ToString());
        this.cashier = float.Parse(jsonData["cashier"].ToString());
        this.speed =  float.Parse(jsonData["speed"].ToString());
        this.restock = float.Parse(jsonData["restock"].ToString());
        this.carry = float.Parse(jsonData["carry"].ToString());
        this.arrange = float.Parse(jsonData["arrange"].ToString());
        this.desc = jsonData["desc"].ToString();
    }
}
