using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallController : MonoBehaviour {

	private GameManager gameManager ;
	public AudioClip BallSound;
	private GoogleBallNetwork ballNetwork ;
	private Vector2 oldVelocity;
	private float lastSyncTime = 0; 
	private float syncTime = 0; 
	public float volume = 0.5f ;


	public void SetBallNetwork(GoogleBallNetwork bNet){
		ballNetwork = bNet ; 
		Debug.Log("BALL NETWORK UP..." +ballNetwork);
		if (ballNetwork != null && GoogleNetworkManager.Instance.localPlayer.IsHost) {
						StartCoroutine (PositionSendRate (1 / GoogleNetworkManager.Instance.sendRate));
		}
	}

	IEnumerator PositionSendRate(float interval){			
		while (true) { 
			ballNetwork.BrodcastPosition(transform.position , rigidbody2D.velocity);
			oldVelocity = rigidbody2D.velocity ;  
			if(Mathf.Abs(rigidbody2D.angularVelocity)<50)
				ballNetwork.BrodcastAngularVelocity(rigidbody2D.angularVelocity);
			
			yield return new WaitForSeconds (interval);
		}
	}
	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		oldVelocity = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (ballNetwork != null && GoogleNetworkManager.Instance.isMultiplayerGame) {
			if(!GoogleNetworkManager.Instance.localPlayer.IsHost){
		    	if( SyncedMovement()!=Vector3.zero)
			       		transform.position = SyncedMovement();
			}
		}
    }
	public void AddForce(Vector2 force){
		if (ballNetwork != null) {
						rigidbody2D.AddForce (force);
						ballNetwork.BrodcastForce(force);
				} else {
				rigidbody2D.AddForce (force);
		}

		}
			
	public void AddRecievedForce(Vector2 force){
		rigidbody2D.AddForce (force);
	}

	void SyncedMovement2(){
		
		ballNetwork.syncTime += Time.deltaTime;
		
		rigidbody2D.position = (Vector3.Lerp(ballNetwork.syncStartPosition, ballNetwork.syncEndPosition, ballNetwork.syncTime / ballNetwork.syncDelay));
		
		
	}

	Vector3 SyncedMovement()
	{
		if (ballNetwork.stateCount == 0)
			return Vector3.zero ;
		 
		float currentTime = Time.time;
		double interpolationTime = currentTime - ballNetwork.InterpolationBackTime;
		// We have a window of interpolationBackTime where we basically play
		// By having interpolationBackTime the average ping, you will usually use interpolation.
		
		// Use interpolation
		// Check if latest state exceeds interpolation time, if this is the case then
		// it is too old and extrapolation should be used
		 
		if (ballNetwork.stateBuffer[0].Timestamp > interpolationTime)
		{
			for (int i = 0; i < ballNetwork.stateCount; i++)
			{
				// Find the state which matches the interpolation time (time+0.1) or use last state
				if (ballNetwork.stateBuffer[i].Timestamp <= interpolationTime || i == ballNetwork.stateCount - 1)
				{
				
					// The state one slot newer (<100ms) than the best playback state
					networkState rhs = ballNetwork.stateBuffer[Mathf.Max(i - 1, 0)];
					// The best playback state (closest to 100 ms old (default time))
					networkState lhs = ballNetwork.stateBuffer[i];
					
					// Use the time between the two slots to determine if interpolation is necessary
					double length = rhs.Timestamp - lhs.Timestamp;
					float t = 0.0F;
					// As the time difference gets closer to 100 ms (t gets closer to 1) 
					// in which case rhs is only used
					// Example:
					// Time is 10.000, so sampleTime is 9.900 
					// lhs.time is 9.910 rhs.time is 9.980 length is 0.070
					// t is 9.900 - 9.910 / 0.070 = 0.14. So it uses 14% of rhs, 86% of lhs
					if (length > 0.0001)
						t = (float)((interpolationTime - lhs.Timestamp) / length);
					
					// if t=0 => lhs is used directly
					return Vector3.Lerp(lhs.Position, rhs.Position, t);
				}
			}
		}
		return Vector3.zero ; 
	}
	void OnCollisionEnter2D(Collision2D collision){

		NGUITools.PlaySound(BallSound, volume, false);
		if(collision.gameObject.tag == "Borders"){
			gameManager.ResetGame();
		}

	}

	public void ResetBall(){
		rigidbody2D.velocity = Vector3.zero ;
		transform.position = new Vector3(0 , 1 , 0) ; 
	}
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.gameObject.tag == "Goals") {
			if(collider.GetComponent<Goal>().goalType == Goal.GoalType.MyGoal)
				gameManager.MyGoals++;
			else
				gameManager.HisGoals ++ ;
		}
	}

}
