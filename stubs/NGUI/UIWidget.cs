// Stand-in for NGUI's UIWidget: the base of drawn widgets; keeps color, alpha, size and anchors (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	/// <summary>One side's anchor: the target it follows and the pixel offset from that target's edge.</summary>
	public class AnchorPoint
	{
		public Transform target;
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null; }
	}

	/// <summary>
	/// Puts the left and right edges at their targets' edges plus the absolute offsets; a side
	/// without a target keeps its edge.
	/// </summary>
	public void UpdateAnchors()
	{
		Vector3 pos = transform.localPosition;
		float left = pos.x - width * 0.5f;
		float right = pos.x + width * 0.5f;
		if (leftAnchor.target != null) left = EdgeOf(leftAnchor.target, -1) + leftAnchor.absolute;
		if (rightAnchor.target != null) right = EdgeOf(rightAnchor.target, 1) + rightAnchor.absolute;
		width = Mathf.RoundToInt(right - left);
		pos.x = (left + right) * 0.5f;
		transform.localPosition = pos;
	}

	/// <summary>The x of a target's left (side -1) or right (side 1) edge; the target is the parent or a sibling.</summary>
	float EdgeOf(Transform target, int side)
	{
		UIWidget w = target.GetComponent<UIWidget>();
		float half = (w != null) ? w.width * 0.5f : 0f;
		float center = (target == transform.parent) ? 0f : target.localPosition.x;
		return center + side * half;
	}

	/// <summary>Snaps the widget to whole pixels.</summary>
	public void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}

	/// <summary>Fits the box collider on this object to the widget's size.</summary>
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) box.size = new Vector3(width, height, box.size.z);
	}
}
