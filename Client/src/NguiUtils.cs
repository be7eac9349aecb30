/*
 * Helpers for NGUI labels and widgets. On load, Init installs ParseForceColor as UILabel's text
 * hook, so NGUI's [c]...[/c] markup wraps label text from its first colour tag. The other helpers
 * clear a grid's children, wrap a whole string in [c]...[/c], and give a button one sprite for all
 * states.
 */
using UnityEngine;
using System;

public static class NguiUtils {

    [InitOnLoad]
    static void Init () {
		UILabel.ParseForceColorMethod = ParseForceColor;
	}

	/// <summary>
	/// Finds tags of the form [xxxxxx] or [xxxxxxxx] (six or eight ASCII letters or digits) and the
	/// closing [-]. count tracks nesting depth: [c] goes before the first opening tag, and [/c]
	/// goes right after the [-] that closes the outer level. For example, "a[ff0000]b[-]c" becomes
	/// "a[c][ff0000]b[-][/c]c", and "[00ff00]x[ff0000]y[-]z[-]" gets one [/c] after its last [-].
	/// </summary>
	static string ParseForceColor(string text)
	{
		string newText = text;
		// Text that already holds [c] is returned unchanged, so running the hook twice does not
		// wrap twice.
		if (newText.Contains ("[c]")) {
			return newText;
		}

		int count = 0;

		for (int i = 0; i < newText.Length; ++i)
		{
			if (newText[i] == '[' && (i + 7) < newText.Length && newText[i + 7] == ']' &&
			    (('0' <= newText[i + 1] && newText[i + 1] <= '9') || ('A' <= newText[i + 1] && newText[i + 1] <= 'Z') || ('a' <= newText[i + 1] && newText[i + 1] <= 'z')) &&
			    (('0' <= newText[i + 2] && newText[i + 2] <= '9') || ('A' <= newText[i + 2] && newText[i + 2] <= 'Z') || ('a' <= newText[i + 2] && newText[i + 2] <= 'z')) &&
			    (('0' <= newText[i + 3] && newText[i + 3] <= '9') || ('A' <= newText[i + 3] && newText[i + 3] <= 'Z') || ('a' <= newText[i + 3] && newText[i + 3] <= 'z')) &&
			    (('0' <= newText[i + 4] && newText[i + 4] <= '9') || ('A' <= newText[i + 4] && newText[i + 4] <= 'Z') || ('a' <= newText[i + 4] && newText[i + 4] <= 'z')) &&
			    (('0' <= newText[i + 5] && newText[i + 5] <= '9') || ('A' <= newText[i + 5] && newText[i + 5] <= 'Z') || ('a' <= newText[i + 5] && newText[i + 5] <= 'z')) &&
			    (('0' <= newText[i + 6] && newText[i + 6] <= '9') || ('A' <= newText[i + 6] && newText[i + 6] <= 'Z') || ('a' <= newText[i + 6] && newText[i + 6] <= 'z')))
			{
				if (count == 0) {
					newText = newText.Insert(i, "[c]");
					// After the 3-character insert, this skip plus the loop's ++i lands on the
					// first character after the 8-character tag.
					i += 10;
				} else {
					i += 7;
				}
				count++;
				continue;
			}

			if (newText[i] == '[' && (i + 9) < newText.Length && newText[i + 9] == ']' &&
			    (('0' <= newText[i + 1] && newText[i + 1] <= '9') || ('A' <= newText[i + 1] && newText[i + 1] <= 'Z') || ('a' <= newText[i + 1] && newText[i + 1] <= 'z')) &&
			    (('0' <= newText[i + 2] && newText[i + 2] <= '9') || ('A' <= newText[i + 2] && newText[i + 2] <= 'Z') || ('a' <= newText[i + 2] && newText[i + 2] <= 'z')) &&
			    (('0' <= newText[i + 3] && newText[i + 3] <= '9') || ('A' <= newText[i + 3] && newText[i + 3] <= 'Z') || ('a' <= newText[i + 3] && newText[i + 3] <= 'z')) &&
			    (('0' <= newText[i + 4] && newText[i + 4] <= '9') || ('A' <= newText[i + 4] && newText[i + 4] <= 'Z') || ('a' <= newText[i + 4] && newText[i + 4] <= 'z')) &&
			    (('0' <= newText[i + 5] && newText[i + 5] <= '9') || ('A' <= newText[i + 5] && newText[i + 5] <= 'Z') || ('a' <= newText[i + 5] && newText[i + 5] <= 'z')) &&
			    (('0' <= newText[i + 6] && newText[i + 6] <= '9') || ('A' <= newText[i + 6] && newText[i + 6] <= 'Z') || ('a' <= newText[i + 6] && newText[i + 6] <= 'z')) &&
			    (('0' <= newText[i + 7] && newText[i + 7] <= '9') || ('A' <= newText[i + 7] && newText[i + 7] <= 'Z') || ('a' <= newText[i + 7] && newText[i + 7] <= 'z')) &&
			    (('0' <= newText[i + 8] && newText[i + 8] <= '9') || ('A' <= newText[i + 8] && newText[i + 8] <= 'Z') || ('a' <= newText[i + 8] && newText[i + 8] <= 'z'))) 
			{
				if (count == 0) {
					newText = newText.Insert(i, "[c]");
					// Same skip for the 10-character tag: 3 plus 10 characters minus the loop's
					// increment.
					i += 12;
				} else {
					i += 9;
				}
				count++;
				continue;
			}

			if (newText[i] == '[' && (i + 2) < newText.Length && newText[i] == '[' && newText[i + 1] == '-' && newText[i + 2] == ']') {
				if (count == 1) {
					// When [-] ends the text, [/c] is appended and the loop ends; count is now 0,
					// so nothing more is added below.
					if ((i + 2) == (newText.Length - 1)) {
						newText = newText + "[/c]";
						count -= 1;
						break;
					} else {
						newText = newText.Insert (i + 3, "[/c]");
						count -= 1;
					}
				} else {
					// An inner closing tag only steps past the tag and drops one level.
					i += 2;
					count -= 1;
				}
				continue;
			}
		}
		
		// A colour left open at the end still gets one [/c], so "[ff0000]abc" becomes
		// "[c][ff0000]abc[/c]".
		if (count > 0) {
			newText = newText + "[/c]";
		}
		
		return newText;
	}

	public static void CleanGrid(GameObject grid){
		if(null == grid){
			return;
		}
		
		// Going from the last child down keeps indices valid while DestroyImmediate removes
		// children at once; a null grid is ignored.
		for( int i = grid.transform.childCount-1;  i >= 0; --i){
			GameObject.DestroyImmediate(grid.transform.GetChild(i).gameObject);
		}
		
		grid.transform.DetachChildren();
	}

	
	/// <summary>
	/// Wraps the whole string, not just from the first colour tag as ParseForceColor does.
	/// </summary>
	public static string IgnoreColorTint(string val){
		return "[c]" + val + "[/c]";
	}

	/// <summary>
	/// One sprite for all four states, so the image stays the same when the state changes.
	/// </summary>
	public static void SetButtonSprite(UIButton button, string spriteName) {
		button.normalSprite = spriteName;
		button.hoverSprite = spriteName;
		button.pressedSprite = spriteName;
		button.disabledSprite = spriteName;
	}
}
