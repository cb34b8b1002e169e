using UnityEngine;

public class BgMove : MonoBehaviour {


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Moves right at one unit per second in local space, with no bound or wrap.
        this.transform.Translate(Vector3.right * Time.deltaTime);
    }

}
