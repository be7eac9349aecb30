/*
 * Hides a guide bubble's Root once its type is marked done in PlayerPrefs under "Guide_" plus the
 * type's number. Enabled bubbles sit in a static list, so marking a type done refreshes every live
 * bubble.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideBubble : MonoBehaviour
{
	public GameObject Root;

	public GuideBubbleType type;

	private static List<GuideBubble> s_Items = new List<GuideBubble>();

	public static void DisableGuide(GuideBubbleType type)
	{
		PlayerPrefs.SetInt("Guide_" + (int)type, 1);
		// A copy is walked because Refresh can deactivate objects, and OnDisable then removes
		// items from s_Items.
		foreach (GuideBubble item in new List<GuideBubble>(s_Items))
		{
			item.Refresh();
		}
	}

	public static bool IsGuided(GuideBubbleType type)
	{
		return PlayerPrefs.GetInt("Guide_" + (int)type) == 1;
	}

	private void OnEnable()
	{
		Refresh();
		s_Items.Add(this);
	}

	private void OnDisable()
	{
		s_Items.Remove(this);
	}

	private void Refresh()
	{
		Root.SetActive(PlayerPrefs.GetInt("Guide_" + (int)type) != 1);
	}

	public void OnClickGuide()
	{
		DisableGuide(type);
		Refresh();
	}
}
