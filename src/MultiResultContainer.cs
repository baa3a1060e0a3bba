/*
 * Shows the match's Success or Fail child and brings the button back one second later. Both
 * children must exist under this object.
 */
using System.Collections;
using UnityEngine;

public class MultiResultContainer : MonoBehaviour
{
    public GameObject button;

    public void SetResult(bool isSuccess)
    {
        gameObject.SetActive(true);
        transform.Find("Success").gameObject.SetActive(isSuccess);
        transform.Find("Fail").gameObject.SetActive(!isSuccess);
        button.SetActive(false);
        StartCoroutine(ShowButton());
    }

    IEnumerator ShowButton()
    {
        yield return new WaitForSeconds(1f);
        button.SetActive(true);
    }
}
