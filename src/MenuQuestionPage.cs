/*
 * Pager buttons that ask the server for another page of a question list, each choosing its list
 * from the current sub menu. In the account sub menu the viewed user's personal list is paged, but
 * only while the account question panel is active; anywhere else the general list for the
 * signed-in user is paged. ContentManager holds the positions as entry offsets for the current,
 * previous and next pages, with -1 meaning there is no such page, plus the page totals. Each
 * request also carries the user's current latitude and longitude.
 */
using UnityEngine;

public class MenuQuestionPage : MonoBehaviour 
{
    public UISprite[] spriteFirst;
    public UISprite[] spriteLast;
    public UISprite spritePrevious;
    public UISprite spriteNext;

	void Start () 
    {
	}
	
	void Update () 
    {
	}

    public void ClickNext()
    {
        UnityEngine.Debug.Log("ClickNext");

        // Outside the account sub menu the general list is used, even when an account menu
        // instance exists.
        if(MenuManager.instance.currentSubMenu == SUB_MENU_LIST.SML_ACCOUNT)
        {
            if (AccountMenuManager.instance != null &&
            AccountMenuManager.instance.accountQuestionManager.gameObject.activeSelf)
            {
                // A next offset of -1 marks that there is no next page, so nothing is requested.
                if (ContentManager.instance.nextPersonalQuestionNumber == -1)
                {
                    return;
                }
                // The personal list is fetched for the user whose account is being viewed, which
                // need not be the signed-in user.
                ServerManager.instance.DBGetPersonalQuestionData(AccountMenuManager.instance.viewedUserId,
                    ContentManager.instance.nextPersonalQuestionNumber, UserManager.instance.currentLatitude, UserManager.instance.currentLongitude);
            }
        }
        else
        {
            if(ContentManager.instance.nextQuestionNumber == -1)
            {
                return;
            }
            ServerManager.instance.DBGetQuestionData(UserManager.instance.userId,
                ContentManager.instance.nextQuestionNumber, UserManager.instance.currentLatitude, UserManager.instance.currentLongitude);
        }
    }

    public void ClickPrevious()
    {
        UnityEngine.Debug.Log("ClickPrevious");

        if (MenuManager.instance.currentSubMenu == SUB_MENU_LIST.SML_ACCOUNT)
        {
            if (AccountMenuManager.instance != null &&
            AccountMenuManager.instance.accountQuestionManager.gameObject.activeSelf)
            {
                // Same -1 rule as ClickNext, applied to the previous offset.
                if (ContentManager.instance.prevPersonalQuestionNumber == -1)
                {
                    return;
                }
                ServerManager.instance.DBGetPersonalQuestionData(AccountMenuManager.instance.viewedUserId,
                    ContentManager.instance.prevPersonalQuestionNumber, UserManager.instance.currentLatitude, UserManager.instance.currentLongitude);
            }
        }
        else
        {
            if (ContentManager.instance.prevQuestionNumber == -1)
            {
                return;
            }
            ServerManager.instance.DBGetQuestionData(UserManager.instance.userId,
                ContentManager.instance.prevQuestionNumber, UserManager.instance.currentLatitude, UserManager.instance.currentLongitude);
        }
    }

    public void ClickFirst()
    {
        UnityEngine.Debug.Log("ClickFirst");

        if (MenuManager.instance.currentSubMenu == SUB_MENU_LIST.SML_ACCOUNT)
        {
            if (AccountMenuManager.instance != null &&
            AccountMenuManager.instance.accountQuestionManager.gameObject.activeSelf)
            {
                // Offset 0 is the first page, so a list already there is not requested again.
                if (ContentManager.instance.currentPersonalQuestionNumber == 0)
                {
                    return;
                }
                ServerManager.instance.DBGetPersonalQuestionData(AccountMenuManager.instance.viewedUserId,
                    0, UserManager.instance.currentLatitude, UserManager.instance.currentLongitude);
            }
        }
        else
        {
            if (ContentManager.instance.currentQuestionNumber == 0)
            {
                return;
            }
            ServerManager.instance.DBGetQuestionData(UserManager.instance.userId,
                0, UserManager.instance.currentLatitude, UserManager.instance.currentLongitude);
        }
    }

    public void ClickLast()
    {
        UnityEngine.Debug.Log("ClickLast");

        if (MenuManager.instance.currentSubMenu == SUB_MENU_LIST.SML_ACCOUNT)
        {
            if (AccountMenuManager.instance != null &&
            AccountMenuManager.instance.accountQuestionManager.gameObject.activeSelf)
            {
                // Offset of the first entry on the last page; for example, 4 pages of 10 entries
                // give (4 - 1) * 10 = 30.
                int firstQuestionNumber = (ContentManager.instance.totalPersonalQuestionPages - 1) *
                    UserManager.instance.entryLimitPerPage;
                // Being at that offset already means being on the last page, so nothing is sent.
                if (firstQuestionNumber == ContentManager.instance.currentPersonalQuestionNumber)
                {
                    return;
                }
                // With one page the offset is 0, and with no pages it is negative, so both cases
                // are skipped here.
                if (ContentManager.instance.totalPersonalQuestionPages > 1)
                {
                    ServerManager.instance.DBGetPersonalQuestionData(AccountMenuManager.instance.viewedUserId,
                        firstQuestionNumber, UserManager.instance.currentLatitude, UserManager.instance.currentLongitude);
                }
            }
        }
        else
        {
            // The general list uses the same last-page offset built from totalQuestionPages; for
            // example, 3 pages of 20 give 40.
            int firstQuestionNumber = (ContentManager.instance.totalQuestionPages - 1) *
                UserManager.instance.entryLimitPerPage;
            if (firstQuestionNumber == ContentManager.instance.currentQuestionNumber)
            {
                return;
            }
            if (ContentManager.instance.totalQuestionPages > 1)
            {
                ServerManager.instance.DBGetQuestionData(UserManager.instance.userId,
                    firstQuestionNumber, UserManager.instance.currentLatitude, UserManager.instance.currentLongitude);
            }
        }
    }
}
