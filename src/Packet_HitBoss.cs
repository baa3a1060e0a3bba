/// <summary>
/// A match message with the damage dealt to the boss and its HP after the hit.
/// </summary>
public class Packet_HitBoss : Packet
{
    public int damege;
    public int bossHP;
}
