/*
 * On enable, sets the tween to run the label across the panel width plus its own width.
 */
using UnityEngine;

public class UIRollLabel : MonoBehaviour {

	public UILabel Label;
	public UIPanel Panel;
    public TweenPositionX tween;
	void OnEnable () {
		tween.from=Panel.width/2f;
		tween.to=-Panel.width/2f-Label.width;
	}
}
