/// <summary>
/// Fields every match message carries: the header that routes it and the sending player's id.
/// </summary>
public class Packet
{
    public string header;
    public string displayPlayerId;
}
