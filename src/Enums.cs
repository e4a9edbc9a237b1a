/// <summary>
/// Screens inside the home menu. HM_MAX means none; HomeManager starts from it.
/// </summary>
public enum HOME_MENU
{
    HM_MAIN,
    HM_SUB,
    HM_QUESTION,
    HM_NEW_QUESTION,
    HM_NEW_ANSWER,
    HM_MAX,
}

/// <summary>
/// Top-level menus switched by MenuManager.SwitchMenu.
/// </summary>
public enum MENU_LIST
{
    ML_HOME_MENU,
    ML_QUESTION_DETAILS,
}

/// <summary>
/// Sub-menu laid over the current menu; SML_NONE while none is open.
/// </summary>
public enum SUB_MENU_LIST
{
    SML_NONE,
    SML_ACCOUNT,
    SML_PROFILE,
}
