/*
 * Keeps a single instance that other screens call to offer a rewarded video for extra coins.
 * SelectWatchVideo shows a popup in the player's language when there is no connection and returns;
 * otherwise it asks the ad wrapper to show the rewarded ad.
 */
using UnityEngine;

public class ExtraCoinsManager : MonoBehaviour {

	public static ExtraCoinsManager instance;

	void Awake(){
		if(instance!=null && instance!=this){
			GameObject.Destroy(this.gameObject);
			return;
		}else{
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void SelectWatchVideo(){
		// Checking the connection before calling the ad wrapper means an offline tap produces only
		// the popup.
		if(!GlobalManager.instance.IsInternetConnected()){
			if(UserManager.instance.IsEnglishVersion()){
				PopUpManager.instance.SetUpSingleButtonPopup("NO INTERNET","You need an internet connection to do this action!",string.Empty);
			}else{
				PopUpManager.instance.SetUpSingleButtonPopup("NO INTERNET","Anda harus memiliki koneksi internet yang aktif untuk bisa mengakses fitur ini.",string.Empty);
			}
			return;
		}

		AdWrapperManager.instance.ShowRewardedAd();
	}

}
