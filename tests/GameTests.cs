/*
 * xUnit tests feed Start.Run the same command lines as standard input and check the text it
 * prints. Each test copies the Assets folder into a fresh temporary folder and points
 * Application.dataPath at it before building Start. It also clears PlayerPrefs, so saved levels
 * and progress start fresh; Dispose deletes the copy. Run joins the output of several commands in
 * order.
 */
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
		// PlayerPrefs is one static dictionary for the whole process, so it is emptied for each
		// test.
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
		// Level 1 prints by rows as "#.# #.. ###", and tapping cell 8 takes the player from start
		// 0 to the end and solves it.
		Assert.EndsWith("level 1 cells #.# #.. ### start 0 end 8 player 8 solved theme 8px\n", Run("levels", "click 1", "tap 8"));
		Assert.Equal("1/3\n1 1\n2 noimage\n3 lock locked\n", Run("levels"));
	}

	[Fact]
	public void LockedButtonAndUnreachableNodesChangeNothing()
	{
		Assert.EndsWith("button 2 is locked\n", Run("levels", "click 2"));
		// In level 1, cell 2 has no path to any cell and cell 4 is empty, so the player stays on
		// cell 0.
		Assert.EndsWith("player 0 unsolved theme 8px\n", Run("click 1", "tap 2", "tap 4"));
		// The way back up runs along the flipped paths.
		Assert.EndsWith("player 3 unsolved theme 8px\n", Run("tap 6", "tap 3"));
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

	[Fact]
	public void LevelOfAnotherTenLoadsItsTheme()
	{
		string level = File.ReadAllText(this.levelsFile).Split(';')[0] + ";";
		// Eleven copies of level 1, so a tenth level exists to click.
		File.WriteAllText(this.levelsFile, string.Concat(Enumerable.Repeat(level, 11)));
		MODManager mod = this.start.player.GetComponent<MODManager>();
		Animator animator = this.start.player.GetComponent<Animator>();

		// Level 10 shows a 16 px theme and level 1 an 8 px one, and the shadow sprite, animator
		// layers and background material follow each switch.
		Assert.EndsWith("theme 16px\n", Run("unlock", "levels", "click 10"));
		Assert.Equal(16, mod.ShadowSprite.sprite.texture.width);
		Assert.Equal(new[] { 0f, 1f }, new[] { animator.GetLayerWeight(0), animator.GetLayerWeight(1) });
		Material material = mod.bgMeshRenderer.material;
		Assert.NotNull(material);

		Assert.EndsWith("theme 8px\n", Run("levels", "click 1"));
		Assert.Equal(8, mod.ShadowSprite.sprite.texture.width);
		Assert.Equal(new[] { 1f, 0f }, new[] { animator.GetLayerWeight(0), animator.GetLayerWeight(1) });
		Assert.NotSame(material, mod.bgMeshRenderer.material);
	}

	[Fact]
	public void SavedLevelComesLastAndOverwriteReplacesOneLevel()
	{
		string[] before = File.ReadAllText(this.levelsFile).Split(';');
		// After reset, blocks in cells 1, 4 and 7 with start 1 and end 7 are saved as a fourth
		// level.
		Run("levels", "click 1", "reset", "cell 1 1", "cell 4 1", "cell 7 1", "start 1", "end 7", "save");
		Assert.StartsWith("0/4\n", Run("levels"));
		Assert.EndsWith("level 4 cells .#. .#. .#. start 1 end 7 player 1 unsolved theme 8px\n", Run("unlock", "levels", "click 4"));

		Run("overwrite 2");
		string[] after = File.ReadAllText(this.levelsFile).Split(';');
		// Each level ends with ';', so the split ends in an empty string; overwrite 2 replaces the
		// second level with the saved one and leaves the rest.
		Assert.Equal(new[] { before[0], after[3], before[2], after[3], "" }, after);
	}
}
