using UnityEngine;

public class PlayerCameraController : MonoBehaviour
{
    public float m_TurnSpeed = 2f;
    public float maxMoveSpeed = 3f;
    public bool speedSmooth;

    float startHeading;
    float turn;
    bool isEnd;

    void Awake()
    {
        startHeading = transform.heading;
    }

    // Turns by the joystick's horizontal input; eased toward it when speedSmooth is on.
    void Update()
    {
        if (isEnd)
        {
            return;
        }

        float target = Common.InGameController.joystickController.GetHorizontalAxis() * m_TurnSpeed;
        turn = speedSmooth ? Mathf.Lerp(turn, target, 0.2f) : target;
        transform.heading += turn;
    }

    public void EndGame()
    {
        isEnd = true;
        turn = 0;
    }

    public void OnReset()
    {
        transform.heading = startHeading;
        isEnd = false;
    }
}
