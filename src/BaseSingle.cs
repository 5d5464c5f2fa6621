/// <summary>
/// Lazily created single instance of T.
/// </summary>
public class BaseSingle<T> where T : new()
{
    private static T instance;

    public static T GetInstance()
    {
        if (instance == null)
        {
            instance = new T();
        }
        return instance;
    }
}
