using UnityEngine;

/// <summary>
/// Sidebar centering flag; SideBarManager clears it and hides its extra collider once it is set.
/// </summary>
public class UICenterOnChildSidebar : MonoBehaviour {

    public bool recenterChildToInitialPos;
}
