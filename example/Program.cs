// The start: does the part of Unity's scene and player. It builds in code what the scene file holds (the
// services, the panels, the loading panel and one input field with each mask), registers the dialog prefab,
// runs the engine stand-in's loop and takes the commands of shared/design.md from standard input.
// Its argument is the IP provider's address (AppInfo.urlGetAddrss).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Monta has to run before Executa or Mostra, since both work only on the objects Monta creates.
/// </summary>
public static class Cena
{
    // the method that each button's listener calls in the scene, on the button's object or an ancestor
    private static readonly Dictionary<string, string> cliques = new Dictionary<string, string>
    {
        { "buttonLogin", "onButtonLoginClicked" },
        { "buttonConectionTest", "onButtonConectionTest" },
        { "buttonEvento", "onButtonEventoClicked" },
        { "buttonEvento1", "onButtonEvento1Clicked" },
        { "buttonEvento2", "onButtonEvento2Clicked" },
        { "buttonEnviar", "onButtonEnviarClicked" },
        { "buttonMenos1", "onButtonMenos1" },
        { "buttonMenos3", "onButtonMenos3" },
        { "buttonReset", "onButtonResetClicked" },
        { "buttonBack", "onButtonBackClicked" },
        { "buttonOk", "onButtonOkClicked buttonOkOnClicked" },
        { "buttonClose", "onButtonCloseClicked" },
        { "buttonConfirmationTrue", "onButtonConfirmationTrueClicked" },
        { "buttonConfirmationFalse", "onButtonConfirmationFalseClicked" }
    };

    /// <summary>
    /// Reset comes first, so a second build starts from an empty scene with no pending Invokes or
    /// coroutines and a time scale of 1.
    /// </summary>
    public static void Monta()
    {
        PlayerLoop.Reset();
        GameObject servicos = new GameObject("Servicos");
        servicos.AddComponent<PacServicesAPI>();
        servicos.AddComponent<PacServicesMobileAPI>();

        GameObject canvas = new GameObject("Canvas");
        // The canvas is kept inactive while it is filled, so AddComponent wakes none of the
        // scripts under it before Liga has set their fields.
        canvas.SetActive(false);
        // The extra names add Button objects under the panel, so click commands can find them by
        // name.
        GameObject panelLogin = Painel<PanelLoginCtrl>("PanelLogin", canvas, "buttonConectionTest");
        GameObject panelSelecao = Painel<PanelSelecaoCtrl>("PanelSelecao", canvas);
        GameObject panelNotas = Painel<PanelNotasCtrl>("PanelNotas", canvas, "buttonMenos1", "buttonMenos3", "buttonReset", "buttonBack");
        PanelNotasCtrl notas = panelNotas.GetComponent<PanelNotasCtrl>();
        // Liga creates these objects active, so they are switched off here, before the panel is
        // first shown.
        notas.led1Ligado.gameObject.SetActive(false);
        notas.led2Ligado.gameObject.SetActive(false);
        notas.led3Lgado.gameObject.SetActive(false);
        panelSelecao.SetActive(false);
        panelNotas.SetActive(false);
        canvas.AddComponent<PanelManager>().panels = new[] { panelLogin, panelSelecao, panelNotas };
        // Liga creates panelLoading active, so it is hidden here until Show is called.
        Liga(canvas.AddComponent<PanelLoadingController>()).panelLoading.SetActive(false);

        GameObject mascaras = Objeto("PanelMascaras", canvas);
        Elemento(typeof(InputField), "IFCPF", mascaras).gameObject.AddComponent<InputFieldMask>().onValidationFinished = (valido) =>
        {
            Debug.Log("CPF válido: " + valido);
        };
        InputFieldMaskDate data = Liga(Elemento(typeof(InputField), "IFData", mascaras).gameObject.AddComponent<InputFieldMaskDate>());
        // Liga put these two beside messageBox under IFData. Moved inside it, they hide and show
        // with it, and a click on buttonOk still reaches the mask script two levels up.
        data.messageBoxLabel.transform.SetParent(data.messageBox.transform);
        data.buttonOk.transform.SetParent(data.messageBox.transform);
        data.messageBox.SetActive(false);
        Elemento(typeof(InputField), "IFDinheiro", mascaras).gameObject.AddComponent<InputFieldMaskMoney>();
        Elemento(typeof(InputField), "IFNumero", mascaras).gameObject.AddComponent<InputFieldMaskNumber>();
        Elemento(typeof(InputField), "IFTelefone", mascaras).gameObject.AddComponent<InputFieldMaskPhone>();

        GameObject prefab = new GameObject("CanvasMessageDialog");
        MessageDialog dialogo = Liga(prefab.AddComponent<MessageDialog>());
        dialogo.textButtonOk.transform.SetParent(dialogo.buttonOk.transform);
        dialogo.textButtonConfirmationTrue.transform.SetParent(dialogo.buttonConfirmationTrue.transform);
        dialogo.textButtonConfirmationFalse.transform.SetParent(dialogo.buttonConfirmationFalse.transform);
        // Register takes the prefab out of the scene, so Find and Mostra never see it; only copies
        // of it are shown.
        Resources.Register("MessageDialog/CanvasMessageDialog", prefab);

        // Sends Awake and then OnEnable, depth first, to the scripts whose objects are now active
        // in the hierarchy. Hidden panels get theirs when they are activated, and Start waits for
        // PlayerLoop.Run.
        canvas.SetActive(true);
    }

