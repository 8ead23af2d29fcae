// Stand-in for the audio toolkit's SingletonMonoBehaviour<T>: the one live instance of T, which
// registers itself when it wakes.
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	static T instance;

	public static T Instance { get { return instance; } }

	public static bool DoesInstanceExist()
	{
		return instance != null;
	}

	protected virtual void Awake()
	{
		instance = (T)this;
	}

	protected virtual void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
