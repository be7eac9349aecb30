/*
 * Shows a loading bar that creeps up at 0.1 per second toward the cap set by ShowLoading, never
 * moves back, and resets to 0% when disabled.
 */
using UnityEngine;

public class LoadingUIBehavior : UIBehavior
{
	public UISlider SliderBar;

	public UILabel SliderText;

	public UILabel ProgressLabel;

	public UILabel TipsLabel;

	private float _maxProgress;

	private void OnDisable()
	{
		SliderBar.value = 0f;
		SliderText.text = "0%";
		CancelInvoke("ShowTips");
	}

	private void OnEnable()
	{
		InvokeRepeating("ShowTips", 0f, 5f);
	}

	private void Update()
	{
		// For example, with the value at 0.3 and a cap of 0.5, the bar reaches the cap after about
		// 2 seconds and then stops.
		float value = SliderBar.value + Time.deltaTime * 0.1f;
		if (value > _maxProgress)
		{
			value = _maxProgress;
		}
		if (value > 1f)
		{
			value = 1f;
		}
		if (SliderBar.value < value)
		{
			SliderBar.value = value;
		}
	}

	public void ShowLoading(float progress, float maxProgress, string text)
	{
		Show();
		// Reported progress can only push the bar forward.
		if (SliderBar.value < progress)
		{
			SliderBar.value = progress;
		}
		_maxProgress = maxProgress;
		ProgressLabel.text = StrDictionary.ParseStr(text);
	}

	private void ShowTips()
	{
	}
}
