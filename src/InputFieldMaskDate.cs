/*
 * Formats an InputField's text as a DD/MM/YYYY date in a cloned overlay while the user types. When
 * editing ends, it checks the date and shows the scene's message box if the date is not valid.
 * Start builds the overlay and hooks both events with no guard, so setup runs once per component
 * start. OnEndEdit parses the overlay's formatted text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InputFieldMaskDate : MonoBehaviour 
{
    private Text textDefault;
    private Text textMask;
    private InputField inputField;

    /// <summary>
    /// Scene objects assigned in the Inspector. OnEndEdit writes the label and activates the box
    /// and its OK button; buttonOkOnClicked hides the box.
    /// </summary>
    public GameObject messageBox;
    public Text messageBoxLabel;
    public GameObject buttonOk;
    
    void Start()
    {
        inputField = this.gameObject.GetComponent<InputField>();
        this.textDefault = inputField.textComponent;
        
        GameObject textMask = GameObject.Instantiate(textDefault.gameObject);
        textMask.name = "TextMask";
        textMask.transform.SetParent(textDefault.transform.parent, false);
        textMask.transform.position = textDefault.transform.position;
        textMask.transform.rotation = textDefault.transform.rotation;
        
        this.textMask = textMask.GetComponent<Text>();
        
        inputField.onValueChanged.AddListener((string a) =>
                                                {
                OnValueChanged();
            }
            );
        
        inputField.onEndEdit.AddListener((string a) =>
                                                {
                OnEndEdit();
            }
            );
        
        textDefault.color = new Color(1, 1, 1, 0);
    }

    public void OnValueChanged()
    {
        textMask.text = inputField.text.Trim();

        if (textMask.text.Trim().Length > 2)
        {
            // Input 25122020 becomes 25/122020, then 25/12/2020; the second insert's index already
            // counts the first slash.
            textMask.text = textMask.text.Insert(2, "/");
        }
        
        if (textMask.text.Trim().Length > 5)
        {
            textMask.text = textMask.text.Insert(5, "/");
        }
    }

    public void OnEndEdit()
    {		
        string text = textMask.text.Trim();
        int[] daysOfMont = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
        int dia, mes, ano;
        
        // Empty text returns without any message.
        if (text.Equals(string.Empty))
        {
            return;
        }
        		
        if (text.Length == 10)
        {
            try 
            {
                dia = int.Parse(text.Substring(0, 2)); 
                mes = int.Parse(text.Substring(3, 2)); 
                ano = int.Parse(text.Substring(6, 4)); 
                
                // Month is range-checked before it indexes daysOfMont, relying on &&
                // short-circuiting. February gains a day in leap years, so 29/02/2024 passes and
                // 29/02/2023 fails; years up to 1920 are rejected.
                if (mes > 0 && mes <= 12 && dia > 0 && dia <= daysOfMont[mes-1] + (mes == 2 && DateTime.IsLeapYear(ano) ? 1 : 0) && (ano > 1920))
                {
                    return;
                }
                
            }
            catch (Exception error)
            {
                // A non-numeric part makes int.Parse throw; the exception is logged and control
                // falls through to the message below.
                Debug.Log(error.ToString());
            } 
        }

        // Reached for a wrong length, a parse error or an out-of-range date.
        messageBoxLabel.text = "Esta Data: " + text + "\nnão parece ser válida !\nFormato esperado Data: DD/MM/AAAA";
        messageBox.SetActive(true);
        buttonOk.SetActive(true);
    }
        
    public void buttonOkOnClicked()
    {
        messageBox.SetActive(false);
    }
}
