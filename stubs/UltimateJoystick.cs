// Stand-in for the on-screen joystick asset: the host sets its horizontal input; it reads 0
// while the joystick is disabled or turned off.
using UnityEngine;

public class UltimateJoystick : MonoBehaviour
{
    public float horizontalInput;
    bool isJoystickEnabled = true;

    public void EnableJoystick()
    {
        isJoystickEnabled = true;
    }

    public void DisableJoystick()
    {
        isJoystickEnabled = false;
    }

    public float GetHorizontalAxis()
    {
        return isJoystickEnabled && enabled ? horizontalInput : 0f;
    }
}
