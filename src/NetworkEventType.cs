// The first byte of every multiplayer message.
public enum NetworkEventType : byte {
  PlayerPosition = 1,
  PlayerAnimation = 2,
  PlayerReady = 3,                                // With the sender's skin
  BallPosition = 4,
  BallForce = 5,
  ScoreOpponent = 6,                              // The host's opponent scored
  ScorePlayer = 7,                                // The host's player scored
  BallAngularVelocity = 8,
  GameFinished = 10
}
