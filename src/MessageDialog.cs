/*
 * A dialog whose four buttons each close it and then call the matching callback, if one is set,
 * with the data object stored on the dialog. Closing sets Time.timeScale back to
 * MessageDialogCreator.originalTimeScale and destroys the dialog's object, so whoever opens the
 * dialog must set that value, data and the callbacks before any click.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageDialog : MonoBehaviour
{
    public delegate void OnConfirmationTrue(object data);
    public delegate void OnConfirmationFalse(object data);
    public delegate void OnClickOk(object data);
    public delegate void OnClickClose(object data);

    public Text textTitle;
    public Text textMessage;
    public Text textButtonOk;
    public Text textButtonConfirmationTrue;
    public Text textButtonConfirmationFalse;
    public GameObject buttonOk;
    public GameObject buttonClose;
    public GameObject buttonConfirmationTrue;
    public GameObject buttonConfirmationFalse;

    public object data;
    public OnConfirmationTrue onConfirmationTrue;
    public OnConfirmationFalse onConfirmationFalse;
    public OnClickOk onClickOk;
    public OnClickClose onClickClose;

    /// <summary>
    /// Fecha runs before the callback, so a callback that opens another dialog does so after this
    /// one is destroyed and time is restored.
    /// </summary>
    public void onButtonOkClicked()
    {
        Fecha();
        if (onClickOk != null)
        {
            onClickOk(data);
        }
    }

    public void onButtonCloseClicked()
    {
        Fecha();
        if (onClickClose != null)
        {
            onClickClose(data);
        }
    }

    public void onButtonConfirmationTrueClicked()
    {
        Fecha();
        if (onConfirmationTrue != null)
        {
            onConfirmationTrue(data);
        }
    }

    public void onButtonConfirmationFalseClicked()
    {
        Fecha();
        if (onConfirmationFalse != null)
        {
            onConfirmationFalse(data);
        }
    }

    private void Fecha()
    {
        Time.timeScale = MessageDialogCreator.originalTimeScale;
        Destroy(gameObject);
    }
}
