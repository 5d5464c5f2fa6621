/// <summary>
/// One effect cell, "type,value" (e.g. "1,10").
/// </summary>
public class BaseEffectData
{
    public int type;
    public float value;

    public BaseEffectData(string config)
    {
        string[] temp = config.Split(',');
        type = int.Parse(temp[0]);
        value = float.Parse(temp[1], System.Globalization.CultureInfo.InvariantCulture);
    }
}
