using UnityEngine;

public class MultiDragScrollPicker : MonoBehaviour {

    public UIScrollView disabledScrollView;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
