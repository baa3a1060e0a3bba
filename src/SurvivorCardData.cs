/// <summary>
/// One survivor card: its name, rarity and the reward percent it adds from a filled slot.
/// </summary>
public class SurvivorCardData
{
    public string name;
    public SurvivorCardRareType rareType;
    public int rewardPer;
}
