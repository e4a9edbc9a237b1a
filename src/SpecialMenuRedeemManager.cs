/*
 * Numeric keypad for entering a phone number to redeem: keys build a string in the input label,
 * and confirming checks it and sends it to the server when online. The class keeps a single
 * registered instance, and any later copy destroys its GameObject.
 */
using UnityEngine;

public class SpecialMenuRedeemManager : MonoBehaviour {

	public static SpecialMenuRedeemManager instance;
	
	public UILabel textCurrentDiamond;
	public UILabel textKeyboardInput;
	
	void Awake () {
		if (instance != null && instance != this) {
			Debug.Log("destroyed");
			Destroy (gameObject);
			return;
		}
		Debug.Log("CREATING ===========");
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Each digit key appends one character; Delete clears the whole input.
	/// </summary>
	public void SelectOne () {
		textKeyboardInput.text+="1";
	}
	
	public void SelectTwo () {
		textKeyboardInput.text+="2";
	}
	
	public void SelectThree () {
		textKeyboardInput.text+="3";
	}
	
	public void SelectFour () {
		textKeyboardInput.text+="4";
	}
	
	public void SelectFive () {
		textKeyboardInput.text+="5";
	}
	
	public void SelectSix () {
		textKeyboardInput.text+="6";
	}
	
	public void SelectSeven () {
		textKeyboardInput.text+="7";
	}
	
	public void SelectEight () {
		textKeyboardInput.text+="8";
	}
	
	public void SelectNine () {
		textKeyboardInput.text+="9";
	}
	
	public void SelectZero () {
		textKeyboardInput.text+="0";
	}
	
	public void SelectKeyboardDelete () {
		textKeyboardInput.text=string.Empty;
	}
	
	/// <summary>
	/// Input must be non-empty, at least five characters long and start with "08". Example: "0812"
	/// is rejected for length, "07123" for prefix, and "08123" passes. Rejected input returns with
	/// no message. Only valid input reaches the internet check.
	/// </summary>
	public void SelectKeyboardConfirm () {
		
		if (string.IsNullOrEmpty (textKeyboardInput.text)) {
			return;
		}
		
		if (textKeyboardInput.text.Length < 5) {
			return;
		}
		
		if (string.Compare (textKeyboardInput.text.Substring (0, 2), "08") != 0) {
			return;
		}
		
		Debug.Log ("valid");
		
		if (GlobalManager.instance.IsInternetConnected ()) {
			RedeemNow (textKeyboardInput.text);
		} else {
			
			if (UserManager.instance.IsEnglishVersion ()) {
				PopUpManager.instance.SetUpSingleButtonPopup ("NO INTERNET", "You need an internet connection to do this action!", string.Empty);
			} else {
				PopUpManager.instance.SetUpSingleButtonPopup ("NO INTERNET", "Anda harus memiliki koneksi internet yang aktif untuk bisa mengakses fitur ini.", string.Empty);
			}
		}
	}
	
	void RedeemNow(string thePhone) {
		// Sends the user id and the typed string unchanged.
		ServerManager.instance.DBUserRedeem(UserManager.instance.userId, thePhone);
	}


}
