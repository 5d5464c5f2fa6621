//顾客对商店的评价：排队太久、没买够各扣1，商品满意按满意值加
public class FeedbackManager
{
    private int storePraise;//商店收到的评价总值

    public int Add排队结账Feedback(string icon)
    {
        return AddPraise(-1);
    }

    public int Add购物数量Feedback(string icon, int floorIndex)
    {
        return AddPraise(-1);
    }

    public void Add商品满意Feedback(string icon, int floorIndex, int value)
    {
        AddPraise(value);
    }

    /// <summary>
    /// Adds the value to the running total and returns it unchanged, so the two feedback methods
    /// return -1 to their callers.
    /// </summary>
    private int AddPraise(int value)
    {
        storePraise += value;
        return value;
    }
}
