using UnityEngine;

/// <summary>
/// Moves one footballer from local touch input or from buffered network states, and handles shots,
/// jumps, the boosts and the slow-motion super shot.
/// </summary>
public class FootballPlayerController : MonoBehaviour {
	
	public CharacterAnimator charAnim;
	
	//reference to the game manager singleton
	private GameManager gameManager;
	
	//printed button size
	protected float buttonW = 100;
	protected float buttonH = 50;
	
	//reference to the game object that has the leg collider as the child of our main game object
	protected GameObject Leg;
	
	public float speed = 0.03f;
	
	//our instanced velocity that we pass to SmoothDamp
	public Vector3 velocity; 
	//our initialized position to store our player initial position
	protected Vector3 originalPosition;
	
	//if we are jumping then let's restrict some of our posibilities, like special shoots
	protected bool jumping;
	//same goes for if we are moving left of right, can't shoot or do another movement
	protected bool goLeft;
	protected bool goRight;
	//to know if we can move or we won't execute any InputMovement code
	protected bool canMove;
	
	//easy access to our ball
	protected GameObject Ball;
	
	//how much we hit the ball
	public Vector3 ShootPower;
	//how much we hit the ball againt our goal
	public Vector3 BackFlipPower;
	
	//the amount of time at which we have been holding our shoot button
	//it's needed because we want to add force depending on that 
	//so, if we press really quick we'll add a force of 1
	//while if we hold pressed the shooting button for 3 seconds
	//the added force will be 3, and the curve of the ball will be more subtle and it will probably fly more
	protected float holdToShootTime;
	//bool that checks if we are currently pressing the shoot button
	protected bool preparingToShoot;
	
	//if the player has used his supershot boost we'll hit the ball from it's initial position
	protected bool superShot;
	
	//if the player has used his supershot boost we'll hit the ball from it's initial position
	//this variable tell us that we are hitting the ball
	protected bool waitingForBall;
	
	//this object will keep track every frame of what the playeris doing, like pressing buttons
	//having our finger in a certain place of the screen, etc, etc
	//we'll also set it to receive events
	//to handle our input
	InputHandler playerInput;
	
	//to know if the player can shoot to the right [true] or to the left [false]
	public int shootDirection;
	
	public GameObject gui;
	public GameObject environment;
	
	//a bool to know if we are in supershot state or not
	bool superShotForce = false;
	
	//reference to our countdown timer
	public CountdownTimer Timer;
	
	//audio clip for the supershot sound
	public AudioClip SupershotSound;
	public float SupershotSoundVolume = 1;
	
	//discriminor to know which are our network controlled characters
	public GameObject localIndicator;
	public GameObject networkIndicator;
	
	//reference to our ball controller
	BallController ballController;

	private GooglePlayerNetwork playerNetwork;

	private Vector3 oldVelocity;
	private Vector3 oldPosition;

	public bool isOnRight = false;

	/// <summary>
	/// Only the first network object is kept; later calls are ignored. It has to be set before
	/// Start runs, or the player sets itself up as a local, non-networked one.
	/// </summary>
	public void SetPlayerNetwork(GooglePlayerNetwork player)
	{
		if(playerNetwork == null)
			playerNetwork = player;
	}
	
	public void Start()
	{
		//stores initial player position
		originalPosition = transform.position;
		//singlgeton, cached, so we won't call singleton every frame
		gameManager = GameManager.instance;
		//finds and caches our ball
		Ball = GameObject.Find ("Ball");
		//finds and caches our character animator
		charAnim = GetComponentInChildren<CharacterAnimator>();
		//finds and caches our ballController
		ballController = Ball.GetComponent<BallController>();

		if(playerNetwork != null)
		{
			if(playerNetwork.isMine)
			{
				SetupInput();
			}

			// The non-host plays on the right, so the x of both shot forces is mirrored. This runs
			// once in Start and flips the inspector values in place.
			if(!playerNetwork.IsHost)
			{
				ShootPower = new Vector3(ShootPower.x * -1, ShootPower.y, ShootPower.z);
				BackFlipPower = new Vector3(BackFlipPower.x * -1, BackFlipPower.y, BackFlipPower.z);
				isOnRight = true;
			}
		}
		else
			SetupInput();

		// A y rotation of 270 faces the model left, and 90 faces it right, towards the opposing
		// goal.
		if(isOnRight)
			charAnim.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
		else
			charAnim.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
	}

