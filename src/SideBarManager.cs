/*
 * Slides a sidebar in and out by moving spriteBackground's local x between initialBgPosX and
 * positionDisplayedX. MiscHelper.ChangeValueUpdate feeds each step into UpdatePanelPosition and
 * calls PanelMovementCompleted when the slide ends. colliderBackground.enabled doubles as a busy
 * flag: ToggleSideBar turns it off and ignores calls while it is off, so a new slide cannot start
 * until the previous one finishes. extraBgCollider is active only while the bar is shown. It is
 * switched off again when UICenterOnChildSidebar asks for a recenter. UpdateProfile fills in the
 * user's name and avatar.
 */
using UnityEngine;

public class SideBarManager : MonoBehaviour {

    public static SideBarManager instance;

    public BoxCollider extraBgCollider;

    public UIPanel uiPanel;

    public UIGrid uiGrid;
    public UICenterOnChildSidebar uiCenterOnChildSidebar;

    public UISprite spriteBackground;
    public BoxCollider colliderBackground;

    public float displaySpeed;

    public float positionHiddenX;
    public float positionDisplayedX;

    public float initialBgPosX;

    public UITexture textureProfile;
    public UILabel textProfileName;

    string profileAvatarUrl;

    // Use this for initialization
    void Awake() {

        if(instance != null && instance != this) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        
        positionHiddenX = 0;

        Vector3[] corners = uiPanel.localCorners;
        Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
        Vector3 panelLeft = new Vector3(corners[0].x, panelCenter.y, panelCenter.z);
        Debug.Log ("panelCenter : " + panelCenter);

        Debug.Log ("uiPanel.GetViewSize().x : " + uiPanel.GetViewSize().x);
        // The displayed position is a quarter of the panel's view width to the right of its
        // centre. For example, a 720-wide view centred at x 0 gives 180.
        positionDisplayedX = (uiPanel.GetViewSize().x/2f)/2f + panelCenter.x;
        Debug.Log ("positionDisplayedX : " + positionDisplayedX);

        // Places the background at x 0 before Start reads that x, so initialBgPosX ends up 0
        // unless something moves the sprite in between.
        UpdatePanelPosition (0);

        if(colliderBackground == null) {
            colliderBackground = spriteBackground.GetComponent<BoxCollider>();
        }
    }
    
    // Use this for initialization
    void Start () {
        // Start runs after Awake, so the sprite has already been positioned when this is read.
        initialBgPosX = spriteBackground.transform.localPosition.x;
    }
    
    // Update is called once per frame
    void Update () {
        if(uiCenterOnChildSidebar != null &&
            uiCenterOnChildSidebar.recenterChildToInitialPos == true) {
            // Clearing the flag makes this block run once per recenter request rather than every
            // frame.
            uiCenterOnChildSidebar.recenterChildToInitialPos = false;
            extraBgCollider.enabled = false;
            extraBgCollider.gameObject.SetActive(false);
        }
    }

    public void HideSideBar() {
        ToggleSideBar(false);
    }
    
    public void ToggleSideBar(bool display) {

        // The call is ignored while a slide is still running; PanelMovementCompleted re-enables
        // the collider when the slide ends.
        if(!colliderBackground.enabled) {
            return;
        }
        colliderBackground.enabled = false;
        spriteBackground.transform.localPosition = new Vector3(-615, spriteBackground.transform.localPosition.y, spriteBackground.transform.localPosition.z);
        extraBgCollider.enabled = display;
        extraBgCollider.gameObject.SetActive(display);
        if(display) {
            UpdatePanelPosition(positionHiddenX);

            Vector3[] corners = uiPanel.worldCorners;
            Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
            Vector3 panelLeft = new Vector3(corners[0].x, panelCenter.y, panelCenter.z);
            Debug.Log ("panel left : " + panelCenter);

            Debug.Log ("view size : " + uiPanel.GetViewSize());

            uiPanel.transform.localPosition = Vector3.zero;
            uiPanel.clipOffset = Vector2.zero;
            spriteBackground.transform.localPosition = new Vector3(initialBgPosX, spriteBackground.transform.localPosition.y, spriteBackground.transform.localPosition.z);

            // Slides from initialBgPosX to positionDisplayedX. The two strings name this
            // component's methods, so they must be changed together with those method names.
            MiscHelper.instance.ChangeValueUpdate(uiPanel.gameObject, displaySpeed, 
                initialBgPosX, 
                positionDisplayedX, 
                this.gameObject, "UpdatePanelPosition", 
                this.gameObject, "PanelMovementCompleted");
        }
        else {
            uiPanel.transform.localPosition = Vector3.zero;
            uiPanel.clipOffset = Vector2.zero;
            spriteBackground.transform.localPosition = new Vector3(positionDisplayedX, spriteBackground.transform.localPosition.y, spriteBackground.transform.localPosition.z);
            // Hiding first snaps the background to the displayed position, then slides it back to
            // initialBgPosX.
            UpdatePanelPosition(positionDisplayedX);

            MiscHelper.instance.ChangeValueUpdate(uiPanel.gameObject, displaySpeed, 
                positionDisplayedX,  
                initialBgPosX, 
                this.gameObject, "UpdatePanelPosition", 
                this.gameObject, "PanelMovementCompleted");
        }
    }
    
    private void UpdatePanelPosition(float theValue) {
        spriteBackground.transform.localPosition = new Vector3(theValue, spriteBackground.transform.localPosition.y, spriteBackground.transform.localPosition.z);
    }
    
    private void PanelMovementCompleted() {
        colliderBackground.enabled = true;
    }

    /// <summary>
    /// UserManager.UpdateName calls this every frame while the home menu shows, so the avatar is downloaded only
    /// when its URL changes.
    /// </summary>
    public void UpdateProfile(string theUsername, string theAvatarUrl) {
        MiscHelper.instance.ChangeText(textProfileName, theUsername);
        // profileAvatarUrl starts as null, so the first non-null URL always triggers a load. A
        // null URL on the first call loads nothing.
        if (theAvatarUrl != profileAvatarUrl) {
            profileAvatarUrl = theAvatarUrl;
            StartCoroutine(ImageManager.instance.LoadGeneralImage(theAvatarUrl, textureProfile, true));
        }
    }
}
