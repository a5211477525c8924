/*
 * Base of the plain (non-component) singletons: SingleClass<X>.Instance creates the one X on first
 * use and hands back the same object after that, for the life of the process. Deriving from
 * SingleClass<X> also gives X.Instance, as GameInit.Instance uses.
 */

public class SingleClass<T> where T : class, new()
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
