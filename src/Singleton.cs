/// <summary>
/// Lazily creates one shared T on first access to Instance. Every later read returns that same
/// object.
/// </summary>
public class Singleton<T> where T : new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
