/*
 * Holds the current player's profile, balances and settings in a single instance reached through
 * the static field. Start restores fbId, coins, points and userId from an ES2 save file, or
 * creates a zeroed save, then creates or reconnects the user on the server. Server replies pass
 * through UpdateProfileFromServer, which overwrites the fields, saves, and pushes names, points
 * and coins to whichever menu singletons currently exist. Coin and point changes are clamped to
 * 0..999999 and redrawn immediately.
 */
using UnityEngine;
using System;
using SimpleJSON;

public class UserManager : MonoBehaviour {

	//singleton
	static public UserManager instance = null;

	//user data
	public string fbId;
	public string userId;
	public string saveFile;
	public string saveDataFile;
	public int maxUsernameLength;
	public string fullName;
	public string userName;
	public string gender;
	public string avatarUrl;
	public string email;
	public string phone;
	public DateTime birthday;
	public int coins;
	public int points;
	public int exp;
	public int level;
	public int totalExp;
	public string title;
	public bool isActive;
	/// <summary>
	/// Only the value 1 counts as English in IsEnglishVersion.
	/// </summary>
	public int isEnglish;
	public string referralId;
	public string referralName;
	public int totalReferred;
	public int totalReferredToRedeem;

	public int hintCost;
	public int multipleChoiceCost;
	public int levelAccessCost;

	//some other info
	public bool isLoaded;
	public bool isReviewed;
	public bool isFbFollowed;
	public bool isTwitterFollowed;
	public bool isInstagramFollowed;
	public bool isYoutubeSubbed;
    public string referralCode;
    public int entryLimitPerPage;
	/// <summary>
	/// Raised by the spin button on the exchange screen and replaced by the server value on each
	/// profile update.
	/// </summary>
	public int numSpinWithoutVideo;
	/// <summary>
	/// While true, the next server profile update keeps local points instead of the server's. It is
	/// reset to false after every update, even when the data is null.
	/// </summary>
	public bool updatePointAfterSpinning;

	public string birthdayString;
	public double currentLongitude;
	public double currentLatitude;

    void Awake (){

		// A duplicate destroys its GameObject and returns before the defaults below are set.
		if(instance!=null && instance!=this){
			GameObject.Destroy(this.gameObject);
			return;
		}else{
			instance = this;
		}

		updatePointAfterSpinning = false;
		// Default page size until a server profile supplies entryLimitPerPage.
		entryLimitPerPage = 5;
		isLoaded = false;

	}
	
	void Start () {

		LoadFbIdOnPc();

		// LoadSaveData returns false when it had to create a new save, and a new save has an empty
		// fbId, so Facebook is reconnected only for a restored user.
		if(LoadSaveData()){

			if(!string.IsNullOrEmpty(fbId)){
				FacebookManager.instance.ConnectFb();
			}
			
		}

		// An id that is missing or equal to "-1" is treated as no account.
		if(string.IsNullOrEmpty(userId)||(userId=="-1")){
			TopBarManager.instance.SelectMoreCoins();
		}

		Debug.Log("------------- user id : "+userId);

		isLoaded = true;

		// On PC debug runs, a fixed test account is created; otherwise a stored fbId other than
		// "-1" triggers user creation on the server.
		if(GlobalManager.instance.IsDebuggedOnPc()){

			fbId = "10000000000000001";

			ServerManager.instance.DBCreateUser("10000000000000001","Test User","a","b","M","WWW","123",string.Empty);

		}else{
		
			if(!string.IsNullOrEmpty(fbId)&&(fbId!="-1")){
				UserManager.instance.CreateUserNow();
			}

		}

	}
	
	void Update () {
	}

	/// <summary>
	/// The float arguments are stored as doubles, and the new coordinates go straight into a
	/// question-data request for the current user.
	/// </summary>
	public void ChangeLatitudeLongitude(float theLatitude,float theLongitude){
		currentLongitude = theLongitude;
		currentLatitude = theLatitude;
		Debug.Log("===== latitude : "+theLatitude+", longitude : "+theLongitude);
		ServerManager.instance.DBGetQuestionData(UserManager.instance.userId,0,UserManager.instance.currentLatitude,UserManager.instance.currentLongitude);
	}

	public bool IsEnglishVersion(){
		return isEnglish==1;
	}


