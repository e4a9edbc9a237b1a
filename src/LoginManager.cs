/*
 * Runs the login screen, which shows either a Facebook panel or a referral-code panel, plus an
 * on-screen keyboard whose buttons append characters to the referral input. Start shows the
 * Facebook panel when UserManager has no fbId, empty or "-1", and the referral panel otherwise.
 * Awake hides the home screen. Submitting copies the cleaned input into UserManager.referralCode,
 * creates the user, shows the home screen again and has MenuManager destroy the login object.
 */
using UnityEngine;
using System;
using SimpleJSON;
using UnityEngine.UI;
using Facebook.Unity;

public class LoginManager : MonoBehaviour {

	#region Variables

	public static LoginManager instance;

	public GameObject goKeyboardLetter;
	public GameObject goKeyboardNumber;

	public UILabel textReferralLabel;
	public UIInput textReferralInput;
	public UIPanel panelFacebook;
	public UIPanel panelReferral;

	#endregion

	#region Functions

	void Awake () { 
		// A duplicate destroys itself. Unlike GlobalManager, this object is not kept across scene
		// loads.
		if(instance != null && instance != this) { 
			Destroy (this.gameObject);
			return; 
		}
		instance = this;

		// HomeManager.instance must already be set when this runs, or this line throws.
		// ClickSubmitReferral turns the home screen back on.
		HomeManager.instance.gameObject.SetActive (false);
	}

	void Start () {
		// An fbId of "-1" is treated the same as no id at all.
		if (string.IsNullOrEmpty (UserManager.instance.fbId) || UserManager.instance.fbId == "-1") {
			panelFacebook.gameObject.SetActive (true);
			panelReferral.gameObject.SetActive (false);
		} else {
			panelFacebook.gameObject.SetActive (false);
			panelReferral.gameObject.SetActive (true);
		}
	}

	void Update () {
	}

	public void SelectQ() {
		// Each keyboard button calls one of these methods. They only append, with no length limit.
		textReferralInput.text += "Q";
	}

	public void SelectW() {
		textReferralInput.text += "W";
	}

	public void SelectE() {
		textReferralInput.text += "E";
	}

	public void SelectR() {
		textReferralInput.text += "R";
	}

	public void SelectT() {
		textReferralInput.text += "T";
	}

	public void SelectY() {
		textReferralInput.text += "Y";
	}

	public void SelectU() {
		textReferralInput.text += "U";
	}

	public void SelectI() {
		textReferralInput.text += "I";
	}

	public void SelectO() {
		textReferralInput.text += "O";
	}

	public void SelectP() {
		textReferralInput.text += "P";
	}

	public void SelectA() {
		textReferralInput.text += "A";
	}

	public void SelectS() {
		textReferralInput.text += "S";
	}

	public void SelectD() {
		textReferralInput.text += "D";
	}

	public void SelectF() {
		textReferralInput.text += "F";
	}

	public void SelectG() {
		textReferralInput.text += "G";
	}

	public void SelectH() {
		textReferralInput.text += "H";
	}

	public void SelectJ() {
		textReferralInput.text += "J";
	}

	public void SelectK() {
		textReferralInput.text += "K";
	}

	public void SelectL() {
		textReferralInput.text += "L";
	}

	public void SelectZ() {
		textReferralInput.text += "Z";
	}

	public void SelectX() {
		textReferralInput.text += "X";
	}

	public void SelectC() {
		textReferralInput.text += "C";
	}

	public void SelectV() {
		textReferralInput.text += "V";
	}

	public void SelectB() {
		textReferralInput.text += "B";
	}

	public void SelectN() {
		textReferralInput.text += "N";
	}

	public void SelectM() {
		textReferralInput.text += "M";
	}

	public void SelectSpace() {
		textReferralInput.text += " ";
	}

	public void SelectComma() {
		textReferralInput.text += ",";
	}

	public void SelectPeriod() {
		textReferralInput.text += ".";
	}

	public void SelectExclamation() {
		textReferralInput.text += "!";
	}

	public void SelectAt() {
		textReferralInput.text += "@";
	}

	public void SelectHashtag() {
		textReferralInput.text += "#";
	}

	public void SelectDollar() {
		textReferralInput.text += "$";
	}

	public void SelectPercen() {
		textReferralInput.text += "%";
	}

	public void SelectQuote() {
		// Appends a caret, not a quote mark.
		textReferralInput.text += "^";
	}

	public void SelectAmpersen() {
		textReferralInput.text += "&";
	}

	public void SelectStar() {
		textReferralInput.text += "*";
	}

	public void SelectOpenBracket() {
		textReferralInput.text += "(";
	}

	public void SelectCloseBracket() {
		textReferralInput.text += ")";
	}

	public void SelectOne() {
		textReferralInput.text += "1";
	}

	public void SelectTwo() {
		textReferralInput.text += "2";
	}

	public void SelectThree() {
		textReferralInput.text += "3";
	}

	public void SelectFour() {
		textReferralInput.text += "4";
	}

	public void SelectFive() {
		textReferralInput.text += "5";
	}

	public void SelectSix() {
		textReferralInput.text += "6";
	}

	public void SelectSeven() {
		textReferralInput.text += "7";
	}

	public void SelectEight() {
		textReferralInput.text += "8";
	}

	public void SelectNine() {
		textReferralInput.text += "9";
	}

	public void SelectZero() {
		textReferralInput.text += "0";
	}

	public void SelectKeyboardDelete() {
		// Clears the whole input rather than removing one character.
		textReferralInput.text = string.Empty;
	}

	public void SelectKeyboardConfirm() {
		// Hides the Facebook panel but does not open the referral panel here.
		UserManager.instance.SelectFacebook();
		panelFacebook.gameObject.SetActive (false);
	}

	public void SelectSwitchToNumber() {
		// If either keyboard object is missing, the switch does nothing and both stay as they are.
		if (goKeyboardLetter == null || goKeyboardNumber == null) {
			return;
		}
		goKeyboardLetter.SetActive (false);
		goKeyboardNumber.SetActive (true);
	}

	public void SelectSwitchToLetter() {
		if (goKeyboardLetter == null || goKeyboardNumber == null) {
			return;
		}
		goKeyboardLetter.SetActive (true);
		goKeyboardNumber.SetActive (false);
	}

	public void SelectBackButton() {
		// Routes to the same TopBarManager back action that the Escape key triggers in
		// GlobalManager.
		TopBarManager.instance.SelectBackButton ();
	}

	public void ClickSubmitReferral() {
		UserManager.instance.referralCode = textReferralInput.text;
		// Line breaks and tabs are stripped but spaces are kept; for example, "AB\nC\t" becomes
		// "ABC".
		UserManager.instance.referralCode = UserManager.instance.referralCode.Replace ("\n", string.Empty);
		UserManager.instance.referralCode = UserManager.instance.referralCode.Replace ("\r", string.Empty);
		UserManager.instance.referralCode = UserManager.instance.referralCode.Replace ("\t", string.Empty);
		// The user is created before the home screen returns and the login object is destroyed.
		UserManager.instance.CreateUserNow ();
		HomeManager.instance.gameObject.SetActive (true);
		MenuManager.instance.DestroyLoginObject ();
	}

	public void ClickOnChangeReferral () {
		// Copies the input's current value into the referral label through MiscHelper.ChangeText.
		MiscHelper.instance.ChangeText(textReferralLabel, textReferralInput.value);
	}

	#endregion
}
