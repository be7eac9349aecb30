/*
 * Runs InitOnLoad processing for this type once, from OnEnable (edit mode too) or from a direct
 * Init call.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InitClientOnLoad : MonoBehaviour
{
	public static bool loaded;

	private void OnEnable()
	{
		Init();
	}

	public static void Init()
	{
		if (!loaded)
		{
			InitOnLoadMethodManager.ProcessInitOnLoadMethods(typeof(InitClientOnLoad));
			loaded = true;
		}
	}
}
