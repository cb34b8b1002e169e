/*
 * Keeps the names of stars collected in the current level and lights the matching star icons.
 * Awake seeds starList from GameManager.unlockLevelStarList, skipping duplicates, and draws the
 * icons. SaveStarData copies new names back to GameManager, and RemoveStarData clears both lists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class UnlockLevelStarManager : MonoBehaviour {
    public static UnlockLevelStarManager Instance = null;

    [HideInInspector]
	public List<string> starList = new List<string>();
	public Sprite whiteStarSprite;
	public Sprite yellowStarSprite;
	public GameObject stars;
	// Use this for initialization
	void Awake () {

		Instance = this;
		if(GameManager.Instance != null && GameManager.Instance.unlockLevelStarList.Count > 0)
		{
			foreach(string str in GameManager.Instance.unlockLevelStarList)
			{
				if(!starList.Contains(str))
				{
					starList.Add(str);
				}
				
			}

		
			
		}
		StarShow ();
	}
	
	void Start () {
		
	}
	void Update () {
	
	}
	/// <summary>
	/// Adds the name without a duplicate check, then redraws the icons.
	/// </summary>
	public void GetStar(GameObject star)
	{
		
		starList.Add (star.name);
		StarShow ();
		
	}
	
	/// <summary>
	/// 被点亮
	/// </summary>
	public void StarShow()
	{
		// Saved stars light the first icons and this run's stars light the ones after them. With
		// star1 1, star2 0 and star3 1, value is 2, so icons 0 and 1 turn white and one new star
		// lights icon 2.
		int value = 0;
		if(XmlManager.Instance != null)
			
		{
			XmlManager.Instance.LoadXml();
			if(XmlManager.Instance.levelInfoDict.ContainsKey(SceneManager.GetActiveScene().name))
			{
				LevelInfo levelInfo = XmlManager.Instance.levelInfoDict[SceneManager.GetActiveScene().name];
				value = levelInfo.star1 + levelInfo.star2 + levelInfo.star3;
				for(int j = 0; j < (levelInfo.star1 + levelInfo.star2 + levelInfo.star3); j++)
				{
					Color p = new Color(1f,1f,1f,1f);
					stars.transform.GetChild(j).GetComponent<Image>().color = p;
					
				}
				
			}
			
		}
		if (starList.Count > 0) {
			
			for (int i = 0; i < starList.Count; i++) {

					Color p = new Color(1f,1f,1f,1f);
					
					stars.transform.GetChild (i+value).GetComponent<Image> ().color = p;
				
			}
		}
		
		
	}
	public void SaveStarData()
	{
	   if(starList.Count > 0)
	    {
	        foreach(string str in starList)
	        {
	            if(!GameManager.Instance.unlockLevelStarList.Contains(str))
	            {
	                GameManager.Instance.unlockLevelStarList.Add(str);
	            }
					
	        }
				
	    }
	}
	public void RemoveStarData()
	{
	    GameManager.Instance.unlockLevelStarList.Clear();
	    starList.Clear();
	}
	
}
