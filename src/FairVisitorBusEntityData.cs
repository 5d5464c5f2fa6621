using System.Collections.Generic;

//游客巴士数据：车上的乘客 "店铺序号,顾客群体"
public class FairVisitorBusEntityData : BaseVO
{
    /// <summary>
    /// Has no initializer, so it is null until a list is assigned.
    /// </summary>
    public List<string> visitor;
}
