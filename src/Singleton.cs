using UnityEngine;

/// <summary>
/// One instance per scene, reached through Instance. Awake keeps it, so Instance still answers
/// after the object is deactivated; before that the scene is searched.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<T>();
			return instance;
		}
	}

	void Awake()
	{
		instance = this as T;
	}
}
