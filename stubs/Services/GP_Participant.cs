// Stand-in for a participant of the real-time room.
public class GP_Participant
{
    public string DisplayName;

    public GP_Participant(string displayName)
    {
        DisplayName = displayName;
    }
}
