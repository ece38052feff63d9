using UnityEngine;

// A position received from the other player, and when; buffers keep the newest at index 0.
public struct networkState {
  public double Timestamp;
  public Vector3 Position;
  
  public static void Push(networkState[] buffer, ref int count, Vector3 position) {
    for (int i = buffer.Length - 1; i > 0; i--) {
      buffer[i] = buffer[i - 1];
    }
    buffer[0] = new networkState { Timestamp = Time.time, Position = position };
    count = Mathf.Min(count + 1, buffer.Length);
  }
}