	private void SetupInput()
	{
		playerInput = gameObject.AddComponent<InputHandler> ();
		//these are also instanced, make sense, since they are non static monobehaviours
		playerInput.OnJump += Jump;
		playerInput.OnShoot += Shoot;
		//the OnShootHeld will beinvoked each tick the shoot button is pressed, if we want
		playerInput.OnShootHeld += PrepareToShoot;
	}
	
	public void Update ()
	{
		// Only the owned network player reads input and broadcasts it; the remote copy is replayed
		// from the buffer. With no network, input is local and nothing is sent.
		if(playerNetwork != null)
		{
			if(playerNetwork.isMine)
			{
				InputMovement(true);
			}
			else
			{
				SyncedMovement();
			}
		}
		else
		{
			InputMovement(false);
		}
		
		// Charge builds up at 1.5 per second of holding, so 2 seconds gives 3, the cap Shoot
		// clamps to.
		if (preparingToShoot) {
			//we add thisino our counter to know how much time we are holding the shooting button
			holdToShootTime += Time.deltaTime * 1.5f;
			//stores it on our hudmnager so we know how much force we've accumulated and it's displayed/updated on our shooting button
			GameManager.instance.hudManager.UpdateShootButtonProgress (holdToShootTime);
		}
		
		if (jumping) {
			//if we are jumping then we check if we are near the ball, if so, then we add a forward and upward force
			//we send this force by using our ballcontroller to create and use a copy instance of the rigidbody2d and add the force
			//it works like this so we can add whatever force to whatever object, the ball, doesn't matter
			if((transform.position - Ball.transform.position).sqrMagnitude < 0.4f)
			{
				if(Ball.transform.position.y - transform.position.y > 0.4f)
				{
					ballController.AddForce(transform.forward * 50 + transform.up * 20);
				}
			}
		}
		
		// Layer 8 is checked inside a 0.3 radius; any hit counts as touching the ball for a
		// pending super shot, but not while the game is resetting.
		Collider2D[] hitColliders = Physics2D.OverlapCircleAll (transform.position, 0.3f, 1<<8);
                	    
		if(hitColliders.Length > 0)
		{
			if(waitingForBall && !gameManager.resetingGame)
			{
				superShot = true;
				waitingForBall = false;
				//plays it once, as the glide starts
				PlaySuperShotEffect();
			}
		}
		
		//if we pressed the superboost before hitting the ball and the ball has just entered our collider
		if(superShot)
		{
			// Both bodies are made kinematic so physics can't fight the scripted MoveTowards glide
			// to the fixed staging points.
			Ball.rigidbody2D.isKinematic = true;
			rigidbody2D.isKinematic = true;
			
			//this info is for the script that will move the ball towards our location and then to place
			Vector3 myPos = new Vector3(-0.7f, 0.6f, 0);
			Vector3 ballPos = new Vector3(-0.7f, 1f, 0);
			//moves the ball and the player to their new positions
			Ball.transform.position = Vector3.MoveTowards(Ball.transform.position, ballPos, Time.deltaTime);
			transform.position = Vector3.MoveTowards(transform.position, myPos, Time.deltaTime);
		
			//we check if the ball reach it's position so we can allow the proper supershot's effect
			if((transform.position == myPos) && (Ball.transform.position == ballPos))
			{
				superShot = false;
				//playsthe custom animation that we crafted to shoot the ball
				ChangeAnimationState(CharacterAnimation.BackKick);
				// The delay is in scaled time, so at timeScale 0.5 the force comes after about 1.4
				// real seconds. AddSuperShotForce sets the scale back to 1.
				Invoke("AddSuperShotForce", 0.7f);
				
				//we slow down time so we can view the supershot animation
				 Time.timeScale = 0.5f;
			}
		}
		
		// if we are currently running our supershot animation, 
		if(superShotForce)
		{
			//moves our ball shot backwards after we hit it, so we have a nice clean view of the ball and it's trajectori
			Vector3 ballPos = new Vector3(2.9f, 0.5f, Ball.transform.position.z);
			// The ball moves 4 units per second to the fixed point. Its kinematic flag is released
			// only on arrival, and ResetPosition also releases it.
			Ball.transform.position = Vector3.MoveTowards(Ball.transform.position, ballPos, Time.deltaTime * 4);
			
			//once it reached out position we close it and allow back the kinematic mode so other stuff could collide it
			if((Ball.transform.position == ballPos))
			{
				superShotForce = false;
				Ball.rigidbody2D.isKinematic = false;
			}
		}
		
	}

