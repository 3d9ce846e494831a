/*
 * Displays an InputField's digits as a phone number, with the area code in parentheses and a
 * hyphen, in a cloned overlay above the hidden original. Setup creates the overlay once but
 * reformats on every call, and value changes keep it current.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldMaskPhone : MonoBehaviour 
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
        
        // This sits outside the guard, so each Setup call refreshes the overlay from the current
        // field text.
        OnValueChanged();
    }
    
    public void OnValueChanged()
    {
        textMask.text = inputField.text.Trim();
        
        if (textMask.text.Trim().Length > 0)
        {
            textMask.text = textMask.text.Insert(0, "(");
        }
        
        if (textMask.text.Trim().Length > 3)
        {
            // Index 3 counts the opening parenthesis, so the closing one encloses the first two
            // digits.
            textMask.text = textMask.text.Insert(3, ")");
        }
        
        if (textMask.text.Trim().Length > 9)
        {
            // 12345678901 becomes (12345678901, then (12)345678901, then (12)34567-8901. The
            // hyphen lands after the fifth digit following the area code, so ten digits give
            // (12)34567-890.
            textMask.text = textMask.text.Insert(9, "-");
        }
    }
}
