/*
 * Holds the art themes: LoadMOD loads every texture named in MODName from the given Resources
 * folder, and GetMOD looks them up by name for re-skinning. When the theme has a Hole texture,
 * loading also swaps the shadow sprite and moves the player Animator to the theme's layer. Loading
 * then sets the background material, and theme indexes at or above MODCount are ignored. instance
 * is set in Start, so calls through it need Start to have run.
 */
using System.Collections.Generic;
using UnityEngine;
using SgLib;

public class MODManager : MonoBehaviour {
    public static MODManager instance;
    public string[] MODName;
    public int MODCount = 5;
    public string MODFile = "/_ImpossibleStructure/Resources";
	int oldAnim;
	Animator PlayerAnim;
	public List<Texture2D> MODSprite ;
    public MeshRenderer bgMeshRenderer;
    public SpriteRenderer ShadowSprite;
	// Use this for initialization
	void Start()
    {
		instance = this;
		PlayerAnim = GetComponent<Animator>();
    }

    public void LoadMOD(string modFile,int MODAnim)
    {
		if (MODAnim < MODCount) {
			MODSprite = new List<Texture2D> ();
			for (int i = 0; i < MODName.Length; i++) {
				MODSprite.Add (Resources.Load (modFile + "/" + MODName [i]) as Texture2D);
			}

			Texture2D _tex = GetMOD("Hole");
			if (_tex != null)
			{
				ShadowSprite.sprite = Sprite.Create(_tex,new Rect(0,0,_tex.width,_tex.height),new Vector2(0.5f,0.5f));
				// Each theme index is also an Animator layer: the previous layer goes to weight 0 and
				// the new one to 1.
				PlayerAnim.SetLayerWeight(oldAnim,0);
				PlayerAnim.SetLayerWeight(MODAnim,1);
				oldAnim = MODAnim;
				ShadowSprite.sprite.name = "Hole";	
			}

			if (bgMeshRenderer != null) {
				bgMeshRenderer.material = Resources.Load (modFile + "/bg") as Material;
			}
		}
    }

	public void UpdateMOD()
	{
		
	}

	public Texture2D GetMOD(string modName)
	{
		for (int i = 0; i < MODSprite.Count; i++)
		{			
			// Missing resources load as null and are skipped.
			if (MODSprite[i] != null && MODSprite[i].name.Equals(modName))
			{
				return MODSprite[i];
			}
		}
		return null;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
