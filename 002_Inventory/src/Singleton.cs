/*
 * Lazily creates one instance of T on the first read of Instance, with a second null check inside
 * the lock. GetConstructors returns only public constructors, so a T with any public constructor
 * throws InvalidOperationException. The instance is built through a non-public parameterless
 * constructor.
 */
using System;
using System.Reflection;

public class Singleton<T> where T : class
{
    private static object _syncObj = new object();
    private static T _instance = null;

    public static T Instance
    {
        get
        {
            if (_instance == null) CreateInstance();
            return _instance;
        }
    }

    private static void CreateInstance()
    {
        lock (_syncObj) {
            if (_instance == null) {
                Type type = typeof(T);
                ConstructorInfo[] ctors = type.GetConstructors();
                if (ctors.Length > 0)
                {
                    throw new InvalidOperationException(String.Format("{0} has at least one accesible ctor making it impossible to enforce singleton behaviour", type.Name));
                }

                _instance = (T)Activator.CreateInstance(type, true);
            }
        }
    }
}
