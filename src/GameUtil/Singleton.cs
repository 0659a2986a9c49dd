/// <summary>
/// Plain C# singleton: Instance is created on first use with the public parameterless constructor.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T sInstance;

    public static T Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new T();
                SingletonRegistry.Register(Drop);
            }
            return sInstance;
        }
    }

    private static void Drop()
    {
        sInstance = null;
    }
}
