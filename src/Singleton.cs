/*
 * Generic base for manager components, with one set of static fields for each type T. Instance
 * first looks for an existing T in the scene. If none exists, it creates a GameObject named after
 * the type, adds T, calls Init, keeps it across scene loads and sets ms_bInit. A found instance
 * does not get Init called or ms_bInit set. ReleaseInstance, which also runs on application quit,
 * clears the cached reference so the next access searches again.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	public static bool ms_bInit = false;
	private static T ms_Instance = null;
	private static System.Object ms_Locker = new System.Object();

	~Singleton()
	{
		ms_Instance = null;
		ms_Locker = null;
		ms_bInit = false;
	}


	public static T Instance
	{
		get
		{
			return GetInstance();
		}
	}

	public static bool isInit
	{
		get
		{
			return ms_bInit;
		}
		set
		{
			ms_bInit = value;
		}
	}

	public static T GetInstance()
	{
		if (null == ms_Instance)
		{
			if (ms_Locker == null)
			{
				ms_Locker = new object();
			}

			// The lock covers only the search and the creation. The null check before it runs
			// without the lock.
			lock (ms_Locker)
			{
				ms_Instance = FindObjectOfType(typeof(T)) as T;

				if (null == ms_Instance)
				{
					GameObject go = new GameObject(typeof(T).ToString());
					ms_Instance = go.AddComponent(typeof(T)) as T;
					ms_Instance.Init();
					DontDestroyOnLoad(go);
					ms_bInit = true;
				}
			}
		}

		return ms_Instance;
	}

	public void ReleaseInstance()
	{
		if (null != ms_Instance)
		{
			lock (ms_Locker)
			{
				ms_Instance = null;
				ms_bInit = false;
			}
		}
	}

	public void OnApplicationQuit()
	{
		ReleaseInstance();
	}

	public virtual void Init()
	{

	}

	public virtual void CheckDefendency()
	{

	}
}
