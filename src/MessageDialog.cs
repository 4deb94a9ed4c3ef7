/*
 * Shows a text message with either a single OK button or OK and Cancel, chosen by the dialog type
 * passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageDialog : Dialog {
    public Text message;
    public GameObject buttonOk, buttonOkCancel;

    public override void OnShow(params object[] param) {
        base.OnShow(param);

        // Param order is the message string, then the MessageDialogType, as ShowMessage and
        // ShowConfirm pass them.
        message.text = (string)param[0];

        var type = (MessageDialogType)param[1];
        buttonOk.SetActive(type == MessageDialogType.Message);
        buttonOkCancel.SetActive(type == MessageDialogType.Confirm);
    }
}
