using UnityEngine;

/// <summary>
/// The spot on a cell where the player stands
/// </summary>
public class Node : MonoBehaviour
{
	public DirectionToOrder order; // The player's sorting order here, by the direction of the step onto it
}
