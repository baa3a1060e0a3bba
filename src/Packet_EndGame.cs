/// <summary>
/// A match message telling whether a player's game ended in success.
/// </summary>
public class Packet_EndGame : Packet
{
    public bool isSuccess;
}
