/*
 * Sends match packets as JSON to everyone in the real-time room and hands each received message to
 * the handler registered for its header. Init links the room's callbacks to this manager, so it
 * must run before any traffic. Handlers can be set or replaced at any time, since they are looked
 * up per message.
 */
using System;
using System.Collections.Generic;
using LitJson;

// The match's messages over the real-time room.
public class NetworkManager
{
    public static NetworkManager Instance = new NetworkManager();

    public GP_Participant myPlayer;
    public GP_Participant[] rivalPlayer;
    public bool[] isPlayerEndGame;
    public Action<string> OnDisconnectedRival;
    public Action OnDisconnected;
    public Action<GP_RTM_Result> OnLeavedRoom;

    readonly Dictionary<string, Action<string>> recvFunctions = new Dictionary<string, Action<string>>();

    public void Init()
    {
        RealTimeRoom.Instance.OnDataReceived = OnRecvData;
        // Each action is null-checked when it fires, so leaving one unset just drops that event.
        RealTimeRoom.Instance.OnParticipantLeft = displayName => OnDisconnectedRival?.Invoke(displayName);
        RealTimeRoom.Instance.OnDisconnected = () => OnDisconnected?.Invoke();
        RealTimeRoom.Instance.OnRoomLeft = result => OnLeavedRoom?.Invoke(result);
    }

    public void SetEventRecvFunction(PacketHeader header, Action<string> recvFunction)
    {
        // Registering the same header again replaces its handler.
        recvFunctions[header.ToString()] = recvFunction;
    }

    public void SendPacket<T>(T packet)
    {
        // The whole packet is serialised, header included, so the sender must set header to the
        // PacketHeader name the receiver registered.
        RealTimeRoom.Instance.SendDataToAll(JsonMapper.ToJson(packet));
    }

    // Received text goes to the function set for its header.
    void OnRecvData(string data)
    {
        Action<string> recvFunction;
        // Messages whose header has no handler are dropped. The handler gets the whole text and
        // parses it into its own packet type.
        if (recvFunctions.TryGetValue((string)JsonMapper.ToObject(data)["header"], out recvFunction))
        {
            recvFunction(data);
        }
    }

    public void LeaveRoom()
    {
        RealTimeRoom.Instance.LeaveRoom();
    }
}
