/*
 * Runs the question screen: it shows the question text or one of two hints, builds an answer from
 * on-screen key presses, fills the answer choices and hints from a ContentDetails object, and
 * checks submitted answers. The shared field activeOpenedHint records which text is showing (-1
 * question, 0 hint one, 1 hint two). SelectHintOne, SelectHintTwo, ChooseHint and
 * ResetHintBackToQuestion all read or change it. Paid actions (hints, switching to multiple
 * choice, removing a choice) first check tokens through UserManager, then open a confirmation
 * popup with an action key such as "buyhint1"; the purchase itself is handled by whatever acts on
 * that key. A full-details answer is checked here, while a special-details answer is sent to the
 * server.
 */
using UnityEngine;

public class QuestionManager : MonoBehaviour {

	/// <summary>
	/// Single shared instance; Awake keeps the first one and destroys any later copy's GameObject.
	/// </summary>
	public static QuestionManager instance;

	public UITexture textureQuestion;

	public UILabel textQuestion;
	public UILabel[] textHint;
	public UILabel textKeyboardInput;
	public UILabel textTotalAnswers;
	public UIScrollView scrollView;

	public UISprite[] multipleChoiceSprites;

	public GameObject goNumberKeyboard;
	public GameObject goMultipleChoices;
	public GameObject goCheckAnswer;
	public GameObject goKeyboardLetter;
	public GameObject goKeyboardNumber;
	public GameObject[] goHints;
	public GameObject goTurnToMultipleChoice;

	public QuestionChoiceItem[] itemChoice;

	public UILabel[] textOptionHint;

	/// <summary>
	/// -1 while the question text is shown, 0 or 1 while that hint is open; ReInit sets it back to
	/// -1.
	/// </summary>
	public int activeOpenedHint;

	/// <summary>
	/// Handle of the image download started by LoadQuestionImage.
	/// </summary>
	public Coroutine coroutine;
	
	void Awake () {
		// A duplicate returns before ReInit, so it never touches the shared labels.
		if (instance != null && instance != this) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		ReInit ();
	}

