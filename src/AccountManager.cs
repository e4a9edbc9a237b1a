/*
 * Drives the account tab: it shows the user's phone number and point balance, works out which
 * fixed exchange tier the balance reaches, and handles the phone-number, add-friend and exchange
 * buttons. Each button handler first stops if GlobalManager reports an update is needed, then
 * sends a logged-out user to the login object, and only then calls the server or a popup.
 * ClickExchange reads exchangeAmount as last set by UpdateExchangeTextBox, which Start calls once.
 */
using UnityEngine;
using System.Collections;

public class AccountManager : MonoBehaviour {

    public GameObject goPersonal;
    public GameObject goFriend;
    public GameObject goAddFriend;
    /// <summary>
    /// goAddFriend and goIsFriend are shown as exact alternatives by UpdateIsFriendBox.
    /// </summary>
    public GameObject goIsFriend;

    public UILabel textPulsaAmount;
    public UILabel textPhoneNumber;
    public UIInput inputPhoneNumber;
    public UILabel textExchangePulsa;

    /// <summary>
    /// Largest tier the point balance reached at the last UpdateExchangeTextBox call: 0, 10000,
    /// 25000, 50000 or 100000.
    /// </summary>
    public int exchangeAmount;
    
    // Use this for initialization
    void Start () {
        bool isViewingPersonalId = false;

        MiscHelper.instance.ChangeText(textPhoneNumber, UserManager.instance.phone);

        // The home menu is hidden while this tab is showing.
        HomeManager.instance.gameObject.SetActive(false);

        exchangeAmount = 0;
        MiscHelper.instance.ChangeText(textPulsaAmount, MiscHelper.instance.FormatDisplayValue(UserManager.instance.points));
        UpdateExchangeTextBox();
    }
	
	// Update is called once per frame
	void Update () {
        
	}

    /// <summary>
    /// Recomputes the exchange label every frame for as long as this object stays active.
    /// </summary>
    IEnumerator UpdateIdDisplay () {
        while (this.gameObject.activeSelf) {

            UpdateExchangeTextBox();

            yield return 0;
        }
    }

    public void UpdateExchangeTextBox () {
        Debug.Log("UpdateExchangeTextBox");

        string firstText = "KLIK DISINI \n untuk memasukkan ";
        string lastText = " pulsa ke nomor ponsel anda";
        // Tiers are checked from the top down so the highest one reached wins; for example 37,500
        // points gives 25000, and 9,999 gives 0.
        if (UserManager.instance.points >= 100000) {
            exchangeAmount = 100000;
        } else if (UserManager.instance.points >= 50000) {
            exchangeAmount = 50000;
        } else if (UserManager.instance.points >= 25000) {
            exchangeAmount = 25000;
        } else if (UserManager.instance.points >= 10000) {
            exchangeAmount = 10000;
        } else {
            exchangeAmount = 0;
        }

        // With no tier reached, the label drops the amount and joins the two fixed text parts
        // directly.
        if (exchangeAmount > 0) {
            MiscHelper.instance.ChangeText(textExchangePulsa, firstText + MiscHelper.instance.FormatDisplayValue(exchangeAmount) + lastText);
        } else {
            MiscHelper.instance.ChangeText(textExchangePulsa, firstText + lastText);
        }
    }

    public void UpdateIsFriendBox (bool theIsFriend) {
        goAddFriend.SetActive(!theIsFriend);
        goIsFriend.SetActive(theIsFriend);
    }

    public void ClickOnSubmitPhoneNumber () {
        if (GlobalManager.instance.IsUpdateNeeded()) {
            return;
        }
        if (string.IsNullOrEmpty(UserManager.instance.userId)) {
            MenuManager.instance.CreateLoginObject();
            return;
        }

        // Input must be longer than six characters and start with "08", so "0812345" passes while
        // "081234" is rejected with a popup.
        if (inputPhoneNumber.value.Length > 6 && inputPhoneNumber.value.Substring(0, 2) == "08") {
            ServerManager.instance.DBUpdatePhoneNumber(UserManager.instance.userId, inputPhoneNumber.value);
        } else {
            PopUpManager.instance.UpdatePopUpMessage("NOMOR SALAH", "Pastikan nomor ponsel anda menggunakan nomor ponsel yang berlaku di Indonesia. Pulsa yang dimasukkan ke nomor ponsel yang salah bukan tanggung jawab kami.");
        }
    }

    /// <summary>
    /// Only copies the typed number into the label; nothing is sent to the server here.
    /// </summary>
    public void ClickOnChangePhoneNumber () {
        MiscHelper.instance.ChangeText(textPhoneNumber, inputPhoneNumber.value);
    }

    public void ClickAddFriend () {
        if (GlobalManager.instance.IsUpdateNeeded()) {
            return;
        }
        if (string.IsNullOrEmpty(UserManager.instance.userId)) {
            MenuManager.instance.CreateLoginObject();
            return;
        }

        // The friend added is whatever ContentManager currently holds as activeFriend.
        ServerManager.instance.DBAddFriend(UserManager.instance.userId, ContentManager.instance.activeFriend.userId);
    }

    public void ClickExchange () {
        if (GlobalManager.instance.IsUpdateNeeded()) {
            return;
        }
        if (string.IsNullOrEmpty(UserManager.instance.userId)) {
            MenuManager.instance.CreateLoginObject();
            return;
        }

        // The confirmation popup carries the key "exchange_pulsa", and the amount it names is the
        // stored tier, not a fresh reading of the balance.
        if (exchangeAmount > 0) {
            PopUpManager.instance.SetUpTwoButtonsPopup("MASUKKAN PULSA", "Apakah anda yakin anda ingin memasukkan " + MiscHelper.instance.FormatDisplayValue(exchangeAmount) + " pulsa ke nomor ponsel " + UserManager.instance.phone + "? Kami tidak akan menanggapi segala bentuk keluhan kesalahan nomor ponsel.", "exchange_pulsa");
        } else {
            PopUpManager.instance.UpdatePopUpMessage("PULSA TIDAK CUKUP", "Anda tidak memiliki pulsa yang cukup untuk ditukar (minimum 10,000). Silahkan kumpulkan lebih banyak dulu!");
        }
    }
}
