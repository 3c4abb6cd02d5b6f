/// <summary>
/// What a cell holds, for saving levels
/// </summary>
[System.Serializable]
public class CellInfo
{
	public static readonly CellInfo none = new CellInfo(); // An empty cell
	public bool hasBlock;
}

/// <summary>
/// One level: each cell's info and the cells of the start and end nodes, -1 for none
/// </summary>
[System.Serializable]
public class StructureInfo
{
	public CellInfo[] cells;
	public int startCell = -1;
	public int endCell = -1;
}
