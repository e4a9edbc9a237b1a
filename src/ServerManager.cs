/*
 * Keeps a queue of game requests, each a ConnectionServer holding an event name, a start time and,
 * once sent, an HttpConnection component added to this GameObject, with its JSON body kept beside
 * it in requestDataDict. A request goes out as UTF-8 JSON encoded in Base64, with the token passed
 * under "tokenkey". While no token is held, requests wait unsent, and GetTokenKey sends or drops
 * them when its fetch ends. Finished answers go first to ProcessAnswer, which checks the status
 * field, then to HandleAnswer, which passes each part of the answer by event name to the manager
 * that owns it. An answer reporting an invalid token clears tokenKey, so the next request starts a
 * new fetch.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SimpleJSON;
using Communication;

/// <summary>
/// Scene singleton for every request to the game server. The token is fetched once before the first
/// request; requests made earlier wait for it in connectionList without a connection. Answers are
/// handed to the managers' Update* handlers from UpdateConnectionData, which GlobalManager calls
/// each frame while requests are pending; the start-up data has its own list and coroutine.
/// </summary>
public class ServerManager : MonoBehaviour {

	public static ServerManager instance;

	/// <summary>
	/// Read only when building the token URL.
	/// </summary>
	public bool connectToTestServer = false;
	/// <summary>
	/// Seconds of Time.time allowed for the token fetch, for the start-up request and for each
	/// queued request before it is given up.
	/// </summary>
	public float maxWaitingTime = 20f;

	/// <summary>
	/// connectionList and requestDataDict hold the same ConnectionServer objects: SendRequest adds
	/// to both and RemoveConnection drops from both, so a dictionary lookup made while an entry is
	/// still in the list always finds its body.
	/// </summary>
	List<ConnectionServer> connectionList = new List<ConnectionServer>();
	Dictionary<ConnectionServer, string> requestDataDict = new Dictionary<ConnectionServer, string>();
	/// <summary>
	/// The start-up request lives here, outside connectionList, so UpdateConnectionData never polls
	/// it or times it out; LoadInitialData does both itself.
	/// </summary>
	ConnectionServerInitialData initialData = new ConnectionServerInitialData();
	/// <summary>
	/// Null or empty means no token; ProcessAnswer clears it when the server rejects it.
	/// </summary>
	string tokenKey;
	/// <summary>
	/// True from RequestTokenKey until GetTokenKey ends, so only one fetch runs at a time and
	/// LoadInitialData knows to wait.
	/// </summary>
	bool isFetchingToken;

	#region Awake
	/// <summary>
	/// A second ServerManager destroys its own GameObject, so the first one keeps its queues.
	/// </summary>
	void Awake () {
		if(instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	#endregion

	#region Start
	void Start () {
		// Must come before the coroutine below. StartCoroutine runs LoadInitialData at once up to
		// its first yield, and at that point it must already see isFetchingToken as true;
		// otherwise it finds no token and gives up without sending.
		RequestTokenKey();
		// Listing the request makes GetInitialConnectionListCount return 1 until the coroutine
		// ends; its connection stays null until Connect runs.
		initialData.connectionServerList.Add(new ConnectionServer(null, Time.time, ConstCommunication.VARIABLE_REQUEST_GET_INITIAL_DATA));
		initialData.coroutine = StartCoroutine(LoadInitialData());
	}

	IEnumerator LoadInitialData () {
		ConnectionServer tempConnectionServer = initialData.connectionServerList[0];
		while(isFetchingToken) {
			yield return 0;
		}
		string tempRequest = EncodeData("user_id", UserManager.instance.userId);
		// If the token fetch failed, nothing is sent or processed here; GetTokenKey has already
		// shown the error.
		if(!string.IsNullOrEmpty(tokenKey) && Connect(tempConnectionServer, tempRequest)) {
			// Connect reset time, so this wait counts from sending, not from Start.
			while(!tempConnectionServer.connection.isFinish() && Time.time - tempConnectionServer.time < maxWaitingTime) {
				yield return 0;
			}
			// On a timeout the content is empty, and ProcessAnswer turns that into the generic
			// connection error.
			string tempContent = tempConnectionServer.connection.isFinish() ? tempConnectionServer.connection.getHttpContent() : string.Empty;
			Destroy(tempConnectionServer.connection);
			initialData.connectionServerList.Remove(tempConnectionServer);
			ProcessAnswer(tempConnectionServer.eventName, tempContent, tempRequest);
		}
		// Also reached when nothing was sent; after the earlier Remove, this finds nothing and
		// changes nothing.
		initialData.connectionServerList.Remove(tempConnectionServer);
		initialData.coroutine = null;
	}
	#endregion

	#region Token
	void RequestTokenKey () {
		// Calls made during a fetch return here; queued requests are picked up when that fetch
		// ends.
		if(isFetchingToken) {
			return;
		}
		isFetchingToken = true;
		StartCoroutine(GetTokenKey());
	}

	IEnumerator GetTokenKey () {
		// The token URL needs fbId and userId, so the fetch waits for UserManager to exist and
		// finish loading; the timeout below starts only after that.
		while(UserManager.instance == null || !UserManager.instance.isLoaded) {
			yield return 0;
		}
		TokenKeyCommunication tempToken = gameObject.AddComponent<TokenKeyCommunication>();
		tempToken.www = new WWW((connectToTestServer ? ConstCommunication.SERVER_TEST_BASE_URL : ConstCommunication.SERVER_BASE_URL) +
		                        ConstCommunication.SERVER_URL_TOKEN + ConstCommunication.VARIABLE_PARAM_FBID + UserManager.instance.fbId +
		                        ConstCommunication.VARIABLE_AMPERSEN_STRING + ConstCommunication.VARIABLE_PARAM_USERID + UserManager.instance.userId);
		float tempStartTime = Time.time;
		while(!tempToken.isFinish() && Time.time - tempStartTime < maxWaitingTime) {
			yield return 0;
		}
		// A token counts only if the request finished without a WWW error and gave a non-empty
		// key; surrounding whitespace is trimmed.
		if(tempToken.isFinish() && string.IsNullOrEmpty(tempToken.www.error) && !string.IsNullOrEmpty(tempToken.getTokenKey())) {
			tokenKey = tempToken.getTokenKey().Trim();
		}
		Destroy(tempToken);
		isFetchingToken = false;

		// Works on a copy because RemoveConnection changes the list. Only requests never sent
		// (connection null) are handled here; each is sent now, or dropped if there is still no
		// token or Connect fails.
		foreach(ConnectionServer tempConnectionServer in connectionList.ToArray()) {
			if(tempConnectionServer.connection == null && (string.IsNullOrEmpty(tokenKey) || !Connect(tempConnectionServer, requestDataDict[tempConnectionServer]))) {
				RemoveConnection(tempConnectionServer);
			}
		}
		if(string.IsNullOrEmpty(tokenKey)) {
			// Shown once for the failed fetch, not once for every dropped request.
			ShowPopUp("ERROR", ConstCommunication.SERVER_CONNECTION_ERROR);
		}
	}
	#endregion

	#region Connection
	public int GetConnectionListCount () {
		return connectionList.Count;
	}

	public int GetInitialConnectionListCount () {
		return initialData.connectionServerList.Count;
	}

	public void UpdateConnectionData () {
		// The copy lets entries be removed, and lets handlers queue new requests, during the loop;
		// new requests are first polled on the next call.
		foreach(ConnectionServer tempConnectionServer in connectionList.ToArray()) {
			if(tempConnectionServer.connection != null && tempConnectionServer.connection.isFinish()) {
				// Content and body are read first because RemoveConnection destroys the connection
				// and removes the body from requestDataDict.
				string tempContent = tempConnectionServer.connection.getHttpContent();
				string tempRequest = requestDataDict[tempConnectionServer];
				RemoveConnection(tempConnectionServer);
				ProcessAnswer(tempConnectionServer.eventName, tempContent, tempRequest);
			} else if(Time.time - tempConnectionServer.time > maxWaitingTime) {
				RemoveConnection(tempConnectionServer);
				ShowPopUp("ERROR", ConstCommunication.SERVER_CONNECTION_ERROR);
			}
		}
	}

	/// <summary>
	/// theKeyValues alternate key and value, as EncodeData expects. The body is stored before any
	/// sending so that GetTokenKey can send it later.
	/// </summary>
	void SendRequest (string theEventName, params object[] theKeyValues) {
		ConnectionServer tempConnectionServer = new ConnectionServer(null, Time.time, theEventName);
		connectionList.Add(tempConnectionServer);
		requestDataDict[tempConnectionServer] = EncodeData(theKeyValues);
		if(string.IsNullOrEmpty(tokenKey)) {
			RequestTokenKey();
		} else if(!Connect(tempConnectionServer, requestDataDict[tempConnectionServer])) {
			RemoveConnection(tempConnectionServer);
		}
	}

	bool Connect (ConnectionServer theConnectionServer, string theRequest) {
		string tempError = string.Empty;
		// Each send gets its own HttpConnection component, and time is reset so the timeout counts
		// from now.
		theConnectionServer.connection = gameObject.AddComponent<HttpConnection>();
		theConnectionServer.time = Time.time;
		// The JSON body is sent as Base64 of its UTF-8 bytes, so {"user_id":"7"} becomes
		// eyJ1c2VyX2lkIjoiNyJ9. The token goes in one list as the name "tokenkey" followed by its
		// value.
		theConnectionServer.connection.getRequest(theConnectionServer.eventName, Convert.ToBase64String(Encoding.UTF8.GetBytes(theRequest)),
		                                          new List<string> { "tokenkey", tokenKey }, ref tempError);
		// The call reports failure only through tempError; an empty string means the request was
		// accepted.
		if(string.IsNullOrEmpty(tempError)) {
			return true;
		}
		Debug.LogError("request " + theConnectionServer.eventName + " : " + tempError);
		ShowPopUp("ERROR", ConstCommunication.SERVER_CONNECTION_ERROR);
		// On false, SendRequest and GetTokenKey drop the entry with RemoveConnection.
		return false;
	}

	void RemoveConnection (ConnectionServer theConnectionServer) {
		connectionList.Remove(theConnectionServer);
		requestDataDict.Remove(theConnectionServer);
		// A request still waiting for a token has no connection to destroy.
		if(theConnectionServer.connection != null) {
			Destroy(theConnectionServer.connection);
		}
	}

	/// <summary>
	/// Builds a flat JSON object from key, value pairs. The count must be even, because each step
	/// reads the value after its key. Keys are written as given, without escaping. Values must be
	/// int, double or string: an int is written bare, a double uses the "R" format in the invariant
	/// culture so the separator is always a dot, and anything else is cast to string. For example,
	/// ("offset", 0, "lat", -6.2, "desc", null) gives {"offset":0,"lat":-6.2,"desc":""}.
	/// </summary>
	string EncodeData (params object[] theKeyValues) {
		StringBuilder tempBuilder = new StringBuilder("{");
		for(int i = 0; i < theKeyValues.Length; i += 2) {
			object tempValue = theKeyValues[i + 1];
			tempBuilder.Append(i > 0 ? ",\"" : "\"").Append(theKeyValues[i]).Append("\":");
			if(tempValue is int) {
				tempBuilder.Append((int)tempValue);
			} else if(tempValue is double) {
				tempBuilder.Append(((double)tempValue).ToString("R", CultureInfo.InvariantCulture));
			} else {
				tempBuilder.Append('"');
				foreach(char tempChar in (string)tempValue ?? string.Empty) {
					if(tempChar == '"' || tempChar == '\\') {
						tempBuilder.Append('\\').Append(tempChar);
					} else if(tempChar < ' ') {
						tempBuilder.Append("\\u").Append(((int)tempChar).ToString("x4"));
					} else {
						tempBuilder.Append(tempChar);
					}
				}
				tempBuilder.Append('"');
			}
		}
		return tempBuilder.Append('}').ToString();
	}

	void ShowPopUp (string theTitle, string theBody, string theStatus = "") {
		// If there is no PopUpManager in the scene, the message is dropped.
		if(PopUpManager.instance != null) {
			PopUpManager.instance.UpdatePopUpMessage(theTitle, theBody, theStatus);
		}
	}
	#endregion

	#region Answers
	void ProcessAnswer (string theEventName, string theContent, string theRequest) {
		// Unparsable or empty content, as after a timeout, gives a null node and so an empty
		// status.
		JSONNode tempNode = JSON.Parse(theContent);
		string tempStatus = tempNode == null ? string.Empty : tempNode["status"].Value;
		if(tempStatus == "ok") {
			// The stored request is parsed again so that a handler can read what was sent;
			// ADD_ANSWER finds its content by the type_id, level and problem it sent.
			HandleAnswer(theEventName, tempNode, JSON.Parse(theRequest));
			return;
		}
		// A message is shown only when the status is "error"; any other status, or none, gives the
		// generic connection error.
		string tempMessage = tempStatus == "error" ? tempNode["message"].Value : string.Empty;
		if(tempMessage == ConstCommunication.VARIABLE_ERROR_INVALID_TOKEN_KEY_PARAM) {
			// Clearing the token makes the next SendRequest fetch a new one; requests already sent
			// with the old token are left to finish or time out.
			tokenKey = null;
		}
		ShowPopUp("ERROR", string.IsNullOrEmpty(tempMessage) ? ConstCommunication.SERVER_CONNECTION_ERROR : tempMessage);
	}

	void HandleAnswer (string theEventName, JSONNode theNode, JSONNode theRequest) {
		ContentManager tempContent = ContentManager.instance;
		// Event names not listed here are ignored, even after an "ok" status.
		switch(theEventName) {
		case ConstCommunication.VARIABLE_REQUEST_GET_INITIAL_DATA:
			GlobalManager.instance.UpdateGlobalValue(theNode["global_list"].AsArray);
			tempContent.UpdateAdsList(theNode["ads_list"].AsArray);
			tempContent.UpdateCategoryList(theNode["category_list"].AsArray, theNode["level_list"].AsArray, theNode["problem_list"].AsArray);
			UpdateQuestionList(theNode, false);
			HeaderBannerManager.instance.UpdateBannerList(theNode["total_banner"].AsInt, theNode["banner_list"].AsArray);
			break;
		case ConstCommunication.VARIABLE_REQUEST_USER_CREATE:
			UpdateProfile(theNode);
			break;
		case ConstCommunication.VARIABLE_REQUEST_GET_QUESTION_DATA:
			UpdateQuestionList(theNode, false);
			break;
		case ConstCommunication.VARIABLE_REQUEST_GET_PERSONAL_QUESTION_DATA:
			UpdateQuestionList(theNode, true);
			break;
		case ConstCommunication.VARIABLE_REQUEST_GET_QUESTION_DETAILS:
			UpdateActiveQuestion(theNode, false);
			tempContent.UpdateActiveQuestionLike(theNode["is_liked"].AsBool);
			break;
		case ConstCommunication.VARIABLE_REQUEST_ADD_NEW_ANSWER:
			UpdateActiveQuestion(theNode, true);
			UpdateProfile(theNode);
			break;
		case ConstCommunication.VARIABLE_REQUEST_LIKE_QUESTION:
			tempContent.UpdateActiveQuestionLike(theNode["is_liked"].AsBool);
			break;
		case ConstCommunication.VARIABLE_REQUEST_ADD_NEW_QUESTION:
			ShowPopUp("INFO", theNode["message"].Value, "addquestion");
			// Reloads the first page (offset 0) of the general question list so the new question
			// can appear.
			DBGetQuestionData(UserManager.instance.userId, 0, UserManager.instance.currentLatitude, UserManager.instance.currentLongitude);
			break;
		case ConstCommunication.VARIABLE_REQUEST_ADD_NEW_ANSWER_TEXT:
			ShowPopUp("INFO", theNode["message"].Value, "addanswer");
			break;
		case ConstCommunication.VARIABLE_REQUEST_GET_ACCOUNT_DATA:
			UpdateQuestionList(theNode, true);
			tempContent.UpdateAchievementList(theNode["achievement_list"]);
			tempContent.UpdateRedeemAchievementList(theNode["redeem_achievement_list"], true);
			break;
		case ConstCommunication.VARIABLE_REQUEST_GET_PROFILE_DATA:
			UpdateProfile(theNode);
			tempContent.UpdateWheelNumbersList(theNode["wheel_numbers"].AsArray);
			tempContent.UpdateFreebiesList(theNode["freebies_list"].AsArray);
			tempContent.UpdateHistoryList(theNode["history_list"].AsArray);
			break;
		case ConstCommunication.VARIABLE_REQUEST_EXCHANGE_COINS:
			// -1 marks an answer without a target: a plain exchange that shows its message instead
			// of spinning.
			int tempTarget = theNode["target"] == null ? -1 : theNode["target"].AsInt;
			// A spin runs only when the wheel exists and is not already turning.
			bool tempIsSpinning = tempTarget != -1 && SpinWheel.instance != null && !SpinWheel.instance.wheelIsSpinning;
			// Set before UpdateProfile runs with the new profile.
			UserManager.instance.updatePointAfterSpinning = tempIsSpinning;
			UpdateProfile(theNode);
			if(!tempIsSpinning) {
				ShowPopUp("INFO", theNode["message"].Value);
			} else if(UserManager.instance.numSpinWithoutVideo >= GlobalManager.instance.maxNumSpinWithoutVideo) {
				// A video is still to come for this spin: AdWrapperManager turns the wheel to targetNumber after it, or at once if none is ready.
				SpinWheel.instance.targetNumber = tempTarget;
				AdWrapperManager.instance.ShowRewardedAd();
			} else {
				SpinWheel.instance.SpinTheWheel(tempTarget);
			}
			break;
		case ConstCommunication.VARIABLE_REQUEST_REDEEM_PULSA:
			UpdateProfile(theNode);
			tempContent.UpdateHistoryList(theNode["history_list"].AsArray);
			ShowPopUp("INFO", theNode["message"].Value);
			break;
		case ConstCommunication.VARIABLE_REQUEST_REDEEM_FREEBIES:
		case ConstCommunication.VARIABLE_REQUEST_UPDATE_PHONE:
		case ConstCommunication.VARIABLE_REQUEST_GET_USER_REDEEM:
		case ConstCommunication.VARIABLE_REQUEST_SHARE_QUESTION:
			UpdateProfile(theNode);
			ShowPopUp("INFO", theNode["message"].Value);
			break;
		case ConstCommunication.VARIABLE_REQUEST_ADD_FRIEND:
			if(AccountMenuManager.instance != null && AccountMenuManager.instance.accountManager != null) {
				AccountMenuManager.instance.accountManager.UpdateIsFriendBox(theNode["is_friend"].AsBool);
			}
			break;
		case ConstCommunication.VARIABLE_REQUEST_GET_REDEEMERS:
			tempContent.UpdateRedeemersList(theNode["redeemers_list"].AsArray);
			break;
		case ConstCommunication.VARIABLE_REQUEST_GET_LEVEL_DATA:
			tempContent.UpdateQuestionData(theNode["type_id"].AsInt, theNode["level"].AsInt, theNode["problem_list"].AsArray);
			break;
		case ConstCommunication.VARIABLE_REQUEST_GET_FULL_LEVEL_DATA:
			if(QuestionDetailsManager.instance != null) {
				QuestionDetailsManager.instance.UpdateQuestionDetails(theNode["type_id"].AsInt, theNode["level"].AsInt, theNode["problem"].AsInt, theNode["problem_list"].AsArray);
			}
			break;
		case ConstCommunication.VARIABLE_REQUEST_GET_SPECIAL_LEVEL_DATA:
			if(QuestionDetailsManager.instance != null) {
				QuestionDetailsManager.instance.UpdateQuestionSpecialDetails(theNode["type_id"].AsInt, theNode["level"].AsInt, theNode["problem"].AsInt, theNode["problem_list"].AsArray);
			}
			break;
		case ConstCommunication.VARIABLE_REQUEST_ADD_ANSWER:
			// The content is found from the request's own type_id, level and problem, not from the
			// answer. Its stored answer is then marked as sent and saved.
			ContentDetails tempDetails = tempContent.GetContentDetail(theRequest["type_id"].AsInt, theRequest["level"].AsInt, theRequest["problem"].AsInt);
			if(tempDetails != null && tempDetails.answerDetails != null) {
				tempDetails.answerDetails.isSentToServer = true;
				tempContent.Save();
			}
			UpdateProfile(theNode);
			break;
		case ConstCommunication.VARIABLE_REQUEST_ANSWER_SPECIAL:
			if(QuestionDetailsManager.instance != null) {
				QuestionDetailsManager.instance.UpdateSpecialAnswer(theNode["total_answered"].AsInt, theNode["prev_point"].AsInt, theNode["answer_list"].AsArray);
			}
			break;
		}
	}

	void UpdateProfile (JSONNode theNode) {
		// Every handler that updates the profile expects it as an array under "profile".
		UserManager.instance.UpdateProfileFromServer(theNode["profile"].AsArray);
	}

	void UpdateQuestionList (JSONNode theNode, bool isPersonal) {
		JSONArray tempList = theNode["question_list"].AsArray;
		// Paging fields missing from the answer read as 0.
		int tempNext = theNode["next"].AsInt;
		int tempPrev = theNode["prev"].AsInt;
		int tempCurrent = theNode["current"].AsInt;
		int tempTotalPages = theNode["total_pages"].AsInt;
		if(isPersonal) {
			ContentManager.instance.UpdatePersonalQuestionList(tempList, tempNext, tempPrev, tempCurrent, tempTotalPages);
		} else {
			ContentManager.instance.UpdateQuestionList(tempList, tempNext, tempPrev, tempCurrent, tempTotalPages);
		}
	}

	void UpdateActiveQuestion (JSONNode theNode, bool isAnswered) {
		int[] tempTotals = new int[11];
		for(int i = 0; i < tempTotals.Length; i++) {
			// Reads total_answer, then total_answer1 to total_answer10: index 0 takes no suffix,
			// and index 3 reads "total_answer3". Missing keys give 0.
			tempTotals[i] = theNode["total_answer" + (i > 0 ? i.ToString() : string.Empty)].AsInt;
		}
		if(isAnswered) {
			ContentManager.instance.UpdateActiveQuestionAnswer(theNode["question"].AsArray, theNode["answers"].AsArray, tempTotals[0], tempTotals[1], tempTotals[2], tempTotals[3], tempTotals[4], tempTotals[5], tempTotals[6], tempTotals[7], tempTotals[8], tempTotals[9], tempTotals[10]);
		} else {
			ContentManager.instance.UpdateActiveQuestion(theNode["question"].AsArray, theNode["answers"].AsArray, tempTotals[0], tempTotals[1], tempTotals[2], tempTotals[3], tempTotals[4], tempTotals[5], tempTotals[6], tempTotals[7], tempTotals[8], tempTotals[9], tempTotals[10]);
		}
	}
	#endregion

	#region Requests
	public void DBCreateUser (string theFbId, string theFullName, string theEmail, string theBirthday, string theGender, string theAvatarUrl, string thePhone, string theReferralCode) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_USER_CREATE, "fb_id", theFbId, "full_name", theFullName, "email", theEmail, "birthday", theBirthday,
		            "gender", theGender, "avatar_url", theAvatarUrl, "phone", thePhone, "referral_code", theReferralCode);
	}

	/// <summary>
	/// Latitude and longitude are doubles, so EncodeData writes them in the invariant "R" format.
	/// </summary>
	public void DBGetQuestionData (string theUserId, int theOffset, double theLatitude, double theLongitude) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_GET_QUESTION_DATA, "user_id", theUserId, "offset", theOffset, "lat", theLatitude, "lon", theLongitude);
	}

	public void DBGetPersonalQuestionData (string theUserId, int theOffset, double theLatitude, double theLongitude) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_GET_PERSONAL_QUESTION_DATA, "user_id", theUserId, "offset", theOffset, "lat", theLatitude, "lon", theLongitude);
	}

	public void DBGetQuestionDetails (string theUserId, string theQuestionId) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_GET_QUESTION_DETAILS, "user_id", theUserId, "question_id", theQuestionId);
	}

	public void DBAddNewQuestion (string theUserId, string theTitle, string theDesc) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_ADD_NEW_QUESTION, "user_id", theUserId, "title", theTitle, "desc", theDesc);
	}

	public void DBAddNewAnswer (string theUserId, string theQuestionId, string theAnswer1, string theAnswer2, string theAnswer3, string theAnswer4, string theAnswer5,
	                            string theAnswer6, string theAnswer7, string theAnswer8, string theAnswer9, string theAnswer10, double theLatitude, double theLongitude) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_ADD_NEW_ANSWER, "user_id", theUserId, "question_id", theQuestionId,
		            "answer1", theAnswer1, "answer2", theAnswer2, "answer3", theAnswer3, "answer4", theAnswer4, "answer5", theAnswer5,
		            "answer6", theAnswer6, "answer7", theAnswer7, "answer8", theAnswer8, "answer9", theAnswer9, "answer10", theAnswer10,
		            "lat", theLatitude, "lon", theLongitude);
	}

	public void DBAddNewAnswerText (string theUserId, string theQuestionId, string theAnswer) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_ADD_NEW_ANSWER_TEXT, "user_id", theUserId, "question_id", theQuestionId, "answer", theAnswer);
	}

	public void DBLikeQuestion (string theUserId, string theQuestionId) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_LIKE_QUESTION, "user_id", theUserId, "question_id", theQuestionId);
	}

	public void DBGetAccountData (string theUserId) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_GET_ACCOUNT_DATA, "user_id", theUserId);
	}

	public void DBGetProfileData (string theUserId) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_GET_PROFILE_DATA, "user_id", theUserId);
	}

	public void DBAddFriend (string theUserId, string theFriendUserId) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_ADD_FRIEND, "user_id", theUserId, "friend_user_id", theFriendUserId);
	}

	public void DBUpdatePhoneNumber (string theUserId, string thePhone) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_UPDATE_PHONE, "user_id", theUserId, "phone", thePhone);
	}

	/// <summary>
	/// The flags are sent as ints because EncodeData handles only int, double and string values.
	/// </summary>
	public void DBExchangeCoin (string theUserId, int theIsWatchAd, int theIsNoVideo) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_EXCHANGE_COINS, "user_id", theUserId, "is_watch_ad", theIsWatchAd, "is_no_video", theIsNoVideo);
	}

	public void DBRedeemPulsa (string theUserId) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_REDEEM_PULSA, "user_id", theUserId);
	}

	public void DBRedeemFreebies (string theUserId, string theFreebieId) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_REDEEM_FREEBIES, "user_id", theUserId, "freebie_id", theFreebieId);
	}

	public void DBUserRedeem (string theUserId, string thePhone) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_GET_USER_REDEEM, "user_id", theUserId, "phone", thePhone);
	}

	public void DBShareQuestion (string theUserId, string theQuestionId) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_SHARE_QUESTION, "user_id", theUserId, "question_id", theQuestionId);
	}

	public void DBGetRedeemers (int theIsEnglish) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_GET_REDEEMERS, "is_english", theIsEnglish);
	}

	public void DBGetLevelData (int theTypeId, int theLevel, int theIsEnglish) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_GET_LEVEL_DATA, "type_id", theTypeId, "level", theLevel, "is_english", theIsEnglish);
	}

	public void DBGetFullLevelData (int theTypeId, int theLevel, int theProblem, int theIsEnglish) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_GET_FULL_LEVEL_DATA, "type_id", theTypeId, "level", theLevel, "problem", theProblem, "is_english", theIsEnglish);
	}

	public void DBGetSpecialLevelData (string theFbId, int theTypeId, int theLevel, int theProblem, int theIsEnglish) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_GET_SPECIAL_LEVEL_DATA, "fb_id", theFbId, "type_id", theTypeId, "level", theLevel, "problem", theProblem, "is_english", theIsEnglish);
	}

	/// <summary>
	/// The type_id, level and problem keys are read back from this body when the answer is handled,
	/// so renaming them here breaks marking the answer as sent.
	/// </summary>
	public void DBAddAnswer (string theFbId, string theContentId, int theScore, int theTypeId, int theLevel, int theProblem) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_ADD_ANSWER, "fb_id", theFbId, "content_id", theContentId, "score", theScore,
		            "type_id", theTypeId, "level", theLevel, "problem", theProblem);
	}

	public void DBAnswerSpecial (string theFbId, string theContentId, string theAnswer, int thePoints, int theIsEnglish) {
		SendRequest(ConstCommunication.VARIABLE_REQUEST_ANSWER_SPECIAL, "fb_id", theFbId, "content_id", theContentId, "answer", theAnswer, "points", thePoints, "is_english", theIsEnglish);
	}
	#endregion
}
