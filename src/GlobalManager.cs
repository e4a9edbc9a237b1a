/*
 * Holds app-wide settings and sound effects on one object that persists across scenes, and drives
 * per-frame work for the rest of the app. Each frame it turns the Escape key into a back action.
 * It also shows the loading overlay while ServerManager has connections pending or a Facebook
 * login is running, and lets ServerManager process its queue. Server values for the spin limit,
 * spin cost and version arrive through UpdateGlobalValue, and IsUpdateNeeded compares them with
 * localVersion. Other managers reach it through the static instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using UnityEngine.SocialPlatforms;
using SimpleJSON;

public class GlobalManager : MonoBehaviour {

	public static GlobalManager instance;

	public int maxDefaultQuestionNumber;
	public int maxDefaultRepliesNumber;
	public bool isDebugMode;
	public string appName;
	public int currentDetailsCounter;
	/// <summary>
	/// Set to a fixed seven-hour offset in Awake.
	/// </summary>
	public TimeSpan timeSpanFromUtcToJakarta;
	public bool isKeyPressed;
	public AudioSource audioSource;
	public AudioClip sfxConfirm;
	public AudioClip sfxCorrect;
	public AudioClip sfxWrong;
	public AudioClip sfxBack;
	public int spinCost;
	public int serverVersion;
	public int localVersion = 1; //ini harus di update untuk versi terbaru
	public bool openShareBoxAfterPopup;
	public int maxTotalRelatedMoviesToShow = 10;
	public int maxDetailsCounterToShowAd = 7;
	public int maxNumSpinWithoutVideo = 5;
	
	void Awake () {

		// A second copy arriving with a later scene destroys its own object and returns, so the
		// first instance and its settings survive.
		if(instance != null && instance != this) { 
			Destroy (this.gameObject);
			return; 
		}
		instance = this;
		DontDestroyOnLoad (this.gameObject); //agar tidak hilang saat pindah ke scene lain
		
		// Keeps the device screen from dimming or locking while the app runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		timeSpanFromUtcToJakarta = new TimeSpan(07, 00, 00);
		// The AudioSource is added in code, so PlaySfx works without one being set up on the
		// object.
		audioSource = gameObject.AddComponent<AudioSource> ();
	}

	void Start () {
		
	}

	void Update () {
		// Input is read before the overlay is refreshed, and the server queue is only pumped while
		// it holds at least one connection.
		GetInput ();
		DisplayLoadingScreen ();

		if (ServerManager.instance.GetConnectionListCount () > 0) {
			ServerManager.instance.UpdateConnectionData ();
		}
	}

	public void ShowShareBoxAfterRedeem() {
		SocialMediaManager.instance.ShareApp ("Bola Hadiah - Pulsa Gratis", "Gue baru dapet pulsa gratis dari aplikasi Bola Hadiah - Pulsa Gratis! Yuk download disini https://play.google.com/store/apps/details?id=com.vw.nwof !!");
		// Clearing the flag means the share box opens only once each time the flag is set.
		openShareBoxAfterPopup = false;
	}

	public bool LoadingScreenIsDisplayed () {
		// The overlay stays up if either connection list is non-empty or a login is in progress,
		// so all three must clear before it hides.
		return ServerManager.instance.GetConnectionListCount() > 0 || ServerManager.instance.GetInitialConnectionListCount() > 0 || FacebookManager.instance.isLogginIn;
	}

	void DisplayLoadingScreen () {
		bool isDisplayed = LoadingScreenIsDisplayed ();
		MenuManager.instance.goLoadingScreen.SetActive(isDisplayed);
	}

	void GetInput() {
		//untuk tombol back di Android
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// The back action fires on key release, and only after a press was seen, so one press
			// and release gives exactly one SelectBackButton call.
			if (!isKeyPressed) {
				isKeyPressed = true;
			}
		}
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (isKeyPressed) {
				isKeyPressed = false;
				TopBarManager.instance.SelectBackButton ();
			}
		}
	}

	public void UpdateGlobalValue(JSONArray globalListArray) {
		if (globalListArray != null) {
			// Each pass reads three consecutive entries, in the order spin limit, spin cost,
			// server version: the two inner i++ plus the loop's own step move i by three. With six
			// entries, the second triplet overwrites the first. Each value goes through
			// MiscHelper.GetStringFromDatabase and then int.Parse, which throws on non-numeric
			// text.
			for (int i = 0; i < globalListArray.Count; i++) {
				maxNumSpinWithoutVideo = int.Parse (MiscHelper.instance.GetStringFromDatabase (globalListArray [i++].Value));
				spinCost = int.Parse (MiscHelper.instance.GetStringFromDatabase (globalListArray [i++].Value));
				serverVersion = int.Parse (MiscHelper.instance.GetStringFromDatabase (globalListArray [i].Value));
			}
		}
	}

	public bool IsUpdateNeeded() {
		// Besides returning the answer, this opens the store rating page whenever the server
		// version is higher, for example local 1 and server 2.
		bool theBool = localVersion < serverVersion;
		if (theBool) {
			SocialMediaManager.instance.OpenRateApp ("com.vw.qna");
		}
		return theBool;
	}

	public void PlayConfirmSfx() {
		PlaySfx (sfxConfirm);
	}

	public void PlayCorrectSfx() {
		PlaySfx (sfxCorrect);
	}

	public void PlayWrongSfx() {
		PlaySfx (sfxWrong);
	}

	public void PlayBackSfx() {
		PlaySfx (sfxBack);
	}

	public void PlaySfx(AudioClip theClip) {
		// PlayOneShot plays on top of any clip already sounding, so rapid calls overlap rather
		// than cut each other off.
		audioSource.clip = theClip;
		audioSource.PlayOneShot (theClip);
	}

	public void CheckAndUpdateFacebookLoggedIn(GameObject theLoginGo, UILabel theTextName, GameObject theReferralGo, UILabel theTextReferral, UILabel theTextLevel) {
		bool isLoggedIn = FacebookManager.instance.IsLoggedIn ();
		theLoginGo.SetActive (!isLoggedIn);
		theTextName.gameObject.SetActive (isLoggedIn);
		// The referral label needs both a login and a non-empty user name.
		theTextReferral.gameObject.SetActive (isLoggedIn && !string.IsNullOrEmpty(UserManager.instance.userName));
		theTextLevel.gameObject.SetActive (isLoggedIn);
	}

	public bool IsDebuggedOnPc() {
		// True only when running in the macOS editor with isDebugMode set on the shared instance.
		return Application.platform == RuntimePlatform.OSXEditor && instance.isDebugMode;
	}

	public bool IsInternetConnected() {
		return (Application.internetReachability != NetworkReachability.NotReachable);
	}

	// Load JSON String from Assets  ----------------------------------------------
	public string LoadJsonString(string fileName)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(fileName);  // use Unity Resources.Load

		// A missing resource gives an empty string rather than null.
		if (textAsset != null) {
			return textAsset.text;
		}
		return string.Empty;
	}

	public JSONNode LoadJsonNode(string fileName, ref string loadedString)
	{
		// The raw text is handed back through loadedString even when parsing fails, so callers can
		// still inspect it.
		loadedString = LoadJsonString(fileName);

		JSONNode node = JSON.Parse(loadedString);
		if (node == null) {
			Debug.LogError("ERROR : failed to parse dictionary.");
			return null;
		}

		return node;
	}

	IEnumerator GetWwwContent(string url) {
		WWW www = new WWW (url);
		yield return www; 

		// The downloaded text is logged only in debug mode.
		if (instance.isDebugMode) {
			Debug.Log ("www.text : " + www.text);
		}
	}

	public string ReturnMacAddress()
	{
		return string.Empty;
	}
}
