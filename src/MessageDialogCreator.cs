/*
 * Opens modal message dialogs from a prefab and pauses game time while they show. Each overload
 * instantiates a new dialog canvas, fills its texts, attaches the caller's callbacks and data, and
 * sets button visibility. The first overload hides close and OK, the second shows only OK, and the
 * third shows only close.
 */
using UnityEngine;

public class MessageDialogCreator : MonoBehaviour 
{
    /// <summary>
    /// Time.timeScale as it was just before the latest dialog set it to 0.
    /// </summary>
    public static float originalTimeScale;
    
    public static void ShowMessageDialog(string title, string message, string buttonConfirmationTrueText,
                                         string buttonConfirmationFalseText, MessageDialog.OnConfirmationTrue onConfirmationTrue, 
                                         MessageDialog.OnConfirmationFalse onConfirmationFalse, object data)
    {
        MessageDialog msgDlg = CreateMessageDialog();

        msgDlg.textTitle.text = title;
        msgDlg.textMessage.text = message;
        msgDlg.textButtonConfirmationTrue.text = buttonConfirmationTrueText;
        msgDlg.textButtonConfirmationFalse.text = buttonConfirmationFalseText;
        msgDlg.data = data;
        msgDlg.onConfirmationTrue += onConfirmationTrue;
        msgDlg.onConfirmationFalse += onConfirmationFalse;

        // The confirmation buttons keep the prefab's own active state; only close and OK are
        // hidden here.
        msgDlg.buttonClose.SetActive(false);
        msgDlg.buttonOk.SetActive(false);

        // Time is paused after the dialog is built, and the prior scale is kept in
        // originalTimeScale.
        originalTimeScale = Time.timeScale;
        Time.timeScale = 0;

    }

    public static void ShowMessageDialog(string title, string message, string buttonOkText, MessageDialog.OnClickOk onClickOk, object data)
    {
        MessageDialog msgDlg = CreateMessageDialog();

        msgDlg.textTitle.text = title;
        msgDlg.textMessage.text = message;
        msgDlg.buttonClose.SetActive(false);
        msgDlg.textButtonOk.text = buttonOkText;
        msgDlg.buttonOk.SetActive(true);
        msgDlg.data = data;
        msgDlg.onClickOk += onClickOk;
        msgDlg.buttonConfirmationTrue.SetActive(false);
        msgDlg.buttonConfirmationFalse.SetActive(false);

        originalTimeScale = Time.timeScale;
        Time.timeScale = 0;
    }

    public static void ShowMessageDialog(string title, string message, MessageDialog.OnClickClose onClickClose)
    {
        MessageDialog msgDlg = CreateMessageDialog();

        msgDlg.textTitle.text = title;
        msgDlg.textMessage.text = message;
        msgDlg.buttonClose.SetActive(true);
        msgDlg.buttonOk.SetActive(false);
        msgDlg.onClickClose += onClickClose;
        msgDlg.buttonConfirmationTrue.SetActive(false);
        msgDlg.buttonConfirmationFalse.SetActive(false);

        originalTimeScale = Time.timeScale;
        Time.timeScale = 0;
    }

    static MessageDialog CreateMessageDialog()
    {
        // Each call loads and instantiates a fresh copy of the prefab from a Resources folder, so
        // several dialogs can be open at once. Resources.Load returns null for a missing path,
        // which makes Instantiate throw.
        GameObject canvasMessageDialog = (GameObject)GameObject.Instantiate(Resources.Load("MessageDialog/CanvasMessageDialog"));

        return canvasMessageDialog.GetComponent<MessageDialog>();
    }
}