	private void InputMovement(bool doBrodcastPos)
	{
		if (Mathf.Abs (playerInput.xDirection) > 0)
		{
			// Only x changes with input. Vector3.left is (-1,0,0), so subtracting it changes only
			// x, and y stays the same.
			Vector3 move_to = new Vector3((transform.position + Vector3.right * speed * playerInput.xDirection).x, (transform.position - Vector3.left * speed * playerInput.xDirection).y, 0);
			transform.position = Vector3.SmoothDamp (transform.position, move_to, ref velocity, Time.deltaTime );
			
			//network code here
			// we check if we difference with our old position, the magnitude is more than 0.017f
			if(doBrodcastPos)
			{
				// A position is sent only after the player has moved more than 0.017 units since
				// the last one sent, which limits network traffic.
				if((transform.position - oldPosition).magnitude > 0.017f)
				{
					playerNetwork.BrodcastPosition(transform.position);
					oldPosition = transform.position;
				}
			}

			//we check if our velocity changed from our previous frame, if so, then we switch
			//to the running animation
			if(Mathf.Abs(velocity.x - oldVelocity.x) > 0)
			{
				// Animation changes driven by movement pass false, so they are not broadcast; the
				// remote side works out run or idle from the positions itself.
				ChangeAnimationState(CharacterAnimation.Run, false);
				oldVelocity = velocity;
			}
			else
			{
				ChangeAnimationState(CharacterAnimation.Idle, false);
			}
		}
		//if we don't move then we go back to idle
		else{
			ChangeAnimationState(CharacterAnimation.Idle, false);
		}
	}
	
	private void SyncedMovement()
	{
		// With an empty buffer the remote player stays where it is.
		if(playerNetwork.stateCount == 0) 
			return;
		
		// This is the target playback time of the rigid body
		double interpolationTime = Time.time - playerNetwork.InterpolationBackTime;
		
		// Use interpolation if the target playback time is present in the buffer
		if (playerNetwork.stateBuffer[0].Timestamp > interpolationTime)
		{
			// Go through buffer and find correct state to play back
			for (int i=0; i< playerNetwork.stateCount; i++) 
			{
				
				// The buffer is ordered newest first at index 0. The loop stops at the first state
				// at or before the target time, or at the oldest one.
				if (playerNetwork.stateBuffer[i].Timestamp <= interpolationTime || i == playerNetwork.stateCount - 1)
				{
					// The best playback state (closest to 100 ms old (default time))
					networkState rhs = playerNetwork.stateBuffer[i];
					// The state one slot newer (<100ms) than the best playback state
					networkState lhs = playerNetwork.stateBuffer[Mathf.Max(i - 1, 0)];
					
					// Use the time between the two slots to determine if interpolation is necessary
					double length = lhs.Timestamp - rhs.Timestamp;
					float t = 0.0F;
					// As the time difference gets closer to 100 ms t gets closer to 1 in 
					// which case lhs is only used
					//Example:
					// Time is 10.000, so sampleTime is 9.900 
					// rhs.time is 9.910 lhs.time is 9.980 length is 0.07
					// t is 9.900 - 9.910 / 0.07 = 0.14. So it uses 14% of lhs, 86% of rhs.
					if (length > 0.0001)
					{
						t = (float)((interpolationTime - rhs.Timestamp) / length);
						
						ChangeAnimationState(CharacterAnimation.Run, false);
					}

					// if t=0 => rhs is used directly
					transform.position = Vector3.Lerp(rhs.Position, lhs.Position, t);
					break;
				}
				else{
					ChangeAnimationState(CharacterAnimation.Idle, false);
				}
			}
		}
		// no state recent enough, stay idle
		else
		{
			ChangeAnimationState(CharacterAnimation.Idle, false);
		}
	}
	
	
	
