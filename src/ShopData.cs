/// <summary>
/// The shop's charge type; _Gold is its only member.
/// </summary>
public class ShopData
{
    public enum ChargeType
    {
        _Gold
    }
}
