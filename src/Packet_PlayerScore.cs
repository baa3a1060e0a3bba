/// <summary>
/// A match message carrying a player's score value.
/// </summary>
public class Packet_PlayerScore : Packet
{
    public int playerScore;
}
