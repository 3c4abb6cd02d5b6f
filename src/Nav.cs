using UnityEngine;

/// <summary>
/// This is for find path only
/// </summary>
[System.Serializable]
public class NavPath
{
	/// <summary>
	/// For serialization
	/// </summary>
	public Node startNode;
	/// <summary>
	/// For serialization
	/// </summary>
	public Node endNode;
	/// <summary>
	/// For serialization
	/// </summary>
	public Direction direction;

	public NavPath(Node start, Node end, Direction dir)
	{
		this.startNode = start;
		this.endNode = end;
		this.direction = dir;
	}

	/// <summary>
	/// Return a new path opposite to current path
	/// </summary>
	public NavPath Flip()
	{
		// The start and end swap and the direction flips, so a single link can be walked both
		// ways.
		return new NavPath(this.endNode, this.startNode, SgLib.Utilities.GetOppositeDirection(this.direction));
	}
}

[System.Serializable]
public struct DirectionToOrder
{
	public int up;
	public int upLeft;
	public int upRight;
	public int down;
	public int downLeft;
	public int downRight;
	
	public DirectionToOrder(int defaultOrder)
	{
		// Every direction starts with the same order until set one by one.
		this.up = this.upLeft = this.upRight = this.down = this.downLeft = this.downRight = defaultOrder;
	}
	
	public int FromDirection(Direction dir)
	{
		if (dir == Direction.Up)
			return this.up;
		if (dir == Direction.UpLeft)
			return this.upLeft;
		if (dir == Direction.UpRight)
			return this.upRight;
		if (dir == Direction.Down)
			return this.down;
		if (dir == Direction.DownLeft)
			return this.downLeft;
		
		// Down-right, and any value not matched above, fall through to downRight.
		return this.downRight;
	}
}
