/*
 * Each frame, turns its object around the vertical axis by the joystick's horizontal axis times
 * m_TurnSpeed. EndGame stops it, and OnReset restores the angles saved in Awake.
 */
using UnityEngine;

public class PlayerCameraController : MonoBehaviour
{
    public float m_TurnSpeed = 2f;
    public float maxMoveSpeed = 3f;
    public bool speedSmooth;

    Vector3 startEulerAngles;
    float turn;
    bool isEnd;

    void Awake()
    {
        startEulerAngles = transform.localEulerAngles;
    }

    // Turns by the joystick's horizontal input; eased toward it when speedSmooth is on.
    void Update()
    {
        if (isEnd)
        {
            return;
        }

        float target = Common.InGameController.joystickController.GetHorizontalAxis() * m_TurnSpeed;
        // Lerp at 0.2 closes a fifth of the gap each frame: toward 2 from rest gives 0.4, then
        // 0.72. turn is in degrees per frame.
        turn = speedSmooth ? Mathf.Lerp(turn, target, 0.2f) : target;
        transform.localEulerAngles += new Vector3(0, turn, 0);
    }

    public void EndGame()
    {
        isEnd = true;
        // Zeroed so smoothing starts from rest after OnReset.
        turn = 0;
    }

    public void OnReset()
    {
        transform.localEulerAngles = startEulerAngles;
        isEnd = false;
    }
}
