// Stand-in for the Google Play games services plug-in's room (a game server is not rebuilt):
// the participants of a real-time game; the host is the one with the smallest id.
using System.Collections.Generic;

public class GoogleRoom {
  public string roomId;
  public List<GoogleParticipant> participants = new List<GoogleParticipant>();
  public string selfParticipantId; // the local participant's id

  public GoogleParticipant HostParticipant {
    get {
      GoogleParticipant host = null;
      foreach (GoogleParticipant p in participants) {
        if (host == null || string.CompareOrdinal(p.participantId, host.participantId) < 0) host = p;
      }
      return host;
    }
  }

  public bool IsHost {
    get {
      GoogleParticipant host = HostParticipant;
      return host != null && host.participantId == selfParticipantId;
    }
  }
}
