/// <summary>
/// A match message with the damage a player took and their HP afterwards.
/// </summary>
public class Packet_PlayerHit : Packet
{
    public int damege;
    public int playerHP;
}
