/*
 * Handles a tap on one problem in a level's list. It records the chosen type, level and problem as
 * the active selection on ContentManager, then checks whether the needed detail part is loaded:
 * the special part for special categories, the full part otherwise. A missing part is cleared and
 * requested from the server when online, or a localized no-internet popup is shown when offline;
 * either way the question details menu is then opened.
 */
using UnityEngine;

public class QuestionMenuItemHelper : MonoBehaviour {
    public UISprite spriteCorrect, spriteWrong;
    public UITexture textureIcon;
    public int contentId, typeId, levelNumber, problemNumber;
    public Coroutine coroutine;

    void Start () {
	
	}

    void Update () {
	
	}

    public void SelectButton()
    {
        ContentDetails tempContentDetails = ContentManager.instance.GetContentDetail(typeId, levelNumber, problemNumber);
        // A problem with no stored detail ends here, before the active selection changes.
        if (tempContentDetails == null) { return; }

        QuestionCategories tempCategory = ContentManager.instance.categoryList.Find(x => x.typeId == typeId);

        ContentManager.instance.activeType = typeId;
        ContentManager.instance.activeLevelNumber = levelNumber;
        ContentManager.instance.activeProblemNumber = problemNumber;
        ContentManager.instance.activeTypeIsSpecial = tempCategory.isSpecial;

        if (tempCategory.isSpecial)
        {
            // A part that exists but is not flagged loaded is treated like a missing one and set
            // to null before the request.
            if (tempContentDetails.specialDetails == null || !tempContentDetails.specialDetails.isLoaded)
            {
                tempContentDetails.specialDetails = null;
                if (GlobalManager.instance.IsInternetConnected())
                {
                    // The special request also sends the user's fbId; both requests send the
                    // language flag.
                    ServerManager.instance.DBGetSpecialLevelData(UserManager.instance.fbId, typeId, levelNumber, problemNumber, UserManager.instance.isEnglish);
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
            }
        }
        else
        {
            if (tempContentDetails.fullDetails == null || !tempContentDetails.fullDetails.isLoaded)
            {
                tempContentDetails.fullDetails = null;
                if (GlobalManager.instance.IsInternetConnected())
                {
                    ServerManager.instance.DBGetFullLevelData(typeId, levelNumber, problemNumber, UserManager.instance.isEnglish);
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
            }
        }

        // Reached on every path past the null check, including when data was cleared and nothing
        // could be fetched.
        MenuManager.instance.SwitchMenu(MENU_LIST.ML_QUESTION_DETAILS);
        HomeManager.instance.mainScrollView.ResetPosition();
        GlobalManager.instance.PlayConfirmSfx();
    }
}
