// Stand-in for the sign-in service: no one signs in.
public class LoginManager
{
    public static LoginManager Instance = new LoginManager();

    public void Initialize()
    {
    }
}
