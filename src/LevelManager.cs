/*
 * Loads, edits and saves levels stored as JSON entries separated by ';' in one text resource, and
 * tracks solved levels in PlayerPrefs. Awake keeps a hidden template structure, and every load or
 * reset clones it into the in-game structure and destroys the old one. Theme sprites swapped onto
 * the template therefore reach each later clone. Nav's static event for reaching the end node
 * marks the current level solved.
 */
using UnityEngine;
using SgLib;

public class LevelManager : MonoBehaviour
{
	public static LevelManager instance;
	public static string resourceLevelFile = "levels"; //Level will be load in Resource folder
	public static int ssWidth = 320, ssHeight = 568;

	public GameObject structurePrefab;
	public Structure structure; //This is used in-game
	public Structure _structure; // This is used for level editing
	public int currentLevel;
	public const string levelSolvedPrefix = "LEVELSOLVED_"; //For save player prefs
	public const string levelToLoadKey = "LEVELTOLOAD"; // For save player prefs
	public string editorLevelFile = "/_ImpossibleStructure/Resources/levels.txt"; //File path to save level for editing
	
	
	string modName = "MOD0";


	public void Awake()
	{
		// singleton
		if (LevelManager.instance != null) {
			// A newer instance replaces the older one, destroying the older GameObject
			// immediately.
			DestroyImmediate(LevelManager.instance.gameObject);
		}
		LevelManager.instance = this;

		GameObject go = GameObject.Instantiate(structurePrefab, Vector3.zero, Quaternion.identity);
		this._structure = go.GetComponent<Structure>();
		this._structure.gameObject.SetActive(false);
	}

	public void OnEnable()
	{
		Nav.onPlayerReachEndNode += OnPlayerReachEndNode;
	}
	
	public void OnDisable()
	{
		Nav.onPlayerReachEndNode -= OnPlayerReachEndNode;
	}
	
	public void OnPlayerReachEndNode()
	{
		Solve(currentLevel);
	}

	public void CreateNewStructure()
	{
		GameObject lastStructure = null;
		if (this.structure != null)
		{
			lastStructure = this.structure.gameObject;
			lastStructure.SetActive(false);
		}

		GameObject newStructure = GameObject.Instantiate(this._structure.gameObject, Vector3.zero, Quaternion.identity);
		this.structure = newStructure.GetComponent<Structure>();

		if (lastStructure != null)
		{
			Destroy(lastStructure);
		}
	}
	
	/// <summary>
	/// Get all available level in the file
	/// </summary>
	public string[] GetAllLevels()
	{
		TextAsset asset = Resources.Load(resourceLevelFile) as TextAsset;
		// A trailing ';' leaves an empty token that RemoveEmptyEntries drops, so "a;b;" yields two
		// levels.
		string[] tokens = asset.text.Split(new char[] {';'}, System.StringSplitOptions.RemoveEmptyEntries);
		return tokens;
	}
	
	/// <summary>
	/// For editing level
	/// </summary>
	public void SaveLevel()
	{
		SgLib.FileIO.EnsureFolderExists(Application.dataPath + "/_ImpossibleStructure/Resources");

		string json = JsonUtility.ToJson(this.structure.ToStructureInfo());
		SgLib.FileIO.WriteFile(Application.dataPath + this.editorLevelFile, json + ";", false, true);
	}
	
	/// <summary>
	/// Level is load from above Write File
	/// </summary>
	public void LoadLevel(int levelNumber)
	{
		int number = levelNumber;
		// Levels are grouped ten per theme, with 60 and above mapped back by 50: level 23 uses
		// MOD2, and level 65 becomes 15 and uses MOD1.
		if (number >= 60) number = number - 50; 
		string modNewName = "MOD" + number / 10;
		// The theme reloads only when the group changes; modName starts as MOD0, so levels 1 to 9
		// keep the current theme.
		if (modName != modNewName) {
			MODManager.instance.LoadMOD (modNewName,number / 10);
			modName = modNewName;
			UpdateMod ();
		}
		CreateNewStructure();
		
		string[] levels = GetAllLevels();
		// Level numbers are 1-based, and the unmapped levelNumber picks the data.
		string levelData = levels[levelNumber - 1];
		this.structure.gameObject.SetActive(true);
		this.structure.Build(JsonUtility.FromJson<StructureInfo>(levelData));
	}
	
