/*
 * Switches a menu section between three tabs (questions, redeem, winners) by activating the
 * matching panel and tab sprite and hiding or showing the other rows of the home submenu table.
 * Awake registers the single instance, activates both sub-panels, anchors the winners panel,
 * starts the avatar download and refreshes user data. Start then selects the questions tab, which
 * hides both sub-panels again. Update refreshes user data every frame.
 */
using UnityEngine;

public class SpecialMenuManager : MonoBehaviour {

	public static SpecialMenuManager instance;

	public UILabel textProfileName;
	public UITexture textureProfile;
	public UILabel textLogin;
	public UILabel textReferral;
	public GameObject goReferral;
	
	public UISprite spriteToggleQuestion;
	public UISprite spriteToggleRedeem;
	public UISprite spriteToggleWinners;
	
	public SpecialMenuRedeemManager redeemManager;
	public SpecialMenuWinnersManager winnersManager;

	public Coroutine profileCoroutine;

	void Awake () {
		if (instance != null && instance != this) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		
		// Activating the sub-panels here makes their own Awake run, registering their instances,
		// before Start hides them.
		redeemManager.gameObject.SetActive (true);
		winnersManager.gameObject.SetActive (true);


		// Anchors the winners panel's bottom edge to the root panel with relative offset 0 and
		// absolute offset 100.
		winnersManager.uiPanel.bottomAnchor.Set(MenuManager.instance.rootUiPanel.transform, 0, 100);

		UpdateProfileTexture ();

		UserManager.instance.UpdateAll ();
	}

	// Use this for initialization
	void Start () {
		SelectToggleQuestion ();
	}
	
	// Update is called once per frame
	void Update () {
		UserManager.instance.UpdateAll ();
	}
	
	public void UpdateProfileTexture() {
		
		// Skips the download when there is no avatar URL or a texture is already loaded.
		if (!string.IsNullOrEmpty (UserManager.instance.avatarUrl) && textureProfile.mainTexture == null) {
			profileCoroutine = StartCoroutine (ImageManager.instance.LoadAndCacheImage (UserManager.instance.avatarUrl, textureProfile, string.Empty, 0, true));
		}
	}
	
	public void SelectToggleQuestion() {
		DisplayQuestions (true);
		redeemManager.gameObject.SetActive (false);
		winnersManager.gameObject.SetActive (false);
		
		spriteToggleQuestion.gameObject.SetActive (true);
		spriteToggleRedeem.gameObject.SetActive (false);
		spriteToggleWinners.gameObject.SetActive (false);
	}
	
	public void SelectToggleRedeem() {
		DisplayQuestions (false);
		redeemManager.gameObject.SetActive (true);
		winnersManager.gameObject.SetActive (false);
		
		spriteToggleQuestion.gameObject.SetActive (false);
		spriteToggleRedeem.gameObject.SetActive (true);
		spriteToggleWinners.gameObject.SetActive (false);
	}
	
	public void SelectToggleWinners() {
		DisplayQuestions (false);
		redeemManager.gameObject.SetActive (false);
		winnersManager.gameObject.SetActive (true);
		
		spriteToggleQuestion.gameObject.SetActive (false);
		spriteToggleRedeem.gameObject.SetActive (false);
		spriteToggleWinners.gameObject.SetActive (true);
	}
	
	public void SelectFacebook() {
		// Opens the "login" details object only when not already logged in.
		if (FacebookManager.instance.IsLoggedIn ()) {
			return;
		}
		
		MenuManager.instance.CreateNewDetailsObject("login");
	}
	
	/// <summary>
	/// Shows or hides each direct child of the submenu table except this menu's own transform, so
	/// the tab bar stays visible.
	/// </summary>
	public void DisplayQuestions(bool display) {
		for (int i = 0; i < HomeManager.instance.tableSubMenu.transform.childCount; i++) {
			
			Transform childTransform = HomeManager.instance.tableSubMenu.transform.GetChild(i);
			
			if(childTransform == transform) {
				continue;
			}
			
			childTransform.gameObject.SetActive(display);
		}
		
	}
	
	
}
