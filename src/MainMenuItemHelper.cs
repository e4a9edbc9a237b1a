/*
 * Holds one main-menu entry's labels and category id; selecting it opens that category's level
 * list.
 */
using UnityEngine;

public class MainMenuItemHelper : MonoBehaviour {

    public UILabel textTitle;
    public UILabel textSubtitle;
    public string id;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SelectButton()
    {
        // An empty or "-1" id does nothing; any other id must parse as an integer, the active
        // type.
        if(string.IsNullOrEmpty(id) || string.Compare(id, "-1") == 0)
        {
            return;
        }

        HomeManager.instance.SwitchHomeMenu(HOME_MENU.HM_SUB);
        ContentManager.instance.activeType = int.Parse(id);
        HomeManager.instance.InitializeSubMenu(int.Parse(id));
        HomeManager.instance.mainScrollView.ResetPosition();

        GlobalManager.instance.PlayConfirmSfx();
    }
}
