// Stand-in for NGUI 2.x UITable: lays out its active children in rows (NGUI measures the children's widgets; here each
// child takes one cell of cellWidth x cellHeight, in child order, columns to a row, 0 columns meaning one row).
using UnityEngine;

public class UITable : MonoBehaviour
{
	public int columns;
	public float cellWidth;
	public float cellHeight;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform) {
			if (!child.gameObject.activeSelf) continue;
			int column = columns > 0 ? i % columns : i;
			int row = columns > 0 ? i / columns : 0;
			child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, child.localPosition.z);
			i++;
		}
	}
}
