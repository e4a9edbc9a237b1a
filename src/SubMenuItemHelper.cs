/*
 * Handles a tap on one level of a category. It finds the category, sets the active type and level,
 * and unlocks the level if it is the first or if more than 70% of the problems in all earlier
 * levels are solved, otherwise showing a token unlock popup. Unless running as a PC debug build, a
 * still-locked level stops there, and special categories also need internet. It then opens the
 * question menu, requests an interstitial ad, and builds the level from stored data if every
 * problem has question text, or else fetches the level from the server.
 */
using UnityEngine;

public class SubMenuItemHelper : MonoBehaviour {
    public UILabel textTitle, textScore, textTotalQuestions;
    public int typeId, levelNumber;
    public bool isSpecialType;

    void Start () {
	
	}

    void Update () {
	
	}

    public void SelectButton()
    {
        // An unknown type id ends the tap before anything is changed.
        QuestionCategories tempCategory = ContentManager.instance.categoryList.Find(x => x.typeId == typeId);
        if (tempCategory == null) { return; }

        ContentManager.instance.activeType = typeId;
        ContentManager.instance.activeLevelNumber = levelNumber;

        ContentHelper tempHelper = ContentManager.instance.GetContentHelper(tempCategory, levelNumber);
        if (!tempHelper.canBeAccessed)
        {
            if (levelNumber == 1)
            {
                if (tempHelper != null) { tempHelper.canBeAccessed = true; }
            }
            else
            {
                int totalAnswered = 0, totalProblems = 0;

                // Sums solved and total counts over levels 1 to levelNumber - 1; levels with no
                // helper are left out of both sums.
                for(int i = 0; i < (levelNumber - 1); i++)
                {
                    ContentHelper tempPrevHelper = ContentManager.instance.GetContentHelper(tempCategory, (i + 1));
                    if (tempPrevHelper != null)
                    {
                        totalAnswered += HomeManager.instance.GetTotalSolvedProblems(tempCategory, (i + 1));
                        totalProblems += tempPrevHelper.totalProblems;
                    }
                }

                // Strictly greater than 0.7: with two earlier levels of 10 problems each, 15
                // solved gives 0.75 and unlocks, while 14 gives exactly 0.7 and does not. With
                // zero earlier problems, 0/0 is NaN and the test is false.
                if ((((float)totalAnswered) / ((float)totalProblems)) > 0.7f)
                {
                    if (tempHelper != null) { tempHelper.canBeAccessed = true; }
                }
                else 
                {
                    // Users who can buy access get a two-button popup tagged "access"; others get
                    // a single-button notice that states the cost.
                    if (UserManager.instance.CanUserBuyLevelAccess())
                    {
                        if (UserManager.instance.IsEnglishVersion())
                        {
                            PopUpManager.instance.SetUpTwoButtonsPopup("NO ACCESS", "You have to answer more questions before you can access this level. Do you want to spend " + UserManager.instance.levelAccessCost + " tokens to open this level?", "access");
                        }
                        else
                        {
                            PopUpManager.instance.SetUpTwoButtonsPopup("BELUM ADA AKSES", "Untuk masuk ke level ini anda harus menjawab lebih banyak pertanyaan di level sebelumnya. Anda juga bisa memakai " + UserManager.instance.levelAccessCost + " token untuk membuka level ini. Apakah anda ingin membuka level ini?", "access");
                        }
                    }
                    else
                    {
                        if (UserManager.instance.IsEnglishVersion())
                        {
                            PopUpManager.instance.SetUpSingleButtonPopup("NO ACCESS", "You have to answer more questions before you can access this level, or you could instead spend " + UserManager.instance.levelAccessCost + " tokens. Please answer more questions or get more free tokens!", string.Empty);
                        }
                        else
                        {
                            PopUpManager.instance.SetUpSingleButtonPopup("BELUM ADA AKSES", "Untuk masuk ke level ini anda harus menjawab lebih banyak pertanyaan di level sebelumnya atau memakai " + UserManager.instance.levelAccessCost + " token. Silahkan jawab pertanyaan sebelumnya atau dapatkan lebih banyak token lagi!", string.Empty);
                        }
                    }
                }
            }
        }

        // Outside a PC debug run, a level still locked after the checks above ends the tap here,
        // leaving any popup just shown on screen.
        if (!GlobalManager.instance.IsDebuggedOnPc())
        {
            if ((tempHelper == null) || (tempHelper != null && tempHelper.canBeAccessed == false)) { return; }
        }

        // check if internet still connected
        if (tempCategory.isSpecial && !GlobalManager.instance.IsInternetConnected())
        {
            if (UserManager.instance.IsEnglishVersion())
            {
                PopUpManager.instance.SetUpSingleButtonPopup("NO INTERNET!", "You need an active internet connection to do this action!", string.Empty);
            }
            else
            {
                PopUpManager.instance.SetUpSingleButtonPopup("NO INTERNET!", "Anda membutuhkan koneksi internet yang aktif untuk mengumpulkan berlian yang bisa ditukar dengan pulsa!", string.Empty);
            }
            return;
        }

        HomeManager.instance.SwitchHomeMenu(HOME_MENU.HM_QUESTION);

        AdWrapperManager.instance.RequestInterstitialAd(); // request interstitial ad

        // Load the content from Database, or download it from Server.
        bool hasTheData = true;
        // Stored data counts as complete only if the list is non-empty and every entry has a lite
        // part with non-empty question text.
        if (tempHelper != null && tempHelper.contentDetails != null && tempHelper.contentDetails.Count > 0)
        {
            for (int i = 0; i < tempHelper.contentDetails.Count; i++)
            {
                if ((tempHelper.contentDetails[i].liteDetails == null) || (string.IsNullOrEmpty(tempHelper.contentDetails[i].liteDetails.question)))
                {
                    hasTheData = false;
                    break;
                }
            }
        }
        else
        {
            hasTheData = false;
        }

        if (tempHelper.contentDetails != null)
        {
            // Fewer stored problems than the level's total also forces a fetch: 8 entries for a
            // 10-problem level gives false.
            if (hasTheData && tempHelper.totalProblems > tempHelper.contentDetails.Count) { hasTheData = false; }

            if (hasTheData)
            {
                for (int i = 0; i < tempHelper.contentDetails.Count; i++)
                {
                    if (tempHelper.contentDetails[i].liteDetails == null) { hasTheData = false; }
                    Debug.Log("tempContentHelper.contentDetails : " + tempHelper.contentDetails);
                    Debug.Log("i : " + i + ", lite dtails : " + tempHelper.contentDetails[i]);
                    Debug.Log("asdf : " + tempHelper.contentDetails[i].liteDetails);
                    Debug.Log("asdf : " + tempHelper.contentDetails[i].liteDetails.iconUrl);
                }
            }
        }

        // Complete data builds the menu from memory; otherwise the level is downloaded when
        // online, or a no-internet popup is shown.
        if (hasTheData)
        {
            Debug.Log("temp has data");
            HomeManager.instance.InitializeQuestionMenuLevel(typeId, levelNumber);
        }
        else if (GlobalManager.instance.IsInternetConnected())
        {
            ServerManager.instance.DBGetLevelData(typeId, levelNumber, UserManager.instance.isEnglish);
        }
        else
        {
            if (UserManager.instance.IsEnglishVersion())
            {
                PopUpManager.instance.SetUpSingleButtonPopup("NO INTERNET!", "Connect to the internet to get the latest questions! The questions will be able to be viewed offline.", string.Empty);
            }
            else
            {
                PopUpManager.instance.SetUpSingleButtonPopup("NO INTERNET!", "Anda membutuhkan koneksi internet yang aktif untuk mendapatkan quiz terbaru, yang nantinya akan bisa dimainkan secara offline.", string.Empty);
            }
        }

        HomeManager.instance.mainScrollView.ResetPosition();
        GlobalManager.instance.PlayConfirmSfx();
    }
}
