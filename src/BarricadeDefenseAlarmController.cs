/*
 * Shows the alarm object for three seconds and then hides it; StartAlarm has to run as a
 * coroutine.
 */
using System.Collections;
using UnityEngine;

public class BarricadeDefenseAlarmController : MonoBehaviour
{
    public GameObject alarmObject;

    public IEnumerator StartAlarm()
    {
        alarmObject.SetActive(true);
        yield return new WaitForSeconds(3f);
        alarmObject.SetActive(false);
    }
}
