// Stand-in for NGUI's UIGrid: lays its active children out in one row, ordered by name, one
// cellWidth apart (on Start, on Reposition, and on the Update after repositionNow is set).
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		Transform t = transform;
		var children = Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i))
			.Where(c => c.gameObject.activeSelf)
			.OrderBy(c => c.name, System.StringComparer.Ordinal).ToList();
		for (int i = 0; i < children.Count; i++)
			children[i].localPosition = new Vector3(cellWidth * i, 0f, children[i].localPosition.z);
	}
}
