/*
 * Runs the screen where a user spends coins on a spin and trades collected points for phone
 * credit. Awake keeps a single instance reachable through the static field, and UserManager uses
 * it to refresh the points label. Start fills the cost and points labels, then
 * UpdateExchangeTextBox picks the largest credit tier the points reach and stores it in
 * exchangeAmount. ClickExchange reads that stored tier, so it reflects points as of the last
 * refresh, while ClickSpin checks coins at the moment of the click.
 */
using UnityEngine;
using System.Collections;

public class ExchangePulsaManager : MonoBehaviour {

	public static ExchangePulsaManager instance;

	public UISprite spriteStopButton;
	public UISprite spriteStartButton;
	public UISprite spriteRedeemButton;
	public UISprite spriteWheel;

	public UILabel textSpinCost;
	public UILabel textPulsaAmount;
	public UILabel textExchangePulsa;

	/// <summary>
	/// The tier chosen by UpdateExchangeTextBox: 0, 10000, 25000, 50000 or 100000, where zero means
	/// the user cannot exchange yet.
	/// </summary>
	public int exchangeAmount;

	void Awake(){

		// A second copy destroys its own GameObject and returns before touching the field below,
		// so callers keep reaching the first instance.
		if(instance!=null && instance!=this){
			GameObject.Destroy(this.gameObject);
			return;
		}else{
			instance = this;
		}

		exchangeAmount = 0;
	}


	// Use this for initialization
	void Start () {

		MiscHelper.instance.ChangeText(textSpinCost,MiscHelper.instance.FormatDisplayValue(GlobalManager.instance.spinCost));
		MiscHelper.instance.ChangeText(textPulsaAmount,MiscHelper.instance.FormatDisplayValue(UserManager.instance.points));

		UpdateExchangeTextBox();
	}

	/// <summary>
	/// Refreshes the exchange label once per frame while this GameObject stays active; yield return
	/// 0 waits one frame between passes.
	/// </summary>
	IEnumerator UpdateIdDisplay(){
		while(this.gameObject.activeSelf){
			UpdateExchangeTextBox();
			yield return 0;
		}
	}

	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateExchangeTextBox(){

		string firstText = "KLIK DISINI \n untuk memasukkan ";
		string lastText = " pulsa ke nomor ponsel anda";

		// Tiers are tested from the highest down, so the first match is the largest one reached:
		// 37500 points gives 25000, and 9999 gives 0.
		if(UserManager.instance.points>=100000){
			exchangeAmount = 100000;
		}else if(UserManager.instance.points>=50000){
			exchangeAmount = 50000;
		}else if(UserManager.instance.points>=25000){
			exchangeAmount = 25000;
		}else if(UserManager.instance.points>=10000){
			exchangeAmount = 10000;
		}else{
			exchangeAmount = 0;
		}

		if(exchangeAmount>0){
			MiscHelper.instance.ChangeText(textExchangePulsa,firstText+
			                               MiscHelper.instance.FormatDisplayValue(exchangeAmount)+lastText);
		}else{
			// With no tier, the amount is left out and the two text parts are joined directly.
			MiscHelper.instance.ChangeText(textExchangePulsa,firstText+lastText);
		}

	}

	public void ClickSpin(){

		// Both click handlers stop here first, before any login or coin check.
		if(GlobalManager.instance.IsUpdateNeeded()){
			return;
		}

		if(string.IsNullOrEmpty(UserManager.instance.userId)){
			MenuManager.instance.CreateLoginObject();
		}else{

			if(UserManager.instance.coins>=GlobalManager.instance.spinCost){
				AdWrapperManager.instance.RequestInterstitialAd();

				UserManager.instance.numSpinWithoutVideo++;

				// Each spin raises the counter. Once the counter reaches maxNumSpinWithoutVideo,
				// the rewarded ad is shown in place of the direct server call below.
				if(UserManager.instance.numSpinWithoutVideo>=GlobalManager.instance.maxNumSpinWithoutVideo){
					AdWrapperManager.instance.ShowRewardedAd();
				}else{
					ServerManager.instance.DBExchangeCoin(UserManager.instance.userId,0,0);
				}
				
			}else{
				PopUpManager.instance.UpdatePopUpMessage("KOIN TIDAK CUKUP",
				                                         "Anda tidak memiliki koin yang cukup untuk mendapatkan pulsa ("+
				                                         GlobalManager.instance.spinCost+" koin)! Selesaikan quest yang ada untuk mendapatkan koin lebih banyak atau nonton video dari sponsor kami!",
				                                         string.Empty);
			}

		}
	}


	public void ClickExchange(){

		if(GlobalManager.instance.IsUpdateNeeded()){
			return;
		}

		if(string.IsNullOrEmpty(UserManager.instance.userId)){
			MenuManager.instance.CreateLoginObject();
		}else{

			// The popup only carries the key exchange_pulsa for its confirm button; this method
			// exchanges nothing itself.
			if(exchangeAmount>0){
				PopUpManager.instance.SetUpTwoButtonsPopup("MASUKKAN PULSA","Apakah anda yakin anda ingin memasukkan "+
				                                           MiscHelper.instance.FormatDisplayValue(exchangeAmount)+
				                                           " pulsa ke nomor ponsel "+UserManager.instance.phone+
				                                           "? Kami tidak akan menanggapi segala bentuk keluhan kesalahan nomor ponsel.","exchange_pulsa");
			}else{
				PopUpManager.instance.UpdatePopUpMessage("PULSA TIDAK CUKUP","Anda tidak memiliki pulsa yang cukup untuk ditukar (minimum 10,000). Silahkan kumpulkan lebih banyak dulu!",string.Empty);
			}
		}

	}

}
