/*
 * Holds one level's cells and the walkable paths between them. Build fills each child cell from a
 * StructureInfo, sets the start and end nodes, then links each pair of neighbouring block cells
 * both ways. ToStructureInfo reads the same data back for saving. Cell index i is row i / width,
 * column i % width, in child order.
 */
using System.Collections.Generic;
using UnityEngine;

public class Structure : MonoBehaviour
{
	public int width = 3; // Cells in a row
	public Node startNode;
	public Node endNode;
	public List<NavPath> paths = new List<NavPath>();

	public Cell[] cells
	{
		get { return GetComponentsInChildren<Cell>(true); }
	}

	public void Build(StructureInfo info)
	{
		Cell[] cells = this.cells;
		this.paths = new List<NavPath>();
		for (int i = 0; i < cells.Length; i++)
		{
			cells[i].Build(info.cells[i]);
			cells[i].GetComponent<Node>().order = new DirectionToOrder(i);
		}
		this.startNode = NodeOf(info.startCell);
		this.endNode = NodeOf(info.endCell);

		// Neighbours as on a hexagonal grid: each cell links down, down-right and down-left, and the
		// flipped paths lead back up.
		for (int i = 0; i < cells.Length; i++)
		{
			int column = i % this.width;
			Link(cells, i, i + this.width, Direction.Down);
			// In a 3-wide grid, cell 4 links to 7 Down, 5 DownRight and 6 DownLeft, and the edge
			// columns skip the side that would wrap.
			if (column < this.width - 1) Link(cells, i, i + 1, Direction.DownRight);
			if (column > 0) Link(cells, i, i + this.width - 1, Direction.DownLeft);
		}
	}

	private void Link(Cell[] cells, int from, int to, Direction direction)
	{
		// A target past the last cell, from the bottom row, or a cell without a block gets no
		// path.
		if (to < cells.Length && cells[from].info.hasBlock && cells[to].info.hasBlock)
		{
			NavPath path = new NavPath(cells[from].GetComponent<Node>(), cells[to].GetComponent<Node>(), direction);
			this.paths.Add(path);
			this.paths.Add(path.Flip());
		}
	}

	public Node NodeOf(int cell)
	{
		// A negative cell, -1 for none, gives a null node.
		return cell < 0 ? null : this.cells[cell].GetComponent<Node>();
	}

	public int CellOf(Node node)
	{
		return System.Array.FindIndex(this.cells, cell => cell.GetComponent<Node>() == node);
	}

	public StructureInfo ToStructureInfo()
	{
		StructureInfo info = new StructureInfo();
		info.cells = System.Array.ConvertAll(this.cells, cell => cell.info);
		info.startCell = CellOf(this.startNode);
		info.endCell = CellOf(this.endNode);
		return info;
	}
}
