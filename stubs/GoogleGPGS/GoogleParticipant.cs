// Stand-in for the Google Play games services plug-in's participant (a game server is not rebuilt):
// one player of a real-time room.
public class GoogleParticipant {
  public string participantId;
}
