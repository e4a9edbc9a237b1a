using UnityEngine;

public class LoadingSpin : MonoBehaviour
{
	private float angle = 0;
	public float speed = 0.0f;
	// Use this for initialization
	void Start ()
	{
		// iTween RotateBy counts z in full turns, so this spins once every 3 seconds and loops
		// forever.
		iTween.RotateBy(gameObject, iTween.Hash("z", 1f, "time", 3f, 
		                                            "easetype", "linear", "looptype", iTween.LoopType.loop));
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		// Keeps angle inside 0..2π radians; it does not drive the rotation.
		angle += Time.deltaTime * speed;
		
		if(angle > 2.0f*Mathf.PI)
			angle -= 2.0f*Mathf.PI;
	
	}
}
