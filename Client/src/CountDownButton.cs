/*
 * Shows a count on a UILabel and lowers it by one on each tick of a SimpleTimer, calling
 * OnCountDownComplete and stopping the timer when it reaches zero. The timer is polled by a
 * callback that Awake registers with TimerManager and OnDestroy removes.
 */
using UnityEngine;

public class CountDownButton : MonoBehaviour {

	public int countDown = 30;

	public int CountDown {
		set {
			// Negative values are ignored; any other value restarts the count from it, redraws the
			// label and starts ticking.
			if (value < 0) {
				return ;
			}
			countDown = value;

			mCurCDUnitCnt = value;
			Refresh ();
			Play ();
		}
	}

	int mCurCDUnitCnt;
	public System.Action OnCountDownComplete;

	public int CountDownTextId = -1;

	public UILabel ButtonLable;

	UILabel Lable {
		get {
			if (ButtonLable == null) {
				ButtonLable = GetComponentInChildren<UILabel> ();
			}
			return ButtonLable;
		}
	}

	public bool AutoCountDown = true;

	SimpleTimer mCDTimer = new SimpleTimer (1f, true);

	void Awake () {
		mCurCDUnitCnt = countDown;
		mCDTimer.enabled = AutoCountDown;

		TimerManager.instance.AddUpdate (AlwaysUpdate);
	}

	void OnDestroy(){
		TimerManager.instance.RemoveUpdate (AlwaysUpdate);
	}

	void AlwaysUpdate () {
		if (mCDTimer.At ())  {//	计时
			--mCurCDUnitCnt;
			Refresh ();

			// Stopping the timer here makes the callback fire once per run; Play alone would
			// resume with the count at zero or below.
			if (mCurCDUnitCnt <= 0) {
				if(OnCountDownComplete!=null){
					OnCountDownComplete();
				}
				mCDTimer.enabled = false;
			}
		}
	}

	/// <summary>
	/// Only the count is restored: the label is not redrawn and the timer is not started.
	/// </summary>
	public void Reset(){
		mCurCDUnitCnt = countDown;
	}

	public void Play () {
		mCDTimer.enabled = true;
	}

	public void Stop () {
		mCDTimer.enabled = false;
	}

	void Refresh () {
		// With a text id the count is formatted through StrDictionary, otherwise it is shown as a
		// plain number.
		if (CountDownTextId != -1) {
			Lable.text = StrDictionary.GetStr (CountDownTextId, mCurCDUnitCnt);
		} else {
			Lable.text = mCurCDUnitCnt.ToString ();
		}
	}
}