	/// <summary>
	/// For editing level
	/// </summary>
	public void LoadNextlevel()
	{
		// At the last level currentLevel stays put, so the same level reloads.
		if (currentLevel < GetTotalLevelNumber())
		{
			currentLevel++;
		}
		
		LoadLevel(currentLevel);
	}
	
	/// <summary>
	/// For save updated level
	/// This using Write file method
	/// </summary>
	public void OverwriteLevel(int levelNumber)
	{
		string[] levels = GetAllLevels();
		string json = JsonUtility.ToJson(this.structure.ToStructureInfo());
		
		// levelNumber is 1-based, so level 3 replaces index 2; each entry is written back with its
		// ';' separator so GetAllLevels can split it again.
		levels[levelNumber - 1] = json;
		
		SgLib.FileIO.WriteFile(Application.dataPath + this.editorLevelFile, levels[0] + ";", false, false);
		
		for (int i = 1; i < levels.Length; i++)
		{
			SgLib.FileIO.WriteFile(Application.dataPath + this.editorLevelFile, levels[i] + ";", false, true);
		}
	}
	
	public int GetTotalLevelNumber()
	{
		return GetAllLevels().Length;
	}
	
	/// <summary>
	/// For testing, unlock all level
	/// </summary>
	public void UnlockAllLevel()
	{
		for (int i = 0; i < GetTotalLevelNumber(); i++)
		{
			// Marks keys 0 through total-1. A level unlocks when the one before it is solved, so
			// this opens every level.
			Solve(i);
		}

		if( PlayerPrefs.HasKey("Rate") )
        {
			PlayerPrefs.DeleteKey("Rate");
		}
		Debug.Log("解锁全部关卡");
	}
	
	public int GetSolvedLevelsCount()
	{
		int totalLevelNumber = GetTotalLevelNumber();
		int count = 0;
		
		for (int i = 1; i <= totalLevelNumber; i++)
		{
			// Solve stores 1, so the sum counts solved levels among keys 1 to total.
			count += PlayerPrefs.GetInt(LevelManager.levelSolvedPrefix + i, 0);
		}
		
		return count;
	}
	
	public void ResetLevel()
	{
		CreateNewStructure();
		this.structure.startNode = null;
		this.structure.endNode = null;
		
		for (int i = 0; i < this.structure.cells.Length; i++)
		{
			this.structure.cells[i].Build(CellInfo.none);
		}
	}
	
	public static string ScreenshotPath(int levelNumber)
	{
		return "Assets/_ImpossibleStructure/Resources/Screenshots/" + levelNumber + ".png";
	}
	
	#region IsSolved
	
	public bool IsSolved(int levelNumber)
	{		
		// Level 1 checks level 0 for its unlock, so anything at or below zero counts as solved.
		if (levelNumber <= 0)
			return true;
		
		string key = LevelManager.levelSolvedPrefix + levelNumber;
		return PlayerPrefs.GetInt(key, 0) != 0;
	}
	
	public void Solve(int levelNumber)
	{
		string key = LevelManager.levelSolvedPrefix + levelNumber;
		PlayerPrefs.SetInt(key, 1);
	}
	
	#endregion

	private void UpdateMod()
	{
		SpriteRenderer[] renderers = _structure.GetComponentsInChildren<SpriteRenderer>(true);
		Texture2D _tex = null;
		for (int i = 0; i < renderers.Length; i++) {
			_tex = MODManager.instance.GetMOD(renderers[i].sprite.name);
			if (_tex != null)
			{
				// Sprites are matched to theme textures by name, and the new sprite takes the
				// texture's name so the next theme switch can still find it.
				renderers[i].sprite = Sprite.Create(_tex,new Rect(0,0,_tex.width,_tex.height),new Vector2(0.5f,0.5f)); 
				renderers[i].sprite.name = _tex.name;
			}
		}
	}

	public void CloseStructure()
	{
		structure.gameObject.SetActive(false);
	}
}
