using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the player: walks it along the structure's paths to a tapped node
/// </summary>
public class Nav : MonoBehaviour
{
	public static event System.Action onPlayerReachEndNode;
	public Node currentNode;
	Structure structure;

	void Update()
	{
		// After a level is loaded the player starts at the new structure's start node.
		if (this.structure != LevelManager.instance.structure)
		{
			this.structure = LevelManager.instance.structure;
			this.currentNode = this.structure.startNode;
		}
	}

	/// <summary>
	/// Walks the shortest way to the node; a node that can't be reached leaves the player where it is
	/// </summary>
	public void OnTapNode(Node node)
	{
		Dictionary<Node, NavPath> cameBy = new Dictionary<Node, NavPath>();
		Queue<Node> queue = new Queue<Node>();
		queue.Enqueue(this.currentNode);
		while (queue.Count > 0)
		{
			Node from = queue.Dequeue();
			foreach (NavPath path in this.structure.paths)
			{
				if (path.startNode == from && path.endNode != this.currentNode && !cameBy.ContainsKey(path.endNode))
				{
					cameBy[path.endNode] = path;
					queue.Enqueue(path.endNode);
				}
			}
		}
		if (!cameBy.ContainsKey(node))
			return;

		List<NavPath> way = new List<NavPath>();
		for (Node step = node; step != this.currentNode; step = cameBy[step].startNode)
			way.Insert(0, cameBy[step]);
		foreach (NavPath path in way)
		{
			this.currentNode = path.endNode;
			GetComponent<SpriteRenderer>().sortingOrder = path.endNode.order.FromDirection(path.direction);
		}
		if (this.currentNode == this.structure.endNode && onPlayerReachEndNode != null)
			onPlayerReachEndNode();
	}
}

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
