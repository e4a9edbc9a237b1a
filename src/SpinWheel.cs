/*
 * Runs a prize wheel that spins freely until a stop request arrives, then slows and settles on a
 * chosen slot and awards that slot's value as points. SpinTheWheel starts the SpinTheWheelUpdate
 * coroutine; a second call while spinning forwards to StopTheWheel, which sets the flag that ends
 * the free-spin loop. The coroutine then runs four phases in order: curve-driven slowdown,
 * constant per-frame step until nearly a full turn past the stop angle, curve-driven approach to
 * the target, and the payout. Prize values and their labels share one index mapping through
 * GetRealArrayNum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpinWheel : MonoBehaviour {

	/************ Public variables ************/

	public static SpinWheel instance;
	public List<int> prize; // the prizes
	public List<AnimationCurve> animationCurves; // the animationCurves
	public UILabel[] textPrize;
	public float currentSpinningSpeed; // current spinning speed, degrees per second
	public float maxSpinningSpeed; //rotational speed, degrees per second
	// flag for the whell, while the wheel rotates, no other spin orders are allowed
	public bool wheelIsSpinning;

	/************ Private variables ************/

	// flag for wheel state
	bool spinningStopped;

	// angle per item
	float anglePerItem;

	// target number showing item
	int itemNumber;

	// stop spinning timer 
	float stopTimer;

	// extra spin time
	float extraSpinTime;

	// random spin time
	float randomSpinTime;

	public int targetNumber;

	/// <summary>
	/// Keeps the first instance as the shared singleton; any later copy destroys its own
	/// GameObject.
	/// </summary>
	void Awake () {
		if (instance != null && instance != this) {
			Destroy (this.gameObject);
			return;
		} else {
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		wheelIsSpinning = false;
		// Integer division, so with 8 prizes each slot spans 45 degrees; an empty prize list
		// throws here.
		anglePerItem = 360 / prize.Count;
		extraSpinTime = 5f;
		targetNumber = -1;
	}

	public void UpdateWheelPrize (int arrayNum, float val) {
		// The caller's index is shifted down by one before the offset mapping, so index 0 maps to
		// slot 2.
		int realArrayNum = GetRealArrayNum (arrayNum - 1); 

		prize [realArrayNum] = (int)val;

		MiscHelper.instance.ChangeText (textPrize [realArrayNum], GetThePrize (realArrayNum).ToString ());
	}

	float GetThePrize (int arrayNum) {
		return prize [arrayNum];
	}

	int GetRealArrayNum (int arrayNum) {
		// Labels are offset by three slots and wrapped once; with 8 labels, index 6 becomes 9 and
		// then 1.
		int realArrayNum = arrayNum + 3; 

		if (realArrayNum >= textPrize.Length) {
			realArrayNum -= textPrize.Length;
		}

		return realArrayNum;
	}

	void Update () {
	}

	public void InitWheel () {
		ExchangePulsaManager.instance.spriteStopButton.gameObject.SetActive (false);
		ExchangePulsaManager.instance.spriteStartButton.gameObject.SetActive (true);
	}

	/// <summary>
	/// Acts as a toggle: while the wheel turns, the same call becomes a stop request and theTarget
	/// is ignored.
	/// </summary>
	public void SpinTheWheel (int theTarget) {
		if (wheelIsSpinning) {
			StopTheWheel ();
		} else {
			spinningStopped = false;
			itemNumber = theTarget;

			targetNumber = -1;

			Debug.Log ("item number : " + itemNumber);

			ExchangePulsaManager.instance.spriteStartButton.gameObject.SetActive (false);
			ExchangePulsaManager.instance.spriteStopButton.gameObject.SetActive (true);

			currentSpinningSpeed = maxSpinningSpeed;

			StartCoroutine (SpinTheWheelUpdate ());
		}
	}

	public void StopTheWheel () {
		// A stop is accepted only during free spin; later calls do nothing until the coroutine
		// finishes.
		if (!wheelIsSpinning || (wheelIsSpinning && spinningStopped)) {
			return;
		}

		ExchangePulsaManager.instance.spriteStopButton.gameObject.SetActive (false);

		stopTimer = 0;
		// The int overload excludes the maximum, so this yields 2 or 3, giving a total spin time
		// of 10 or 15 seconds.
		randomSpinTime = Random.Range (2, 4);

		spinningStopped = true;
	}

	IEnumerator SpinTheWheelUpdate () {
		wheelIsSpinning = true;

		float startAngle = transform.eulerAngles.z;
		int animationCurveNumber = 0;

		Debug.Log ("Animation Curve No. : " + animationCurveNumber);

		float currentAngle = 0;

		// Free spin at constant speed; currentAngle is kept within one turn relative to the start
		// angle.
		while (!spinningStopped) {
			// rotate in given degree per second
			float angle = currentAngle + currentSpinningSpeed * Time.deltaTime;
			transform.eulerAngles = new Vector3 (0.0f, 0.0f, angle + startAngle);
			currentAngle = angle;

			while (currentAngle > 360) {
				currentAngle -= 360;
			}

			yield return 0;
		}

		float newStartAngle = transform.eulerAngles.z;
		currentAngle = 0;

		// Aims one full turn past the target slot, measured from where the wheel stopped: target 2
		// at 45 degrees, stopped at 30, gives 360 + 90 - 30 = 420.
		float finalAngleWanted = 360f + itemNumber * anglePerItem;
		finalAngleWanted -= newStartAngle;

		float spinTime = extraSpinTime * randomSpinTime;

		// The per-frame step at which slowdown ends, sampled from the curve at one frame's share
		// of spinTime.
		float speedWanted = finalAngleWanted * animationCurves [animationCurveNumber].Evaluate (Time.deltaTime / spinTime);

		bool isNotStableSpeed = true;

		while (isNotStableSpeed) {
			// rotate in given degree per second
			float speedIterator = currentSpinningSpeed * Time.deltaTime * (1 - animationCurves [animationCurveNumber].Evaluate (stopTimer / spinTime));
			float angle = currentAngle + speedIterator;
			transform.eulerAngles = new Vector3 (0.0f, 0.0f, angle + newStartAngle);
			currentAngle = angle;

			while (currentAngle > 360) {
				currentAngle -= 360;
			}

			stopTimer += Time.deltaTime;

			// Once the step is within 0.15 of speedWanted, it is frozen and the timer is reset for
			// the final phase.
			if (speedIterator <= speedWanted + 0.15f) {
				isNotStableSpeed = false;
				stopTimer = 0;
				speedWanted = speedIterator;
			}

			yield return 0;
		}

		bool isLinearSpeed = true;

		while (isLinearSpeed) {

			// Advances by a fixed step each frame, independent of frame time.
			float angle = currentAngle + speedWanted;
			transform.eulerAngles = new Vector3 (0.0f, 0.0f, angle + newStartAngle);

			currentAngle = angle;

			// currentAngle is the turn since the stop angle, so this catches the frame just before
			// the wheel returns to the stop angle, whatever that angle is.
			if (currentAngle > 360f - 2.5f) {
				if (currentAngle < 360f) {
					isLinearSpeed = false;
				}
			}

			while (currentAngle > 360) {
				currentAngle -= 360;
			}

			Debug.Log ("is linear speed : " + angle);

			yield return 0;
		}

		while (stopTimer < spinTime) {
			// rotate wheel up to target
			currentAngle = Mathf.LerpAngle (transform.eulerAngles.z - newStartAngle, finalAngleWanted * animationCurves [animationCurveNumber].Evaluate (stopTimer / spinTime), spinTime);
			transform.eulerAngles = new Vector3 (0.0f, 0.0f, currentAngle + newStartAngle);

			while (currentAngle > 360) {
				currentAngle -= 360;
			}

			stopTimer += Time.deltaTime;

			yield return 0;
		}

		wheelIsSpinning = false;

		ExchangePulsaManager.instance.spriteStartButton.gameObject.SetActive (true);

		// Uses the same minus-one-plus-three mapping as UpdateWheelPrize, so the points paid match
		// the label on the target slot.
		float thePointsToAdd = GetThePrize (GetRealArrayNum (itemNumber - 1));

		thePointsToAdd = (int)thePointsToAdd;

		Debug.Log ("thePointsToAdd : " + thePointsToAdd + ", user points : " + UserManager.instance.points);

		UserManager.instance.AddPoints ((int)thePointsToAdd);

		Debug.Log (", user points : " + UserManager.instance.points);

		PopUpManager.instance.UpdatePopUpMessage (MiscHelper.instance.FormatDisplayValue (thePointsToAdd) + " PULSA!", "Silahkan kumpulkan pulsa nya untuk dimasukkan ke nomor ponsel anda (minimum 10,000)!", string.Empty);
	}

	// coroutine to spin the wheel
	IEnumerator SpinTheWheesl (float time, float maxAngle) {
		wheelIsSpinning = true;

		// timer
		float timer = 0;

		// angle where we started the rotation
		float startAngle = transform.eulerAngles.z;
		maxAngle = maxAngle - startAngle;

		int animationCurveNumber = Random.Range (0, animationCurves.Count);
		Debug.Log ("Animation Curve No. : " + animationCurveNumber);

		while (timer < time) {
			// calculate current angle
			float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time); 
			transform.eulerAngles = new Vector3 (0.0f, 0.0f, angle + startAngle);

			timer += Time.deltaTime;
			yield return 0;
		}

		transform.eulerAngles = new Vector3 (0.0f, 0.0f, maxAngle + startAngle);

		wheelIsSpinning = false;

		Debug.Log ("Prize: " + prize [itemNumber]);
	}

	public void UpdateDisplay () {
		// Copies content values only when the content list has at least as many entries as the
		// wheel.
		if (prize.Count <= ContentManager.instance.wheelNumbersList.Count) {
			for (int i = 0; i < prize.Count; i++) {
				prize [i] = ContentManager.instance.wheelNumbersList [i].number;
			}
		}

		UpdateDisplayedWheelPrize ();
	}

	public void UpdateDisplayedWheelPrize () {
		// Each content entry i is written to the slot that GetRealArrayNum gives for i - 1.
		for (int i = 0; i < ContentManager.instance.wheelNumbersList.Count; i++) {
			float pulsa = ContentManager.instance.wheelNumbersList [i].number;
			UpdateWheelPrize (i, pulsa);
		}
	}
}
