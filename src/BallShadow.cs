using UnityEngine;

public class BallShadow : MonoBehaviour {

	public Transform Ball ;  
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Keeps the shadow half a unit above the ball every frame.
	    transform.position = Ball.position + (Vector3.up /2);
	}
}
