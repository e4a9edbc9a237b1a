/*
 * Keeps the app's downloaded content in one MonoBehaviour singleton: the question category tree
 * with its levels and problems, two paginated question lists, freebies, wheel values, history,
 * achievements, redeemers, the active question and the active friend profile. Server responses
 * arrive as flat SimpleJSON arrays, or keyed objects for achievements. The Update methods walk
 * them record by record, rebuild the matching list, then tell HomeManager, MenuManager,
 * AccountMenuManager or another menu singleton to refresh. Only the category tree goes to disk:
 * Save writes the category type ids, then each category, through one ES2 writer. Load, run from
 * Awake when the save file exists, reads them back in that same order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContentManager : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake that runs. Every other method reaches this object and its peers
	/// through such static instance fields, so those peers must exist before the calls that use
	/// them.
	/// </summary>
	public static ContentManager instance;

	/// <summary>
	/// The category tree is built by UpdateCategoryList and UpdateQuestionData, and it is the only
	/// part that Save and Load persist. Each category holds a contentList of levels, and each level
	/// holds contentDetails for its problems.
	/// </summary>
	public List<QuestionCategories>			        categoryList;
	/// <summary>
	/// Rebuilt from categoryList on every Save. Load reads it back first so that it knows how many
	/// categories to construct, and in which order.
	/// </summary>
	public List<int>								typeIdList;
	/// <summary>
	/// Rows of the redeemers banner. UpdateRedeemersList pads this list to maxRedeemers and may put
	/// one native-ad entry in front of the padded rows.
	/// </summary>
	public List<HeaderBannerContent>                redeemersHelper;
	/// <summary>
	/// Target length for the padding in UpdateRedeemersList. The list can end up one longer than
	/// this when a native-ad entry is re-inserted.
	/// </summary>
	public int										maxRedeemers = 10;
	public bool										isUsingFakeRedeemersList = false;

    /// <summary>
    /// Awake fills this with ten blank placeholder entries.
    /// </summary>
    public List<HeaderBannerContent>                topScorerList;

    //----------------------- Question Pagination -------------------------------
	public List<QuestionContentLite>		        questionList;
	/// <summary>
	/// Paging values for questionList are copied verbatim from the server by UpdateQuestionList.
	/// Awake starts the previous and next values at -1 and the current and total values at 1.
	/// </summary>
	public int										prevQuestionNumber;
	public int										nextQuestionNumber;
	public int										currentQuestionNumber;
	public int										totalQuestionPages;

	/// <summary>
	/// This list and the four values below mirror the public question paging for the user's own
	/// questions, and are filled by UpdatePersonalQuestionList.
	/// </summary>
	public List<QuestionContentLite>		        personalQuestionList;
	public int										prevPersonalQuestionNumber;
	public int										nextPersonalQuestionNumber;
	public int										currentPersonalQuestionNumber;
	public int										totalPersonalQuestionPages;
    //------------------------------------------------------------------------

	public List<FreebiesContent>			        freebiesList;
	public List<WheelContent>			            wheelNumbersList;
	public List<HistoryContent>				        historyList;
	public List<AchievementContent>			        achievementList;
	public List<RedeemAchievementContent>           redeemAchievementList;

	/// <summary>
	/// Replaced by each UpdateActiveQuestion or UpdateActiveQuestionAnswer call that has records,
	/// and cleared by UpdateFriendProfile.
	/// </summary>
	public QuestionContent							activeQuestion;
	public FriendProfile							activeFriend;
	public int										activeType;
	public int										activeLevelNumber;
	public int										activeProblemNumber;
	public bool										activeTypeIsSpecial;

	/// <summary>
	/// Re-entrancy guard for Save. A call made while a save is still running returns without
	/// writing.
	/// </summary>
	public bool										isSaving = false;

	/// <summary>
	/// Singleton setup, list creation and restoring the saved category tree. UserManager.instance
	/// must already exist here, because its saveDataFile is read before Load runs.
	/// </summary>
	private void Awake()
	{
		// A second ContentManager destroys its own GameObject and returns before touching any
		// list, so the first instance keeps its data.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		else 
		{
			instance = this;
		}

		// Every list is created here before anything else can fill it. The Update methods only
		// Clear and Add, so they depend on this having run.
		questionList					= new List<QuestionContentLite>();
		currentQuestionNumber			= 1;
		prevQuestionNumber				= -1;
		nextQuestionNumber				= -1;
		totalQuestionPages				= 1;

		personalQuestionList			= new List<QuestionContentLite>();
		currentPersonalQuestionNumber	= 1;
		prevPersonalQuestionNumber		= -1;
		nextPersonalQuestionNumber		= -1;
		totalPersonalQuestionPages		= 1;

		freebiesList       				= new List<FreebiesContent>();
		wheelNumbersList       			= new List<WheelContent>();
		historyList       				= new List<HistoryContent>();
		achievementList       			= new List<AchievementContent>();
		redeemAchievementList       	= new List<RedeemAchievementContent>();

		categoryList                	= new List<QuestionCategories>();
		typeIdList                  	= new List<int>();
		redeemersHelper             	= new List<HeaderBannerContent>();
		topScorerList             	    = new List<HeaderBannerContent>();
		// The list was created on the line above, so Count is 0 and ten blanks are added. Their
		// ids are j + j, which gives 0, 2, 4 and so on up to 18.
		for (int j = instance.topScorerList.Count; j < 10; j++)
		{
            HeaderBannerContent tempUser = new HeaderBannerContent(j + j, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            instance.topScorerList.Add(tempUser);
		}
		// With no save file the category list stays empty, and the menu is built later once
		// UpdateCategoryList receives server data.
		if (ES2.Exists(UserManager.instance.saveDataFile))
		{
			Load();
		}
		else
		{
			
		}
	}
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	/// <summary>
	/// Writes typeIdList under its own tag, then lets each category write its own data into the
	/// same writer. Load depends on this exact order, so any change here must be matched there.
	/// </summary>
	public void Save()
	{
		// Any call made while isSaving is true is dropped, not queued.
		if (isSaving)
		{
			return;
		}

		isSaving = true;

		// The using block disposes the writer even if a category's Save throws. isSaving is only
		// reset after the block finishes normally.
		using (ES2Writer writer = ES2Writer.Create(UserManager.instance.saveDataFile))
		{
			// typeIdList is rebuilt from categoryList each time, so it always lists the categories
			// in the same order they are written below.
			typeIdList.Clear();
			for (int i = 0; i < categoryList.Count; i++)
			{
				typeIdList.Add(categoryList[i].typeId);
			}

			// Save typeIdList 
			writer.Write(typeIdList, "cm_typl");

			for (int i = 0; i < categoryList.Count; i++)
			{
				categoryList[i].Save(writer);
			}

			// Nothing reaches the file until this call. It runs after every category has written
			// its part.
			writer.Save();
        }
		
		isSaving = false;
	}

	/// <summary>
	/// Restores the category tree written by Save, then schedules the main menu to be rebuilt. It
	/// is called from Awake only after checking that the save file exists.
	/// </summary>
	public void Load()
	{
		using (ES2Reader reader = ES2Reader.Create(UserManager.instance.saveDataFile))
		{	
			// ES2 addresses a single tag inside a file as "file?tag=name". This prefix lets the
			// existence check below test for the type id list on its own.
			string dataFile = UserManager.instance.saveDataFile + "?tag=";

			// When the tag is missing, typeIdList stays empty. That leaves categoryList empty too,
			// and no menu gets initialised.
			typeIdList.Clear();
			string cat = "cm_typl";
			if (ES2.Exists(dataFile + cat))
			{
				typeIdList 			= reader.ReadList<int>(cat);
			}	

			// Each category reads its own data from the shared reader in list order, which matches
			// the order Save wrote them in. Construction must therefore follow typeIdList exactly.
			categoryList.Clear();

			for (int i = 0; i < typeIdList.Count; i++)
			{
				QuestionCategories tempCategory = new QuestionCategories(typeIdList[i]);
				tempCategory.Load(reader);
				categoryList.Add(tempCategory);
			}

		}

		// The menu work is deferred to a coroutine, so this call returns before HomeManager is
		// touched.
		StartCoroutine(InitializeLoadedMenu());
	}
	
	/// <summary>
	/// Waits one frame, then builds the main menu, but only when at least one category was loaded.
	/// </summary>
	IEnumerator InitializeLoadedMenu()
	{
		// yield return 0 resumes on the next frame. HomeManager.instance is dereferenced only
		// after that wait.
		yield return 0;

		if (categoryList.Count > 0)
		{
			HomeManager.instance.InitializeMainMenu();
		}
	}
	
	/// <summary>
	/// Merges server category data into categoryList. Three arrays are read in step:
	/// categoryListArray has four fields per category (id, name, description, special flag),
	/// levelListArray has one level count per category, and problemListArray has one problem count
	/// per level, across all categories in turn. For example, categories with 2 and 3 levels give 2
	/// level entries and 5 problem entries. The second category reads problem entries 2 to 4.
	/// </summary>
	public void UpdateCategoryList(SimpleJSON.JSONArray categoryListArray, SimpleJSON.JSONArray levelListArray, SimpleJSON.JSONArray problemListArray)
    {
		Debug.Log("+++++++++++ UPDATE CATEGORY LIST");
    	// A null category array skips the whole merge, including the Save and the menu rebuild.
    	if (categoryListArray != null)
		{
			HeaderBannerContent tempUser = null;
			int lvlNumberIterator = 0;
			int prblNumberIterator = 0;

            // The loop index is advanced inside the body past the first three fields. The loop's
            // own increment then steps past the fourth, so i lands on the next record's id: 0,
            // then 4, then 8.
            for (int i = 0; i < categoryListArray.Count; i++)
			{
				bool isCreatingCategory = false;
				string tempEntryId			= MiscHelper.instance.GetStringFromDatabase(categoryListArray[i++].Value);
				string tempName				= MiscHelper.instance.GetStringFromDatabase(categoryListArray[i++].Value);
				string tempDesc				= MiscHelper.instance.GetStringFromDatabase(categoryListArray[i++].Value);
				// The special flag is parsed without GetStringFromDatabase, unlike the three text
				// fields before it.
				int tempSpecial			    = int.Parse(categoryListArray[i].Value);
				// lvlNumberIterator moves one entry per category, independent of i, so it stays
				// aligned with the category records.
				int tempTotalLevels	    	= int.Parse(levelListArray[lvlNumberIterator++].Value);

				// Categories are matched by numeric type id. An existing category is changed only
				// when the server reports more levels than it already has, so level totals never
				// shrink.
				QuestionCategories tempQCategory = categoryList.Find(x => x.typeId == int.Parse(tempEntryId));
				if (tempQCategory == null)
				{
					isCreatingCategory = true;
					tempQCategory	= new QuestionCategories(int.Parse(tempEntryId),
														tempName,
														tempDesc,
														tempTotalLevels,
														tempSpecial);
				}
				else if (tempQCategory.totalLevels < tempTotalLevels)
				{
					tempQCategory.UpdateCategories(int.Parse(tempEntryId), tempName, tempDesc, tempTotalLevels, tempSpecial);
				}

				Debug.Log("tempTotalLevels : " + tempTotalLevels);
				// Every reported level consumes exactly one problem count, even when nothing
				// changes for that level. This keeps prblNumberIterator aligned for the categories
				// that follow.
				for (int j = 0; j < tempTotalLevels; j++)
				{
					Debug.Log("k : " + j);
					int tempTotalProblems			    = int.Parse(problemListArray[prblNumberIterator++].Value);

					// Levels are numbered from 1, so loop index j maps to level j + 1.
					ContentHelper tempContentHelper = tempQCategory.contentList.Find( x => x.level == j + 1);
					if (tempContentHelper == null)
					{
						tempContentHelper 		= new ContentHelper(j + 1, tempTotalProblems);
						tempQCategory.contentList.Add(tempContentHelper);
						Debug.Log("tempcontent helper new : " + tempContentHelper.level + ", probl : " + tempContentHelper.totalProblems);
					}
					else
					{
						Debug.Log("tempcontent helper exists : " + tempContentHelper.level + ", probl : " + tempContentHelper.totalProblems + ", updated problem : " + tempTotalProblems);
						// Problem totals for a known level only grow. A smaller server value
						// leaves the stored total as it is.
						if (tempContentHelper.totalProblems < tempTotalProblems)
						{
							tempContentHelper.totalProblems = tempTotalProblems;
						}
					}
				}

				// New categories are added only after their levels are filled in, so each one
				// joins the list complete.
				if (isCreatingCategory)
				{
					categoryList.Add(tempQCategory);
				}
			}

			// Persists the merged tree before the main menu is rebuilt from it.
			instance.Save();

			HomeManager.instance.InitializeMainMenu();
        }
    }

	/// <summary>
	/// Replaces questionList with the page of questions in the array. Each question takes six
	/// fields, and the server paging values are stored alongside.
	/// </summary>
	public void UpdateQuestionList(		SimpleJSON.JSONArray questionListArray,
										int theNextQuestionNumber, 
										int thePrevQuestionNumber, 
										int theCurrentQuestionNumber, 
										int theTotalQuestionPages)
    {
		Debug.Log("+++++++++++ UPDATE CATEGORY LIST: " + (string)questionListArray);
    	// A null array leaves both the list and the paging values untouched.
    	if (questionListArray != null)
		{
			questionList.Clear();
            // Six fields per question: the body reads five with i++, and the loop increment moves
            // past the sixth to the next record.
            for (int i = 0; i < questionListArray.Count; i++)
			{
				Debug.Log("i : " + i);
				string tempEntryId			= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempName				= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempUsername			= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				int tempNumberOfReplies		= int.Parse(MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value));
				// A question counts as replied only when its value parses to exactly 1.
				bool tempIsReplied			= int.Parse(MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value)) == 1;
				int tempDateCreated			= int.Parse(MiscHelper.instance.GetStringFromDatabase(questionListArray[i].Value));

				QuestionContentLite tempQCL	= new QuestionContentLite(	tempEntryId,
																		tempName,
																		tempUsername,
																		tempNumberOfReplies,
																		tempIsReplied,
																		tempDateCreated);
				questionList.Add(tempQCL);
			}
			
			// The paging values are stored as received, without checking them against the list
			// length.
			currentQuestionNumber			= theCurrentQuestionNumber;
			nextQuestionNumber				= theNextQuestionNumber;
			prevQuestionNumber				= thePrevQuestionNumber;
			totalQuestionPages				= theTotalQuestionPages;

			// The menu refresh and page label are skipped when HomeManager does not exist. The
			// list and paging values are still stored.
			if (HomeManager.instance != null)
			{
				HomeManager.instance.InitializeMainMenu();
				// The page label uses integer division: a current number of 20 with 10 entries per
				// page shows page 20 / 10 + 1 = 3, out of the total page count.
				MiscHelper.instance.ChangeText(HomeManager.instance.textPage, "Halaman " + ((theCurrentQuestionNumber/UserManager.instance.entryLimitPerPage)+ 1) + " / " + theTotalQuestionPages);
			}

        }
    }

	/// <summary>
	/// Same six-field parsing and paging storage as UpdateQuestionList, but it fills
	/// personalQuestionList and refreshes the account menu instead of the home menu.
	/// </summary>
	public void UpdatePersonalQuestionList(	SimpleJSON.JSONArray questionListArray,
										int theNextQuestionNumber, 
										int thePrevQuestionNumber, 
										int theCurrentQuestionNumber, 
										int theTotalQuestionPages)
    {
    	if (questionListArray != null)
		{
			personalQuestionList.Clear();
            for (int i = 0; i < questionListArray.Count; i++)
			{
				string tempEntryId			= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempName				= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempUsername			= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				int tempNumberOfReplies		= int.Parse(MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value));
				bool tempIsReplied			= int.Parse(MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value)) == 1;
				int tempDateCreated			= int.Parse(MiscHelper.instance.GetStringFromDatabase(questionListArray[i].Value));

				QuestionContentLite tempQCL	= new QuestionContentLite(	tempEntryId,
																		tempName,
																		tempUsername,
																		tempNumberOfReplies,
																		tempIsReplied,
																		tempDateCreated);
				personalQuestionList.Add(tempQCL);
			}
			
			currentPersonalQuestionNumber			= theCurrentQuestionNumber;
			nextPersonalQuestionNumber				= theNextQuestionNumber;
			prevPersonalQuestionNumber				= thePrevQuestionNumber;
			totalPersonalQuestionPages				= theTotalQuestionPages;


			// Without an account menu, MenuManager is asked to create one. Otherwise the existing
			// menu re-reads the questions.
			if (AccountMenuManager.instance == null)
			{
				MenuManager.instance.CreateAccountMenu();
			}
			else
			{
				AccountMenuManager.instance.UpdateQuestions();
			}
			
			// This is checked again because CreateAccountMenu above may have just set the
			// instance. If it is still null, the page label is skipped.
			if (AccountMenuManager.instance != null)
			{
				MiscHelper.instance.ChangeText(AccountMenuManager.instance.accountQuestionManager.textPage, "Halaman " 
					+ ((theCurrentQuestionNumber/UserManager.instance.entryLimitPerPage)+ 1) + " / " + theTotalQuestionPages);
			}
        }
    }

	/// <summary>
	/// Reads seven fields per record (a Facebook app id, the primary network name, three Facebook
	/// ad ids, an AdMob app id and a Unity id). It configures and starts only the ad manager for
	/// the named network.
	/// </summary>
	public void UpdateAdsList(SimpleJSON.JSONArray adsListArray)
    {
		Debug.Log("+++++++++++ UPDATE CATEGORY LIST");
    	if (adsListArray != null)
		{
            // Seven fields per record: six are read with i++, and the loop increment skips past
            // the seventh.
            for (int i = 0; i < adsListArray.Count; i++)
			{
                #region INIT ADS LOGIC
				string tempFbAppId				= MiscHelper.instance.GetStringFromDatabase(adsListArray[i++].Value);
                string tempPrimaryNetwork		= MiscHelper.instance.GetStringFromDatabase(adsListArray[i++].Value);
				string tempFbBannerId			= MiscHelper.instance.GetStringFromDatabase(adsListArray[i++].Value);
				string tempFbInterstitialId		= MiscHelper.instance.GetStringFromDatabase(adsListArray[i++].Value);
				string tempFbNativeId			= MiscHelper.instance.GetStringFromDatabase(adsListArray[i++].Value);
				string tempAdmobAppId			= MiscHelper.instance.GetStringFromDatabase(adsListArray[i++].Value);
				string tempUnityId				= MiscHelper.instance.GetStringFromDatabase(adsListArray[i].Value);
                
                // The match is exact and case-sensitive. Any other network name configures nothing
                // for that record.
                switch(tempPrimaryNetwork)
                {
                    case "FB":
                    {
						FBAudienceNetwork.instance.fbBannerId			= tempFbBannerId;
						FBAudienceNetwork.instance.fbInterstitialId		= tempFbInterstitialId;
						FBAudienceNetwork.instance.fbNativeId			= tempFbNativeId;
						FBAudienceNetwork.instance.Init();
						break;
                    }
                    case "Admob":
                    {
						// The AdMob branch forwards the record's banner, interstitial and native
						// values. The native value is passed for both of the last two parameters.
						AdmobManager.instance.UpdateAdmobIdFromServer(tempFbBannerId, tempFbInterstitialId, tempFbNativeId, tempFbNativeId);
						break;
                    }
                    case "Unity":
                    {
						AdWrapperManager.instance.unityGameAdId			= tempUnityId;
						AdWrapperManager.instance.Init();
						break;
                    }
                }
                #endregion
            }
        }
    }
    
	/// <summary>
	/// Builds activeQuestion from a 19-field question record, applies the answer totals to it, then
	/// applies each 12-field answer record. Finally it opens the question menu.
	/// </summary>
	public void UpdateActiveQuestion(	SimpleJSON.JSONArray questionListArray, 
										SimpleJSON.JSONArray answerListArray,
                                        int theTotalAnswer,
                                        int theTotalAnswer1,
                                        int theTotalAnswer2,
                                        int theTotalAnswer3,
                                        int theTotalAnswer4,
                                        int theTotalAnswer5,
                                        int theTotalAnswer6,
                                        int theTotalAnswer7,
                                        int theTotalAnswer8,
                                        int theTotalAnswer9,
                                        int theTotalAnswer10)
    {
    	// A null question array leaves activeQuestion as it was and does not open the menu.
    	if (questionListArray != null)
		{
			// Cleared first, so an empty question array leaves no active question when the menu
			// opens below.
			activeQuestion = null;
            // Nineteen fields per record: eighteen are read with i++, and the loop increment skips
            // past the last. With several records, each one replaces activeQuestion, so the last
            // record wins.
            for (int i = 0; i < questionListArray.Count; i++)
			{
				Debug.Log("i : " + i);
				bool isCreatingQuestion = false;
				string tempEntryId		= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempName			= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempUsername		= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				int tempNumberOfReplies	= int.Parse(MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value));
				int tempNumberOfLikes	= int.Parse(MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value));
				int tempDateCreated		= int.Parse(MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value));
				string tempDescription	= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempImageUrl		= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempAnswerImageUrl	= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempTypeId		= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempProblemId	= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempReferenceBook= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempReferencePageNumber	= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempReferenceFrom= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempReferenceTo	= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempMessageYT	= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
				string tempMessageAds	= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);

				// The two flags are true only when the field is exactly "1".
				bool tempShowYouTubeMessage	= MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value) == "1";
				bool tempShowAds		= MiscHelper.instance.GetStringFromDatabase(questionListArray[i].Value) == "1";

				activeQuestion	= new QuestionContent(tempEntryId,
															tempName,
															tempUsername, 
															tempNumberOfReplies,
															tempNumberOfLikes,
															tempDateCreated,
															tempDescription,
															tempImageUrl,
															tempAnswerImageUrl,
															tempTypeId,
															tempProblemId,
															tempReferenceBook,
															tempReferencePageNumber,
															tempReferenceFrom,
															tempReferenceTo,
															tempMessageYT,
															tempMessageAds,
															tempShowYouTubeMessage,
															tempShowAds);

				// The same eleven totals passed into this method are applied to whichever question
				// record is being built.
				activeQuestion.SetAnswer(theTotalAnswer, 
										theTotalAnswer1, 
										theTotalAnswer2, 
										theTotalAnswer3, 
										theTotalAnswer4, 
										theTotalAnswer5, 
										theTotalAnswer6, 
										theTotalAnswer7, 
										theTotalAnswer8, 
										theTotalAnswer9, 
										theTotalAnswer10);

                // answerListArray is read without a null check, so it must not be null when the
                // question array holds a record. Twelve fields make one answer, and each answer is
                // applied in turn through SetMyAnswer.
                for (int k = 0; k < answerListArray.Count; k++)
				{
					Debug.Log("k : " + k);
					string tempAEntryId		= MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value);
					string tempAName		= MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value);
					int tempANumberOfReplies	= int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
					int tempANumberOfLikes		= int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
					int tempANumberOfComments	= int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
					int tempADateCreated		= int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
					int tempAStatus				= int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
					int tempAVoteKa				= int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
					int tempAVoteKb				= int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
					int tempAVoteKc				= int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
					int tempAVoteKd				= int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
					int tempAVoteKe				= int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k].Value));


					activeQuestion.SetMyAnswer(tempANumberOfReplies,
												tempANumberOfLikes,
												tempANumberOfComments,
												tempADateCreated,
												tempAStatus,
												tempAVoteKa,
												tempAVoteKb,
												tempAVoteKc,
												tempAVoteKd,
												tempAVoteKe
												);
                }
			}


			// Runs for every non-null question array, even when it held no record and
			// activeQuestion is null.
			HomeManager.instance.InitializeQuestionMenu();
		}
    }

	/// <summary>
	/// Only forwards the like state to the question details screen, and only when there is an
	/// active question and the screen exists. theIsLiked is not stored on activeQuestion.
	/// </summary>
	public void UpdateActiveQuestionLike(bool theIsLiked)
	{
		if (activeQuestion != null)
		{
			if(QuestionItemDetailsManager.instance != null)
            {
				QuestionItemDetailsManager.instance.UpdateQuestionLiked(theIsLiked);
            }
		}
	}

	/// <summary>
	/// Parses the same question and answer layout as UpdateActiveQuestion. After refreshing the
	/// open question menu, it marks the matching entry in questionList as replied.
	/// </summary>
	public void UpdateActiveQuestionAnswer(	SimpleJSON.JSONArray questionListArray, 
											SimpleJSON.JSONArray answerListArray,
											int theTotalAnswer,
											int theTotalAnswer1,
											int theTotalAnswer2,
											int theTotalAnswer3,
											int theTotalAnswer4,
											int theTotalAnswer5,
											int theTotalAnswer6,
											int theTotalAnswer7,
											int theTotalAnswer8,
											int theTotalAnswer9,
											int theTotalAnswer10)
    {
        if (questionListArray != null)
        {
            activeQuestion = null;
            // Declared outside the loop so that the last record's id is still available for the
            // questionList lookup after the loop ends. With no records it stays empty.
            string tempEntryId = string.Empty;
            for (int i = 0; i < questionListArray.Count; i++)
            {
                bool isCreatingQuestion = false;
                // Nineteen fields per record, read in the same order as in UpdateActiveQuestion.
                tempEntryId = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
                string tempName = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
                string tempUsername = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
                int tempNumberOfReplies = int.Parse(MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value));
                int tempNumberOfLikes = int.Parse(MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value));
                int tempDateCreated = int.Parse(MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value));
                string tempDescription = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
                string tempImageUrl = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
                string tempAnswerImageUrl = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
                string tempTypeId = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
                string tempProblemId = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
                string tempReferenceBook = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
                string tempReferencePageNumber = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
                string tempReferenceFrom = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
                string tempReferenceTo = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
                string tempMessageYT = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);
                string tempMessageAds = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value);

                bool tempShowYouTubeMessage = MiscHelper.instance.GetStringFromDatabase(questionListArray[i++].Value) == "1";
                bool tempShowAds = MiscHelper.instance.GetStringFromDatabase(questionListArray[i].Value) == "1";

                activeQuestion = new QuestionContent(tempEntryId,
                                                            tempName,
                                                            tempUsername,
                                                            tempNumberOfReplies,
                                                            tempNumberOfLikes,
                                                            tempDateCreated,
                                                            tempDescription,
                                                            tempImageUrl,
                                                            tempAnswerImageUrl,
                                                            tempTypeId,
                                                            tempProblemId,
                                                            tempReferenceBook,
                                                            tempReferencePageNumber,
                                                            tempReferenceFrom,
                                                            tempReferenceTo,
                                                            tempMessageYT,
                                                            tempMessageAds,
                                                            tempShowYouTubeMessage,
                                                            tempShowAds);

                // The answer totals are applied in the same way as in UpdateActiveQuestion.
                activeQuestion.SetAnswer(theTotalAnswer,
                                        theTotalAnswer1,
                                        theTotalAnswer2,
                                        theTotalAnswer3,
                                        theTotalAnswer4,
                                        theTotalAnswer5,
                                        theTotalAnswer6,
                                        theTotalAnswer7,
                                        theTotalAnswer8,
                                        theTotalAnswer9,
                                        theTotalAnswer10);


                // answerListArray must not be null here either. Twelve fields make one answer.
                for (int k = 0; k < answerListArray.Count; k++)
                {
                    string tempAEntryId = MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value);
                    string tempAName = MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value);
                    int tempANumberOfReplies = int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
                    int tempANumberOfLikes = int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
                    int tempANumberOfComments = int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
                    int tempADateCreated = int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
                    int tempAStatus = int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
                    int tempAVoteKa = int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
                    int tempAVoteKb = int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
                    int tempAVoteKc = int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
                    int tempAVoteKd = int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k++].Value));
                    int tempAVoteKe = int.Parse(MiscHelper.instance.GetStringFromDatabase(answerListArray[k].Value));


                    activeQuestion.SetMyAnswer(tempANumberOfReplies,
                                                tempANumberOfLikes,
                                                tempANumberOfComments,
                                                tempADateCreated,
                                                tempAStatus,
                                                tempAVoteKa,
                                                tempAVoteKb,
                                                tempAVoteKc,
                                                tempAVoteKd,
                                                tempAVoteKe
                                                );
                }
            }


            // Refreshes the question menu that is already open rather than initialising it, unlike
            // UpdateActiveQuestion.
            HomeManager.instance.UpdateQuestionMenu();
            // The list entry is matched by an exact, case-sensitive, ordinal string comparison of
            // the question id.
            // A question that is not on the current page has no entry or row to mark.
            QuestionContentLite tempQuestion = questionList.Find(x => string.Compare(x.questionId, tempEntryId) == 0);
            if (tempQuestion != null)
            {
                // The flag is set on the cached list entry before HomeManager updates that entry's
                // row.
                tempQuestion.isReplied = true;
                HomeManager.instance.UpdateQuestionAfterReplied(tempQuestion);
            }
        }
    }

	public void UpdateActiveAnswer(SimpleJSON.JSONArray answerListArray,
										int theNextAnswerNumber, 
										int thePrevAnswerNumber, 
										int theCurrentAnswerNumber,
										int theTotalAnswerPages)
    {
	}
    
	/// <summary>
	/// Replaces freebiesList from ten-field records. The reward type and amount come from whichever
	/// of six counters is positive first. The profile menu is created afterwards in every case.
	/// </summary>
	public void UpdateFreebiesList(SimpleJSON.JSONArray freebiesListArray)
    {
		Debug.Log("+++++++++++ UPDATE CATEGORY LIST");
    	if (freebiesListArray != null)
		{
			freebiesList.Clear();
            for (int i = 0; i < freebiesListArray.Count; i++)
			{
				string tempEntryId			= MiscHelper.instance.GetStringFromDatabase(freebiesListArray[i++].Value);
				string tempName				= MiscHelper.instance.GetStringFromDatabase(freebiesListArray[i++].Value);
				// Six reward counters follow (ads, rate, Facebook, Instagram, Twitter, YouTube),
				// and the first positive one in that order decides the type.
				int tempAds					= int.Parse(MiscHelper.instance.GetStringFromDatabase(freebiesListArray[i++].Value));
				int tempRate				= int.Parse(MiscHelper.instance.GetStringFromDatabase(freebiesListArray[i++].Value));
				int tempFacebook			= int.Parse(MiscHelper.instance.GetStringFromDatabase(freebiesListArray[i++].Value));
				int tempInstagram			= int.Parse(MiscHelper.instance.GetStringFromDatabase(freebiesListArray[i++].Value));
				int tempTwitter				= int.Parse(MiscHelper.instance.GetStringFromDatabase(freebiesListArray[i++].Value));
				int tempYoutube				= int.Parse(MiscHelper.instance.GetStringFromDatabase(freebiesListArray[i++].Value));
				string tempMessage			= MiscHelper.instance.GetStringFromDatabase(freebiesListArray[i++].Value);
				bool tempIsRepeatable		= MiscHelper.instance.GetStringFromDatabase(freebiesListArray[i].Value) == "1";

				Debug.Log("+++++++++++ tempIsRepeatable : " + tempIsRepeatable);
				// Default when every counter is 0 or below: FT_WATCH_AD with amount 0.
				FREEBIES_TYPE tempFType		= FREEBIES_TYPE.FT_WATCH_AD;
				int tempAmount				= 0;

				// Example: ads 0, rate 0, Facebook 5 and YouTube 3 give FT_FACEBOOK with amount 5.
				// The later counters are ignored.
				if (tempAds > 0)
				{
					tempFType				= FREEBIES_TYPE.FT_WATCH_AD;
					tempAmount				= tempAds;
				}
				else if (tempRate > 0)
				{
					tempFType				= FREEBIES_TYPE.FT_RATE;
					tempAmount				= tempRate;
				}
                else if (tempFacebook > 0)
				{
					tempFType				= FREEBIES_TYPE.FT_FACEBOOK;
					tempAmount				= tempFacebook;
				}
                else if (tempInstagram > 0)
				{
					tempFType				= FREEBIES_TYPE.FT_INSTAGRAM;
					tempAmount				= tempInstagram;
				}
                else if (tempTwitter > 0)
				{
					tempFType				= FREEBIES_TYPE.FT_TWITTER;
					tempAmount				= tempTwitter;
				}
                else if (tempYoutube > 0)
				{
					tempFType				= FREEBIES_TYPE.FT_YOUTUBE;
					tempAmount				= tempYoutube;
				}

                // A record counts as repeatable only when its last field is exactly "1".
                FreebiesContent tempFBC		= new FreebiesContent(
					tempEntryId,
					tempName,
					tempAmount,
					tempMessage,
					tempFType,
					tempIsRepeatable
				);

                freebiesList.Add(tempFBC);
            }
        }

        // This runs outside the null check, so the profile menu is created even when the array was
        // null and the list was kept.
        MenuManager.instance.CreateProfileMenu();
    }

    // ---------------------- Wheel Numbers -----------------------
	public void UpdateWheelNumbersList(SimpleJSON.JSONArray wheelNumbersListArray)
    {
    	// One field per wheel value, so the loop body does not advance i.
    	if (wheelNumbersListArray != null)
		{
			wheelNumbersList.Clear();
            for (int i = 0; i < wheelNumbersListArray.Count; i++)
			{
				// Each entry must parse as an int, or the parse throws and the list stays partly
				// rebuilt.
				int tempValue				= int.Parse(MiscHelper.instance.GetStringFromDatabase(wheelNumbersListArray[i].Value));

				WheelContent tempWC		= new WheelContent(tempValue);
                wheelNumbersList.Add(tempWC);
            }
        }
    }
    // ----------------------- End Wheel Numbers -------------------

	public void UpdateHistoryList(SimpleJSON.JSONArray historyListArray)
    {
    	// Six fields per history entry. A null array keeps the old list, but the profile score
    	// refresh below still runs.
    	if (historyListArray != null)
		{
			historyList.Clear();
            for (int i = 0; i < historyListArray.Count; i++)
			{
				string tempActionType		= MiscHelper.instance.GetStringFromDatabase(historyListArray[i++].Value);
				string tempCoinType			= MiscHelper.instance.GetStringFromDatabase(historyListArray[i++].Value);
				string tempCategory			= MiscHelper.instance.GetStringFromDatabase(historyListArray[i++].Value);
				string tempMessage			= MiscHelper.instance.GetStringFromDatabase(historyListArray[i++].Value);
				// The amount is stored as display text, formatted once here, not as a number.
				string tempAmount			= MiscHelper.instance.FormatDisplayValue(
														int.Parse(MiscHelper.instance.GetStringFromDatabase(historyListArray[i++].Value))
												);
				string tempTimeStamp		= MiscHelper.instance.GetStringFromDatabase(historyListArray[i].Value);

				HistoryContent tempHC		= new HistoryContent(
					tempActionType,
					tempCoinType,
					tempCategory,
					tempMessage,
					tempAmount,
					tempTimeStamp
				);

				historyList.Add(tempHC);
            }
        }

		// The score refresh is called whether or not the list changed.
		if (ProfileMenuManager.instance != null)
		{
			ProfileMenuManager.instance.UpdateScore();
		}
    }
    // ----------------------- End Display History -------------------

    // --------------------- Achievements ----------------------
	public void UpdateAchievementList(SimpleJSON.JSONNode achievementListArray)
    {
		// Unlike the flat arrays elsewhere, each achievement is a keyed object read by field name,
		// so field order does not matter.
		Debug.Log("==================== UpdateAchievementList : " + (string)achievementListArray);

		// Only this block rebuilds the list. The account coin refresh below runs either way when
		// the account menu exists.
		if (achievementListArray != null)
		{
			achievementList.Clear();
            for (int i = 0; i < achievementListArray.Count; i++)
			{
				// Each achievement is one element, so i advances only through the loop.
				string tempId		= MiscHelper.instance.GetStringFromDatabase(achievementListArray[i]["fm_id"].Value);
				string tempPosition	= MiscHelper.instance.GetStringFromDatabase(achievementListArray[i]["fm_position"].Value);
				string tempTitle	= MiscHelper.instance.GetStringFromDatabase(achievementListArray[i]["title"].Value);
				string tempBody		= MiscHelper.instance.GetStringFromDatabase(achievementListArray[i]["desc"].Value);
				string tempImageUrl	= MiscHelper.instance.GetStringFromDatabase(achievementListArray[i]["image_url"].Value);
				int tempNeeded		= int.Parse(MiscHelper.instance.GetStringFromDatabase(achievementListArray[i]["amount_needed"].Value));
				int tempProgress	= int.Parse(MiscHelper.instance.GetStringFromDatabase(achievementListArray[i]["progress"].Value));
				int tempExp			= int.Parse(MiscHelper.instance.GetStringFromDatabase(achievementListArray[i]["exp"].Value));
				int tempPoints		= int.Parse(MiscHelper.instance.GetStringFromDatabase(achievementListArray[i]["point"].Value));
				// Both flags are true only for the exact text "true". Values such as "1" or "True"
				// give false.
				bool tempCanBeRedeemed	= MiscHelper.instance.GetStringFromDatabase(achievementListArray[i]["can_be_redeemed"].Value) == "true";
				bool tempHasBeenRedeemed= MiscHelper.instance.GetStringFromDatabase(achievementListArray[i]["has_been_redeemed"].Value) == "true";

				AchievementContent tempAC	= new AchievementContent(
					tempId,
					tempPosition,
					tempTitle,
					tempBody,
					tempImageUrl,
					tempNeeded,
					tempProgress,
					tempExp,
					tempPoints,
					tempCanBeRedeemed,
					tempHasBeenRedeemed
				);

				achievementList.Add(tempAC);
            }
        }

        if (AccountMenuManager.instance != null)
        {
			AccountMenuManager.instance.UpdateAchievementsCoins();
        }
    }
    

	/// <summary>
	/// Appends one title/body pair to redeemAchievementList without de-duplicating.
	/// </summary>
	public void AddToRedeemAchievementList(string theTitle, string theBody)
    {
		RedeemAchievementContent tempRAC	= new RedeemAchievementContent(
							theTitle,
							theBody
		);

        redeemAchievementList.Add(tempRAC);
    }

	/// <summary>
	/// Rebuilds redeemAchievementList from keyed name/body objects. When showNow is set, it shows
	/// the most recent one in a popup and removes it.
	/// </summary>
	public void UpdateRedeemAchievementList(SimpleJSON.JSONNode achievementListArray, bool showNow)
    {
		Debug.Log("==================== UpdateAchievementList : " + (string)achievementListArray);

		if (achievementListArray != null)
		{
			// Earlier entries are dropped only when a non-null array arrives.
			redeemAchievementList.Clear();
			
            for (int i = 0; i < achievementListArray.Count; i++)
			{
				string tempTitle	= MiscHelper.instance.GetStringFromDatabase(achievementListArray[i]["name"].Value);
				string tempBody		= MiscHelper.instance.GetStringFromDatabase(achievementListArray[i]["body"].Value);
				
                AddToRedeemAchievementList(tempTitle, tempBody);
			}

			// The popup is shown only when asked, when the popup manager exists and when at least
			// one entry was read.
			if (showNow && PopUpManager.instance != null 
				&& redeemAchievementList.Count > 0)
			{
				// The last entry is shown and then removed, leaving the others queued. From three
				// entries, the third is shown and two remain.
				PopUpManager.instance.UpdatePopUpMessage(redeemAchievementList[redeemAchievementList.Count - 1].title,
				redeemAchievementList[redeemAchievementList.Count - 1].body, 
				string.Empty);
				instance.redeemAchievementList.RemoveAt(instance.redeemAchievementList.Count - 1);
			}
        }
    }
	// ----------------------- End Achievements -------------------
    
    // ---------------- Friend Profile ------------------
	public void UpdateFriendProfile(SimpleJSON.JSONArray theProfileData)
    {
		// Reads 13-field profile records into activeFriend, switches to the account sub-menu, and
		// fills its texts. A null array does nothing.
		if (theProfileData != null)
		{
			// Declared outside the loop so the account texts can use the last record's values.
			// With no records they keep these defaults: the default name, coins 0 and level 1.
			int tCoins						= 0;
			string tName					= "Rahasia";
			string tReferralCode			= string.Empty;
			string tLevelTitle				= string.Empty;
			int tLevelNumber				= 1;

			// Thirteen fields per record: twelve are read with i++, and the loop increment skips
			// past the last.
			for (int i = 0; i < theProfileData.Count; i++)
			{
				string tEntryId				= MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				tName						= MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				tReferralCode				= MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				string tEmail				= MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				string tImageUrl			= MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				// Numeric fields are parsed as float and then cast to int, which truncates toward
				// zero: "12.7" becomes 12.
				int tStatus					= (int)(float.Parse(theProfileData[i++].Value));
				tCoins						= (int)(float.Parse(theProfileData[i++].Value));
				int tTotalQuestion			= (int)(float.Parse(theProfileData[i++].Value));
				tLevelNumber				= (int)(float.Parse(theProfileData[i++].Value));
				int tTotalAnswer			= (int)(float.Parse(theProfileData[i++].Value));
				tLevelTitle					= MiscHelper.instance.GetStringFromDatabase(theProfileData[i++].Value);
				int tTotalCoins				= (int)(float.Parse(theProfileData[i++].Value));
				bool tIsRegistered			= (int)(float.Parse(theProfileData[i].Value)) == 1;
				activeFriend 				= new FriendProfile(tEntryId,
																tName,
																tReferralCode,
																tEmail,
																tImageUrl,
																tStatus,
																tCoins,
																tTotalQuestion,
																tLevelNumber,
																tTotalAnswer,
																tLevelTitle,
																tTotalCoins,
																tIsRegistered);
			}

			// The active question is cleared whenever a profile is shown, before the account menu
			// is created and switched to.
			activeQuestion				= null;
			MenuManager.instance.CreateAccountMenu();
			MenuManager.instance.SwitchSubMenu(SUB_MENU_LIST.SML_ACCOUNT, false);
			
			// The texts are filled only when the account menu exists after the calls above.
			if (AccountMenuManager.instance != null)
			{
				MiscHelper.instance.ChangeText(AccountMenuManager.instance.textCoin, MiscHelper.instance.FormatDisplayValue(tCoins));
				MiscHelper.instance.ChangeText(AccountMenuManager.instance.textProfileName, tName);
				AccountMenuManager.instance.textReferralCode.gameObject.SetActive(true);
				MiscHelper.instance.ChangeText(AccountMenuManager.instance.textReferralCode, "[b]Kode Referral: " + tReferralCode + "[/b]");
				MiscHelper.instance.ChangeText(AccountMenuManager.instance.textLevel, tLevelTitle + " [Level : " + tLevelNumber + "]");
				MiscHelper.instance.ChangeText(AccountMenuManager.instance.textReferral, tReferralCode);
				// The second referral text is hidden when the code is null or empty.
				AccountMenuManager.instance.textReferral.gameObject.SetActive(!string.IsNullOrEmpty(tReferralCode));
				
				AccountMenuManager.instance.textProfileName.gameObject.SetActive(true);
				AccountMenuManager.instance.textLogin.gameObject.SetActive(false);
							
				AccountMenuManager.instance.UpdateProfileTexture();
			}
		}

	}
    // ------------- End Friend Profile ------------------

	public void UpdateQuestionData(	int theTypeId,
									int theLevelNumber,
									SimpleJSON.JSONArray problemListArray)
									
	{
		// Fills one level of one category with problem entries from four-field records (id, icon,
		// question text, multiple-choice flag). It then saves and opens that level's menu. A
		// missing category or level skips everything, including the Save.
		if (problemListArray != null)
		{
			// A null category here makes GetContentHelper return null, which skips the block
			// below.
			QuestionCategories tempCategory = categoryList.Find(x => x.typeId == theTypeId);
			ContentHelper tempContentHelper = GetContentHelper(tempCategory, theLevelNumber);
			if (tempContentHelper != null)
			{
				// Problem numbers come from record order, starting at 1, and not from the ids. The
				// third record always becomes problem 3.
				int tempProblemNumberIterator = 1;
				// Four fields per record: three are read with i++, and the loop increment skips
				// past the fourth.
				for (int i = 0; i < problemListArray.Count; i++)
				{
		        	string tempQId 			= MiscHelper.instance.GetStringFromDatabase(problemListArray[i++].Value);
					string tempIconUrl			= MiscHelper.instance.GetStringFromDatabase(problemListArray[i++].Value);
                    string tempQuestion		= MiscHelper.instance.GetStringFromDatabase(problemListArray[i++].Value);
				    // The flag is parsed as an int here and turned into a bool only for the update
				    // path below.
				    int tempIsMultipleChoice	= int.Parse(problemListArray[i].Value);

					// The lookup uses the current number, which is advanced on both branches
					// below, so each record moves exactly one problem forward.
					ContentDetails tempContentDetail 
							= tempContentHelper.contentDetails.Find(x => x.problemNumber == tempProblemNumberIterator);

					if (tempContentDetail == null)
					{
						// The post-increment hands the current number to the new entry and then
						// moves the counter on. The else branch increments explicitly to match.
						tempContentDetail   = new ContentDetails(tempQId, tempProblemNumberIterator++, tempCategory.isSpecial);
						tempContentHelper.AddContentDetails(tempContentDetail);
					}
					else
					{
						tempProblemNumberIterator++;
						tempContentHelper.UpdatecontentDetails(tempContentDetail, tempQId, tempCategory.isSpecial);
					}

					// Lite details are created fresh when they are missing or not yet loaded.
					// Loaded ones are updated in place.
					if (tempContentDetail.liteDetails == null || (tempContentDetail.liteDetails != null && !tempContentDetail.liteDetails.isLoaded))
					{
						LiteContentDetails theEssentialDetails 		= new LiteContentDetails(tempQuestion,
														tempIconUrl,
														tempIsMultipleChoice);
						tempContentDetail.AddLiteDetails(theEssentialDetails);
					}
					else
					{
						// The update takes the icon before the question text and the flag as a
						// bool, unlike the constructor above. A value of 1 means true.
						tempContentDetail.UpdateLiteDetails(
									tempIconUrl,
									tempQuestion, 
									tempIsMultipleChoice == 1
									);
					}

				}

				// Saves the whole tree, not just this level, before the level menu opens.
				ContentManager.instance.Save();
				HomeManager.instance.InitializeQuestionMenuLevel(theTypeId, theLevelNumber);
			
			}
		}
    }

	/// <summary>
	/// Returns the first level in the category whose number matches, or null when the category is
	/// null or has no such level.
	/// </summary>
	public ContentHelper GetContentHelper(QuestionCategories theCategory, int theLevelNumber)
	{
		if (theCategory == null)
		{
			return null;
		}
		return theCategory.contentList.Find(x => x.level == theLevelNumber);
	}

	/// <summary>
	/// Looks up category, level and problem in turn. Each step returns the first match, and null is
	/// returned as soon as any step finds nothing.
	/// </summary>
	public ContentDetails GetContentDetail(int theTypeId, int theLevelNumber, int theProblemNumber)
	{
		QuestionCategories tempCategory = categoryList.Find(x => x.typeId == theTypeId);
		if (tempCategory != null)
		{
			Debug.Log("cat : " + tempCategory.contentList.Count);
			ContentHelper tempContentHelper = GetContentHelper(tempCategory, theLevelNumber);
			if (tempContentHelper != null)
			{
				Debug.Log("tempContentHelper : " + tempContentHelper.contentDetails.Count);
				return tempContentHelper.contentDetails.Find(x => x.problemNumber == theProblemNumber);
			}
		}

		return null;
	}
    
	/// <summary>
	/// Rebuilds redeemersHelper from three-field records, then pads it with blank rows up to
	/// maxRedeemers. Any native-ad row already in the list is kept at the front. Called without an
	/// array, it just resets to blanks while keeping that row.
	/// </summary>
	public void UpdateRedeemersList(SimpleJSON.JSONArray theArrayList = null)
	{
		// The native-ad row is found by comparing its webUrl with
		// FBAudienceNetwork.instance.linkNativeIndication, before the Clear below removes it.
		// FBAudienceNetwork.instance must therefore exist.
		HeaderBannerContent tempNativeAd 		= redeemersHelper.Find(x => string.Compare(x.webUrl, FBAudienceNetwork.instance.linkNativeIndication) == 0);

		redeemersHelper.Clear();
        
		if (theArrayList != null)
		{
			for (int i = 0; i < theArrayList.Count; i++)
			{
				// Three fields per record: two are read with i++, and the loop increment skips
				// past the third.
				string tempName 			= MiscHelper.instance.GetStringFromDatabase(theArrayList[i++].Value);
				string tempUsername			= MiscHelper.instance.GetStringFromDatabase(theArrayList[i++].Value);
				string tempVoucherData		= MiscHelper.instance.GetStringFromDatabase(theArrayList[i].Value);
				// Masks the last 4 characters. For example, "budi1234" becomes "budi****", and a
				// shorter name becomes "****".
				tempUsername				= tempUsername.Substring(0, Mathf.Max(0, tempUsername.Length - 4)) + "****";

				// The id is i + 1 with i on the record's last field, so the first record gets 3
				// and the second gets 6.
				HeaderBannerContent tempHelper 		= new HeaderBannerContent(
														i + 1,
														string.Empty,
														string.Empty,
														tempName, 
														tempUsername,
														tempVoucherData
														);
				
				redeemersHelper.Add(tempHelper);
			}
		}
		// Padding continues from the current count. For example, with 4 real rows and maxRedeemers
		// 10, rows 4 to 9 are added with ids i + i, from 8 to 18.
		if (redeemersHelper.Count < maxRedeemers)
		{
			for (int i = redeemersHelper.Count; i < maxRedeemers; i++)
			{
				HeaderBannerContent tempHelper 		= new HeaderBannerContent(
														i + i,
														string.Empty, 
														string.Empty,
														string.Empty, 
														string.Empty,
														string.Empty
														);
				
				redeemersHelper.Add(tempHelper);
			}
		}

		if (tempNativeAd != null)
		{
			// The native-ad row is inserted after padding, so it sits first and the list can hold
			// maxRedeemers + 1 rows.
			redeemersHelper.Insert(0, tempNativeAd);
		}
	}
}
