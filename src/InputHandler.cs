using UnityEngine;

// Reads the keyboard each frame for the local footballer.
public class InputHandler : MonoBehaviour {
  public delegate void InputAction();
  public event InputAction OnJump;
  public event InputAction OnShoot;
  public event InputAction OnShootHeld;
  
  public float xDirection;                        // -1 left, 1 right, 0 none
  
  void Update () {
    xDirection = 0;
    if (Input.GetKey (KeyCode.LeftArrow)) {
      xDirection = -1;
    }
    if (Input.GetKey (KeyCode.RightArrow)) {
      xDirection = 1;
    }
    if (Input.GetKeyDown (KeyCode.UpArrow) && OnJump != null) {
      OnJump ();
    }
    // Raised each frame the key is held
    if (Input.GetKey (KeyCode.Space) && OnShootHeld != null) {
      OnShootHeld ();
    }
    if (Input.GetKeyUp (KeyCode.Space) && OnShoot != null) {
      OnShoot ();
    }
  }
}
