using UnityEngine;

/// <summary>
/// Achievements tab component. AccountMenuManager only switches its GameObject on and off.
/// </summary>
public class AccountAchievementManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
