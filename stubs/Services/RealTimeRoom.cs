// Stand-in for the game server's real-time room: what is sent is printed; the host delivers a
// rival's data, a rival leaving and a disconnect.
using System;

public class RealTimeRoom
{
    public static RealTimeRoom Instance = new RealTimeRoom();

    public Action<string> OnDataReceived;
    public Action<string> OnParticipantLeft;
    public Action OnDisconnected;
    public Action<GP_RTM_Result> OnRoomLeft;

    public void SendDataToAll(string data)
    {
        Console.WriteLine("Sent: " + data);
    }

    public void LeaveRoom()
    {
        Console.WriteLine("Left the room");
        OnRoomLeft?.Invoke(GP_RTM_Result.Left);
    }

    public void ReceiveData(string data)
    {
        OnDataReceived?.Invoke(data);
    }

    public void ParticipantLeft(string displayName)
    {
        OnParticipantLeft?.Invoke(displayName);
    }

    public void Disconnect()
    {
        OnDisconnected?.Invoke();
    }
}
