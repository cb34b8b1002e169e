/*
 * Runs a worm boss that rises from under a randomly chosen brick, waits, sinks and repeats,
 * destroying the bricks it passes through. Awake fills Bricks_List from the children of
 * BrokenBricks. SetWormPos picks one brick and calls Move, whose sinking tween calls SetWormPos
 * again when it completes, so the cycle goes on until no bricks remain. TailCollider calls Danger:
 * a hit sinks the worm early, and the third hit calls Kill. In World5-1 the cycle waits until a
 * camera first renders the worm.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Worm_Boss : MonoBehaviour
{

    #region 生成无敌
    private bool isRendering = false;
    private float lastTime = 0.0f;
    private float curtTime = 0.0f;
    #endregion


    public GameObject smokeEffect;



    [HideInInspector]
    public int HP = 3;

    public float waitTime = 2f;


    public GameObject BrokenBricks;

    [HideInInspector]
    public List<GameObject> Bricks_List = new List<GameObject>();


    private Animator m_animator;

    private bool isStart = true;
    private bool isDying = false;

    void Awake()
    {
        m_animator = GetComponent<Animator>();
        foreach (Transform item in BrokenBricks.transform)
        {
            // Takes direct children only. The list shrinks as bricks are destroyed and serves as
            // the pool of places to rise from.
            Bricks_List.Add(item.gameObject);
        }
    }


    public float thisPosY = 0.07f;
    // Use this for initialization
    void Start()
    {
        // In other scenes the cycle starts 0.7 s after Start; in World5-1, Update starts it
        // instead.
        if (!SceneManager.GetActiveScene().name.Equals("World5-1"))
        {
            Invoke("WaitSetPos", 0.7f);
        }
    }

    void WaitSetPos()
    {
        SetWormPos();
    }

    // Update is called once per frame
    void Update()
    {
        // curtTime changes only when OnWillRenderObject runs, so a changed value means the worm
        // was rendered since the last frame.
        isRendering = curtTime == lastTime ? false : true;
        lastTime = curtTime;


        if (SceneManager.GetActiveScene().name.Equals("World5-1"))
        {
            // isStart makes this fire only once, on the first rendered frame.
            if (isRendering && isStart)
            {
                Invoke("WaitSetPos", 0.7f);
                isStart = false;
            }
        }
    }

    void Move()
    {
        Hashtable hash_MoveUp = new Hashtable();
        hash_MoveUp.Add("y", thisPosY);
        hash_MoveUp.Add("time", 3f);
        hash_MoveUp.Add("EaseType", iTween.EaseType.easeOutCubic);
        // MoveTo sets an absolute height, so each rise ends at thisPosY whatever depth the worm
        // started from.
        iTween.MoveTo(gameObject, hash_MoveUp);

        Hashtable hash_MoveDown = new Hashtable();
        hash_MoveDown.Add("y", -3.5f);
        hash_MoveDown.Add("time", 1.5f);
        // The 3 s delay matches how long the rise takes, so the 3.5-unit sink starts once the worm
        // is up, and then SetWormPos restarts the cycle.
        hash_MoveDown.Add("delay", 3f);
        hash_MoveDown.Add("oncomplete", "SetWormPos");
        hash_MoveDown.Add("oncompletetarget", gameObject);
        iTween.MoveAdd(gameObject, hash_MoveDown);
    }

    void SetWormPos()
    {
        if (Bricks_List.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so the index is always valid. With
            // no bricks left, the cycle stops.
            int rand = Random.Range(0, Bricks_List.Count);
            // Only x is taken from the brick, plus 0.24. The worm's y is kept, so it rises from
            // its current depth.
            transform.position = new Vector3(Bricks_List[rand].transform.position.x + 0.24f, transform.position.y, transform.position.z);

            Move();
        }

    }


    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {

        }
        if (coll.gameObject.tag == "Brick")
        {
            // Only listed bricks are broken, so a brick not in the list is left alone, and a
            // broken one can't be chosen again.
            if (Bricks_List.Contains(coll.gameObject))
            {
                Bricks_List.Remove(coll.gameObject);
                SoundManager.instance.PlayOtherSound(SoundManager.instance.boxAudio, SoundManager.instance.BoxFracture);
                Destroy(coll.gameObject);
            }
        }
    }


    public void Danger()
    {
        HP--;
        if (HP <= 0)
        {
            Kill();
        }
        else
        {
            // Stopping the tweens cancels the rise and any queued sink, so only this 1.5 s retreat
            // is left before SetWormPos picks a new spot.
            iTween.Stop(gameObject);
            Hashtable hash_MoveDown = new Hashtable();
            hash_MoveDown.Add("y", -3.5f);
            hash_MoveDown.Add("time", 1.5f);
            hash_MoveDown.Add("oncomplete", "SetWormPos");
            hash_MoveDown.Add("oncompletetarget", gameObject);
            iTween.MoveAdd(gameObject, hash_MoveDown);
        }
    }

    public void Kill()
    {
        isDying = true;
        SoundManager.instance.PlayOtherSound(SoundManager.instance.otherAudio, SoundManager.instance.Enemy_BeAttacked);
        m_animator.SetTrigger("Die");
        GetComponent<Collider2D>().enabled = false;
        // In World5-1, the worm's death does not report the level as passed.
        if (!SceneManager.GetActiveScene().name.Equals("World5-1"))
        {
            BossLevelPassTrigger.instance.PassBossLevel();
        }
        Invoke("playEffect", 0.5f);
        Destroy(gameObject, 1f);
    }

    private void playEffect()
    {
        GameObject smoking = Instantiate(smokeEffect, transform.position, Quaternion.identity);
        Destroy(smoking, 2f);
    }

    #region 生成无敌
    private void OnWillRenderObject()
    {
        curtTime = Time.time;
    }
    #endregion
}
