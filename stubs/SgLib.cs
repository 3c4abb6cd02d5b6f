// Replacement for the maker's SgLib helpers that the scripts call: writing files and turning a direction around.
using System.IO;

namespace SgLib
{
	public static class FileIO
	{
		public static void EnsureFolderExists(string path)
		{
			Directory.CreateDirectory(path);
		}

		public static void WriteFile(string path, string text, bool newLine, bool append)
		{
			if (newLine) text += "\n";
			if (append)
				File.AppendAllText(path, text);
			else
				File.WriteAllText(path, text);
		}
	}

	public static class Utilities
	{
		public static Direction GetOppositeDirection(Direction direction)
		{
			switch (direction)
			{
				case Direction.Up: return Direction.Down;
				case Direction.Down: return Direction.Up;
				case Direction.UpLeft: return Direction.DownRight;
				case Direction.DownRight: return Direction.UpLeft;
				case Direction.UpRight: return Direction.DownLeft;
				default: return Direction.UpRight;
			}
		}
	}
}
