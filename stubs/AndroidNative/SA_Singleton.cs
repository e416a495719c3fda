// Stand-in for the Android Native plug-in's singleton pattern: one component of type T, made on first use and kept across scenes.
using UnityEngine;

namespace SA.Android.Patterns
{
	public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		/// <summary>True once the instance's object has been destroyed (as at quit).</summary>
		public static bool IsDestroyed { get; private set; }

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Object.FindObjectOfType(typeof(T)) as T;
					if (_instance == null)
					{
						_instance = new GameObject(typeof(T).Name).AddComponent<T>();
						DontDestroyOnLoad(_instance.gameObject);
					}
					IsDestroyed = false;
				}
				return _instance;
			}
		}

		public static T instance { get { return Instance; } }

		protected virtual void OnDestroy()
		{
			IsDestroyed = true;
		}
	}
}

/// <summary>
/// The game's files name the plug-in's singleton without its namespace; this name hands on to it.
/// </summary>
public abstract class SA_Singleton<T> : SA.Android.Patterns.SA_Singleton<T> where T : MonoBehaviour
{
}
