/*
 * Shows a CPF-formatted copy of an InputField's text and checks the CPF when editing ends. Setup
 * clones the field's text component into a visible overlay, hides the original and hooks the
 * field's change and end-edit events. OnValueChanged rewrites the overlay on every keystroke.
 * OnEndEdit validates the overlay's formatted text with the check-digit routine, reports through
 * onValidationFinished and shows a message dialog on failure.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldMask : MonoBehaviour 
{
    public delegate void OnValidationFinished(bool value);
    /// <summary>
    /// OnEndEdit invokes this directly with the result, so it must be assigned before an edit with
    /// non-empty text ends; an unassigned delegate throws NullReferenceException.
    /// </summary>
    public OnValidationFinished onValidationFinished;

    private Text textDefault;
    private Text textMask;
    private InputField inputField;

    /// <summary>
    /// Weights for the check-digit sums. calcularDigito aligns them to the right end, so 9 digits
    /// use 10 down to 2 and 10 digits use 11 down to 2.
    /// </summary>
    private int[] pesoCPF = { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 };

    void Start()
    {
        Setup();
    }

    /// <summary>
    /// The textMask guard means repeated calls from Start and UpdateField create one overlay and
    /// register each listener once.
    /// </summary>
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

            inputField.onEndEdit.AddListener((string a) =>
            {
                OnEndEdit();
            }
            );

            // Alpha 0 makes the original text invisible but leaves it editable, so the user sees
            // only the masked copy drawn over it.
            textDefault.color = new Color(1, 1, 1, 0);
        }
    }

    /// <summary>
    /// For text set from code: ensures setup has run, rebuilds the overlay and runs validation,
    /// which invokes onValidationFinished or shows the dialog just as a finished edit would.
    /// </summary>
    public void UpdateField()
    {
        Setup();
        OnValueChanged();
        OnEndEdit();
    }

    public void OnValueChanged()
    {
        // The overlay is rebuilt from the raw field text each time, so punctuation never
        // accumulates; each insert shifts later positions by one, which is why they run in this
        // order.
        textMask.text = inputField.text.Trim();

        if (textMask.text.Trim().Length > 3)
        {
            textMask.text = textMask.text.Insert(3, ".");
        }

        if (textMask.text.Trim().Length > 7)
        {
            textMask.text = textMask.text.Insert(7, ".");
        }

        if (textMask.text.Trim().Length > 11)
        {
            // For the 11 digits 11144477735 the three inserts give 111.44477735, then
            // 111.444.77735, then 111.444.777-35; shorter input stops at the last threshold it
            // passes.
            textMask.text = textMask.text.Insert(11, "-");
        }
    }
    
    public void OnEndEdit()
    {
        // Reads the overlay rather than the field, so validation sees the formatted text; empty
        // text returns without calling onValidationFinished.
        string text = textMask.text.Trim();

        if (text.Equals(string.Empty))
        {
            return;
        }
                
        // Ten formatted values made of one repeated digit are rejected up front.
        if (!text.Equals("000.000.000-00") && !text.Equals("111.111.111-11") && !text.Equals("222.222.222-22") &&
           !text.Equals("333.333.333-33") && !text.Equals("444.444.444-44") && !text.Equals("555.555.555-55") &&
           !text.Equals("666.666.666-66") && !text.Equals("777.777.777-77") && !text.Equals("888.888.888-88") &&
           !text.Equals("999.999.999-99"))
        {
            // Only a fully formatted 14-character value is checked; anything longer or shorter
            // falls through to the failure path.
            if (text.Length == 14)
            {
                // Removing the punctuation leaves the 11 digits that isValidCPF expects.
                string tmp = text.Replace(".", string.Empty);
                tmp = tmp.Replace("-", string.Empty);
                                
                Debug.Log(text);
                
                if (isValidCPF(tmp))
                {
                    onValidationFinished(true);
                    return;
                }
            }
        }
                
        // Reached by every non-empty value that does not pass, so the callback gets false and the
        // dialog quotes the formatted text.
        onValidationFinished(false);
        MessageDialogCreator.ShowMessageDialog(string.Empty, "Este CPF: " + text + " não me parece ser válido !", "Ok", null, null);
    }

    /// <summary>
    /// Weighted-sum check digit: each digit is multiplied by its right-aligned weight, the result
    /// is 11 minus the sum mod 11, and 10 or 11 maps to 0. A non-digit character makes int.Parse
    /// throw FormatException.
    /// </summary>
    private int calcularDigito(string str, int[] peso)
    {
        int soma = 0;
        int digito = 0;
        for (int indiceDoPeso = str.Length - 1; indiceDoPeso >= 0; indiceDoPeso--)
        {
            digito = int.Parse(str.Substring(indiceDoPeso, 1));
            soma += digito * peso[peso.Length - str.Length + indiceDoPeso];
        }

        soma = 11 - (soma % 11);

        return soma > 9 ? 0 : soma;
    }

    private bool isValidCPF(string cpf)
    {
        if (cpf == null || cpf.Length != 11)
        {
            return false;
        }

        // For 111444777 the first sum is 162; 162 mod 11 is 8, giving digit 3. With 1114447773 the
        // sum is 204; 204 mod 11 is 6, giving 5, so 11144477735 passes.
        int digit1 = this.calcularDigito(cpf.Substring(0, 9), pesoCPF);
        int digit2 = this.calcularDigito(cpf.Substring(0, 9) + digit1, pesoCPF);

        // Valid only when the two recomputed digits equal the last two given.
        return cpf.Equals(cpf.Substring(0, 9) + digit1 + digit2);
    }
}
