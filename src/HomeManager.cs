/*
 * Drives the home screen's menus: SwitchHomeMenu hides all four tables, the three root objects and
 * the top bar's back button, then shows only what the requested menu uses (main list, category
 * levels, question details, or a new question or new answer pop-up). The Initialize methods
 * destroy the rows they built before, instantiate fresh rows from prefabs under the matching
 * table, fill them from ContentManager data and record them in tracking lists, so the next rebuild
 * or menu change can destroy them. Table layout is deferred by coroutines that wait at least one
 * frame before calling Reposition. For an open question, answerList records the user's picks by
 * 1-based answer number, and RemoveEarliestAnswerEntry drops the oldest picks once maxAnswers is
 * reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class HomeManager : MonoBehaviour {

    /// <summary>
    /// Single live instance, set in Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static HomeManager instance;

    public UIScrollView mainScrollView;

    /// <summary>
    /// Menu shown now; SwitchHomeMenu returns early when asked for this same value, so it must
    /// differ from the target for a switch to take effect.
    /// </summary>
    public HOME_MENU currentMenu;

    public UITable tableMainMenu;
    public UITable tableSubMenu;
    public UITable tableQuestionMenu;
    public UITable tablePopUpMenu;

    public UIPanel panelMainMenu;
    public UIPanel panelQuestion;

    public GameObject goMainMenu;
    public GameObject goQuestionDetailsMenu;
    public GameObject goPopUpMenu;

    public GameObject prefabMainMenuQuestion;
    public GameObject prefabMainMenuPage;

    public GameObject prefabMainMenu;
    public GameObject prefabQuestionMenuDetails;
    public GameObject prefabQuestionMenuPage;
    public GameObject prefabQuestionMenuReplies;
    public GameObject prefabQuestionMenuReplyBars;
    public GameObject prefabQuestionMenuSubmit;

    public GameObject prefabNewQuestion;
    public GameObject prefabNewAnswer;

    public GameObject prefabSubMenu;
    public GameObject prefabQuestionMenu;

    public GameObject prefabSubMenuSpecialHeader;
    public GameObject prefabSubMenuSpecialItem;
    public GameObject prefabQuestionMenuSpecialHeader;

    /// <summary>
    /// Rows instantiated for the main list, the category levels and the question details; the
    /// RemoveActive methods use these lists to destroy those rows on the next rebuild or menu
    /// change.
    /// </summary>
    public List<GameObject> listActiveMainObject;
    public List<GameObject> listActiveSubObject;
    public List<GameObject> listActiveQuestionObject;

    /// <summary>
    /// Reply-choice components of the open question in answer order, so answer number n sits at
    /// index n - 1.
    /// </summary>
    public List<QuestionDetailsReplyItem> listAnswerItems;

    /// <summary>
    /// Result-bar components, one per answer, filled only when the question was already answered.
    /// </summary>
    public List<QuestionAnswerItemBar> listAnswerBarItems;

    /// <summary>
    /// Current new-question or new-answer pop-up, replaced by the pop-up initializers.
    /// </summary>
    public GameObject activePopUpObject;

    public List<HomeItemHelper> itemList;

    /// <summary>
    /// Picked answers as 1-based numbers, oldest first; 0 never appears, which
    /// IsAnswerAlreadyInList depends on.
    /// </summary>
    public List<int> answerList;

    public UILabel textYourScore;

    public QuestionDetailsReplyItem activeSelectedAnswer;

    // ---------------------------------------
    // Initialization
    // ---------------------------------------
    void Awake()
    {

        // A second HomeManager destroys itself and returns before it touches the shared instance
        // or its own lists.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }

        // The lists are created before the first menu switch because the HM_MAIN branch of
        // SwitchHomeMenu iterates them through the RemoveActive methods.
        listActiveMainObject = new List<GameObject>();
        listActiveSubObject = new List<GameObject>();
        listActiveQuestionObject = new List<GameObject>();
        listAnswerItems = new List<QuestionDetailsReplyItem>();
        listAnswerBarItems = new List<QuestionAnswerItemBar>();
        answerList = new List<int>();

        // HM_MAX is not a menu shown here; it only makes currentMenu differ from HM_MAIN, so the
        // same-menu check does not skip the next call.
        currentMenu = HOME_MENU.HM_MAX;
        SwitchHomeMenu(HOME_MENU.HM_MAIN);
    }

    void Start()
    {
        // Refreshes user data once on start; Update repeats this every frame while the main menu
        // is showing.
        UserManager.instance.UpdateAll();
    }

    void Update()
    {
        if (currentMenu == HOME_MENU.HM_MAIN)
        {
            UserManager.instance.UpdateAll();
        }
    }

    public void UpdateMovieList(JSONArray movieListArray)
    {
        if (movieListArray == null)
        {
            // do nothing
        }
        else
        {

        }
    }

    public void UpdateItemSet(HomeItemHelper itemHelper, int index)
    {

    }

    // ------------------------------------
    // Turns on and off tables depending on the menu
    // ------------------------------------
    public void SwitchHomeMenu(HOME_MENU requestedMenu = HOME_MENU.HM_MAIN)
    {
        // A same-menu request returns before anything is hidden, so repeated taps leave the
        // current screen and its rows untouched.
        if (currentMenu == requestedMenu)
        {
            // Do nothing if it is already in the same state
            return;
        }

        // Everything is hidden first, the back button included, so each case below only has to
        // turn on what its menu uses.
        tableMainMenu.gameObject.SetActive(false);
        tableSubMenu.gameObject.SetActive(false);
        tableQuestionMenu.gameObject.SetActive(false);
        tablePopUpMenu.gameObject.SetActive(false);

        goMainMenu.SetActive(false);
        goQuestionDetailsMenu.SetActive(false);
        goPopUpMenu.SetActive(false);

        TopBarManager.instance.spriteBackButton.gameObject.SetActive(false);

        currentMenu = requestedMenu;

        GameObject tempObject = null;

        switch(currentMenu)
        {
            // Going home destroys the sub, question and pop-up rows; the main rows are kept and
            // are rebuilt only by InitializeMainMenu.
            case HOME_MENU.HM_MAIN:
                RemoveActiveSubGameObject();
                RemoveActiveQuestionGameObject();
                RemoveActivePopUpGameObject();
                goMainMenu.SetActive(true);
                tableMainMenu.gameObject.SetActive(true);
                activeSelectedAnswer = null;
                Debug.Log("whoooo----");
                break;
            // The sub menu keeps the rows already in listActiveSubObject; callers fill it with
            // InitializeSubMenu after switching, as MainMenuItemHelper.SelectButton does.
            case HOME_MENU.HM_SUB:
                tableSubMenu.gameObject.SetActive(true);
                TopBarManager.instance.spriteBackButton.gameObject.SetActive(true);
                break;
            // Question rows are left in place; only the pop-up is destroyed and the selected
            // answer cleared.
            case HOME_MENU.HM_QUESTION:
                activeSelectedAnswer = null;
                tableQuestionMenu.gameObject.SetActive(true);

                RemoveActivePopUpGameObject();

                goQuestionDetailsMenu.SetActive(true);
                TopBarManager.instance.spriteBackButton.gameObject.SetActive(true);
                break;
            // Both pop-up initializers read ContentManager.instance.activeQuestion, so it must be
            // set before switching to either of these menus.
            case HOME_MENU.HM_NEW_QUESTION:
                tablePopUpMenu.gameObject.SetActive(true);
                InitializeNewQuestionMenu();
                goPopUpMenu.SetActive(true);
                TopBarManager.instance.spriteBackButton.gameObject.SetActive(true);
                break;
            case HOME_MENU.HM_NEW_ANSWER:
                tablePopUpMenu.gameObject.SetActive(true);
                InitializeNewAnswerMenu();
                goPopUpMenu.SetActive(true);
                TopBarManager.instance.spriteBackButton.gameObject.SetActive(true);
                break;
            default:
                break;
        }

        if(tempObject != null)
        {

        }
    }

    // -----------------------
    // Active GameObject Lists
    // -----------------------
    public void RemoveActiveMainGameObject()
    {
        // Walks from the end so RemoveAt never shifts an entry not yet visited; Destroy takes
        // effect at the end of the frame, so the objects still exist until then.
        for (int i = listActiveMainObject.Count - 1; i >= 0; i--)
        {
            Destroy(listActiveMainObject[i]);
            listActiveMainObject.RemoveAt(i);
        }
    }

    public void RemoveActiveSubGameObject()
    {
        // Same backward removal, for the category level rows.
        for (int i = listActiveSubObject.Count - 1; i >= 0; i--)
        {
            Destroy(listActiveSubObject[i]);
            listActiveSubObject.RemoveAt(i);
        }
    }
    public void RemoveActiveQuestionGameObject()
    {
        // Same backward removal, for the question detail rows.
        for (int i = listActiveQuestionObject.Count - 1; i >= 0; i--)
        {
            Destroy(listActiveQuestionObject[i]);
            listActiveQuestionObject.RemoveAt(i);
        }
    }

    public void RemoveActiveQuestionAnswerItems()
    {
        // Same backward removal; the entries are components, and the row GameObjects they sit on
        // are also tracked in listActiveQuestionObject.
        for (int i = listAnswerItems.Count - 1; i >= 0; i--)
        {
            Destroy(listAnswerItems[i]);
            listAnswerItems.RemoveAt(i);
        }
    }

    public void RemoveActiveQuestionAnswerBars()
    {
        for (int i = listAnswerBarItems.Count - 1; i >= 0; i--)
        {
            Destroy(listAnswerBarItems[i]);
            listAnswerBarItems.RemoveAt(i);
        }
    }

    public void RemoveActivePopUpGameObject()
    {
        // Destroys the current pop-up object; InitializeNewQuestionMenu and
        // InitializeNewAnswerMenu assign the next one.
        Destroy(activePopUpObject);
    }

    // --------------------------
    // Initialize Main Menu
    // --------------------------
    public void InitializeMainMenu()
    {
        // Without a ContentManager, the existing rows are left as they are.
        if (ContentManager.instance == null)
        {
            return;
        }
        RemoveActiveMainGameObject();

        // Rows are capped at the per-page limit or the question count, whichever is smaller: a
        // limit of 10 with 4 questions gives 4 rows.
        int maxItem = UserManager.instance.entryLimitPerPage;

        if (ContentManager.instance.questionList.Count < maxItem)
        {
            maxItem = ContentManager.instance.questionList.Count;
        }

        int colorIndex = 0;

        for (int i = 0; i < maxItem; i++)
        {
            Debug.Log("=== creating ***");
            GameObject tempObject = MenuManager.instance.CreateNewObject(prefabMainMenuQuestion, tableMainMenu.transform);
            listActiveMainObject.Add(tempObject);
            MenuQuestionItem tempMainHelper = tempObject.GetComponent<MenuQuestionItem>();
            if (tempMainHelper != null)
            {
                MiscHelper.instance.ChangeText(tempMainHelper.textTitle, ContentManager.instance.questionList[i].title);
                MiscHelper.instance.ChangeText(tempMainHelper.textName, ContentManager.instance.questionList[i].datePosted);
                // The amount label gets a leading plus, so 25 shows as +25.
                MiscHelper.instance.ChangeText(tempMainHelper.textAmount, "+" + ContentManager.instance.questionList[i].amount);

                // A replied question hides the amount and the coin and shows the check instead.
                tempMainHelper.textAmount.gameObject.SetActive(!ContentManager.instance.questionList[i].isReplied);
                tempMainHelper.spriteCoin.gameObject.SetActive(!ContentManager.instance.questionList[i].isReplied);

                tempMainHelper.spriteCheck.gameObject.SetActive(ContentManager.instance.questionList[i].isReplied);

                // Background colors cycle through answerProgressBarColor: with 3 colors, rows 0 to
                // 4 use colors 0, 1, 2, 0, 1; the list needs at least one color.
                if (colorIndex >= answerProgressBarColor.Count)
                {
                    colorIndex = 0;
                }
                MiscHelper.instance.ChangeColor(tempMainHelper.spriteBg, answerProgressBarColor[colorIndex]);
                colorIndex++;

                string repliesString = string.Empty;

                int totalReplies = ContentManager.instance.questionList[i].numReplies;
                repliesString = totalReplies + " Jawaban";
                MiscHelper.instance.ChangeText(tempMainHelper.textReply, repliesString);

                // The row keeps its QuestionContentLite so UpdateQuestionAfterReplied can find it
                // by questionId.
                tempMainHelper.questionContentLite = ContentManager.instance.questionList[i];
            }
        }

        // create page
        GameObject tempPageObject = MenuManager.instance.CreateNewObject(prefabMainMenuPage, tableMainMenu.transform);
        // The page row is added after the loop, so it is the last entry in listActiveMainObject.
        listActiveMainObject.Add(tempPageObject);

        // Zeroing both the panel's y and the clip offset's y scrolls the list back to the top
        // while keeping x.
        panelMainMenu.transform.localPosition = new Vector3(panelMainMenu.transform.localPosition.x, 0, panelMainMenu.transform.localPosition.z);
        panelMainMenu.clipOffset = new Vector2(panelMainMenu.clipOffset.x, 0);

        UpdatePositionMainMenu();
    }

    public void UpdateQuestionAfterReplied(QuestionContentLite theQcl)
    {
        // Relies on row i having been built from questionList[i], as InitializeMainMenu does: the
        // match is by questionId, but the icon states are read from
        // ContentManager.instance.questionList at the same index.
        for(int i = 0; i < listActiveMainObject.Count; i++)
        {
            MenuQuestionItem tempMainHelper = listActiveMainObject[i].GetComponent<MenuQuestionItem>();
            if(tempMainHelper != null)
            {
                if(tempMainHelper.questionContentLite.questionId == theQcl.questionId)
                {
                    tempMainHelper.questionContentLite.isReplied = true;
                    tempMainHelper.textAmount.gameObject.SetActive(
                        !ContentManager.instance.questionList[i].isReplied);
                    tempMainHelper.spriteCoin.gameObject.SetActive(
                        !ContentManager.instance.questionList[i].isReplied);

                    tempMainHelper.spriteCheck.gameObject.SetActive(
                        ContentManager.instance.questionList[i].isReplied);

                    // Stops at the first row with this questionId.
                    break;
                }
            }
        }
    }

    public void UpdatePositionMainMenu()
    {
        tableMainMenu.enabled = true;
        StartCoroutine(RepositionMainMenu());
    }
    IEnumerator RepositionMainMenu()
    {
        // yield return 0 resumes on the next frame, after this frame's Destroy calls have removed
        // the old rows, so Reposition lays out only the current children.
        yield return 0;
        tableMainMenu.Reposition();
    }

    

    // --------------------------
    // Initialize Sub Menu
    // --------------------------    
    public void InitializeSubMenu(int theTypeId)
    {
        if (ContentManager.instance == null)
        {
            return;
        }

        // An unknown type id finds no category, and the method then leaves the sub menu untouched.
        QuestionCategories tempCategory = ContentManager.instance.categoryList.Find(x => x.typeId == theTypeId);
        if(tempCategory != null)
        {
            RemoveActiveSubGameObject();

            // Special categories get a header row first, and their redeemers list is loaded if it
            // is empty or still marked by isUsingFakeRedeemersList.
            if(tempCategory.isSpecial)
            {
                GameObject tempSpecialHeader = MenuManager.instance.CreateNewObject(prefabSubMenuSpecialHeader, tableSubMenu.transform);
                listActiveSubObject.Add(tempSpecialHeader);

                if(ContentManager.instance.redeemersHelper.Count == 0 || ContentManager.instance.isUsingFakeRedeemersList)
                {
                    // Online, the list is requested from the server and the flag cleared; offline,
                    // an empty list is filled by UpdateRedeemersList and flagged, so the next
                    // online visit requests it again. A flagged list that is not empty stays as it
                    // is while offline.
                    if(GlobalManager.instance.IsInternetConnected())
                    {
                        ServerManager.instance.DBGetRedeemers(UserManager.instance.isEnglish);
                        ContentManager.instance.isUsingFakeRedeemersList = false;
                    }
                    else
                    {
                        if(ContentManager.instance.redeemersHelper.Count == 0)
                        {
                            ContentManager.instance.UpdateRedeemersList();
                            ContentManager.instance.isUsingFakeRedeemersList = true;
                        }
                    }
                }
            }

            // real content
            for(int i = 0; i < tempCategory.totalLevels; i++)
            {
                // One row per level, numbered from 1: level n reads contentList[n - 1] for its
                // problem count.
                GameObject tempSubMenu = MenuManager.instance.CreateNewObject(prefabSubMenu, tableSubMenu.transform);
                listActiveSubObject.Add(tempSubMenu);
                SubMenuItemHelper tempHelper = tempSubMenu.GetComponent<SubMenuItemHelper>();

                if(tempHelper != null)
                {
                    tempHelper.levelNumber = i + 1;
                    tempHelper.typeId = theTypeId;

                    string textValue = MiscHelper.instance.FormatDisplayValue (
                        GetTotalScore(tempCategory, tempHelper.levelNumber));

                    // The special flag is copied to the row only for special categories; other
                    // rows keep the prefab's value.
                    if(tempCategory.isSpecial)
                    {
                        tempHelper.isSpecialType = tempCategory.isSpecial;
                    }
                    else
                    {
                        textValue = "Score : " + textValue;
                    }


                    MiscHelper.instance.ChangeText(tempHelper.textTitle, "Level : " + tempHelper.levelNumber);
                    // The score label is built from GetTotalScore and the count from
                    // GetTotalSolvedProblems: 3 of 8 problems with a positive score show as 3/8.
                    MiscHelper.instance.ChangeText(tempHelper.textScore, 
                        "Score : " + MiscHelper.instance.FormatDisplayValue (
                            GetTotalScore(tempCategory, tempHelper.levelNumber)));
                    MiscHelper.instance.ChangeText(tempHelper.textTotalQuestions, 
                        GetTotalSolvedProblems(tempCategory, tempHelper.levelNumber) + "/" + tempCategory.contentList[i].totalProblems);
                }     
            }
            
            // coming soon
            GameObject tempComingSoonMenu = MenuManager.instance.CreateNewObject(prefabSubMenu, tableSubMenu.transform);
            // A final placeholder row with level 0 and type 0 follows the levels and shows only
            // its Coming Soon title.
            listActiveSubObject.Add(tempComingSoonMenu);
            SubMenuItemHelper tempComingSoonHelper = tempComingSoonMenu.GetComponent<SubMenuItemHelper>();

            if(tempComingSoonHelper != null)
            {
                tempComingSoonHelper.levelNumber = 0;
                tempComingSoonHelper.typeId = 0;

                MiscHelper.instance.ChangeText(tempComingSoonHelper.textTitle, "Coming Soon");
                MiscHelper.instance.ChangeText(tempComingSoonHelper.textScore, string.Empty);
                MiscHelper.instance.ChangeText(tempComingSoonHelper.textTotalQuestions, string.Empty);
            }

            // Laid out one frame later, after the old rows destroyed by RemoveActiveSubGameObject
            // are gone.
            StartCoroutine(RepositionSubMenu());
        }
    }

    IEnumerator RepositionSubMenu()
    {
        yield return 0;
        tableSubMenu.Reposition();
    }

    public int GetTotalSolvedProblems(QuestionCategories theCategory, int theLevelNumber)
    {
        ContentHelper tempContent = ContentManager.instance.GetContentHelper(theCategory, theLevelNumber);
        if(tempContent != null)
        {
            // Counts the details whose answer exists and scored above zero; a missing
            // ContentHelper gives 0.
            List<ContentDetails> tempList = tempContent.contentDetails.FindAll(x=>x.answerDetails != null && x.answerDetails.score > 0);

            return tempList.Count;
        }
        return 0;
    }

    public int GetTotalScore(QuestionCategories theCategory, int theLevelNumber)
    {
        // Sums the positive answer scores of the level: scores 5, 0 and 10 plus one unanswered
        // detail give 15, while GetTotalSolvedProblems gives 2 for the same data.
        ContentHelper tempContent = ContentManager.instance.GetContentHelper(theCategory, theLevelNumber);
        int tempScore = 0;
        if(tempContent != null)
        {
            List<ContentDetails> tempList = tempContent.contentDetails.FindAll(x=>x.answerDetails != null && x.answerDetails.score > 0);

            for(int i = 0; i < tempList.Count; i++)
            {
                tempScore += tempList[i].answerDetails.score;
            }

            
        }
        return tempScore;
    }
    // --------------------------
    // Initialize Question Menu
    // --------------------------   

    /// <summary>
    /// One row per saved problem of the level; a row opens that problem's details.
    /// </summary>
    public void InitializeQuestionMenuLevel(int theTypeId, int theLevelNumber)
    {
        RemoveActiveQuestionGameObject();

        // Expects the type id and level number to name existing content; the lookup results are
        // used directly.
        ContentHelper tempContent = ContentManager.instance.GetContentHelper(ContentManager.instance.categoryList.Find(x => x.typeId == theTypeId), theLevelNumber);
        for (int i = 0; i < tempContent.contentDetails.Count; i++)
        {
            GameObject tempObject = MenuManager.instance.CreateNewObject(prefabQuestionMenu, tableQuestionMenu.transform);
            listActiveQuestionObject.Add(tempObject);
            QuestionMenuItemHelper tempHelper = tempObject.GetComponent<QuestionMenuItemHelper>();
            tempHelper.typeId = theTypeId;
            tempHelper.levelNumber = theLevelNumber;
            // The problem number comes from the stored detail, not the loop index, so each row
            // points at its own problem even when the numbers are not consecutive.
            tempHelper.problemNumber = tempContent.contentDetails[i].problemNumber;
        }

        UpdatePositionQuestionMenu();
    }

    public void InitializeQuestionMenu()
    {
        if (ContentManager.instance == null)
        {
            return;
        }
        // Clears every earlier row, both answer component lists and the picks, so a rebuild starts
        // with nothing selected.
        RemoveActiveQuestionGameObject();
        RemoveActiveQuestionAnswerItems();
        RemoveActiveQuestionAnswerBars();
        listAnswerItems.Clear();
        listAnswerBarItems.Clear();
        answerList.Clear();
        UnselectAllAnswerItems();

        // totalAnswers sets how many reply or bar rows follow the details row; zero leaves only
        // the details row, with no submit row.
        int maxItem = ContentManager.instance.activeQuestion.totalAnswers;

        // create main
        GameObject tempObject = MenuManager.instance.CreateNewObject(prefabQuestionMenuDetails, tableQuestionMenu.transform);
        listActiveQuestionObject.Add(tempObject);
        QuestionItemDetailsManager tempMainHelper = tempObject.GetComponent<QuestionItemDetailsManager>();

        if (tempMainHelper != null)
        {
            MiscHelper.instance.ChangeText(tempMainHelper.textTitle, ContentManager.instance.activeQuestion.title);
            MiscHelper.instance.ChangeText(tempMainHelper.textDesc, ContentManager.instance.activeQuestion.details);
            MiscHelper.instance.ChangeText(tempMainHelper.textDate, ContentManager.instance.activeQuestion.datePosted);

            tempMainHelper.gameObject.SetActive(true);

            // The pick prompt shows only while the question is unanswered; it states an exact
            // count when minAnswers equals maxAnswers and a minimum otherwise, so min 1 and max 3
            // ask for at least 1.
            tempMainHelper.textPickAnswer.gameObject.SetActive(!ContentManager.instance.activeQuestion.isAnswered);

            if(ContentManager.instance.activeQuestion.minAnswers == ContentManager.instance.activeQuestion.maxAnswers)
            {
                MiscHelper.instance.ChangeText(tempMainHelper.textPickAnswer, 
                    "Pilih " + ContentManager.instance.activeQuestion.minAnswers + " Jawaban!");
            }
            else
            {
                MiscHelper.instance.ChangeText(tempMainHelper.textPickAnswer, 
                    "Pilih paling sedikit " + ContentManager.instance.activeQuestion.minAnswers + " Jawaban!");
            }

            tempMainHelper.questionContent = ContentManager.instance.activeQuestion;
        }
        
        // Answered questions show result bars; unanswered ones show selectable replies plus a
        // submit row.
        if (ContentManager.instance.activeQuestion.isAnswered)
        {
            // create answer bars
            if (maxItem > 0)
            {
                for (int i = 0; i < maxItem; i++)
                {
                    tempObject = MenuManager.instance.CreateNewObject(prefabQuestionMenuReplyBars, tableQuestionMenu.transform);
                    listActiveQuestionObject.Add(tempObject);
                    QuestionAnswerItemBar tempQaiBar = tempObject.GetComponent<QuestionAnswerItemBar>();

                    if(tempQaiBar != null)
                    {
                        // Bar colors are taken by answer index without wrapping, so
                        // answerProgressBarColor needs at least totalAnswers entries.
                        MiscHelper.instance.ChangeColor(tempQaiBar.spriteBar, answerProgressBarColor[i]);

                        // The star marks the answers the user chose, flagged by 1 in myAnswer.
                        tempQaiBar.spriteStar.gameObject.SetActive(ContentManager.instance.activeQuestion.myAnswer[i] == 1);

                        // Bars start at 5 percent so a zero share stays visible: a share of 0.4
                        // gives 0.05 + 0.38 = 0.43, and the label is FormatDisplayValue of 40
                        // followed by a percent sign.
                        tempQaiBar.progressBar.value = 
                            ((0.05f) + ((ContentManager.instance.activeQuestion.totalAnswerPercentage[i]) * 0.95f));

                        MiscHelper.instance.ChangeText(tempQaiBar.textPercentage, 
                            MiscHelper.instance.FormatDisplayValue(ContentManager.instance.activeQuestion.totalAnswerPercentage[i] * 100f) + "%");

                        MiscHelper.instance.ChangeText(tempQaiBar.textAnswer, 
                            ContentManager.instance.activeQuestion.answers[i]);
                    }
                    listAnswerBarItems.Add(tempQaiBar);
                }


            }
        }
        else
        {
            // create answer list
            if (maxItem > 0)
            {
                for (int i = 0; i < maxItem; i++)
                {
                    tempObject = MenuManager.instance.CreateNewObject(prefabQuestionMenuReplies, tableQuestionMenu.transform);
                    listActiveQuestionObject.Add(tempObject);
                    QuestionDetailsReplyItem tempReplyItem = tempObject.GetComponent<QuestionDetailsReplyItem>();

                    if(tempReplyItem != null)
                    {
                        MiscHelper.instance.ChangeText(tempReplyItem.textBody, ContentManager.instance.activeQuestion.answers[i]);
                        // Replies start unselected and carry 1-based numbers, the values that go
                        // into answerList; RemoveEarliestAnswerEntry maps number n back to
                        // listAnswerItems[n - 1].
                        tempReplyItem.spriteSelected.gameObject.SetActive(false);
                        tempReplyItem.answerNum = i + 1;

                    }
                    listAnswerItems.Add(tempReplyItem);
                }

                // we also add the submit button
                tempObject = MenuManager.instance.CreateNewObject(prefabQuestionMenuSubmit, tableQuestionMenu.transform);
                // The submit row is added only when there is at least one reply.
                listActiveQuestionObject.Add(tempObject);
            }
        }

        // Layout runs over the following frames, while the panel is reset to the top right away.
        UpdatePositionQuestionMenu();

        panelQuestion.transform.localPosition = new Vector3(panelQuestion.transform.localPosition.x, 0, panelQuestion.transform.localPosition.z);
        panelQuestion.clipOffset = new Vector2(panelQuestion.clipOffset.x, 0);

    }

    /// <summary>
    /// Builds the same question screen as InitializeQuestionMenu, but one frame after
    /// UpdateQuestionMenu cleared the old rows, so their deferred destruction is finished before
    /// new rows join the table.
    /// </summary>
    IEnumerator CreateQuestionMenu()
    {
        yield return 0;
        // activeQuestion is read only after the wait, so the question current at that frame is the
        // one shown.
        int tempMaxItem = ContentManager.instance.activeQuestion.totalAnswers;

        // create main
        GameObject tempObject = MenuManager.instance.CreateNewObject(prefabQuestionMenuDetails, tableQuestionMenu.transform);
        listActiveQuestionObject.Add(tempObject);
        QuestionItemDetailsManager tempMainHelper = tempObject.GetComponent<QuestionItemDetailsManager>();

        if (tempMainHelper != null)
        {
            MiscHelper.instance.ChangeText(tempMainHelper.textTitle, ContentManager.instance.activeQuestion.title);
            MiscHelper.instance.ChangeText(tempMainHelper.textDesc, ContentManager.instance.activeQuestion.details);
            MiscHelper.instance.ChangeText(tempMainHelper.textDate, ContentManager.instance.activeQuestion.datePosted);

            tempMainHelper.gameObject.SetActive(true);

            tempMainHelper.textPickAnswer.gameObject.SetActive(!ContentManager.instance.activeQuestion.isAnswered);

            if(ContentManager.instance.activeQuestion.minAnswers == ContentManager.instance.activeQuestion.maxAnswers)
            {
                MiscHelper.instance.ChangeText(tempMainHelper.textPickAnswer, 
                    "Pilih " + ContentManager.instance.activeQuestion.minAnswers + " Jawaban!");
            }
            else
            {
                MiscHelper.instance.ChangeText(tempMainHelper.textPickAnswer, 
                    "Pilih paling sedikit " + ContentManager.instance.activeQuestion.minAnswers + " Jawaban!");
            }

            tempMainHelper.questionContent = ContentManager.instance.activeQuestion;
        }

        // we check if it has already been answered? 
        if (ContentManager.instance.activeQuestion.isAnswered)
        {
            // create answers to be displayed as progressbar
            if (tempMaxItem > 0)
            {
                for (int i = 0; i < tempMaxItem; i++)
                {
                    tempObject = MenuManager.instance.CreateNewObject(prefabQuestionMenuReplyBars, tableQuestionMenu.transform);
                    listActiveQuestionObject.Add(tempObject);
                    QuestionAnswerItemBar tempQaiBar = tempObject.GetComponent<QuestionAnswerItemBar>();

                    if(tempQaiBar != null)
                    {
                        // Same color, star and 5 percent floor rules as the bars in
                        // InitializeQuestionMenu.
                        MiscHelper.instance.ChangeColor(tempQaiBar.spriteBar, answerProgressBarColor[i]);

                        tempQaiBar.spriteStar.gameObject.SetActive(ContentManager.instance.activeQuestion.myAnswer[i] == 1);

                        tempQaiBar.progressBar.value = 
                            ((0.05f) + ((ContentManager.instance.activeQuestion.totalAnswerPercentage[i]) * 0.95f));

                        MiscHelper.instance.ChangeText(tempQaiBar.textPercentage, 
                            MiscHelper.instance.FormatDisplayValue(ContentManager.instance.activeQuestion.totalAnswerPercentage[i] * 100f) + "%");

                        MiscHelper.instance.ChangeText(tempQaiBar.textAnswer, 
                            ContentManager.instance.activeQuestion.answers[i]);
                    }
                    listAnswerBarItems.Add(tempQaiBar);
                }


            }
        }
        else
        {
            // create answer list
            if (tempMaxItem > 0)
            {
                for (int i = 0; i < tempMaxItem; i++)
                {
                    tempObject = MenuManager.instance.CreateNewObject(prefabQuestionMenuReplies, tableQuestionMenu.transform);
                    listActiveQuestionObject.Add(tempObject);
                    QuestionDetailsReplyItem tempReplyItem = tempObject.GetComponent<QuestionDetailsReplyItem>();

                    if(tempReplyItem != null)
                    {
                        MiscHelper.instance.ChangeText(tempReplyItem.textBody, ContentManager.instance.activeQuestion.answers[i]);
                        tempReplyItem.spriteSelected.gameObject.SetActive(false);
                        // Same 1-based numbering as InitializeQuestionMenu, matching what
                        // answerList stores.
                        tempReplyItem.answerNum = i + 1;

                    }
                    listAnswerItems.Add(tempReplyItem);
                }

                // we also add the submit button
                tempObject = MenuManager.instance.CreateNewObject(prefabQuestionMenuSubmit, tableQuestionMenu.transform);
                listActiveQuestionObject.Add(tempObject);
            }
        }

        UpdatePositionQuestionMenu();

        // reset panel position
        panelQuestion.transform.localPosition = new Vector3(panelQuestion.transform.localPosition.x, 0, panelQuestion.transform.localPosition.z);
        panelQuestion.clipOffset = new Vector2(panelQuestion.clipOffset.x, 0);
    }

    public void UpdateQuestionMenu()
    {
        if (ContentManager.instance == null)
        {
            return;
        }
        // Clears at once and rebuilds in CreateQuestionMenu on the next frame, so the question
        // table stays empty for one frame.
        RemoveActiveQuestionGameObject();
        RemoveActiveQuestionAnswerItems();
        RemoveActiveQuestionAnswerBars();
        listAnswerItems.Clear();
        listAnswerBarItems.Clear();
        answerList.Clear();
        UnselectAllAnswerItems();

        StartCoroutine(CreateQuestionMenu());
    }

    public void UnselectAllAnswerItems()
    {
        for(int i = 0 ; i < listAnswerItems.Count; i++)
        {
            // Hides the selection mark on each reply; answerList itself is not changed here.
            listAnswerItems[i].spriteSelected.gameObject.SetActive(false);
        }
    }

    public void RemoveEarliestAnswerEntry()
    {
        // Drops picks oldest first until fewer than maxAnswers remain, hiding each dropped reply's
        // mark, so the next pick fits: with maxAnswers 2 and picks [3, 1], pick 3 is dropped,
        // listAnswerItems[2] is unmarked and [1] remains.
        while(answerList.Count >= ContentManager.instance.activeQuestion.maxAnswers)
        {
            listAnswerItems[answerList[0] -1].spriteSelected.gameObject.SetActive(false);
            answerList.RemoveAt(0);
        }
    }

    // return true if successfully added to the list
    public bool AddAnswerToList(int theNum)
    { 
        // A duplicate is rejected with false and leaves the order unchanged.
        if(IsAnswerAlreadyInList(theNum))
        {
            return false;
        }

        answerList.Add(theNum);
        return true;
    }

    public bool IsAnswerAlreadyInList(int theNum)
    {
        // Find returns 0 when nothing matches; answer numbers start at 1, so any non-zero result
        // means the number is present.
        return answerList.Find(x=>x == theNum) != 0;
    }

    // --------------------------
    // Initialize Setting Menu
    // --------------------------    
    public void InitializeQuestionAccountMenu()
    {
        if (ContentManager.instance == null)
        {
            return;
        }

    }

    public void UpdatePositionQuestionMenu()
    {
        StartCoroutine(RepositionQuestionMenu());
    }
    IEnumerator RepositionQuestionMenu()
    {
        yield return 0;
        // Lays the table out again on each of five frames after the first wait, so later size
        // changes of the new rows are picked up.
        for(int i = 0; i < 5; i++)
        {
            tableQuestionMenu.Reposition();
            yield return 0;
        }
    }

    // -----------------------------------------
    // ASK MENU
    // -----------------------------------------
    public void InitializeNewQuestionMenu()
    {
        if(ContentManager.instance == null)
        {
            return;
        }

        // The old pop-up is destroyed before its replacement is created under tablePopUpMenu.
        RemoveActivePopUpGameObject();
        activePopUpObject = MenuManager.instance.CreateNewObject(prefabNewQuestion, tablePopUpMenu.transform);
        // Both pop-ups are read through NewAnswerManager: the question's title and details are
        // shown, and the answer text starts empty.
        NewAnswerManager tempNewHelper = activePopUpObject.GetComponent<NewAnswerManager>();

        if(tempNewHelper != null)
        {
            MiscHelper.instance.ChangeText(tempNewHelper.textQuestionTitle, 
                ContentManager.instance.activeQuestion.title);

            MiscHelper.instance.ChangeText(tempNewHelper.textQuestionDesc, 
                ContentManager.instance.activeQuestion.details);

            MiscHelper.instance.ChangeText(tempNewHelper.textAnswer, 
                string.Empty);
        }

        StartCoroutine(RepositionPopUpMenu());
    }

    public void InitializeNewAnswerMenu()
    {
        if(ContentManager.instance == null)
        {
            return;
        }

        RemoveActivePopUpGameObject();
        // Same steps as InitializeNewQuestionMenu with the answer prefab.
        activePopUpObject = MenuManager.instance.CreateNewObject(prefabNewAnswer, tablePopUpMenu.transform);
        NewAnswerManager tempNewHelper = activePopUpObject.GetComponent<NewAnswerManager>();

        if(tempNewHelper != null)
        {
            MiscHelper.instance.ChangeText(tempNewHelper.textQuestionTitle, 
                ContentManager.instance.activeQuestion.title);

            MiscHelper.instance.ChangeText(tempNewHelper.textQuestionDesc, 
                ContentManager.instance.activeQuestion.details);

            MiscHelper.instance.ChangeText(tempNewHelper.textAnswer, 
                string.Empty);
        }

        StartCoroutine(RepositionPopUpMenu());
    }

    public UILabel textPage;

    /// <summary>
    /// Colors shared by the main-list row backgrounds, cycled, and the result bars, taken by answer
    /// index.
    /// </summary>
    public List<Color> answerProgressBarColor;

    IEnumerator RepositionPopUpMenu ()
    {
        yield return 0;

        // Same five-frame layout pass as RepositionQuestionMenu, for the pop-up table.
        for (int i = 0; i < 5; i++)
        {
            tablePopUpMenu.Reposition();
            yield return 0;
        }
    }

    public void SelectHighscore ()
    {
        MenuManager.instance.CreateProfileMenu();
    }

    // ------------------------------------
    // Event Trigger Functions
    // ------------------------------------
    public void ClickNewQuestion()
    {
        // Without a user id, the login prompt opens instead of the new-question pop-up.
        if(string.IsNullOrEmpty(UserManager.instance.userId))
        {
            MenuManager.instance.CreateLoginObject();
        }
        else
        {
            instance.SwitchHomeMenu(HOME_MENU.HM_NEW_QUESTION);
        }
    }
}
