using UnityEngine;

// The AI footballer: runs along x to the ball and kicks it towards the player's goal.
public class OpponentController : MonoBehaviour {
  public float speed = 1.0f;                      // Units a second
  public Vector3 ShootPower = new Vector3(-150.0f, 100.0f, 0.0f);
  
  private Vector3 originalPosition;
  private BallController ball;
  private bool kicked;                            // Once each time the ball comes within reach
  
  void Start() {
    originalPosition = transform.position;
    ball = GameObject.Find("Ball").GetComponent<BallController>();
  }
  
  void Update() {
    Vector3 target = new Vector3(ball.transform.position.x, transform.position.y, transform.position.z);
    transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
    
    // Within the same reach as the player's shot, unless the ball already heads for that goal
    if ((transform.position - ball.transform.position).sqrMagnitude >= 0.2f) {
      kicked = false;
    } else if (!kicked && ball.rigidbody2D.velocity.x >= 0) {
      ball.AddForce(ShootPower);
      kicked = true;
    }
  }
  
  public void ResetPosition() {
    transform.position = originalPosition;
  }
}
