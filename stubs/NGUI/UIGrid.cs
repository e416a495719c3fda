// Stand-in for NGUI's UIGrid: lays its active children out in cells, at start and whenever it is enabled again.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Cells on a line before the next line starts; 0 keeps all on one line.</summary>
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void Update()
	{
		Reposition();
		enabled = false;
	}

	/// <summary>The child at index (active or not), or null past the last.</summary>
	public Transform GetChild(int index)
	{
		return (index >= 0 && index < transform.childCount) ? transform.GetChild(index) : null;
	}

	/// <summary>
	/// Puts the active children, in order, at cell corners going right (Horizontal) or down
	/// (Vertical) from the grid's origin, starting a new line after maxPerLine cells.
	/// </summary>
	public void Reposition()
	{
		int x = 0;
		int y = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;

			float z = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal)
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
