using System.Globalization;
using UnityEngine;

/// <summary>
/// Attributes for one profession. Numeric fields are read with a dot as the decimal separator,
/// whatever the culture.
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
        this.eloq = float.Parse(jsonData["eloq"].ToString(), CultureInfo.InvariantCulture);
        this.cashier = float.Parse(jsonData["cashier"].ToString(), CultureInfo.InvariantCulture);
        this.speed =  float.Parse(jsonData["speed"].ToString(), CultureInfo.InvariantCulture);
        this.restock = float.Parse(jsonData["restock"].ToString(), CultureInfo.InvariantCulture);
        this.carry = float.Parse(jsonData["carry"].ToString(), CultureInfo.InvariantCulture);
        this.arrange = float.Parse(jsonData["arrange"].ToString(), CultureInfo.InvariantCulture);
        this.desc = jsonData["desc"].ToString();
    }
}
