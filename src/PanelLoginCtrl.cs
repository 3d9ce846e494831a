/*
 * Fills the login form from the stored judge data, keeps the login button enabled only while both
 * fields hold non-blank text, and sends the credentials to the server. InitFields loads the data a
 * quarter second after Start, and the login handler writes into that same shared JuradoInfo
 * object. A response whose STATUS contains SUCCESS replaces the judge data with the FILIADO
 * payload, saves it and opens the selection panel. A separate button only checks that the server
 * answers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelLoginCtrl : MonoBehaviour
{
    public Button buttonLogin;
    public InputField IFLogin;
    public InputField IFPassword;
    public InputField IFIP;
    JuradoInfo jurado;
    void Start()
    {
        Invoke("InitFields", 0.25f);
    }

    private void InitFields()
    {
        jurado = JuradoInfo.getJuradoInfo();
        jurado.load();
        IFLogin.text = jurado.regNornevelAvaliador;
        IFPassword.text = jurado.senha;
        buttonLogin.interactable = jurado.regNornevelAvaliador.Trim() != string.Empty && jurado.senha.Trim() != string.Empty;
    }
    public void FixedUpdate()
    {
        // Rechecked on every physics step, so editing either field toggles the button; text made
        // only of whitespace counts as empty.
        buttonLogin.interactable = IFLogin.text.Trim() != string.Empty && IFPassword.text.Trim() != string.Empty;
    }

    public void onButtonLoginClicked()
    {
        jurado.regNornevelAvaliador = IFLogin.text;
        jurado.senha = IFPassword.text;
        
        string url = ProtocalCommand.USER_LOGIN_POOMSE.Replace("#USER_ID#", PacServicesAPI.sessionId);
        // Login and password are percent-escaped so characters such as & or spaces cannot break
        // the request string.
        url = url.Replace("#LOGIN#", Uri.EscapeDataString(jurado.regNornevelAvaliador));
        url = url.Replace("#SENHA#", Uri.EscapeDataString(jurado.senha));
        url = url.Replace("#ESTADO#", "0");
        PanelLoadingController.Show();
        PacServicesAPI.GetAPI().Get(url, (response) =>
        {
            PanelLoadingController.Hide();
            Debug.Log("Response: " + response);

            QueryStringParser.Init(response);
            if (QueryStringParser.GetString("STATUS").Contains("SUCCESS"))
            {
                jurado.FromJSON(QueryStringParser.GetString("FILIADO"));
                jurado.save();
                PanelManager.showPanel("PanelSelecao");
            }
            else
            {
                MessageDialogCreator.ShowMessageDialog("", "Registro ou senha Inválidos.\nPor favor verifique os dados digitados.", "Ok", null, null);
            }
        });
    }
    public void onButtonConectionTest()
    {
        PacServicesAPI.GetAPI().Get(ProtocalCommand.HELLO.Replace("#GAME_ID#", AppInfo.appNameID), (response) =>
        {
            QueryStringParser.Init(response);
            if (QueryStringParser.GetString("STATUS") == PacServicesAPI.REQUEST_SUCCESS)
            {
                MessageDialogCreator.ShowMessageDialog("", "Conexão OK", "Ok", null, null);
            }
            else
            {
                MessageDialogCreator.ShowMessageDialog("", "Sem conexão com o servidor.", "Ok", null, null);
            }
        });
    }
    
    
}