	public void UpdateFbProfile(string theFullName,string theEmail, string theBirthday, string theGender, string theAvatarUrl){
		// theBirthday = "12/14/1969"

		fullName = theFullName;
		email = theEmail;
		gender = theGender;
		avatarUrl = theAvatarUrl;
		// Takes the first five characters of the full name, or of appName when the name has five
		// or fewer characters: "Test User" gives "Test ", while "Budi" falls back to appName.
		userName = fullName.Length>5?fullName.Substring(0,5):GlobalManager.instance.appName.Substring(0,5);

		// Starts from the default DateTime, so any parse failure below leaves that value in place.
		birthday = new DateTime ();
		try{
			// Splits month/day/year at the slashes: "12/14/1969" gives month 12, day 14, year
			// 1969. A missing slash or an invalid date throws and is swallowed by the catch.
			int indexSlash = theBirthday.IndexOf("/");
			string month = theBirthday.Substring(0,indexSlash);
			theBirthday = theBirthday.Substring(indexSlash+1,theBirthday.Length-indexSlash-1);

			indexSlash = theBirthday.IndexOf("/");
			string day = theBirthday.Substring(0,indexSlash);
			theBirthday = theBirthday.Substring(indexSlash+1,theBirthday.Length-indexSlash-1);
			string year = theBirthday;

			birthday = new DateTime(int.Parse(year),int.Parse(month),int.Parse(day));
		}catch(Exception){

		}

		// The server-format string is derived after parsing, so it also reflects the default date
		// when parsing failed.
		birthdayString = MiscHelper.instance.ConvertDateTimeToServerFormatString(birthday);

		instance.UpdateAll();

		// The referral panel is shown only when a login screen exists.
		if(LoginManager.instance!=null){
			LoginManager.instance.panelReferral.gameObject.SetActive(true);
		}
	}

	public void CreateUserNow(){
		ServerManager.instance.DBCreateUser(fbId,fullName,email,birthdayString,gender,avatarUrl,string.Empty,referralCode);
	}

	public void SaveFbId(string theId){
		fbId = theId;
		SaveNow(saveFile);
	}

	/// <summary>
	/// Returns true after loading an existing save and false after creating one.
	/// </summary>
	public bool LoadSaveData(){
		//data loading

		if(ES2.Exists(saveFile)){
			//load data
			Debug.Log("loading data");
			LoadNow(saveFile);
			return true;

		}else{
			//if no save file, then create new save file
			Debug.Log("creating data");
			CreateNewUser();

			return false;
		}

	}

	public void CreateNewSaveData(){
		Save();
	}

	public void Save(){
		SaveNow(saveFile);
	}

	public void CreateNewUser(){
		
		// Resets only the persisted fields before writing the new save, so the file starts with an
		// empty fbId and zero balances.
		fbId = string.Empty;

		points = 0;
		coins = 0;
		
		CreateNewSaveData();
	}
	
	public void SaveNow(string fileName){
		Debug.Log("save now");
		// Only these four values are persisted under the tags u_fbid, u_coins, u_points and u_id;
		// every other field comes from the server or defaults.
		using(ES2Writer writer = ES2Writer.Create(fileName)){
			
			writer.Write(fbId,"u_fbid");
			writer.Write(coins,"u_coins");
			writer.Write(points,"u_points");
			writer.Write(userId,"u_id");
			
			writer.Save();
			Debug.Log("saved");
		}
		
		isLoaded = true;
	}

	public void LoadNow(string fileName){

		using(ES2Reader reader = ES2Reader.Create(fileName)){
			
			// ES2 addresses a single tag as file?tag=key, so each value is read only when its tag
			// exists, and a missing tag leaves the field unchanged.
			string settingTag = fileName+"?tag=";
			
			string keyName = "u_fbid";
			if(ES2.Exists(settingTag+keyName)){
				fbId = reader.Read<string>(keyName);
			}
			
			keyName = "u_coins";
			if(ES2.Exists(settingTag+keyName)){
				coins = reader.Read<int>(keyName);
			}
			
			keyName = "u_points";
			if(ES2.Exists(settingTag+keyName)){
				points = reader.Read<int>(keyName);
			}
			
			keyName = "u_id";
			if(ES2.Exists(settingTag+keyName)){
				userId = reader.Read<string>(keyName);
			}
			
		}
		
		isLoaded = true;
		
		// Runs after the read so the PC debug id overrides whatever fbId was stored.
		LoadFbIdOnPc();

		UpdateAll();
	}

	public void LoadFbIdOnPc(){
		//debug mode on PC
		if(GlobalManager.instance.IsDebuggedOnPc()){
			fbId = "10000000000000001";
		}
		
	}

