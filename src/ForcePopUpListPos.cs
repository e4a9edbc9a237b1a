using UnityEngine;

public class ForcePopUpListPos : MonoBehaviour {

    public Vector3 offsetPos;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
