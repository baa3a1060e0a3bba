/*
 * Builds a dialog from the cached PopupDialog prefab with a title, text, an OK button and an
 * optional Cancel button. On a choice it destroys itself and calls the named function on the
 * target through SendMessage; an empty name sends nothing. The back key counts as OK for an
 * OK-only dialog and as Cancel otherwise.
 */
using UnityEngine;

public class PopupDialogController : MonoBehaviour
{
    GameObject target;
    PopupType popupType;
    string okFunctionName, cancelFunctionName;

    public static GameObject Create(string title, string desc, PopupType type, GameObject target, string okFunctionName, string cancelFunctionName = "", string closeFunctionName = "")
    {
        GameObject popup = Instantiate(Common.ResourceLoad("Prefabs/UI/PopupDialog", FileType.prefab, true)) as GameObject;
        PopupDialogController controller = popup.GetComponent<PopupDialogController>();
        controller.target = target;
        controller.popupType = type;
        controller.okFunctionName = okFunctionName;
        controller.cancelFunctionName = cancelFunctionName;

        popup.transform.Find("Title").GetComponent<UILabel>().text = title;
        popup.transform.Find("Desc").GetComponent<UILabel>().text = desc;
        popup.transform.Find("OKButton").gameObject.SetActive(true);
        // Cancel shows only for the MB_OKCancle type.
        popup.transform.Find("CancelButton").gameObject.SetActive(type == PopupType.MB_OKCancle);
        return popup;
    }

    public void OnOK()
    {
        Close(okFunctionName);
    }

    public void OnCancel()
    {
        Close(cancelFunctionName);
    }

    public void AndroidBackKey()
    {
        if (popupType == PopupType.MB_OK)
        {
            OnOK();
        }
        else
        {
            OnCancel();
        }
    }

    void Close(string functionName)
    {
        // Destroy takes effect at the end of the frame, so the message below still goes out from
        // this call.
        Destroy(gameObject);
        if (functionName != "")
        {
            target.SendMessage(functionName);
        }
    }
}
