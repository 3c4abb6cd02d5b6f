/*
 * Rebuilds the level-select screen each time it is enabled: old buttons are removed, the
 * solved/total counter is written, and one button per level is created with its 1-based level
 * number. A level is unlocked when the level before it is solved. Unlocked buttons show that
 * level's screenshot from Resources, or a placeholder if none exists, while locked ones show a
 * lock and can't be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionManager : MonoBehaviour
{
	public GameObject levelButton;
	public GameObject levelButtonContainer;
	public Sprite noImageSprite;
	public Sprite lockSprite;
	public Text levelIndexText;
	
	void OnEnable()
	{
		BuildUI();
	}
	
	private void ClearUI()
	{
		int childCount = this.levelButtonContainer.transform.childCount;
		for (int i = childCount - 1; i >= 0; i--)
		{
			Destroy(this.levelButtonContainer.transform.GetChild(i).gameObject);
		}
	}
	
	public void BuildUI()
	{
		ClearUI();
		BuildLevelIndex();
		BuildLevelButtons();
	}
	
	private void BuildLevelIndex()
	{
		levelIndexText.text = LevelManager.instance.GetSolvedLevelsCount() + "/" + LevelManager.instance.GetTotalLevelNumber();
	}
	
	private void BuildLevelButtons()
	{
		int levelCount = LevelManager.instance.GetTotalLevelNumber();
		
		for (int i = 1; i <= levelCount; i++)
		{
			GameObject button = Instantiate(levelButton);
			button.transform.SetParent(levelButtonContainer.transform, false);
			button.GetComponent<Image>().sprite = GetButtonSprite(i);
			button.GetComponent<Button>().interactable = GetButtonInteractable(i);
			button.GetComponent<LevelButton>().levelToLoad = i;
		}
	}
	
	private Sprite GetButtonSprite(int levelNumber)
	{
        // Level 1 checks level 0, which IsSolved always reports as solved.
        if (LevelManager.instance.IsSolved(levelNumber - 1))
        {
			Sprite sp = Resources.Load <Sprite> ("Screenshots/" + levelNumber);
			if( sp != null ) 
			{ 
				return sp;
			}
			return noImageSprite;
		}
		return lockSprite;
	}

	private bool GetButtonInteractable(int levelNumber)
	{
		return LevelManager.instance.IsSolved(levelNumber - 1);
	}
}