    private static GameObject Painel<T>(string nome, GameObject pai, params string[] botoes) where T : MonoBehaviour
    {
        GameObject painel = Objeto(nome, pai);
        Liga(painel.AddComponent<T>());
        foreach (string botao in botoes)
        {
            Elemento(typeof(Button), botao, painel);
        }
        return painel;
    }

    // each field of the script gets an object named after it
    private static T Liga<T>(T script) where T : MonoBehaviour
    {
        // GetFields() sees only public fields; those of any type other than GameObject or a
        // Component subclass are left untouched.
        foreach (FieldInfo campo in typeof(T).GetFields())
        {
            if (campo.FieldType == typeof(GameObject))
            {
                GameObject objeto = Objeto(campo.Name, script.gameObject);
                // The Button lets Executa check interactable and lets Mostra list the object as a
                // button; without one, a click still proceeds.
                if (campo.Name.StartsWith("button"))
                {
                    objeto.AddComponent<Button>();
                }
                campo.SetValue(script, objeto);
            }
            else if (campo.FieldType.IsSubclassOf(typeof(Component)))
            {
                campo.SetValue(script, Elemento(campo.FieldType, campo.Name, script.gameObject));
            }
        }
        return script;
    }

    private static GameObject Objeto(string nome, GameObject pai)
    {
        GameObject objeto = new GameObject(nome);
        objeto.transform.SetParent(pai.transform);
        return objeto;
    }

    private static Component Elemento(Type tipo, string nome, GameObject pai)
    {
        Component elemento = Objeto(nome, pai).AddComponent(tipo);
        // Setting InputField.text writes to textComponent, so every field needs this Text child;
        // Mostra skips that child when printing.
        if (elemento is InputField campo)
        {
            campo.textComponent = Objeto("Text", elemento.gameObject).AddComponent<Text>();
        }
        return elemento;
    }

