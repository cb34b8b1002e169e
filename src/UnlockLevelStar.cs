/*
 * Controls a collectible star that hides itself when already earned and records itself when picked
 * up. Awake hides Star1, Star2 or Star3 when the scene's saved level info marks that star as 1.
 * Start also hides it when UnlockLevelStarManager's starList already holds its name, which needs
 * the manager's Awake to have run.
 */
using UnityEngine;
using CreativeSpore.SmartColliders;
using UnityEngine.SceneManagement;

public class UnlockLevelStar : MonoBehaviour {

	// Use this for initialization

	void Awake () {
	    if(XmlManager.Instance != null)
	    {
	        XmlManager.Instance.LoadXml();
	        if(XmlManager.Instance.levelInfoDict.ContainsKey(SceneManager.GetActiveScene().name))
	        {
	            LevelInfo levelInfo = XmlManager.Instance.levelInfoDict[SceneManager.GetActiveScene().name];
	            if(levelInfo.star1 == 1 && gameObject.name == "Star1")
	            {
				
	                gameObject.SetActive(false);
	            }
	            else if(levelInfo.star2 == 1 && gameObject.name == "Star2")
	            {
				
	                gameObject.SetActive(false);
	            }
	            else if(levelInfo.star3 == 1 && gameObject.name == "Star3")
	            {
				
	                gameObject.SetActive(false);
	            }
				
	        }
				
	    }
	}
	
   
	void Start () {
	    if(UnlockLevelStarManager.Instance.starList.Count > 0 && UnlockLevelStarManager.Instance.starList.Contains(gameObject.name))
	    {
			
	        gameObject.SetActive(false);
			
	    }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// The sound and the record come before Destroy, so the manager receives the name while the
    /// object still exists.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            SoundManager.instance.PlayOtherSound(SoundManager.instance.propAudio, SoundManager.instance.Prop_BigStar);
            UnlockLevelStarManager.Instance.GetStar(gameObject);

            Destroy(gameObject);

        }

    }
}