	// Use this for initialization
	void Start () {
		// ReInit runs again here after Awake, so the view is reset a second time before the first
		// frame.
		ReInit ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Puts the view back in its base state: each hint button shows its one-based number ("1", "2")
	/// in the inactive colour, hint labels are hidden, no hint is open, the total-answers label is
	/// hidden if assigned, and the letter keyboard is shown.
	/// </summary>
	void ReInit() {
		for (int i = 0; i < textOptionHint.Length; i++) {
			MiscHelper.instance.ChangeText(textOptionHint[i], (i + 1).ToString());
			MiscHelper.instance.ChangeTextColor(textOptionHint[i], QuestionDetailsManager.instance.inactiveHintTextColor);
		}

		for (int i = 0; i < textHint.Length; i++) {
			textHint[i].gameObject.SetActive(false);
		}

		activeOpenedHint = -1;

		if (textTotalAnswers != null) {
			textTotalAnswers.gameObject.SetActive(false);
		}

		SelectSwitchToLetter ();
	}

	public void ShowGameObjectHints(bool display) {
		for (int i = 0; i < goHints.Length; i++) {
			goHints[i].SetActive(display);
		}
	}

	/// <summary>
	/// Starts a download only when the texture is still empty and there is an icon URL, so repeat
	/// calls after a load do nothing.
	/// </summary>
	public void LoadQuestionImage() {

		if (textureQuestion.mainTexture == null && !string.IsNullOrEmpty (QuestionDetailsManager.instance.contentDetails.liteDetails.iconUrl)) {
						coroutine = StartCoroutine (ImageManager.instance.LoadCachedImage (QuestionDetailsManager.instance.contentDetails.liteDetails.iconUrl, textureQuestion, string.Empty, 0, true));
				}

	}

	/// <summary>
	/// Steps in order: an unbought hint the user cannot afford shows an insufficient-token popup; a
	/// question with neither full nor special details stops here; an unbought hint that is not open
	/// asks to buy with key "buyhint1"; any other case toggles between hint one and the question.
	/// </summary>
	public void SelectHintOne() {

		// Affordability is checked only while the hint is unbought, so a bought hint can be
		// reopened with zero tokens.
		if(!QuestionDetailsManager.instance.contentDetails.answerDetails.hintUsed[0] && !UserManager.instance.CanUserBuyHint(1)) {

			if(UserManager.instance.IsEnglishVersion()) {
				PopUpManager.instance.SetUpSingleButtonPopup("NOT ENOUGH TOKEN", "You don't have enough token to do this action. Click on the token icon above to get some free ones!", string.Empty);
			} else {
				PopUpManager.instance.SetUpSingleButtonPopup("TOKEN TIDAK CUKUP", "Anda tidak memiliki token yang cukup untuk mengakses fitur ini. Silahkan klik di gambar token diatas untuk mendapatkan token gratis!", string.Empty);
			}

			return;

		}

		// No hints. Just a normal question or a special?
		if(QuestionDetailsManager.instance.contentDetails.fullDetails == null && QuestionDetailsManager.instance.contentDetails.specialDetails == null) {
			return;
		}



		if(activeOpenedHint != 0 && !QuestionDetailsManager.instance.contentDetails.answerDetails.hintUsed[0]) {

			if(UserManager.instance.IsEnglishVersion()) {
				PopUpManager.instance.SetUpTwoButtonsPopup("BUY HINT #1", "Would you like to spend " + UserManager.instance.hintCost + " tokens to buy hint #1 for this question?", "buyhint1");
			} else {
				PopUpManager.instance.SetUpTwoButtonsPopup("BUKA TIPS #1", "Apakah anda ingin memakai " + UserManager.instance.hintCost + " token untuk membuka tips #1 untuk pertanyaan ini?", "buyhint1");
			}

			return;
		}

		// Pressing the open hint's button again closes it. Example: 0 becomes -1, and 1 becomes 0,
		// which jumps straight from hint two to hint one.
		if (activeOpenedHint != 0) {
						activeOpenedHint = 0;
				} else {
						activeOpenedHint = -1; 
				}

		ChooseHint (activeOpenedHint);

		// The open hint's button shows "?" in the selected colour and the other shows its number.
		// Indexes 0 and 1 are fixed, so textOptionHint needs at least two labels.
		if (activeOpenedHint == 0) {
						MiscHelper.instance.ChangeText (textOptionHint [0], "?");
						MiscHelper.instance.ChangeText (textOptionHint [1], "2");
			MiscHelper.instance.ChangeTextColor(textOptionHint[0], QuestionDetailsManager.instance.selectedHintTextColor);
			MiscHelper.instance.ChangeTextColor(textOptionHint[1], QuestionDetailsManager.instance.inactiveHintTextColor);
				} else {
						MiscHelper.instance.ChangeText (textOptionHint [0], "1");
						MiscHelper.instance.ChangeText (textOptionHint [1], "2");
			MiscHelper.instance.ChangeTextColor(textOptionHint[0], QuestionDetailsManager.instance.inactiveHintTextColor);
			MiscHelper.instance.ChangeTextColor(textOptionHint[1], QuestionDetailsManager.instance.inactiveHintTextColor);
				}
	}

	/// <summary>
	/// Same sequence as SelectHintOne for the second hint, using index 1 and purchase key
	/// "buyhint2".
	/// </summary>
	public void SelectHintTwo() {

		if(!QuestionDetailsManager.instance.contentDetails.answerDetails.hintUsed[1] && !UserManager.instance.CanUserBuyHint(2)) {
			
			if(UserManager.instance.IsEnglishVersion()) {
				PopUpManager.instance.SetUpSingleButtonPopup("NOT ENOUGH TOKEN", "You don't have enough token to do this action. Click on the token icon above to get some free ones!", string.Empty);
			} else {
				PopUpManager.instance.SetUpSingleButtonPopup("TOKEN TIDAK CUKUP", "Anda tidak memiliki token yang cukup untuk mengakses fitur ini. Silahkan klik di gambar token diatas untuk mendapatkan token gratis!", string.Empty);
			}
			
			return;
			
		}

		if(QuestionDetailsManager.instance.contentDetails.fullDetails == null && QuestionDetailsManager.instance.contentDetails.specialDetails == null) {
			return;
		}

		if(activeOpenedHint != 1 && !QuestionDetailsManager.instance.contentDetails.answerDetails.hintUsed[1]) {

			
			if(UserManager.instance.IsEnglishVersion()) {
				PopUpManager.instance.SetUpTwoButtonsPopup("BUY HINT #2", "Would you like to spend " + UserManager.instance.hintCost + " tokens to buy hint #2 for this question?", "buyhint2");
			} else {
				PopUpManager.instance.SetUpTwoButtonsPopup("BUKA TIPS #2", "Apakah anda ingin memakai " + UserManager.instance.hintCost + " token untuk membuka tips #2 untuk pertanyaan ini?", "buyhint2");
			}

			return;
		}

		if (activeOpenedHint != 1) {
						activeOpenedHint = 1;
				} else {
						activeOpenedHint = -1; 
				}
		
		ChooseHint (activeOpenedHint);
		
		if (activeOpenedHint == 1) {
			MiscHelper.instance.ChangeText (textOptionHint [0], "1");
			MiscHelper.instance.ChangeText (textOptionHint [1], "?");
			MiscHelper.instance.ChangeTextColor(textOptionHint[0], QuestionDetailsManager.instance.inactiveHintTextColor);
			MiscHelper.instance.ChangeTextColor(textOptionHint[1], QuestionDetailsManager.instance.selectedHintTextColor);
		} else {
			MiscHelper.instance.ChangeText (textOptionHint [0], "1");
			MiscHelper.instance.ChangeText (textOptionHint [1], "2");
			MiscHelper.instance.ChangeTextColor(textOptionHint[0], QuestionDetailsManager.instance.inactiveHintTextColor);
			MiscHelper.instance.ChangeTextColor(textOptionHint[1], QuestionDetailsManager.instance.inactiveHintTextColor);
		}
	}

	/// <summary>
	/// hintNum = -1 (display question), hintNum = 0 (display hint # 1), hintNum = 1 (display hint # 2)
	/// </summary>
	/// <param name="hintNum">Hint number.</param>
	public void ChooseHint(int hintNum) {
		// Any hintNum that matches no index, such as 2, hides every label including the question.
		textQuestion.gameObject.SetActive (hintNum == -1);
		for (int i = 0; i < textHint.Length; i++) {
			textHint[i].gameObject.SetActive(hintNum == i);
		}

		// Resets the scroll view so the text just shown starts at the top.
		scrollView.ResetPosition ();
	}

	public void SelectAskFriend() {

		// Closes any open hint first, so the question is on screen while it is being shared.
		ResetHintBackToQuestion ();

		// These are the non-English strings; the English branch below replaces both.
		string theTitle = "Minta Bantuan Teman";
		string theBody = "\n\n Unduh sekarang juga aplikasi Bangkuis di Google Play atau ke url ini https://play.google.com/store/apps/details?id=com.vw.quizid";

		if(UserManager.instance.IsEnglishVersion()) {
			theTitle = "Ask Your Friends";
			theBody = "\n\n Download ExQuizMe now on Google Play or go to this url https://play.google.com/store/apps/details?id=com.vw.quiz";
		} 

		// The shared text is the question label's text followed by the localized body.
		MiscHelper.instance.ShareText(theTitle, textQuestion.text + theBody);


	}

	public void SelectMakeMultipleChoice() {

		// Unlike the hint handlers, tokens are checked before anything else, even when no popup
		// would follow.
		if (!UserManager.instance.CanUserBuyChoice ()) {
			
			if(UserManager.instance.IsEnglishVersion()) {
				PopUpManager.instance.SetUpSingleButtonPopup("NOT ENOUGH TOKEN", "You don't have enough token to do this action. Click on the token icon above to get some free ones!", string.Empty);
			} else {
				PopUpManager.instance.SetUpSingleButtonPopup("TOKEN TIDAK CUKUP", "Anda tidak memiliki token yang cukup untuk mengakses fitur ini. Silahkan klik di gambar token diatas untuk mendapatkan token gratis!", string.Empty);
			}

			return;
		}

		if(QuestionDetailsManager.instance.contentDetails.fullDetails == null) {
			return;
		}


		// A question that is neither multiple choice nor already switched is offered the switch;
		// otherwise the user is offered the removal of one choice.
		if (!QuestionDetailsManager.instance.contentDetails.liteDetails.isMultipleChoice && !QuestionDetailsManager.instance.contentDetails.answerDetails.isTurnedToMultipleChoice) {

			if(UserManager.instance.IsEnglishVersion()) {
				PopUpManager.instance.SetUpTwoButtonsPopup("SWITCH TO MULTIPLE CHOICE", "Would you like to spend " + UserManager.instance.multipleChoiceCost + " tokens to switch to multiple choice question?", "tomulti");
			} else {
				PopUpManager.instance.SetUpTwoButtonsPopup("UBAH JADI PILIHAN GANDA", "Apakah anda ingin memakai " + UserManager.instance.multipleChoiceCost + " token untuk mengubah pertanyaan ini menjadi pilihan ganda?", "tomulti");
			}

		} else {


				// deletedChoices holds the indexes of removed choices, separated by '|'. Example:
				// 4 choices and "0|3" give 4 - 2 = 2, which is 2 or fewer, so no popup appears.
				string[] splittedStr = MiscHelper.instance.SplitString (QuestionDetailsManager.instance.contentDetails.answerDetails.deletedChoices, '|');

				if (splittedStr != null && (QuestionDetailsManager.instance.contentDetails.fullDetails.answerChoices.Count - splittedStr.Length) <= 2) {
						return;
				}

			if(UserManager.instance.IsEnglishVersion()) {
				PopUpManager.instance.SetUpTwoButtonsPopup("LESS CHOICES", "Would you like to spend " + UserManager.instance.multipleChoiceCost + " tokens to substract the choices by one?", "lessmulti");
			} else {
				PopUpManager.instance.SetUpTwoButtonsPopup("KURANGI PILIHAN", "Apakah anda ingin memakai " + UserManager.instance.multipleChoiceCost + " token untuk mengurangi pilihan jawaban yang ada?", "lessmulti");
			}

		}


		
	}

	/// <summary>
	/// Calls the handler of the open hint, whose toggle sets activeOpenedHint back to -1. When no
	/// hint is open, nothing happens.
	/// </summary>
	public void ResetHintBackToQuestion() {

		if (activeOpenedHint == 0) {
						SelectHintOne ();
						return;
				}

		if (activeOpenedHint == 1) {
						SelectHintTwo ();
						return;
				}
	}

	public void UpdateQuestion(ContentDetails theDetails) {

		if(theDetails == null) {
			return;
		}

		// With liteDetails missing, the method continues only when both fullDetails and
		// specialDetails are present.
		if (theDetails.liteDetails == null) {
						if (theDetails.fullDetails == null || theDetails.specialDetails == null) {
								return;
						}
				}

		if (theDetails.specialDetails != null) {
						// This count text is rewritten in the special-details branch below.
						MiscHelper.instance.ChangeText (textTotalAnswers, "Sudah dijawab oleh: " + theDetails.specialDetails.totalAnswered + " orang");
				}

		Debug.Log ("qqa1");
		ShowGameObjectHints (true);

		Debug.Log ("qqa12");
		// An answered question skips the filling of choices and hints and only sets the answered
		// and viewing state.
		if (QuestionDetailsManager.instance.HasQuestionBeenAnswered()) {
			Debug.Log ("qqa13");
						// Set answered.
						QuestionDetailsManager.instance.SetQuestionAnswered (false);
						QuestionDetailsManager.instance.SetViewQuestion(false);
				} else {

			Debug.Log ("qqa15");

						// Display choices and hints for full details.
						if (theDetails.fullDetails != null && theDetails.fullDetails.isLoaded) {

			Debug.Log ("qqa15xa");

								// Choice items are filled up to the number of answer choices, and
								// the next loop hides the rest. Example: 5 items and 3 choices
								// fill items 0 to 2 and hide items 3 and 4. If there are more
								// choices than items, the extra choices are not shown.
								for (int i = 0; i < itemChoice.Length; i++) {
										if (i < theDetails.fullDetails.answerChoices.Count) {
												itemChoice [i].UpdateDisplay (theDetails.fullDetails.answerChoices [i]);
										} 						
								}

								for (int i = theDetails.fullDetails.answerChoices.Count; i < itemChoice.Length; i++) {
										itemChoice[i].gameObject.SetActive(false);
								}

			Debug.Log ("qqa15ef");

								if (goMultipleChoices != null) {
										// liteDetails can be null here when both detail types exist,
										// per the check above.
										goMultipleChoices.SetActive (theDetails.liteDetails != null && theDetails.liteDetails.isMultipleChoice);
								}

			Debug.Log ("qqa15xe");

								// Expects answerHints to have at least as many entries as
								// textHint. Each hint label is filled and then hidden, so the
								// question stays visible.
								for (int i = 0; i < textHint.Length; i++) {
										MiscHelper.instance.ChangeText (textHint [i], theDetails.fullDetails.answerHints [i]);
										textHint [i].gameObject.SetActive (false);
								}

			Debug.Log ("qqa15x");

								// Runs after the items are filled, so the purchased removals and
								// the switch to multiple choice are applied to the fresh display.
								RemoveBoughtChoices ();		
						}

						// Display hints for special details.
						if (theDetails.specialDetails != null && theDetails.specialDetails.isLoaded) {
							
			Debug.Log ("qqa16");

								if (goMultipleChoices != null) {
					goMultipleChoices.SetActive (false);
								}

								for (int i = 0; i < textHint.Length; i++) {
										MiscHelper.instance.ChangeText (textHint [i], theDetails.specialDetails.answerHints [i]);
										textHint [i].gameObject.SetActive (false);
								}

			Debug.Log ("qqa17");
								if (textTotalAnswers != null) {
										// The "not yet answered" message is the default and is
										// replaced by the count only when totalAnswered is above
										// zero.
										MiscHelper.instance.ChangeText (textTotalAnswers, "Belum dijawab siapa pun! Dapatkan 500 berlian dari pertanyaan ini!");
										if (theDetails.specialDetails.totalAnswered > 0) {
												MiscHelper.instance.ChangeText (textTotalAnswers, "Sudah dijawab oleh: " + theDetails.specialDetails.totalAnswered + " orang");
										}
										textTotalAnswers.gameObject.SetActive (true);
								}

			Debug.Log ("qqa18");

								if (!QuestionDetailsManager.instance.HasQuestionBeenAnswered ()) {
										SelectSwitchToLetter ();
								}

			Debug.Log ("qqa19");

								if (QuestionDetailsManager.instance.contentDetails.isSpecial) {
										UserManager.instance.AddPoints (0);
								}
						}



				}

		Debug.Log ("qqa19x");

	}

	/// <summary>
	/// Hides each choice whose index is listed in deletedChoices. Example: "1|3" hides items 1 and
	/// 3. A non-numeric entry makes int.Parse throw, and an index past the end of itemChoice throws
	/// too. For a question switched to multiple choice, goMultipleChoices and goNumberKeyboard must
	/// be assigned.
	/// </summary>
	public void RemoveBoughtChoices () {

		Debug.Log ("RemoveBoughtChoices");

		string[] splittedStr = MiscHelper.instance.SplitString(QuestionDetailsManager.instance.contentDetails.answerDetails.deletedChoices, '|');

		if(splittedStr != null) {
			for(int i = 0; i < splittedStr.Length; i++) {
				itemChoice[int.Parse(splittedStr[i])].gameObject.SetActive(false);
			}
		}

		if (QuestionDetailsManager.instance.contentDetails.answerDetails.isTurnedToMultipleChoice) {
						goMultipleChoices.SetActive (true);
						goNumberKeyboard.SetActive (false);
				}

	}

	/// <summary>
	/// Full details are checked locally and take priority over special details. Special details go
	/// to the server, and only while online. If neither is loaded, nothing happens.
	/// </summary>
	public void SubmitAnswer(string theSubmittedAnswer) {

		// Full details.
		if (QuestionDetailsManager.instance.contentDetails.fullDetails != null && QuestionDetailsManager.instance.contentDetails.fullDetails.isLoaded) {

			

			// Both sides are lowercased, so "Paris" matches "PARIS", but spaces are not trimmed,
			// so "paris " does not match.
			bool answerIsCorrect = string.Compare(QuestionDetailsManager.instance.contentDetails.fullDetails.answer.ToLower(), theSubmittedAnswer.ToLower()) == 0;

			// Set answered.
			if(answerIsCorrect) {

				// SetQuestionAnswered(true) returns the points earned, which are added to the user
				// and saved.
				int pointsEarned = QuestionDetailsManager.instance.SetQuestionAnswered(true);

				UserManager.instance.AddPoints(pointsEarned);
				UserManager.instance.Save();

				GlobalManager.instance.PlayCorrectSfx();
				
			} else {

				// A wrong answer changes only the answer record, which is saved through
				// ContentManager, not UserManager.
				QuestionDetailsManager.instance.contentDetails.answerDetails.totalAttempt++;
				QuestionDetailsManager.instance.contentDetails.answerDetails.isLoaded = true;
				ContentManager.instance.Save();

				GlobalManager.instance.PlayWrongSfx();

				if(UserManager.instance.IsEnglishVersion()) {
					PopUpManager.instance.SetUpSingleButtonPopup("WRONG ANSWER", "That's not the right answer. Try to think carefully about the question, you might be missing a very obvious hint. You could also try using some tokens to get some hints buttons or narrow down the answer to fewer choices.", string.Empty);
				} else {
					PopUpManager.instance.SetUpSingleButtonPopup("SALAH", "Jawaban yang anda input kurang tepat. Silahkan lihat pertanyaan nya sekali lagi, salah satu petunjuk nya mungkin terlewati. Anda juga bisa memakai token anda untuk mendapatkan tips untuk pertanyaan ini atau mengurangi pilihan jawaban yang ada.", string.Empty);
				}

			}

		} else if (QuestionDetailsManager.instance.contentDetails.specialDetails != null && QuestionDetailsManager.instance.contentDetails.specialDetails.isLoaded) {

			if(!GlobalManager.instance.IsInternetConnected()) {

				if(UserManager.instance.IsEnglishVersion()) {
					PopUpManager.instance.SetUpSingleButtonPopup("NO INTERNET", "You need an active internet connection to do this action!", string.Empty);
				} else {
					PopUpManager.instance.SetUpSingleButtonPopup("NO INTERNET", "Anda harus memiliki koneksi internet yang aktif untuk bisa mengakses fitur ini.", string.Empty);
				}

				return;
			}

			// Sends the raw typed answer with the user's id, content id, current points and
			// language flag.
			ServerManager.instance.DBAnswerSpecial(UserManager.instance.fbId, QuestionDetailsManager.instance.contentDetails.contentId, theSubmittedAnswer, UserManager.instance.points, UserManager.instance.isEnglish);
		}
	}

	/// <summary>
	/// Shows the check-answer button and hides every input control. goCheckAnswer is the only one
	/// used without a null check, so it must be assigned.
	/// </summary>
	public void DisplayHasBeenAnswered() {
		
		if (goNumberKeyboard != null) {
						goNumberKeyboard.SetActive (false);
				}
		goCheckAnswer.SetActive (true);

		if (goMultipleChoices != null) {
						goMultipleChoices.SetActive (false);
				}

		if (goTurnToMultipleChoice != null) {
						goTurnToMultipleChoice.SetActive (false);
				}

		if (goKeyboardLetter != null) {
						goKeyboardLetter.SetActive (false);
				}

		if (goKeyboardNumber != null) {
						goKeyboardNumber.SetActive (false);
				}

	}

	public void SelectCheckAnswer() {

		// Does nothing unless the question is currently being viewed.
		if (!QuestionDetailsManager.instance.isViewingQuestion) {
						return;
				}

		QuestionDetailsManager.instance.SetViewQuestion (false);
	}

	/// <summary>
	/// Each key handler appends one character to the input label. Letter keys are uppercase, and
	/// SubmitAnswer compares in lowercase, so case never decides an answer.
	/// </summary>
	public void SelectQ() {
		textKeyboardInput.text+="Q";
	}
	
	public void SelectW() {
		textKeyboardInput.text+="W";
	}
	
	public void SelectE() {
		textKeyboardInput.text+="E";
	}
	
	public void SelectR() {
		textKeyboardInput.text+="R";
	}
	
	public void SelectT() {
		textKeyboardInput.text+="T";
	}
	
	public void SelectY() {
		textKeyboardInput.text+="Y";
	}
	
	public void SelectU() {
		textKeyboardInput.text+="U";
	}
	
	public void SelectI() {
		textKeyboardInput.text+="I";
	}
	
	public void SelectO() {
		textKeyboardInput.text+="O";
	}
	
	public void SelectP() {
		textKeyboardInput.text+="P";
	}
	
	public void SelectA() {
		textKeyboardInput.text+="A";
	}
	
	public void SelectS() {
		textKeyboardInput.text+="S";
	}
	
	public void SelectD() {
		textKeyboardInput.text+="D";
	}
	
	public void SelectF() {
		textKeyboardInput.text+="F";
	}
	
	public void SelectG() {
		textKeyboardInput.text+="G";
	}
	
	public void SelectH() {
		textKeyboardInput.text+="H";
	}
	
	public void SelectJ() {
		textKeyboardInput.text+="J";
	}
	
	public void SelectK() {
		textKeyboardInput.text+="K";
	}
	
	public void SelectL() {
		textKeyboardInput.text+="L";
	}
	
	public void SelectZ() {
		textKeyboardInput.text+="Z";
	}
	
	public void SelectX() {
		textKeyboardInput.text+="X";
	}
	
	public void SelectC() {
		textKeyboardInput.text+="C";
	}
	
	public void SelectV() {
		textKeyboardInput.text+="V";
	}
	
	public void SelectB() {
		textKeyboardInput.text+="B";
	}
	
	public void SelectN() {
		textKeyboardInput.text+="N";
	}
	
	public void SelectM() {
		textKeyboardInput.text+="M";
	}

	public void SelectSpace() {
		textKeyboardInput.text+=" ";
	}

	public void SelectComma() {
		textKeyboardInput.text+=",";
	}

	public void SelectPeriod() {
		textKeyboardInput.text+=".";
	}

	public void SelectExclamation() {
		textKeyboardInput.text+="!";
	}

	public void SelectAt() {
		textKeyboardInput.text+="@";
	}

	public void SelectHashtag() {
		textKeyboardInput.text+="#";
	}

	public void SelectDollar() {
		textKeyboardInput.text+="$";
	}

	public void SelectPercen() {
		textKeyboardInput.text+="%";
	}

	/// <summary>
	/// Appends a caret character.
	/// </summary>
	public void SelectQuote() {
		textKeyboardInput.text+="^";
	}

	public void SelectAmpersen() {
		textKeyboardInput.text+="&";
	}

	public void SelectStar() {
		textKeyboardInput.text+="*";
	}

	public void SelectOpenBracket() {
		textKeyboardInput.text+="(";
	}

	public void SelectCloseBracket() {
		textKeyboardInput.text+=")";
	}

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
		// Clears the whole input, not only the last character.
		textKeyboardInput.text=string.Empty;
	}
	
	public void SelectKeyboardConfirm () {

		// Empty input is ignored. The input is kept after submitting, so a wrong answer can be
		// edited.
		if (string.IsNullOrEmpty (textKeyboardInput.text)) {
						return;
				}

		SubmitAnswer (textKeyboardInput.text);
	}

	public void SelectSwitchToNumber() {

		// Needs both keyboards assigned; afterwards exactly one of them is active.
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
}
