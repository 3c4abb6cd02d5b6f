using UnityEngine;

public class Cell : MonoBehaviour
{
	public CellInfo info = CellInfo.none;

	public void Build(CellInfo info)
	{
		this.info = info;
		// The block is shown only when the cell is not empty.
		GetComponent<SpriteRenderer>().enabled = info.hasBlock;
	}
}
