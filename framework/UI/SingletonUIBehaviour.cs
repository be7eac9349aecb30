/// <summary>
/// A window with one instance, reachable as T.instance once it is loaded (null before).
/// </summary>
public class SingletonUIBehaviour<T> : UIBehavior where T : SingletonUIBehaviour<T>
{
    public static T instance
    {
        get { return GetLoaded(typeof(T).Name) as T; }
    }
}
