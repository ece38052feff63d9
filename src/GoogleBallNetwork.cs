using UnityEngine;

// The ball of a multiplayer match: the host sends its states and every kick, the client buffers them.
public class GoogleBallNetwork {
  public networkState[] stateBuffer = new networkState[20];
  public int stateCount;
  public double InterpolationBackTime = 0.1;
  
  public Vector3 syncStartPosition;
  public Vector3 syncEndPosition;
  public float syncTime;
  public float syncDelay;
  private float lastSynchronizationTime;
  
  public void SetController(BallController controller) {
    controller.SetBallNetwork(this);
  }
  
  public void BrodcastPosition(Vector3 position, Vector2 velocity) {
    Send(NetworkEventType.BallPosition, position.x, position.y, position.z, velocity.x, velocity.y);
  }
  
  public void BrodcastForce(Vector2 force) {
    Send(NetworkEventType.BallForce, force.x, force.y);
  }
  
  public void BrodcastAngularVelocity(float angularVelocity) {
    Send(NetworkEventType.BallAngularVelocity, angularVelocity);
  }
  
  // A state from the host: buffered, and the glide goes on from where the last one headed
  public void RecievePosition(Vector3 position, Vector2 velocity) {
    networkState.Push(stateBuffer, ref stateCount, position);
    syncTime = 0;
    syncDelay = Time.time - lastSynchronizationTime;
    lastSynchronizationTime = Time.time;
    syncStartPosition = syncEndPosition;
    syncEndPosition = position + (Vector3) velocity * syncDelay;
  }
  
  private void Send(NetworkEventType type, params float[] values) {
    GoogleNetworkManager.Instance.BrodcastReliableMessage(GoogleNetworkManager.Message(type, values));
  }
}
