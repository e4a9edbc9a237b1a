/*
 * Drives one shared popup that shows either a single Ok button or a Yes/No pair, and routes button
 * clicks by a status string. A caller sets the title, body and status through a setup method,
 * which also shows the panel. Each click handler reads activeStatus to choose an action, clears
 * it, and then hides the popup. Several Yes actions spend coins and save both content and user
 * data. Ok can show queued achievement messages one after another instead of closing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class PopUpManager : MonoBehaviour
{
	//--------------------------Public Variables-----------------------//
	public static PopUpManager instance;	//make this object as Singleton object

	[Header("ComponentData")]
	public GameObject						goButtonOk;
	public GameObject						goButtonYes;
	public GameObject						goButtonNo;
	public UILabel							textTitle;
	public UILabel							textBody;
	/// <summary>
	/// Set by the setup methods and read by SelectOk, SelectYes and SelectNo; each handler resets
	/// it to empty, so an old key cannot trigger a second action.
	/// </summary>
	public string							activeStatus;

	// Use this for initialization
	void Awake()
	{
		//make this object as Singleton object
		if(instance != null && instance != this)
		{
			Destroy(gameObject);
			// Returning here keeps ClosePopup from running on the copy that is being destroyed.
			return;
		}
		else if(instance == null)
		{
			instance = this;
		}
		// Hides the panel at startup, so it appears only after a setup method shows it.
		ClosePopup();
	}

	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

//--------------------------Public Functions-----------------------//
//--------------------------Open Popup-----------------------------//
	public void UpdatePopUpMessage(string theTitle, string theBody, string theActiveStatus = "")
	{
		//check if the title and body are not empty, return immediately
		if(string.IsNullOrEmpty(theTitle) || string.IsNullOrEmpty(theBody)) return;
		
		// The status defaults to empty, and an empty status makes the Ok click do no menu switch.
		SetUpSingleButtonPopup(theTitle, theBody, theActiveStatus);
	}

	public void SetUpSingleButtonPopup(string theTitle, string theBody, string theActiveStatus = "")
	{
		//Assign the new title and body of the new popup
		MiscHelper.instance.ChangeText(textTitle, theTitle);
		MiscHelper.instance.ChangeText(textBody, theBody);
		
		//update the right panel
		goButtonOk.SetActive(true);
		goButtonNo.SetActive(false);
		goButtonYes.SetActive(false);
		gameObject.SetActive(true);
		
		activeStatus = theActiveStatus;
	}

	public void SetUpTwoButtonsPopup(string theTitle, string theBody, string theActiveStatus)
	{
		//Assign the new title and body of the new popup
		MiscHelper.instance.ChangeText(textTitle, theTitle);
		MiscHelper.instance.ChangeText(textBody, theBody);
		
		//update the right panel
		goButtonOk.SetActive(false);
		goButtonNo.SetActive(true);
		goButtonYes.SetActive(true);
		gameObject.SetActive(true);
		
		activeStatus = theActiveStatus;
	}

//---------------------------Click Events--------------------------//
	public void SelectOk()
	{
		// An empty or unknown status matches no case, so nothing happens before the queue check.
		switch(activeStatus)
		{
		case "addanswer":
			HomeManager.instance.SwitchHomeMenu(HOME_MENU.HM_QUESTION);
			HomeManager.instance.UpdatePositionQuestionMenu();
			break;
		case "addquestion":
			HomeManager.instance.SwitchHomeMenu(HOME_MENU.HM_MAIN);
			HomeManager.instance.UpdatePositionMainMenu();
			break;
		case "exit":
			break;
		}
		activeStatus = string.Empty;
		// Queued achievements are shown from the end of the list, one per Ok click. With three
		// entries, the third is shown and removed first, and the popup stays open until the list
		// is empty.
		if(ContentManager.instance != null && ContentManager.instance.redeemAchievementList != null && ContentManager.instance.redeemAchievementList.Count > 0)
		{
			UpdatePopUpMessage(ContentManager.instance.redeemAchievementList[ContentManager.instance.redeemAchievementList.Count - 1].title, ContentManager.instance.redeemAchievementList[ContentManager.instance.redeemAchievementList.Count - 1].body, string.Empty);
			ContentManager.instance.redeemAchievementList.RemoveAt(ContentManager.instance.redeemAchievementList.Count - 1);
		}
		else
		{
			ClosePopup();
		}
	}

	public void SelectYes()
	{
		switch(activeStatus)
		{
		case "exchange_pulsa":
			ServerManager.instance.DBRedeemPulsa(UserManager.instance.userId);
			break;
		case "exit":
			Application.Quit();
			break;
		case "access":
			// Looks up the category for the active type and then the helper for the active level.
			// If either lookup returns null, the level stays locked and no coins are taken.
			QuestionCategories theCategory = ContentManager.instance.categoryList.Find(x => x.typeId == ContentManager.instance.activeType);
			if(theCategory != null)
			{
				ContentHelper theHelper = ContentManager.instance.GetContentHelper(theCategory, ContentManager.instance.activeLevelNumber);
				if(theHelper != null)
				{
					theHelper.canBeAccessed = true;
					// AddCoins is passed a negative amount to spend coins.
					UserManager.instance.AddCoins(-UserManager.instance.levelAccessCost);
					ContentManager.instance.Save();
					UserManager.instance.Save();
				}
			}
			break;
		case "buyhint1":
			QuestionDetailsManager.instance.contentDetails.answerDetails.isLoaded = true;
			QuestionDetailsManager.instance.contentDetails.answerDetails.hintUsed[0] = true;
			UserManager.instance.AddCoins(-UserManager.instance.hintCost);
			ContentManager.instance.Save();
			UserManager.instance.Save();
			QuestionManager.instance.SelectHintOne();
			break;
		case "buyhint2":
			QuestionDetailsManager.instance.contentDetails.answerDetails.isLoaded = true;
			QuestionDetailsManager.instance.contentDetails.answerDetails.hintUsed[1] = true;
			// The second hint costs twice hintCost, for example 20 coins when hintCost is 10.
			UserManager.instance.AddCoins(-UserManager.instance.hintCost * 2);
			ContentManager.instance.Save();
			UserManager.instance.Save();
			QuestionManager.instance.SelectHintTwo();
			break;
		case "tomulti":
			QuestionDetailsManager.instance.contentDetails.answerDetails.isTurnedToMultipleChoice = true;
			QuestionDetailsManager.instance.contentDetails.answerDetails.isLoaded = true;
			QuestionManager.instance.goMultipleChoices.SetActive(true);
			QuestionManager.instance.goNumberKeyboard.SetActive(false);
			QuestionManager.instance.ResetHintBackToQuestion();
			UserManager.instance.AddCoins(-UserManager.instance.multipleChoiceCost);
			ContentManager.instance.Save();
			UserManager.instance.Save();
			break;
		case "lessmulti":
			// deletedChoices holds removed choice indexes as a string separated by '|', for
			// example "1|3".
			string[] theDeletedChoices = MiscHelper.instance.SplitString(QuestionDetailsManager.instance.contentDetails.answerDetails.deletedChoices, '|');
			int theRandom = 0;
			bool theRepeat = true;
			//loop while the theRandom is exists or is the correct answer
			while(theRepeat)
			{
				theRepeat = false;
				// Draws random choice indexes until one is neither the correct answer nor an index
				// already listed in deletedChoices.
				theRandom = Random.Range(0, QuestionDetailsManager.instance.contentDetails.fullDetails.answerChoices.Count);
				//check if the choice is correct answer
				if(string.Compare(QuestionDetailsManager.instance.contentDetails.fullDetails.answerChoices[theRandom], QuestionDetailsManager.instance.contentDetails.fullDetails.answer) == 0)
				{
					theRepeat = true;
					continue;
				}
				//verify all deleted options and pick another answer if is already deleted
				if(theDeletedChoices != null)
				{
					for(int i = 0; i < theDeletedChoices.Length; ++i)
					{
						if(string.Compare(theDeletedChoices[i], theRandom.ToString()) == 0)
						{
							theRepeat = true;
							// This continue only moves the for loop on; the flag set to true is
							// what makes the while loop draw again.
							continue;
						}
					}
				}
			}
			// A separator is added only when entries already exist, so "" becomes "2" and "1|3"
			// becomes "1|3|2" when index 2 is drawn.
			if(!string.IsNullOrEmpty(QuestionDetailsManager.instance.contentDetails.answerDetails.deletedChoices))
				QuestionDetailsManager.instance.contentDetails.answerDetails.deletedChoices += "|";
			QuestionDetailsManager.instance.contentDetails.answerDetails.deletedChoices += theRandom;
			QuestionDetailsManager.instance.contentDetails.answerDetails.isLoaded = true;
			//disable the choice
			QuestionManager.instance.itemChoice[theRandom].gameObject.SetActive(false);
			QuestionManager.instance.goMultipleChoices.SetActive(true);
			QuestionManager.instance.goNumberKeyboard.SetActive(false);
			QuestionManager.instance.ResetHintBackToQuestion();
			// Removing a choice uses the same multipleChoiceCost as switching to multiple choice.
			UserManager.instance.AddCoins(-UserManager.instance.multipleChoiceCost);
			ContentManager.instance.Save();
			UserManager.instance.Save();
			break;
		default:
			break;
		}
		activeStatus = string.Empty;
		ClosePopup();
	}

	public void SelectNo()
	{
		// Every status, buyhint1 included, leads to no action here; declining only clears the
		// status and closes the popup.
		switch(activeStatus)
		{
		case "buyhint1":
			break;
		default:
			break;
		}
		activeStatus = string.Empty;
		ClosePopup();
	}
//--------------------------Close Popup----------------------------//
	public void ClosePopup()
	{
		// Only hides the panel and leaves activeStatus as it is; the click handlers clear the
		// status themselves before calling this.
		gameObject.SetActive(false);
	}
}
