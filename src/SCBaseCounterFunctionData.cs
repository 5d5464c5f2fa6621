//结帐台功能：在门前柜上，店员守着时为排队的客人结账
public class SCBaseCounterFunctionData : SCBaseFunctionData
{
    public bool isPaymenting;//正在为客人结账
    public StoreFrontCaseEntityData sfcEtyDA;
}
