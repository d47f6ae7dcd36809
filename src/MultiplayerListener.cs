/*
 * Handles Play Games real-time multiplayer callbacks for a two-player quick match and drives
 * GameController from them. StartMatchMaking passes this object as the listener. Connection
 * callbacks then set the opponent's name and start the game, and later callbacks pass data or end
 * the match.
 */
using UnityEngine;
using Soomla.Profile;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Collections.Generic;
using UnityEngine.UI;
using GooglePlayGames;

public class MultiplayerListener: RealTimeMultiplayerListener
{
  public bool m_roomLoaded =false;
  public bool m_peerConnected = false;
  /// <summary>
  /// Holds the last percentage reported during room setup.
  /// </summary>
  public float m_roomProgress = 0.0f;
  public bool m_messageReceived = false;
	public  string m_message = string.Empty;

  public void OnRoomSetupProgress(float percent) {
    m_roomProgress = percent;
  }

  public void OnRoomConnected (bool success)
  {
    m_roomLoaded = success;
		if (success) {
			GameController.i.serch.SetActive(false);
			List<Participant> p2=PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
			// The room holds exactly two participants. Whichever one is not the local player
			// supplies the opponent name shown in leveltext.
			if(p2[1].ParticipantId!=PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId){
				GameController.i.leveltext.text=	p2[1].DisplayName;
			}else{
				GameController.i.leveltext.text=	p2[0].DisplayName;
			}
			// Only the participant at index 1 calls StartMultiGame. This way exactly one of the
			// two devices starts the match.
			if(p2[1].ParticipantId==PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId){
				GameController.i.StartMultiGame();
			}
		} else {
			// If the room fails to connect, the player leaves it, and OnLeftRoom then calls
			// GameController.exit.
			PlayGamesPlatform.Instance.RealTime.LeaveRoom ();
		}
  }
  
  public void OnLeftRoom()
  {
    m_roomLoaded =false;
		GameController.i.exit ();
  }

  public void OnPeersConnected(string[] participantIds)
  {
    m_peerConnected = true;
  }
  
  public void OnPeersDisconnected(string[] participantIds)
  {
    m_peerConnected = false;
		// When a peer drops, the match ends and the error panel is shown.
		GameController.i.endmultigame ();
		GameController.i.ERROR.SetActive (true);
  }

  public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
  {
		// The raw payload goes to GameController unchanged. Reliability and sender are not used.
		GameController.i.GetMessage (data);
  }

	public void StartMatchMaking()
	{
		// Play with a quick-match opponent (auto-start)
		PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1 /* min opponents */,
		                                                    1 /* max opponents */, 1 /* variant */, this);
	}
}
