/*
 * Loads the button's level on click, setting LevelManager's current level first.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
	public int levelToLoad;

	public void OnClick()
	{
		LevelManager.instance.currentLevel = this.levelToLoad;
		LevelManager.instance.LoadLevel(this.levelToLoad);
	}
}
