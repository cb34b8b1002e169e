/*
 * Serves as the scene's single point for the frog boss fight: Frog_Boss asks it to spawn mini
 * frogs and to finish the fight. Spawned frogs become its children, which both caps their number
 * and lets KillAllFrog_Boss reach them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Frog_Boss_Manager : MonoBehaviour {

    public static Frog_Boss_Manager instance = null;


    public GameObject frog_Mini_BossPrefab;


    //通关判断（是否要打败场上所有熊孩子才能开门）
    public bool isNeedPassLevel = true;

    void Awake()
    {
        // Set in Awake so that it is ready before any frog's Update or Kill uses it. If there are
        // several managers, the last one to wake wins.
        instance = this;
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void MiniBossSpawn(Vector3 targetPos) {
        StartCoroutine(waitCreat(targetPos));
    }

    IEnumerator waitCreat(Vector3 targetPos) {
        yield return new WaitForSeconds(0.5f);
        creatForgMiniBoss(targetPos);
    }

    private void creatForgMiniBoss(Vector3 targetPos)
    {
        // Checked after the 0.5 s delay. Dying frogs still count until their delayed Destroy runs,
        // so at most three are present.
        if (transform.childCount < 3)
        {
            GameObject gameObject = Instantiate(frog_Mini_BossPrefab, new Vector3(targetPos.x, targetPos.y + 0.1f, targetPos.z), Quaternion.identity);
            gameObject.transform.parent = transform;
        }
    }

    public void KillAllFrog_Boss() {
        if (transform.childCount > 0) {
            foreach (Transform item in transform)
            {
                // Kill destroys each frog only after 1 s, so the children stay in place while this
                // loop runs.
                item.GetComponent<Frog_MiniBoss>().Kill();
            }
        }

        #region 判断是否开门
        if (isNeedPassLevel)
        {
            BossLevelPassTrigger.instance.PassBossLevel();
        }
        #endregion
    }








}
