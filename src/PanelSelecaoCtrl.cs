/*
 * Lets the user pick one of up to three events stored in JuradoInfo, showing a button for each
 * event code that is set each time the panel is enabled. A click stores the chosen code and starts
 * two chained requests. The first reads the event's type and category into JuradoInfo and saves
 * it. The second loads the athlete record into UserInfo and switches to PanelNotas. The loading
 * panel stays up during each request, and a failure at either step shows a message dialog instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSelecaoCtrl : MonoBehaviour
{
    public Button buttonEvento;
    public Button buttonEvento1;
    public Button buttonEvento2;
    public Text TxEvento;
    public Text TxEvento1;
    public Text TxEvento2;

    void OnEnable()
    {
        JuradoInfo jurado = JuradoInfo.getJuradoInfo();
        mostraEvento(buttonEvento, TxEvento, jurado.codigoEvento, jurado.nomeEvento);
        mostraEvento(buttonEvento1, TxEvento1, jurado.codigoEvento_1, jurado.nomeEvento_1);
        mostraEvento(buttonEvento2, TxEvento2, jurado.codigoEvento_2, jurado.nomeEvento_2);
    }

    private void mostraEvento(Button button, Text texto, string codigo, string nome)
    {
        // The button is hidden when its code is null or empty, but the label is set either way.
        button.gameObject.SetActive(!string.IsNullOrEmpty(codigo));
        texto.text = nome;
    }

    public void onButtonEventoClicked()
    {
        escolheEvento(JuradoInfo.getJuradoInfo().codigoEvento);
    }

    public void onButtonEvento1Clicked()
    {
        escolheEvento(JuradoInfo.getJuradoInfo().codigoEvento_1);
    }

    public void onButtonEvento2Clicked()
    {
        escolheEvento(JuradoInfo.getJuradoInfo().codigoEvento_2);
    }

    private void escolheEvento(string codigo)
    {
        JuradoInfo jurado = JuradoInfo.getJuradoInfo();
        jurado.codigoEventoEscolhido = codigo;

        // Placeholders are replaced one at a time; a null value such as an unset sessionId simply
        // removes its placeholder.
        string url = ProtocalCommand.GET_EVENTO_POOMSE.Replace("#USER_ID#", PacServicesAPI.sessionId);
        url = url.Replace("#COD_EVENTO#", codigo);
        url = url.Replace("#ESTADO#", jurado.estadoId);
        PanelLoadingController.Show();
        PacServicesAPI.GetAPI().Get(url, (response) =>
        {
            // The loading panel is hidden before the response is parsed, so a parse that throws
            // cannot leave it showing.
            PanelLoadingController.Hide();
            Debug.Log("Response: " + response);

            QueryStringParser.Init(response);
            // Contains rather than equality, so any STATUS holding SUCCESS is accepted.
            if (QueryStringParser.GetString("STATUS").Contains("SUCCESS"))
            {
                jurado.tipoEvento = QueryStringParser.GetString("TIPO_EVENTO");
                jurado.categoriaEvento = QueryStringParser.GetString("CATEGORIA");
                jurado.save();
                // The athlete request uses tipoEvento and categoriaEvento, so it starts only here,
                // after both are stored.
                carregaAtleta();
            }
            else
            {
                respostaFalhou();
            }
        });
    }

    private void carregaAtleta()
    {
        string url = ProtocalCommand.GET_ATLETA_POOMSE.Replace("#USER_ID#", PacServicesAPI.sessionId);
        url = url.Replace("#ESTADO#", JuradoInfo.getJuradoInfo().estadoId);
        url = url.Replace("#COD_EVENTO#", JuradoInfo.getJuradoInfo().codigoEventoEscolhido);
        url = url.Replace("#TIPO_EVENTO#", JuradoInfo.getJuradoInfo().tipoEvento);
        url = url.Replace("#CATEGORIA#", JuradoInfo.getJuradoInfo().categoriaEvento);
        PanelLoadingController.Show();
        PacServicesAPI.GetAPI().Get(url, (response) =>
        {
            PanelLoadingController.Hide();
            Debug.Log("Response: " + response);

            QueryStringParser.Init(response);
            if (QueryStringParser.GetString("STATUS").Contains("SUCCESS"))
            {
                UserInfo.getUserInfo().FromJSON(QueryStringParser.GetString("FILIADO"));
                UserInfo.getUserInfo().save();
                PanelManager.showPanel("PanelNotas");
            }
            else
            {
                respostaFalhou();
            }
        });
    }

    private void respostaFalhou()
    {
        // QueryStringParser still holds the response that just failed, so this reads that
        // request's ERROR.
        if (QueryStringParser.GetString("ERROR").Contains("REGISTRO_NOT_FOUND"))
        {
            MessageDialogCreator.ShowMessageDialog("", "Final do Evento", "Ok", null, null);
        }
        else
        {
            MessageDialogCreator.ShowMessageDialog("", "Problemas ao carregar o Atleta.\nPor favor verifique sua conexão com Internet.", "Ok", null, null);
        }
    }
}
