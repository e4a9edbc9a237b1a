/*
 * Drives the screen for one problem. Awake loads the active problem's details from ContentManager,
 * anchors the panel, and sets up the question text, keyboard, choices and hints depending on
 * whether the problem is special, multiple choice or already scored. A positive stored score
 * counts as "answered" throughout, and it decides whether the question panel or the answer panel
 * is shown. Server callbacks parse flat JSON arrays into detail objects, attach them to the
 * content entry, save, and refresh the question view. SetQuestionAnswered scores the problem
 * through CalculateScore, fills the answer panel, and sends non-special scores to the server when
 * online.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;

public class QuestionDetailsManager : MonoBehaviour
{
	/// <summary>
	/// Singleton reference. Awake destroys any later copy, so other code reaches the first live
	/// instance through this field.
	/// </summary>
	public static QuestionDetailsManager instance = null;

	public UIPanel uiPanel;

	public QuestionManager questionManager;
	public AnswerManager answerManager;
	public Color selectedHintTextColor;
	public Color inactiveHintTextColor;

	/// <summary>
	/// True while the question panel is visible and the answer panel hidden. SetViewQuestion keeps
	/// the two panels in step with it.
	/// </summary>
	public bool isViewingQuestion;
	public bool isAnswered;

	public ContentDetails contentDetails;
	
	void Awake()
	{
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		// Start reads this cached entry without a null check, relying on Unity running Awake
		// first.
		contentDetails = ContentManager.instance.GetContentDetail (ContentManager.instance.activeType, ContentManager.instance.activeLevelNumber, ContentManager.instance.activeProblemNumber);

		// Left and right edges follow the root panel with a 3-unit inset, and the top edge follows
		// the top bar.
		uiPanel.leftAnchor.Set(MenuManager.instance.rootUiPanel.transform, 0, -3);
		uiPanel.rightAnchor.Set(MenuManager.instance.rootUiPanel.transform, 1, -3);
		uiPanel.topAnchor.Set(TopBarManager.instance.uiPanel.transform, 0, 1);

		// Without lite details there is no question text, so the bottom anchor and all view setup
		// are skipped.
		if (contentDetails.liteDetails == null) {
			return;		
		}

		// Special problem types reserve 500 units at the bottom instead of 300.
		float bottomOffset = 300;
		if (ContentManager.instance.activeTypeIsSpecial) {
			bottomOffset = 500;
		}
		uiPanel.bottomAnchor.Set(MenuManager.instance.rootUiPanel.transform, 0, bottomOffset);
		
		isAnswered = false;
		SetViewQuestion (true);
		MiscHelper.instance.ChangeText (questionManager.textQuestion, contentDetails.liteDetails.question);
		questionManager.LoadQuestionImage ();
		Debug.Log("1");
		
		// A scored problem shows its answered state; otherwise the input controls start hidden or
		// reset.
		if (HasQuestionBeenAnswered ()) {
        	Debug.Log("s");
			questionManager.DisplayHasBeenAnswered ();
		} else {
        	Debug.Log("s2");
			if (questionManager.goNumberKeyboard != null) {
				// The number keyboard is shown for special problems, and for problems that are not
				// multiple choice by definition and were not turned into multiple choice after
				// answer details loaded.
				bool isActive = contentDetails.isSpecial ||
					(!contentDetails.liteDetails.isMultipleChoice && !(contentDetails.answerDetails.isLoaded && contentDetails.answerDetails.isTurnedToMultipleChoice));
				if (contentDetails.fullDetails != null && contentDetails.fullDetails.isLoaded) {
                    // Choice items beyond the loaded choice count are hidden; with 3 choices and 5
                    // items, items 3 and 4 are turned off.
                    for (int i = contentDetails.fullDetails.answerChoices.Count; i < questionManager.itemChoice.Length; i++) {
						questionManager.itemChoice[i].gameObject.SetActive (false);
					}
				}
				questionManager.goNumberKeyboard.SetActive (isActive);
			}
			questionManager.goCheckAnswer.SetActive (false);

			if (questionManager.goMultipleChoices != null) {
				questionManager.goMultipleChoices.SetActive (false);
			}
			if (questionManager.goTurnToMultipleChoice != null) {
				questionManager.goTurnToMultipleChoice.SetActive (false);
			}
		}

        Debug.Log("s3");
		// Hints appear only when both full and special details are present.
		questionManager.ShowGameObjectHints (contentDetails.fullDetails != null && contentDetails.specialDetails != null);

		if (contentDetails.isSpecial) {
            Debug.Log("s5");
			if (contentDetails.specialDetails != null) {
				questionManager.UpdateQuestion (contentDetails);
			}
		} else {
            Debug.Log("s6");
			if (contentDetails.fullDetails != null) {
                Debug.Log("sa");
				if (questionManager.goTurnToMultipleChoice != null) {
					questionManager.goTurnToMultipleChoice.SetActive (true);
				}

                Debug.Log("sa2");
				questionManager.UpdateQuestion (contentDetails);
                Debug.Log("sa3");
				Debug.Log ("contentDetails.answerDetails.isSentToServer : " + contentDetails.answerDetails.isSentToServer);
				// For a non-special problem with full details, a positive score not yet marked as
				// sent is sent again each time this screen opens.
				if (contentDetails.answerDetails.score > 0 && !contentDetails.answerDetails.isSentToServer) {
					ServerManager.instance.DBAddAnswer (UserManager.instance.fbId, contentDetails.contentId, contentDetails.answerDetails.score, ContentManager.instance.activeType, ContentManager.instance.activeLevelNumber, contentDetails.problemNumber);	
				}
			}	
		}
        Debug.Log("s7");
	}
	
	// Use this for initialization
	void Start ()
	{
        Debug.Log("s8");
		// For an answered problem, SetQuestionAnswered recomputes the score from the stored
		// attempt count, overwrites the stored score and switches to the answer panel.
		if (HasQuestionBeenAnswered ()) {
            Debug.Log("s9");
			SetQuestionAnswered(false);
			SetViewQuestion (false);
			
		} else {
            Debug.Log("s11");
			if (contentDetails.fullDetails != null || contentDetails.specialDetails != null) {
                questionManager.UpdateQuestion (contentDetails);
			}
		}
        Debug.Log("s10");
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Shows exactly one of the two panels, reapplies the answered display when the score is
	/// positive, and resets both scroll views.
	/// </summary>
	public void SetViewQuestion(bool theViewQuestion) {
		isViewingQuestion = theViewQuestion;
		questionManager.gameObject.SetActive (isViewingQuestion);
		answerManager.gameObject.SetActive (!isViewingQuestion);

		if (HasQuestionBeenAnswered ()) {
			questionManager.DisplayHasBeenAnswered ();
		}
		questionManager.scrollView.ResetPosition ();
		answerManager.scrollView.ResetPosition ();
	}

	public void UpdateQuestionDetails(int theTypeId, int theLevelNumber, int theProblemNumber, JSONArray problemListArray) {
		Debug.Log ("theTypeId : " + theTypeId + ", theLevelNumber : " + theLevelNumber + ", theProblemNumber : " + theProblemNumber);
		Debug.Log ("theTypeId : " + ContentManager.instance.activeType + ", theLevelNumber : " + ContentManager.instance.activeLevelNumber + ", theProblemNumber : " + ContentManager.instance.activeProblemNumber);
		// Replies for any problem other than the active one are dropped, so a late response cannot
		// overwrite the problem now on screen.
		if (theTypeId != ContentManager.instance.activeType || theLevelNumber != ContentManager.instance.activeLevelNumber || theProblemNumber != ContentManager.instance.activeProblemNumber) {
			return;			
		}
		Debug.Log ("x");
		if (problemListArray != null) {
			ContentDetails contentDetail = ContentManager.instance.GetContentDetail (theTypeId, theLevelNumber, theProblemNumber);
			if (contentDetail != null) {
				// The array is flat. Each record is 15 consecutive strings, read by advancing i
				// inside the body, and the loop's own increment then steps past the last field.
				// The first record spans 0–14 and the next starts at 15.
				for (int i = 0; i < problemListArray.Count; i++) {
					string content_id = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string question = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string answer = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string answer_hint1 = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string answer_hint2 = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string answer_hint3 = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string answer_details = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string image = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string result_image = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string answer_choices = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string extra_field1 = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string extra_field2 = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string answer_points_max = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string answer_points_min = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string answer_points_percentage_sub = MiscHelper.instance.GetStringFromDatabase(problemListArray [i].Value); 
					// The three point fields go through int.Parse, which throws FormatException on
					// text that is not an integer.
					FullContentDetails fullContentDetails = new FullContentDetails (question, answer, answer_hint1, answer_hint2, answer_hint3, answer_details, image, result_image, answer_choices, 
						                                        extra_field1, extra_field2, int.Parse(answer_points_max), int.Parse(answer_points_min), int.Parse(answer_points_percentage_sub));
					fullContentDetails.isLoaded = true;
					// The entry is saved after every record, not once after the loop.
					contentDetail.AddFullDetails (fullContentDetails);
					ContentManager.instance.Save ();
					Debug.Log ("adding new full details");
					if (questionManager.goTurnToMultipleChoice != null) {
						questionManager.goTurnToMultipleChoice.SetActive (true);
					}
					questionManager.UpdateQuestion (contentDetails);
				}
			}
		}
	}
	public void UpdateQuestionSpecialDetails(int theTypeId, int theLevelNumber, int theProblemNumber, JSONArray problemListArray) {
		Debug.Log ("theTypeId : " + theTypeId + ", theLevelNumber : " + theLevelNumber + ", theProblemNumber : " + theProblemNumber);
		Debug.Log ("theTypeId : " + ContentManager.instance.activeType + ", theLevelNumber : " + ContentManager.instance.activeLevelNumber + ", theProblemNumber : " + ContentManager.instance.activeProblemNumber);
		if (theTypeId != ContentManager.instance.activeType || theLevelNumber != ContentManager.instance.activeLevelNumber || theProblemNumber != ContentManager.instance.activeProblemNumber) {
			return;			
		}
		Debug.Log ("x");
		if (problemListArray != null) {
			ContentDetails contentDetail = ContentManager.instance.GetContentDetail (theTypeId, theLevelNumber, theProblemNumber);
			if (contentDetail != null) {
				// Records here are five strings: content id, total answered, user points and two
				// hints.
				for (int i = 0; i < problemListArray.Count; i++) {
					string content_id = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string total_answered = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string user_points = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string answer_hint1 = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string answer_hint2 = MiscHelper.instance.GetStringFromDatabase(problemListArray [i].Value);

					SpecialContentDetails specialContentDetails = 
						new SpecialContentDetails (answer_hint1, answer_hint2, int.Parse(user_points), int.Parse(total_answered));
					specialContentDetails.isLoaded = true;
					contentDetail.AddSpecialDetails (specialContentDetails);
					ContentManager.instance.Save ();
					Debug.Log ("adding new special details");
					questionManager.UpdateQuestion (contentDetails);
				}
			}
		}
	}

	public int SetQuestionAnswered(bool doSave = true) {
        Debug.Log("SetQuestionAnswered");
		// The score is recomputed on every call from the current attempt count, so a later call
		// after more attempts can lower the stored score.
		int score = CalculateScore();
		contentDetails.answerDetails.score = score;
		contentDetails.answerDetails.isLoaded = true;
		// Fills the answer panel from full details, so this method requires fullDetails to be set.
		MiscHelper.instance.ChangeText (answerManager.textScore, "SCORE: " + MiscHelper.instance.FormatDisplayValue(score));
		MiscHelper.instance.ChangeText (answerManager.textAnswer, contentDetails.fullDetails.answer);
		MiscHelper.instance.ChangeText (answerManager.textAnswerDetails, contentDetails.fullDetails.answerDetails);
		if (contentDetails.isSpecial && contentDetails.specialDetails != null) {
			MiscHelper.instance.ChangeText (answerManager.textDiamond, MiscHelper.instance.FormatDisplayValue(contentDetails.specialDetails.userPoints));
		}
		SetViewQuestion (false);
		answerManager.LoadAnswerImage ();
		if (contentDetails.isSpecial) {
		} else { 
			// Non-special scores are sent only when online and not yet sent. Otherwise the check
			// in Awake sends them on a later visit.
			if (GlobalManager.instance.IsInternetConnected () && !contentDetails.answerDetails.isSentToServer) {
				ServerManager.instance.DBAddAnswer (UserManager.instance.fbId, contentDetails.contentId, contentDetails.answerDetails.score, ContentManager.instance.activeType, ContentManager.instance.activeLevelNumber, contentDetails.problemNumber);				
			}
		}
		ContentManager.instance.Save ();
		return score;
	}
	
	/// <summary>
	/// Scores from full details. Special problems get pointsMax. Multiple choice loses an equal
	/// share per attempt: max 100 with 4 choices gives 75 after 1 attempt and 50 after 2. Other
	/// problems lose pointsPercentageSub percent of max per attempt: max 100 at 20% gives 40 after
	/// 3 attempts. Both results are clamped to [pointsMin, pointsMax], and the int cast truncates,
	/// so 66.67 becomes 66.
	/// </summary>
	public int CalculateScore() {
		float pointsMax = instance.contentDetails.fullDetails.pointsMax;
		float pointsMin = instance.contentDetails.fullDetails.pointsMin;
		float pointsPercentageSub = instance.contentDetails.fullDetails.pointsPercentageSub;
		float score = pointsMax;
		if (instance.contentDetails.isSpecial) {
			score = pointsMax;
		} else if (instance.contentDetails.liteDetails.isMultipleChoice) {
			score = Mathf.Clamp(pointsMax - (pointsMax * instance.contentDetails.answerDetails.totalAttempt) / instance.contentDetails.fullDetails.answerChoices.Count, pointsMin, pointsMax);
		} else {
			score = Mathf.Clamp(pointsMax - (instance.contentDetails.answerDetails.totalAttempt * (pointsMax * pointsPercentageSub / 100)), pointsMin, pointsMax);
		}
		return (int) score;
	}

	public bool HasQuestionBeenAnswered(){
		Debug.Log ("Score : " + (contentDetails.answerDetails.score));
		// Only a score above zero counts as answered, so a zero score leaves the problem open.
		return contentDetails.answerDetails.score > 0;
	}

	/// <summary>
	/// Handles a special-answer reply made of nine-string records. Each record sets the stored
	/// score and builds full details whose max and min points both equal that score, so
	/// CalculateScore then returns exactly the server's score for the special problem.
	/// </summary>
	public void UpdateSpecialAnswer(int theTotalAnswered, int thePrevPoint, JSONArray theArrayList) {
		int totalAnswered = theTotalAnswered;
		int prevPoint = thePrevPoint;
		
		if (theArrayList != null) {
			for (int i = 0; i < theArrayList.Count; i++) {
				string id = MiscHelper.instance.GetStringFromDatabase(theArrayList [i++].Value);
				string content_id = MiscHelper.instance.GetStringFromDatabase(theArrayList [i++].Value);
				string question = MiscHelper.instance.GetStringFromDatabase(theArrayList [i++].Value);
				string total_answered = MiscHelper.instance.GetStringFromDatabase(theArrayList [i++].Value);
				string user_points = MiscHelper.instance.GetStringFromDatabase(theArrayList [i++].Value);
				string answer_hint1 = MiscHelper.instance.GetStringFromDatabase(theArrayList [i++].Value);
				string answer_hint2 = MiscHelper.instance.GetStringFromDatabase(theArrayList [i++].Value);
				string answer = MiscHelper.instance.GetStringFromDatabase(theArrayList [i++].Value);
				string score = MiscHelper.instance.GetStringFromDatabase(theArrayList [i].Value);
				// With several records, the last one's totals win.
				totalAnswered = int.Parse(total_answered);
				prevPoint = int.Parse(user_points);

				contentDetails.answerDetails.score = int.Parse(score);
				FullContentDetails fullContentDetails = new FullContentDetails (answer_hint1, answer_hint2, answer, contentDetails.specialDetails.answerHints [0],
					contentDetails.specialDetails.answerHints [1], string.Empty, string.Empty, string.Empty, string.Empty,
					string.Empty, string.Empty, int.Parse(score), int.Parse(score), 0);
				fullContentDetails.isLoaded = true;
				contentDetails.AddFullDetails (fullContentDetails);
				ContentManager.instance.Save ();

				// Posts the user's overall points once per record.
				FacebookManager.instance.PostScoresToFacebook (UserManager.instance.points);
			}
			// Totals are written before SetQuestionAnswered so the answer panel shows the new user
			// points.
			contentDetails.specialDetails.totalAnswered = totalAnswered;
			contentDetails.specialDetails.userPoints = prevPoint;
			SetQuestionAnswered (true);
		}
		// With a null array, the caller's totals are kept and only the question view is refreshed.
		contentDetails.specialDetails.totalAnswered = totalAnswered;
		contentDetails.specialDetails.userPoints = prevPoint;
		questionManager.UpdateQuestion(contentDetails);
	}
}
