/*
 * Shows a count on a UILabel and lowers it by one on each tick of a SimpleTimer polled in Update,
 * stopping at zero and calling OnCountDownComplete. The label shows minutes through TimeUtils, a
 * StrDictionary string, or a plain number.
 */
using UnityEngine;

public class CountDownLabel : MonoBehaviour {

	public int countDown = 30;

	public int CountDown {
		get => countDown;
        set {
			if (value < 0) {
				return ;
			}
			countDown = value;
			Refresh ();
			enabled = true;
		}
	}

	public int CountDownTextId = -1;

	public System.Action OnCountDownComplete;

	public bool minute = false;

	public UILabel Lable;

	UILabel mLabel
	{
		get
		{
			if(Lable == null)
			{
				Lable = GetComponentInChildren<UILabel>();
			}
			return Lable;
		}
	}

	SimpleTimer mCDTimer;

	/// <summary>
	/// The timer is built in Awake because OnEnable, which runs after it, sets the timer's enabled
	/// flag.
	/// </summary>
	void Awake () {
		mCDTimer = new SimpleTimer (1f, false);
		Refresh ();
	}

	void Refresh () {
		if (minute) {
			mLabel.text = TimeUtils.GetMinuteStr (CountDown);
		} else {
			if (CountDownTextId != -1) {
				mLabel.text = StrDictionary.GetStr (CountDownTextId, CountDown);
			} else {
				mLabel.text = CountDown.ToString ();
			}
		}
	}

	void Update () {
		if (mCDTimer.At ()) {
			// Assigning through the property redraws the label on every tick.
			CountDown = CountDown - 1;
			if (CountDown <= 0) {
				if (OnCountDownComplete != null) {
					OnCountDownComplete ();
				}
				mCDTimer.enabled = false;
			}
		}
	}

	void OnEnable () {
		mCDTimer.enabled = true;
	}

	/// <summary>
	/// Only the timer is reset, with false; the count is left as it is.
	/// </summary>
	public void Reset () {
		mCDTimer.Reset (false);
	}
}
