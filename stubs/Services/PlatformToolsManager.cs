// Stand-in for the device tools: the device is not an iPhone X.
public class PlatformToolsManager
{
    public static PlatformToolsManager Instance = new PlatformToolsManager();

    public bool isiPhoneXDevice;
}
