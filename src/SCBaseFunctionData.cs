//展柜功能的基类
public class SCBaseFunctionData
{
}
