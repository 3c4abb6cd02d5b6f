/// <summary>
/// The six directions of a step between nodes: three down ones and their three opposites.
/// </summary>
public enum Direction
{
	Up,
	UpLeft,
	UpRight,
	Down,
	DownLeft,
	DownRight
}
