/*
 * Holds the widgets of one achievement row, filled by AccountMenuManager.UpdateAchievementsCoins,
 * together with the AchievementContent it shows; goAchieved and goProgress are toggled as
 * alternatives.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour {

    public UISprite spriteTop;
    public UISprite spriteBottom;

    public UILabel textTop;
    public UILabel textAmount;
    public UILabel textProgress;
    public UILabel textDesc;

    public UIProgressBar uiProgressBar;

    public AchievementContent achievementContent;
    
    public GameObject goAchieved;
    public GameObject goProgress;

    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void ClickButton () {
      
    }
}
