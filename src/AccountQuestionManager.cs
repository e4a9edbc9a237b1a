using UnityEngine;

/// <summary>
/// Questions tab component. Start reads AccountMenuManager.instance, so that singleton must exist
/// first.
/// </summary>
public class AccountQuestionManager : MonoBehaviour {

    public UISprite spriteNewQuestion;
    public UILabel textPage;

	// Use this for initialization
	void Start () {
        bool isViewingPersonalId = string.Compare(AccountMenuManager.instance.viewedUserId, UserManager.instance.userId) == 0;
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
