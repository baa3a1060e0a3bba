// Stand-in for the real-time room's answer to leaving it.
public enum GP_RTM_Result
{
    Left
}
