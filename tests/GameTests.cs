using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : IDisposable
{
	readonly string levelsFile;
	readonly Start start;

	public GameTests()
	{
		// Each test plays on its own copy of the shipped resources.
		string assets = Path.Combine(AppContext.BaseDirectory, "Assets");
		Application.dataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		foreach (string file in Directory.GetFiles(assets, "*", SearchOption.AllDirectories))
		{
			string copy = Application.dataPath + file.Substring(assets.Length);
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		this.levelsFile = Application.dataPath + "/_ImpossibleStructure/Resources/levels.txt";
		PlayerPrefs.DeleteAll();
		this.start = new Start();
	}

	public void Dispose()
	{
		Directory.Delete(Application.dataPath, true);
	}

	string Run(params string[] lines)
	{
		return string.Concat(lines.Select(this.start.Run));
	}

	[Fact]
	public void LevelWalkedToItsEndIsSolvedAndOpensTheNext()
	{
		Assert.EndsWith("level 1 cells #.# #.. ### start 0 end 8 player 8 solved\n", Run("levels", "click 1", "tap 8"));
		Assert.Equal("1/3\n1 1\n2 noimage\n3 lock locked\n", Run("levels"));
	}

	[Fact]
	public void LockedButtonAndUnreachableNodesChangeNothing()
	{
		Assert.EndsWith("button 2 is locked\n", Run("levels", "click 2"));
		Assert.EndsWith("player 0 unsolved\n", Run("click 1", "tap 2", "tap 4"));
		// The way back up runs along the flipped paths.
		Assert.EndsWith("player 3 unsolved\n", Run("tap 6", "tap 3"));
	}

	[Fact]
	public void AllLevelsSolvedShowTheFullCount()
	{
		Run("levels", "click 1", "tap 8", "levels", "click 2", "tap 8", "levels", "click 3", "tap 6");
		// At the last level the next one is the same level.
		Assert.StartsWith("level 3 ", Run("next"));
		Assert.StartsWith("3/3\n", Run("levels"));
	}

	[Fact]
	public void UnlockOpensEveryButton()
	{
		Assert.DoesNotContain("lock", Run("unlock", "levels"));
	}
}