	public void UpdateProfileFromServer(JSONArray theProfileData){
		
		if(theProfileData!=null){
			
			// The array is flat, with 21 values per record. The body steps i through 20 of them
			// and the loop's own increment moves to the next record. With several records, the
			// last one wins.
			for(int i=0;i<theProfileData.Count;i++){
				
				string tempUserId = MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				string tempFbId = MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				string tempFullName = MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				string tempUserName = MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				string tempEmail = MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				string tempGender = MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				string tempAvatarUrl = MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				string tempPhone = MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				// Numbers are parsed as float and then truncated, so a value such as "120.0" gives
				// 120.
				int tempPoints = (int)float.Parse(theProfileData[i++].Value);
				int tempCoins = (int)float.Parse(theProfileData[i++].Value);
				int tempExp = (int)float.Parse(theProfileData[i++].Value);
				int tempLevel = (int)float.Parse(theProfileData[i++].Value);
				int tempTotalExp = (int)float.Parse(theProfileData[i++].Value);
				string tempTitle = MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				int tempEntryLimitPerPage = (int)float.Parse(theProfileData[i++].Value);
				int tempNumSpinWithoutVideo = (int)float.Parse(theProfileData[i++].Value);
				string tempReferralId = MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				string tempReferralName = MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				int tempTotalReferred = (int)float.Parse(theProfileData[i++].Value);
				int tempTotalReferredToRedeem = (int)float.Parse(theProfileData[i++].Value);
				// The 21st value uses i without incrementing, leaving the loop's i++ to step past
				// it.
				int tempIsEnglish = (int)float.Parse(theProfileData[i].Value);

				userId = tempUserId;
				fbId = tempFbId;
				fullName = tempFullName;
				userName = tempUserName;
				email = tempEmail;
				gender = tempGender;
				avatarUrl = tempAvatarUrl;
				phone = tempPhone;
				title = tempTitle;

				// SetCoins clamps the server value and redraws the coin labels.
				SetCoins(tempCoins);
				
				Debug.Log("tempPoints : "+tempPoints);
				if(!updatePointAfterSpinning){
					SetPoints(tempPoints);
				}

				exp = tempExp;
				level = tempLevel;
				totalExp = tempTotalExp;

				numSpinWithoutVideo = tempNumSpinWithoutVideo;
				referralId = tempReferralId;
				referralName = tempReferralName;
				totalReferred = tempTotalReferred;
				totalReferredToRedeem = tempTotalReferredToRedeem;
				entryLimitPerPage = tempEntryLimitPerPage;
				isEnglish = tempIsEnglish;

				// On PC debug runs, the display name is forced after every record.
				if(GlobalManager.instance.IsDebuggedOnPc()){
					fullName = "Test User";
				}
			}
			
			// Labels are refreshed and the save is written once, after all records are applied,
			// and the final points are posted to Facebook.
			UpdateAll();
			Save();
			
			FacebookManager.instance.PostScoresToFacebook(points);

		}

		updatePointAfterSpinning = false;
		
	}

	public void UpdateProfileAnswerFromServer(JSONArray theAnswerData,JSONArray theAnswerSpcData){
		
		if(theAnswerData!=null){
			for(int i=0;i<theAnswerData.Count;i++){
				
				// Each answer record spans two values and each special record spans three,
				// consumed the same way as the profile array.
				int tempMinGap = int.Parse(MiscHelper.instance.GetStringFromDatabase(theAnswerData[i++].Value));
				int tempMaxGap = int.Parse(MiscHelper.instance.GetStringFromDatabase(theAnswerData[i].Value));
				
			}
		}
		
		if(theAnswerSpcData!=null){
			for(int i=0;i<theAnswerSpcData.Count;i++){
				
				int tempLevel = int.Parse(MiscHelper.instance.GetStringFromDatabase(theAnswerSpcData[i++].Value));
				int tempMinGap = int.Parse(MiscHelper.instance.GetStringFromDatabase(theAnswerSpcData[i++].Value));
				int tempMaxGap = int.Parse(MiscHelper.instance.GetStringFromDatabase(theAnswerSpcData[i].Value));
				
				
			}
		}
		
		UpdateAll();
		
	}
	
	
	public void SelectFacebook(){
		FacebookManager.instance.ConnectFb();
	}

	/// <summary>
	/// Name first, then points, then coins; each step writes only to screens whose singleton
	/// exists.
	/// </summary>
	public void UpdateAll(){
		UpdateName();
		UpdatePoints();
		UpdateCoins();
	}
	
	public void UpdatePoints(){
		string tempString = MiscHelper.instance.FormatDisplayValue(points);
		
		// Each screen is checked for null because any of them may not be loaded; a missing screen
		// is simply skipped.
		if(HomeManager.instance!=null){
			MiscHelper.instance.ChangeText(HomeManager.instance.textYourScore,"Points: "+tempString);
		}
		
		if(ProfileMenuManager.instance!=null){
			MiscHelper.instance.ChangeText(ProfileMenuManager.instance.textScore,tempString);

			if(ProfileMenuManager.instance.redeemManager!=null){
				MiscHelper.instance.ChangeText(ProfileMenuManager.instance.redeemManager.textPulsaAmount,tempString);
			}
		}

		if(ExchangePulsaManager.instance!=null){
			MiscHelper.instance.ChangeText(ExchangePulsaManager.instance.textPulsaAmount,tempString);
		}

	}
	