    public static void Executa(string linha)
    {
        // The line is split into at most three parts, so a typed text keeps its spaces: "type
        // IFNumero 1 2 3" gives the name IFNumero and the text "1 2 3".
        string[] partes = linha.Trim().Split(' ', 3);
        // Find only sees active objects, so the controls of a hidden panel count as not found.
        GameObject objeto = GameObject.Find(partes.ElementAtOrDefault(1) ?? string.Empty);
        switch (partes[0])
        {
            case "type" when objeto?.GetComponent<InputField>() != null:
                InputField campo = objeto.GetComponent<InputField>();
                // Setting text raises onValueChanged; onEndEdit then gets the text as read back,
                // which a listener may already have rewritten.
                campo.text = partes.ElementAtOrDefault(2) ?? string.Empty;
                campo.onEndEdit.Invoke(campo.text);
                break;
            case "click" when objeto != null && cliques.ContainsKey(objeto.name):
                // Comparing with false separates a disabled Button from an object with no Button
                // at all, which is still clicked.
                if (objeto.GetComponent<Button>()?.interactable == false)
                {
                    Console.WriteLine("O botão " + objeto.name + " está desligado.");
                    return;
                }
                foreach (string metodo in cliques[objeto.name].Split(' '))
                {
                    // Each name is tried on the button's own scripts and then on each ancestor's,
                    // which is how a panel script above the button gets the click.
                    objeto.SendMessageUpwards(metodo);
                }
                break;
            // The number is parsed with the invariant culture, so "wait 1.5" works under any
            // locale; returning here skips the extra tenth of a second.
            case "wait" when float.TryParse(partes.ElementAtOrDefault(1), NumberStyles.Float, CultureInfo.InvariantCulture, out float segundos):
                PlayerLoop.Run(segundos);
                return;
            case "show":
                Console.Write(Mostra());
                return;
            default:
                Console.WriteLine("Comando inválido ou objeto não encontrado: " + linha + " (type NOME TEXTO, click NOME, wait SEGUNDOS, show)");
                return;
        }
        // After type or click, five frames of 0.02 s run, so Start, FixedUpdate, due Invokes and
        // coroutines react before the next command.
        PlayerLoop.Run(0.1f);
    }

    // each active panel and dialog with its visible texts, input fields, buttons and images
    public static string Mostra()
    {
        StringBuilder tela = new StringBuilder();
        // Roots come oldest first; destroyed objects and registered prefabs have left the scene
        // and never appear.
        foreach (GameObject raiz in PlayerLoop.Objects.Where(g => g.transform.parent == null && g.activeSelf))
        {
            Descreve(raiz, 0, tela);
        }
        return tela.ToString();
    }

    /// <summary>
    /// Writes one line per object, indented two spaces per level, with its kind set by the first of
    /// InputField, Button, Image or Text found; an object with none of them prints only its name.
    /// </summary>
    private static void Descreve(GameObject objeto, int nivel, StringBuilder tela)
    {
        string linha = objeto.name;
        InputField campo = objeto.GetComponent<InputField>();
        Button botao = objeto.GetComponent<Button>();
        Image imagem = objeto.GetComponent<Image>();
        Text texto = objeto.GetComponent<Text>();
        if (campo != null)
        {
            linha = "campo " + objeto.name + ": " + campo.text;
        }
        else if (botao != null)
        {
            linha = "botão " + objeto.name + (botao.interactable ? string.Empty : " (desligado)");
        }
        else if (imagem != null)
        {
            // With a sprite, the texture size follows the name, as in "imagem X 64x48".
            linha = "imagem " + objeto.name + (imagem.sprite == null ? string.Empty : " " + imagem.sprite.texture.width + "x" + imagem.sprite.texture.height);
        }
        else if (texto != null)
        {
            // A transparent or empty Text, or the parent field's own textComponent (already shown
            // on its campo line), is skipped together with all its children.
            if (texto.color.a == 0 || texto.text == string.Empty || texto == objeto.transform.parent?.GetComponent<InputField>()?.textComponent)
            {
                return;
            }
            linha = "texto " + objeto.name + ": " + texto.text.Replace("\n", " ");
        }
        tela.AppendLine(new string(' ', 2 * nivel) + linha);
        foreach (Transform filho in objeto.transform)
        {
            // Children without activeSelf are skipped, so a hidden branch vanishes entirely.
            if (filho.gameObject.activeSelf)
            {
                Descreve(filho.gameObject, nivel + 1, tela);
            }
        }
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        AppInfo.urlGetAddrss = args.Length > 0 ? args[0] : "http://127.0.0.1:8080";
        Cena.Monta();
        // Half a second (25 frames) runs before the first command, so Start and any early Invokes
        // and coroutines have already happened.
        PlayerLoop.Run(0.5f);
        string linha;
        while ((linha = Console.ReadLine()) != null)
        {
            try
            {
                Cena.Executa(linha);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }
}
