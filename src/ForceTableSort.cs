using UnityEngine;

/// <summary>
/// Works out the row height at Awake: the sprite height plus padding when a sprite is set,
/// otherwise the preset value plus padding.
/// </summary>
public class ForceTableSort : MonoBehaviour {
	public float sizeOffsetY;
	public float sizePaddingY;

	public UISprite spriteToBeUsedAsSize;
	
	// Use this for initialization
	void Awake () {
		if(spriteToBeUsedAsSize != null) {
			sizeOffsetY = spriteToBeUsedAsSize.height + sizePaddingY;
		}
		else {
			sizeOffsetY = sizeOffsetY + sizePaddingY;
		}
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