	//this plays off the particle effects and other stuff bound to make the player execute a supershot
	private void PlaySuperShotEffect()
	{
		Camera.main.GetComponent<TweenPosition> ().Play (true);
		GameManager.instance.HideGUI ();
		GameManager.instance.HideEnvironment ();
		
		NGUITools.PlaySound (SupershotSound, SupershotSoundVolume, false);
	}
	
	//ends our supershot hit and then we activate our supershot animation
	protected void AddSuperShotForce()
	{
		Time.timeScale = 1;
		superShotForce = true;
		rigidbody2D.isKinematic = false;
		Camera.main.GetComponent<TweenPosition> ().Play (false);
		Ball.transform.FindChild ("BallFX").gameObject.SetActive (true);
		transform.FindChild ("PlayerFX").gameObject.SetActive (false);
		
		GameManager.instance.ShowGUI ();
		GameManager.instance.ShowEnvironment ();
	}
	
	public void PrepareToShoot()
	{
		//the charge starts again only when a new hold begins
		if(!preparingToShoot)
			holdToShootTime = 0;
		preparingToShoot = true;
	}
	
	protected virtual void Shoot()
	{
		preparingToShoot = false;
		GameManager.instance.hudManager.UpdateShootButtonProgress (0);
		
		// A squared distance of 0.2 is about 0.45 units. Only a ball in front of the player,
		// towards the opponent, gets the charged shot; a ball behind gets the backflip.
		if((transform.position - Ball.transform.position).sqrMagnitude < 0.2f)
		{
			//here we check if the player is on the right or on the left
			//so we can add certain types of forces, if our player is the host then we go
			//to the right
			if(isOnRight)
			{
				//normal shot to the right
				if(transform.position.x > Ball.transform.position.x)
				{
					print (holdToShootTime);
					// The charge is clamped to between 1 and 3, so a quick tap still hits with the
					// base ShootPower.
					ballController.AddForce(ShootPower * Mathf.Clamp(holdToShootTime, 1, 3));
					//plays the shooting animation
					ChangeAnimationState(CharacterAnimation.Shoot);
				}
				//we hit the ball against our goal
				else if(transform.position.x < Ball.transform.position.x)
				{
					ballController.AddForce(BackFlipPower);
					ChangeAnimationState(CharacterAnimation.BackFlip);
				}
			}
			//for players who go left
			else {
				//normal shot to the left
				if(transform.position.x < Ball.transform.position.x)
				{
					print (holdToShootTime);
					ballController.AddForce(ShootPower * Mathf.Clamp(holdToShootTime, 1, 3));
					//plays the shooting animation
					ChangeAnimationState(CharacterAnimation.Shoot);
				}
				//we hit the ball against our goal
				else if(transform.position.x > Ball.transform.position.x)
				{
					ballController.AddForce(BackFlipPower);
					ChangeAnimationState(CharacterAnimation.BackFlip);
				}
			}
		}
	}
	
	//not used right now, if I want to use it I just have to call it
	private void AddForceWithDelay()
	{
		if((transform.position - Ball.transform.position).sqrMagnitude < 0.2f)
		{
			ballController.AddForce(transform.forward * 50 + transform.up * 40);
		}
	}
	
	
	//we receive a basic rigidbody2d to add to our body
	protected void BackFlip(Vector3 force)
	{
		//if we are near the ball then we add the force!!
		if((transform.position - Ball.transform.position).sqrMagnitude < 0.2f)
		{
			ballController.AddForce(force);
		}
		
		//plays the backflip shoot animation
		ChangeAnimationState(CharacterAnimation.BackFlip);
	}
	
	//this function is called by the subscribed to gameobject OnJump event
	protected virtual void Jump()
	{
		//we set a flag bool of our jumping ability and then invoke a function that will cancel the flag once it's called
		jumping = true;
		// The jumping flag that lets headers push the ball lasts 0.5 seconds.
		Invoke ("StopJumping", 0.5f);
		
		//we use SmoothDamp so we can make the player go UP!
		transform.position = Vector3.SmoothDamp (transform.position, transform.position + Vector3.up * 0.5f, ref velocity, Time.deltaTime);
		ChangeAnimationState(CharacterAnimation.Jump);
	}
	