	public void UpdateCoins(){
		string tempString = MiscHelper.instance.FormatDisplayValue(coins);
		
		if(TopBarManager.instance!=null){
			MiscHelper.instance.ChangeText(TopBarManager.instance.textCoin,tempString);
		}
		
		if(ProfileMenuManager.instance!=null){
			MiscHelper.instance.ChangeText(ProfileMenuManager.instance.textCoin,tempString);
			MiscHelper.instance.ChangeText(ProfileMenuManager.instance.textMyCoin,tempString);
		}

		// The account screen shows coins only when it displays the player's own profile.
		if(AccountMenuManager.instance!=null&&AccountMenuManager.instance.isViewingPersonalId){
			MiscHelper.instance.ChangeText(AccountMenuManager.instance.textCoin,tempString);
		}
	}
	
	public void UpdateName(){
		
		if(SpecialMenuManager.instance!=null){
			MiscHelper.instance.ChangeText(SpecialMenuManager.instance.textProfileName,fullName);
			MiscHelper.instance.ChangeText(SpecialMenuManager.instance.textReferral,userName);
			SpecialMenuManager.instance.textProfileName.gameObject.SetActive(true);
			SpecialMenuManager.instance.textLogin.gameObject.SetActive(false);
			SpecialMenuManager.instance.UpdateProfileTexture();
		}

		if(ProfileMenuManager.instance!=null){
			MiscHelper.instance.ChangeText(ProfileMenuManager.instance.textProfileName,fullName);
			MiscHelper.instance.ChangeText(ProfileMenuManager.instance.textReferral,userName);
			ProfileMenuManager.instance.textLogin.gameObject.SetActive(false);
			ProfileMenuManager.instance.UpdateProfileTexture();
			MiscHelper.instance.ChangeText(ProfileMenuManager.instance.textReferralCode,"[b]Kode Referral: "+userName+"[/b]");
			MiscHelper.instance.ChangeText(ProfileMenuManager.instance.textLevel,"Level "+level+" ["+title+"]");
		}

		if(AccountMenuManager.instance!=null&&AccountMenuManager.instance.isViewingPersonalId){
			MiscHelper.instance.ChangeText(AccountMenuManager.instance.textProfileName,fullName);
			MiscHelper.instance.ChangeText(AccountMenuManager.instance.textReferral,userName);
			AccountMenuManager.instance.textProfileName.gameObject.SetActive(true);
			AccountMenuManager.instance.textLogin.gameObject.SetActive(false);
			AccountMenuManager.instance.UpdateProfileTexture();
			MiscHelper.instance.ChangeText(AccountMenuManager.instance.textReferralCode,"[b]Kode Referral: "+userName+"[/b]");
			MiscHelper.instance.ChangeText(AccountMenuManager.instance.textLevel,"Level "+level+" ["+title+"]");
		}

		if(SideBarManager.instance!=null){
			SideBarManager.instance.UpdateProfile(fullName,avatarUrl);
		}

	}
	
	public void AddCoins(int theVal){
		coins += theVal;
		// The sum is clamped through float to 0..999999: 999990 coins plus 20 becomes 999999, and
		// a result below zero becomes 0.
		coins = (int)Mathf.Clamp((float)(coins),0f,999999f);
		UpdateCoins();
	}

	public void SetCoins(int theVal){
		coins = theVal;
		coins = (int)Mathf.Clamp((float)(coins),0f,999999f);
		UpdateCoins();
	}
	
	public void AddPoints(int theVal){
		points += theVal;
		points = (int)Mathf.Clamp((float)(points),0f,999999f);
		UpdatePoints();
		
		// Only AddPoints posts to Facebook; SetPoints redraws the labels without posting.
		FacebookManager.instance.PostScoresToFacebook(points);
	}

	public void SetPoints(int theVal){
		points = theVal;
		points = (int)Mathf.Clamp((float)(points),0f,999999f);
		UpdatePoints();
	}

	public bool CanUserBuyHint(int hintNum){
		// Hints cost hintCost each: with hintCost 50, buying 3 needs at least 150 coins.
		return coins>=(hintCost*hintNum);
	}

	public bool CanUserBuyChoice(){
		return coins>=(multipleChoiceCost);
	}

	public bool CanUserBuyLevelAccess(){
		return coins>=levelAccessCost;
	}
}
