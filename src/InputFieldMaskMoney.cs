/*
 * Shows an InputField's digits as a Brazilian-real amount in a cloned overlay and regroups them on
 * every change. Setup builds the overlay once and hooks only value changes, so nothing is
 * validated. UpdateField reruns setup and formatting for text set from code.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldMaskMoney : MonoBehaviour 
{
    public delegate void OnValidationFinished(bool value);
    public OnValidationFinished onValidationFinished;
    
    private Text textDefault;
    private Text textMask;
    private InputField inputField;

    void Start()
    {
        Setup();
    }
    
    public void Setup()
    {
        if (textMask == null)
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

            textDefault.color = new Color(1, 1, 1, 0);
        }
    }

    public void UpdateField()
    {
        Setup();
        OnValueChanged();
    }
    
    public void OnValueChanged()
    {
        textMask.text = inputField.text.Trim();

        if (textMask.text.Trim().Length > 2)
        {
            // Positions count from the end: the comma goes before the last two digits, and each
            // dot before the last 6 and then 10 characters. So 1234567 becomes 12345,67, then
            // 12.345,67, before the prefix is added.
            textMask.text = textMask.text.Insert(textMask.text.Trim().Length - 2, ",");
        }
        
        if (textMask.text.Trim().Length > 6)
        {
            textMask.text = textMask.text.Insert(textMask.text.Trim().Length - 6, ".");
        }
        
        // Only two thousands separators are inserted; longer amounts keep their leading digits
        // ungrouped.
        if (textMask.text.Trim().Length > 10)
        {
            textMask.text = textMask.text.Insert(textMask.text.Trim().Length - 10, ".");
        }
        
        // Tested on the raw field text, so an empty field leaves the overlay empty instead of
        // showing a bare R$.
        if (inputField.text.Trim().Length > 0)
        {
            textMask.text = "R$" + textMask.text;
        }
        else
        {
            textMask.text = string.Empty;
        }
    }
}
