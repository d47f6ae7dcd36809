// Stand-in for Play Games real-time multiplayer (GooglePlayGames.BasicApi.Multiplayer): one room
// for a quick game, and the other player, whom the start's commands and the tests drive.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public class Participant
    {
        public string ParticipantId { get; }
        public string DisplayName { get; }

        public Participant(string id, string displayName) { ParticipantId = id; DisplayName = displayName; }
    }

    public class Invitation { }

    public class RealTimeMultiplayerClient
    {
        enum Room { None, Waiting, Connected, Left }

        readonly Participant self = new Participant("p1", "Player"), other = new Participant("p2", "Opponent");
        RealTimeMultiplayerListener listener;
        Room room;

        /// <summary>
        /// The opponent counts and variant are ignored. The room waits until OpponentJoins or
        /// OpponentFails is called.
        /// </summary>
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            this.listener = listener;
            room = Room.Waiting;
            Debug.Log("Play Games: waiting for an opponent");
        }

        public List<Participant> GetConnectedParticipants() { return new List<Participant> { self, other }; }

        public Participant GetSelf() { return self; }

        /// <summary>
        /// Nothing is sent, and reliable is ignored. Only the first two 32-bit integers are logged,
        /// so data shorter than 8 bytes throws.
        /// </summary>
        public void SendMessageToAll(bool reliable, byte[] data)
        {
            Debug.Log("Play Games: sends code " + BitConverter.ToInt32(data, 0) + " value " + BitConverter.ToInt32(data, 4));
        }

        public void LeaveRoom()
        {
            if (room == Room.None) return;
            room = Room.None;
            Debug.Log("Play Games: left the room");
            listener.OnLeftRoom();
        }

        // The other player.
        public void OpponentJoins()
        {
            if (room != Room.Waiting) return;
            room = Room.Connected;
            listener.OnRoomSetupProgress(100);
            listener.OnPeersConnected(new[] { other.ParticipantId });
            listener.OnRoomConnected(true);
        }

        public void OpponentFails()
        {
            if (room == Room.Waiting) listener.OnRoomConnected(false);
        }

        public void OpponentSends(int code, int value)
        {
            if (room != Room.Connected) return;
            byte[] data = new byte[8];
            Buffer.BlockCopy(new[] { code, value }, 0, data, 0, data.Length);
            listener.OnRealTimeMessageReceived(true, other.ParticipantId, data);
        }

        public void OpponentLeaves()
        {
            if (room != Room.Connected) return;
            room = Room.Left;
            listener.OnPeersDisconnected(new[] { other.ParticipantId });
        }
    }
}
