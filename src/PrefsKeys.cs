/// <summary>
/// Key names for values stored through Prefs.
/// </summary>
public static class PrefsKeys
{
    public const string ReviewPopupShowCount = "ReviewPopupShowCount";
    public const string UserInfo = "UserInfo";
}
