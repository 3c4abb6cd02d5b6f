// The start, playing the engine's part: builds the scene that the editor would hold, then turns each line of
// standard input into the click, tap or editor action that it stands for and prints what the screen shows.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for the engine: it builds the scene once, then Run turns one command into the matching
/// click, tap or editor call and prints the screen or the level.
/// </summary>
public class Start
{
	/// <summary>
	/// Public so tests can reach the player's MODManager and Animator.
	/// </summary>
	public GameObject player;
	GameObject screen;
	/// <summary>
	/// Holds the level buttons as its children, and button N on the screen is child N - 1.
	/// </summary>
	Transform buttons;

	public Start()
	{
		// Builds nine cells under one parent, which Structure's width of 3 lays out as a 3 by 3
		// grid.
		GameObject structurePrefab = new GameObject("Structure");
		structurePrefab.AddComponent<Structure>();
		Sprite block = Resources.Load<Sprite>("MOD0/Block");
		for (int i = 0; i < 9; i++)
		{
			GameObject cell = new GameObject("Cell" + i);
			cell.AddComponent<Cell>();
			cell.AddComponent<Node>();
			cell.AddComponent<SpriteRenderer>().sprite = block;
			cell.transform.SetParent(structurePrefab.transform);
		}

		this.player = new GameObject("Player");
		this.player.AddComponent<Nav>();
		this.player.AddComponent<SpriteRenderer>();
		this.player.AddComponent<Animator>();
		// The player is active, so the stub's AddComponent runs MODManager's Awake, OnEnable and
		// Start at once, before the fields below are set.
		MODManager mod = this.player.AddComponent<MODManager>();
		mod.MODName = new string[] { "Block", "Hole" };
		GameObject shadow = new GameObject("Shadow");
		shadow.transform.SetParent(this.player.transform);
		mod.ShadowSprite = shadow.AddComponent<SpriteRenderer>();
		mod.bgMeshRenderer = new GameObject("Background").AddComponent<MeshRenderer>();

		GameObject manager = new GameObject("LevelManager");
		// The object is inactive while the script is added, so LevelManager's Awake, OnEnable and
		// Start wait for SetActive(true), after structurePrefab is set.
		manager.SetActive(false);
		manager.AddComponent<LevelManager>().structurePrefab = structurePrefab;
		manager.SetActive(true);

		GameObject levelButton = new GameObject("LevelButton");
		levelButton.AddComponent<Image>();
		levelButton.AddComponent<Button>();
		levelButton.AddComponent<LevelButton>();
		this.screen = new GameObject("LevelSelection");
		// Kept inactive until the first levels command, so the selection manager starts only once
		// all its fields are filled.
		this.screen.SetActive(false);
		LevelSelectionManager selection = this.screen.AddComponent<LevelSelectionManager>();
		selection.levelButton = levelButton;
		selection.levelButtonContainer = new GameObject("LevelButtons");
		selection.levelIndexText = this.screen.AddComponent<Text>();
		selection.noImageSprite = new Sprite { name = "noimage" };
		selection.lockSprite = new Sprite { name = "lock" };
		this.buttons = selection.levelButtonContainer.transform;
	}

	public string Run(string line)
	{
		// A second word that is not a number makes int.Parse throw, and Main prints the message
		// and reads on.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int number = words.Length > 1 ? int.Parse(words[1]) : 0;
		LevelManager levels = LevelManager.instance;
		switch (words.Length > 0 ? words[0] : "")
		{
			case "levels":
				// Turning the screen off and on runs its OnDisable and OnEnable again, even when
				// it is already shown.
				if (levels.structure != null) levels.CloseStructure();
				this.screen.SetActive(false);
				this.screen.SetActive(true);
				return ScreenText();
			case "click":
				// Buttons count from 1, so click with no number asks for child -1 and throws.
				GameObject button = this.buttons.GetChild(number - 1).gameObject;
				// A locked click returns before the frame runs, so nothing changes.
				if (!button.GetComponent<Button>().interactable) return "button " + number + " is locked\n";
				this.screen.SetActive(false);
				button.GetComponent<LevelButton>().OnClick();
				break;
			case "tap": this.player.GetComponent<Nav>().OnTapNode(levels.structure.NodeOf(number)); break;
			case "next": levels.LoadNextlevel(); break;
			case "unlock": levels.UnlockAllLevel(); return "";
			case "reset": levels.ResetLevel(); break;
			// "cell N 1" puts a block in cell N, any other third word empties it, and a missing
			// third word throws.
			case "cell": levels.structure.cells[number].Build(new CellInfo { hasBlock = words[2] == "1" }); break;
			case "start": levels.structure.startNode = levels.structure.NodeOf(number); break;
			case "end": levels.structure.endNode = levels.structure.NodeOf(number); break;
			case "save": levels.SaveLevel(); break;
			case "overwrite": levels.OverwriteLevel(number); break;
			default: return "unknown command\n";
		}
		// One frame of the engine, then the level as it stands
		this.player.SendMessage("Update");
		return LevelText(levels);
	}

	string ScreenText()
	{
		string text = this.screen.GetComponent<Text>().text + "\n";
		for (int i = 0; i < this.buttons.childCount; i++)
		{
			GameObject button = this.buttons.GetChild(i).gameObject;
			// Each line is the button's number and sprite name, with "locked" added when it can't
			// be pressed, as in "3 lock locked".
			text += (i + 1) + " " + button.GetComponent<Image>().sprite.name + (button.GetComponent<Button>().interactable ? "\n" : " locked\n");
		}
		return text;
	}

	string LevelText(LevelManager levels)
	{
		Structure structure = levels.structure;
		Cell[] cells = structure.cells;
		string text = "level " + levels.currentLevel + " cells";
		for (int i = 0; i < cells.Length; i++)
			text += (i % structure.width == 0 ? " " : "") + (cells[i].info.hasBlock ? "#" : ".");
		// CellOf gives -1 for a node that belongs to no cell, such as a null start or end.
		text += " start " + structure.CellOf(structure.startNode) + " end " + structure.CellOf(structure.endNode);
		text += " player " + structure.CellOf(this.player.GetComponent<Nav>().currentNode);
		text += levels.IsSolved(levels.currentLevel) ? " solved" : " unsolved";
		// The theme as the screen shows it: the size of the cells' texture
		return text + " theme " + cells[0].GetComponent<SpriteRenderer>().sprite.texture.width + "px\n";
	}

	static void Main()
	{
		Start start = new Start();
		for (string line; (line = Console.ReadLine()) != null;)
		{
			try
			{
				Console.Write(start.Run(line));
			}
			catch (Exception e)
			{
				// A failing line prints only its exception message, and reading goes on.
				Console.WriteLine(e.Message);
			}
		}
	}
}
