// Replacement for the NGUI UI library: UIPanel keeps its anchors, clip offset and view size (the app's
// 720x1280 base) and works out its corners from them. Own code, not NGUI's.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public float absolute;

		public void Set(Transform theTarget, float theRelative, float theAbsolute)
		{
			target = theTarget;
			relative = theRelative;
			absolute = theAbsolute;
		}
	}

	public Vector2 clipOffset;
	public Vector2 viewSize = new Vector2(720f, 1280f);

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();

	public Vector2 GetViewSize() { return viewSize; }

	// Bottom-left, top-left, top-right, bottom-right of the visible area, as NGUI orders them.
	public Vector3[] localCorners { get { return Corners(Vector3.zero); } }

	public Vector3[] worldCorners
	{
		get
		{
			Vector3 origin = Vector3.zero;
			for (Transform t = transform; t != null; t = t.parent) origin = origin + t.localPosition;
			return Corners(origin);
		}
	}

	Vector3[] Corners(Vector3 origin)
	{
		float x0 = origin.x + clipOffset.x - viewSize.x * 0.5f, x1 = x0 + viewSize.x;
		float y0 = origin.y + clipOffset.y - viewSize.y * 0.5f, y1 = y0 + viewSize.y;
		return new Vector3[] {
			new Vector3(x0, y0, origin.z), new Vector3(x0, y1, origin.z),
			new Vector3(x1, y1, origin.z), new Vector3(x1, y0, origin.z) };
	}
}
