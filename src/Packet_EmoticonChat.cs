/// <summary>
/// A match message with the index of the emoticon a player sent.
/// </summary>
public class Packet_EmoticonChat : Packet
{
    public int emoticonIndex;
}