	//ends our jumping
	protected void StopJumping()
	{
		jumping = false;
	}
	
	//instead of passing the XXXboosters.counter we pass our game object so we can change the label text (update it)
	protected void SuperShot(GameObject sender)
	{
		//we verify we have some supershots to use before doing something
		if(gameManager.userData.user.SuperShotBoosters > 0)
		{
			//here we substract them from our purchasythingy (our-scripts-thing) so we can't owe much supershots
			gameManager.userData.user.SuperShotBoosters--;
			//we update the gui, shows how much supershots you have, if you clicked on it, you'll also see how
			// the loosing of one superball... and also stuff... simple
			sender.transform.FindChild("Label").GetComponent<UILabel>().text = 
			gameManager.userData.user.SuperShotBoosters.ToString();
			//startsthat cool effect
			transform.FindChild ("PlayerFX").gameObject.SetActive (true);
			//this tells us that we are ready to supershot once we hit the ball
			waitingForBall = true;
		}
	}
	
	//the speed boost
	protected void IncreaseSpeed(GameObject sender)
	{
		//we check if we have some booster before doing something
		if(gameManager.userData.user.SpeedBoosters > 0)
		{
			//here we substract them from our purchasythingy (our-scripts-thing) so we can't owe much boosters
			gameManager.userData.user.SpeedBoosters--;
			//we update the gui, shows how much speed boosters you have
			sender.transform.FindChild("Label").GetComponent<UILabel>().text = 
			gameManager.userData.user.SpeedBoosters.ToString();
			
			//we set our player speed to something better than our current one
			speed = 0.12f;
			//invokes our decrease speed so we don't have ultra boost-ed players all the time
			Invoke("DecreaseSpeed", 5);
		}
	}
	
	//ends the speed boost
	protected void DecreaseSpeed()
	{
		speed = 0.08f;
	}
	
	//same for the size boost
	protected void IncreaseSize(GameObject sender)
	{
		//we verify our gameManager has boosters to use
		if(gameManager.userData.user.SizeBoosters > 0)
		{
			gameManager.userData.user.SizeBoosters--;
			//updates text label with how much boosters you still have
			sender.transform.FindChild("Label").GetComponent<UILabel>().text = 
			gameManager.userData.user.SizeBoosters.ToString();
			
			transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
			Invoke("DecreaseSize", 5);
		}
	}
	
	//gives you plus ten seconds on the game
	protected void AddTime(GameObject sender)
	{
		//we check we have our bosters
		if(gameManager.userData.user.TimeBoosters > 0)
		{
			gameManager.userData.user.TimeBoosters--;
			//we update the label so we can see how much boosters are left
			sender.transform.FindChild("Label").GetComponent<UILabel>().text = 
			gameManager.userData.user.TimeBoosters.ToString();
			
			//we add some more time to our timer
			Timer.currentTime += 10;
		}
	}
	
	//sets our player default scale, since scaling it makes the physics engine damn not reliable
	protected void DecreaseSize()
	{
		transform.localScale = new Vector3(1, 1, 1);
	}
	
	//changes our animation states using our custom animator monobehaviour
	public void ChangeAnimationState(CharacterAnimation newState) {
		ChangeAnimationState (newState, true);
	}

	/// <summary>
	/// Only the owning player broadcasts, and only when sendAnim is true, so replayed states are
	/// never sent back.
	/// </summary>
	private void ChangeAnimationState(CharacterAnimation newState, bool sendAnim) {
		if (playerNetwork != null && playerNetwork.isMine && sendAnim)
						playerNetwork.BroadcastAnimState (newState);

		charAnim.ChangeAnimationState (newState);
	}
	
	//resets our player's position
	public void ResetPosition()
	{
		Ball.transform.FindChild ("BallFX").gameObject.SetActive (false);
		superShotForce = false;
		// Cancels any super shot glide still running and gives the ball back to physics before the
		// player is placed again.
		Ball.rigidbody2D.isKinematic = false;
		
		transform.position = originalPosition;
	}
}
