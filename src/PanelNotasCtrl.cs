/*
 * Shows the current athlete to a judge, lets the judge lower a score from 10.00 in steps of 0.1 or
 * 0.3 down to a floor of 5.00, and submits that score to the server. Each time the panel is
 * enabled, InitFields reads the shared UserInfo and JuradoInfo after a quarter second, shows or
 * hides fields by event type, and asks the server whether this judge already voted. After a
 * submit, or when an earlier vote is found, esperaMedia polls every five seconds and lights one of
 * three LEDs as scores arrive, until a round is complete and its average is shown. Dialog
 * callbacks then either load the next athlete, which reruns InitFields, or return to the selection
 * panel.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class PanelNotasCtrl : MonoBehaviour
{
    public Button buttonEnviar;
    /// <summary>
    /// Holds the score as two-decimal text with a dot, e.g. "9.70"; the same text is shown to the
    /// judge and placed as-is into the submit request.
    /// </summary>
    public Text TxNota;

    public InputField IFCategoria;
    public Text TxTotalAtletas;
    /// <summary>
    /// Running position of the athlete in the event, read and incremented as text by proximoAtleta.
    /// </summary>
    public Text TxAtletasAtual;
    public InputField IFGraduacao;
    public InputField IFNomeAluno;
    public InputField IFAcademia;
    public InputField IFNomeDupla;
    public InputField IFNomeTrio;
    public Text txPoomse;
    public Image foto;
    public Image semFoto;
    public Image borda;
    public Text txJurado;
    public Image ledDesligado;
    /// <summary>
    /// The LED images turn on as the reported score count reaches 1, 2 and 3 and stay on until a
    /// completed round switches all three off together.
    /// </summary>
    public Image led1Ligado;
    public Image led2Ligado;
    public Image led3Lgado;
    
    /// <summary>
    /// Runs on every enable rather than once, so reopening the panel refreshes it from the stored
    /// data and repeats the already-voted check.
    /// </summary>
    void OnEnable()
    {
        Invoke("InitFields", 0.25f);
    }
    
    private void InitFields()
    {
        // Reloads the persisted athlete data before reading it, so values saved by proximoAtleta
        // are the ones displayed.
        UserInfo.getUserInfo().load();
        IFCategoria.text = UserInfo.getUserInfo().categoria;
        IFGraduacao.text = UserInfo.getUserInfo().graduacao;
        IFNomeAluno.text = UserInfo.getUserInfo().atletaName;
        IFAcademia.text = UserInfo.getUserInfo().academiaName;
        IFNomeDupla.text = UserInfo.getUserInfo().atletaName1;
        IFNomeTrio.text = UserInfo.getUserInfo().atletaName2;
        
        
        // tipoEvento is stored as text, so each enum member is cast to int and concatenated with
        // "" to get its numeric string for comparison.
        bool isIndividual = JuradoInfo.getJuradoInfo().tipoEvento == "" + (int)UserInfo.Eventos.Poomsae_Individual ||
                       JuradoInfo.getJuradoInfo().tipoEvento == "" + (int)UserInfo.Eventos.Kyopa_Poomsae_Individual;
        // Individual events show academy, category, grade and the photo border. Team events show
        // the partner name instead, and only trio events also show the third name.
        IFAcademia.gameObject.SetActive(isIndividual);
        IFCategoria.gameObject.SetActive(isIndividual);
        IFGraduacao.gameObject.SetActive(isIndividual);
        borda.gameObject.SetActive(isIndividual);
        IFNomeDupla.gameObject.SetActive(!isIndividual);
        IFNomeTrio.gameObject.SetActive(JuradoInfo.getJuradoInfo().tipoEvento == "" + (int)UserInfo.Eventos.Poomsae_Trio);

        // Individual shows the first poomsae name and Kyopa shows a fixed label. Any other type
        // also shows the first poomsae but hides both photo images, since the photo block below
        // runs only for individual events.
        if (JuradoInfo.getJuradoInfo().tipoEvento == "" + (int)UserInfo.Eventos.Poomsae_Individual)
        {
            txPoomse.text = UserInfo.getUserInfo().poomse1;
        }
        else if (JuradoInfo.getJuradoInfo().tipoEvento == "" + (int)UserInfo.Eventos.Kyopa_Poomsae_Individual)
        {
            txPoomse.text = "Kyopa";
        }
        else
        {
            txPoomse.text = UserInfo.getUserInfo().poomse1;
            foto.gameObject.SetActive(false);
            semFoto.gameObject.SetActive(false);
        }

        if (isIndividual)
        {
            // A null or empty photo shows the placeholder image instead of the decoded one.
            if (UserInfo.getUserInfo().photo != null && UserInfo.getUserInfo().photo.Length > 0)
            {
                foto.gameObject.SetActive(true);
                semFoto.gameObject.SetActive(false);
                // LoadImage replaces the 2x2 placeholder size with the image's real dimensions.
                // The sprite covers the whole texture, with a centred pivot and 100 pixels per
                // unit.
                Texture2D texture = new Texture2D(2, 2);
                Debug.Log("Foto size: " + UserInfo.getUserInfo().getPhotoBytes().Length);
                texture.LoadImage(UserInfo.getUserInfo().getPhotoBytes());
                Debug.Log("Photo: " + texture + " - " + texture.format + " - " + texture.name + " - " +
                          texture.height + " - " + texture.width);
                foto.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
            }
            else
            {
                foto.gameObject.SetActive(false);
                semFoto.gameObject.SetActive(true);
            }
        }

        txJurado.text = JuradoInfo.getJuradoInfo().nomeAvaliador;
        
        TxTotalAtletas.text = JuradoInfo.getJuradoInfo().totalATetas;
        // Every athlete starts at the maximum score; the minus buttons lower it from here.
        TxNota.text = "10.00";

        // Must run after the fields are filled, because a previous vote found on the server
        // overwrites TxNota and disables sending.
        testaJuradoVotou();
    }

    public void onButtonEnviarClicked()
    {
        // Only "Confirmar" continues to the submit; "Corrigir" just closes the dialog so the score
        // can be changed.
        MessageDialogCreator.ShowMessageDialog("", "Confirma o Envio da nota:"+TxNota.text, "Confirmar", "Corrigir", OnButtonMessageDialogConfirmarClicked, null, null);
    }

    /// <summary>
    /// Sends the displayed score text together with the state, the athlete's registration id and
    /// the judge id. On success, the send button is disabled until an average arrives, and closing
    /// the dialog starts polling. On failure the button stays enabled, so the judge can retry.
    /// </summary>
    public void OnButtonMessageDialogConfirmarClicked(object data)
    {
        string url = ProtocalCommand.SET_NOTA_ATLETA_POOMSE.Replace("#USER_ID#", PacServicesAPI.sessionId);
        url = url.Replace("#ESTADO#", UserInfo.getUserInfo().estadoId);
        url = url.Replace("#CUR_ID#", "" + UserInfo.getUserInfo().idRegistro);
        url = url.Replace("#JURADO_ID#", "" + JuradoInfo.getJuradoInfo().idAvaliador);
        url = url.Replace("#NOTA#",TxNota.text);
        PanelLoadingController.Show();
        PacServicesAPI.GetAPI().Get(url, (response) =>
        {
            PanelLoadingController.Hide();
            Debug.Log("Response: " + response);

            QueryStringParser.Init(response);
            if (QueryStringParser.GetString("STATUS").Contains("SUCCESS"))
            {
                MessageDialogCreator.ShowMessageDialog("", "Nota Registrada.", "Ok", onOkButtonClicked, null);
                buttonEnviar.interactable = false;
            }
            else
            {
                MessageDialogCreator.ShowMessageDialog("", "Problemas ao enviar a nota.\nPor favor verifique sua conexão com Internet.", "Ok", null, null);
            }

        });
        
    }

    private void onOkButtonClicked(object data)
    {
        // First poll after 0.1 s, then every 5 s until esperaMedia cancels it. testaJuradoVotou
        // also calls this with null when it finds an earlier vote.
        InvokeRepeating("esperaMedia",0.1f,5f);
    }

    /// <summary>
    /// Polls the score totals for the current athlete and updates the LEDs. The server reports
    /// per-round counts in TOTAL_NOTAS, TOTAL_NOTAS_FP and TOTAL_NOTAS_FP_1, with averages in
    /// MEDIA, MEDIA_FP and MEDIA_FP_1. A failed or non-SUCCESS response changes nothing, and the
    /// next poll tries again.
    /// </summary>
    private void esperaMedia()
    {
        string url = ProtocalCommand.GET_NOTA_ATLETA_POOMSE.Replace("#USER_ID#", PacServicesAPI.sessionId);
        url = url.Replace("#ESTADO#", UserInfo.getUserInfo().estadoId);
        url = url.Replace("#CUR_ID#", "" + UserInfo.getUserInfo().idRegistro);
        PanelLoadingController.Show();
        PacServicesAPI.GetAPI().Get(url, (response) =>
        {
            PanelLoadingController.Hide();
            Debug.Log("Response: " + response);

            QueryStringParser.Init(response);
            if (QueryStringParser.GetString("STATUS").Contains("SUCCESS"))
            {
                // Single-round mode applies when faiId is 10 or less, or when the event is Kyopa;
                // every other case uses up to three rounds, one per poomsae.
                if (UserInfo.getUserInfo().faiId <= 10 || JuradoInfo.getJuradoInfo().tipoEvento == "" + (int)UserInfo.Eventos.Kyopa_Poomsae_Individual)
                {
                    // Only the LED for the current count is switched on, but earlier ones stay lit
                    // from previous polls, so counts 1, 2 and 3 light the LEDs one after another.
                    switch (QueryStringParser.GetString("TOTAL_NOTAS"))
                    {
                        case "1":
                            led1Ligado.gameObject.SetActive(true);
                            break;
                        case "2":
                            led2Ligado.gameObject.SetActive(true);
                            break;
                        case "3":
                            led3Lgado.gameObject.SetActive(true);
                            break;
                    }
                    
                    // With three scores in, polling stops, the average is shown, and the LEDs
                    // reset. Pressing OK loads the next athlete through proximoAtleta.
                    if (QueryStringParser.GetString("TOTAL_NOTAS") == "3")
                    {
                        CancelInvoke("esperaMedia");
                        MessageDialogCreator.ShowMessageDialog("", "Média Final:\n"+QueryStringParser.GetString("MEDIA"), "Ok", proximoAtleta, null);
                        buttonEnviar.interactable = true;
                        led1Ligado.gameObject.SetActive(false);
                        led2Ligado.gameObject.SetActive(false);
                        led3Lgado.gameObject.SetActive(false);
                    }
                }
                else
                {
                        // Only the LEDs of the round in progress are lit. That is the first round
                        // until its count is "3", then the second until its count is "3", then the
                        // third.
                        if (QueryStringParser.GetString("TOTAL_NOTAS") != "3")
                        {
                            switch (QueryStringParser.GetString("TOTAL_NOTAS"))
                            {
                                case "1":
                                    led1Ligado.gameObject.SetActive(true);
                                    break;
                                case "2":
                                    led2Ligado.gameObject.SetActive(true);
                                    break;
                                case "3":
                                    led3Lgado.gameObject.SetActive(true);
                                    break;
                            }

                        } else if (QueryStringParser.GetString("TOTAL_NOTAS_FP") != "3")
                        {
                            switch (QueryStringParser.GetString("TOTAL_NOTAS_FP"))
                            {
                                case "1":
                                    led1Ligado.gameObject.SetActive(true);
                                    break;
                                case "2":
                                    led2Ligado.gameObject.SetActive(true);
                                    break;
                                case "3":
                                    led3Lgado.gameObject.SetActive(true);
                                    break;
                            }
                        }
                        else if (QueryStringParser.GetString("TOTAL_NOTAS_FP_1") != "3")
                        {
                            switch (QueryStringParser.GetString("TOTAL_NOTAS_FP_1"))
                            {
                                case "1":
                                    led1Ligado.gameObject.SetActive(true);
                                    break;
                                case "2":
                                    led2Ligado.gameObject.SetActive(true);
                                    break;
                                case "3":
                                    led3Lgado.gameObject.SetActive(true);
                                    break;
                            }
                        }

                    // Round one complete and round two not started: show the first average, reset
                    // the score to 10.00 and switch the label to the second poomsae. Polling stops
                    // here and starts again only after the judge submits the next score.
                    if (QueryStringParser.GetString("TOTAL_NOTAS") == "3" && QueryStringParser.GetString("TOTAL_NOTAS_FP") =="0")
                    {
                        CancelInvoke("esperaMedia");
                        MessageDialogCreator.ShowMessageDialog("", "Média 1 Poomsae:\n"+QueryStringParser.GetString("MEDIA"), "Ok", null, null);
                        buttonEnviar.interactable = true;
                        led1Ligado.gameObject.SetActive(false);
                        led2Ligado.gameObject.SetActive(false);
                        led3Lgado.gameObject.SetActive(false);
                        TxNota.text = "10.00";
                        txPoomse.text = UserInfo.getUserInfo().poomse2;
                    }
                    else if(QueryStringParser.GetString("TOTAL_NOTAS") == "3" && QueryStringParser.GetString("TOTAL_NOTAS_FP") =="3" && QueryStringParser.GetString("TOTAL_NOTAS_FP_1") =="0"  )
                    {
                        CancelInvoke("esperaMedia");
                        MessageDialogCreator.ShowMessageDialog("", "Média 1 Poomsae: "+QueryStringParser.GetString("MEDIA")+ "\nMédia 2 Poomsae:" + QueryStringParser.GetString("MEDIA_FP"), "Ok", null, null);
                        buttonEnviar.interactable = true;
                        led1Ligado.gameObject.SetActive(false);
                        led2Ligado.gameObject.SetActive(false);
                        led3Lgado.gameObject.SetActive(false);
                        TxNota.text = "10.00";
                        txPoomse.text = UserInfo.getUserInfo().poomse3;
                    }
                    else if(QueryStringParser.GetString("TOTAL_NOTAS_FP_1") =="3" )
                    {
                        CancelInvoke("esperaMedia");
                        MessageDialogCreator.ShowMessageDialog("", "Média 1 Poomsae: "+QueryStringParser.GetString("MEDIA")+ "\nMédia 2 Poomsae: " + QueryStringParser.GetString("MEDIA_FP")+ "\nMédia 3 Poomsae: "+QueryStringParser.GetString("MEDIA_FP_1")+"\nMédia Final:"+QueryStringParser.GetString("MEDIA_FINAL"), "Ok", proximoAtleta, null);
                        buttonEnviar.interactable = true;
                        led1Ligado.gameObject.SetActive(false);
                        led2Ligado.gameObject.SetActive(false);
                        led3Lgado.gameObject.SetActive(false);
                    }
                }
            }

        });
        
    }

    /// <summary>
    /// Runs once from InitFields to resume a vote this judge already sent for the current athlete.
    /// The judge id is compared with the JURADO_1..3 slots, and on a match the send button is
    /// disabled, TxNota shows the recorded score and polling starts. In NOTA_r_j, r follows the
    /// round being checked and j the matched slot, e.g. slot 2 in round three reads NOTA_3_2.
    /// </summary>
    private  void testaJuradoVotou()
    {
        string url = ProtocalCommand.GET_NOTA_ATLETA_POOMSE.Replace("#USER_ID#", PacServicesAPI.sessionId);
        url = url.Replace("#ESTADO#", UserInfo.getUserInfo().estadoId);
        url = url.Replace("#CUR_ID#", "" + UserInfo.getUserInfo().idRegistro);
        PanelLoadingController.Show();
        PacServicesAPI.GetAPI().Get(url, (response) =>
        {
            PanelLoadingController.Hide();
            Debug.Log("Response: " + response);

            QueryStringParser.Init(response);
            if (QueryStringParser.GetString("STATUS").Contains("SUCCESS"))
            {
                if (UserInfo.getUserInfo().faiId <= 10 || JuradoInfo.getJuradoInfo().tipoEvento == "" + (int)UserInfo.Eventos.Kyopa_Poomsae_Individual)
                {
                    // In single-round mode a complete round means there is nothing to resume, so
                    // nothing is done.
                    if (QueryStringParser.GetString("TOTAL_NOTAS") != "3")
                    {
                        if (QueryStringParser.GetString("JURADO_1") == "" + JuradoInfo.getJuradoInfo().idAvaliador)
                        {
                            buttonEnviar.interactable = false;
                            TxNota.text = QueryStringParser.GetString("NOTA_1_1");
                            onOkButtonClicked(null);
                        }
                        else if (QueryStringParser.GetString("JURADO_2") == "" + JuradoInfo.getJuradoInfo().idAvaliador) 
                        {
                            buttonEnviar.interactable = false;
                            TxNota.text = QueryStringParser.GetString("NOTA_1_2");
                            onOkButtonClicked(null);
                        }
                        else if (QueryStringParser.GetString("JURADO_3") == "" + JuradoInfo.getJuradoInfo().idAvaliador) 
                        {
                            buttonEnviar.interactable = false;
                            TxNota.text = QueryStringParser.GetString("NOTA_1_3");
                            onOkButtonClicked(null);
                        }
                    }
                }else
                {
                    if(QueryStringParser.GetString("TOTAL_NOTAS") != "3")
                    {
                        // A count of "0" returns at once, since no judge can have voted yet.
                        // Otherwise the LED for the current count is lit before the judge match is
                        // tried.
                        switch (QueryStringParser.GetString("TOTAL_NOTAS"))
                        {
                            case "0":
                                return;
                            case "1":
                                led1Ligado.gameObject.SetActive(true);
                                break;
                            case "2":
                                led2Ligado.gameObject.SetActive(true);
                                break;
                            case "3":
                                led3Lgado.gameObject.SetActive(true);
                                break;
                        }
                        
                        if (QueryStringParser.GetString("JURADO_1") == "" + JuradoInfo.getJuradoInfo().idAvaliador)
                        {
                            buttonEnviar.interactable = false;
                            TxNota.text = QueryStringParser.GetString("NOTA_1_1");
                            onOkButtonClicked(null);
                        }
                        else if (QueryStringParser.GetString("JURADO_2") == "" + JuradoInfo.getJuradoInfo().idAvaliador) 
                        {
                            buttonEnviar.interactable = false;
                            TxNota.text = QueryStringParser.GetString("NOTA_1_2");
                            onOkButtonClicked(null);
                        }
                        else if (QueryStringParser.GetString("JURADO_3") == "" + JuradoInfo.getJuradoInfo().idAvaliador) 
                        {
                            buttonEnviar.interactable = false;
                            TxNota.text = QueryStringParser.GetString("NOTA_1_3");
                            onOkButtonClicked(null);
                        }
                    }
                     else if (QueryStringParser.GetString("TOTAL_NOTAS_FP") != "3")
                     {
                        Debug.Log( QueryStringParser.GetString("TOTAL_NOTAS_FP"));
                        switch (QueryStringParser.GetString("TOTAL_NOTAS_FP"))
                        {
                            case "":
                                return;
                            case "0":
                                return;
                            case "1":
                                led1Ligado.gameObject.SetActive(true);
                                break;
                            case "2":
                                led2Ligado.gameObject.SetActive(true);
                                break;
                            case "3":
                                led3Lgado.gameObject.SetActive(true);
                                break;
                        }
                        if (QueryStringParser.GetString("JURADO_1") == "" + JuradoInfo.getJuradoInfo().idAvaliador)
                        {
                            buttonEnviar.interactable = false;
                            TxNota.text = QueryStringParser.GetString("NOTA_2_1");
                            onOkButtonClicked(null);
                        }
                        else if (QueryStringParser.GetString("JURADO_2") == "" + JuradoInfo.getJuradoInfo().idAvaliador) 
                        {
                            buttonEnviar.interactable = false;
                            TxNota.text = QueryStringParser.GetString("NOTA_2_2");
                            onOkButtonClicked(null);
                        }
                        else if (QueryStringParser.GetString("JURADO_3") == "" + JuradoInfo.getJuradoInfo().idAvaliador) 
                        {
                            buttonEnviar.interactable = false;
                            TxNota.text = QueryStringParser.GetString("NOTA_2_3");
                            onOkButtonClicked(null);
                        }
                    }
                    else if (QueryStringParser.GetString("TOTAL_NOTAS_FP_1") != "3")
                    {
                        switch (QueryStringParser.GetString("TOTAL_NOTAS_FP_1"))
                        {
                            case "":
                                return;
                            case "0":
                                return;
                            case "1":
                                led1Ligado.gameObject.SetActive(true);
                                break;
                            case "2":
                                led2Ligado.gameObject.SetActive(true);
                                break;
                            case "3":
                                led3Lgado.gameObject.SetActive(true);
                                break;
                        }
                        if (QueryStringParser.GetString("JURADO_1") == "" + JuradoInfo.getJuradoInfo().idAvaliador)
                        {
                            buttonEnviar.interactable = false;
                            TxNota.text = QueryStringParser.GetString("NOTA_3_1");
                            onOkButtonClicked(null);
                        }
                        else if (QueryStringParser.GetString("JURADO_2") == "" + JuradoInfo.getJuradoInfo().idAvaliador) 
                        {
                            buttonEnviar.interactable = false;
                            TxNota.text = QueryStringParser.GetString("NOTA_3_2");
                            onOkButtonClicked(null);
                        }
                        else if (QueryStringParser.GetString("JURADO_3") == "" + JuradoInfo.getJuradoInfo().idAvaliador) 
                        {
                            buttonEnviar.interactable = false;
                            TxNota.text = QueryStringParser.GetString("NOTA_3_3");
                            onOkButtonClicked(null);
                        }
                    }

                }
                
            }

        });
    }

    /// <summary>
    /// Advances to the next athlete. The visible position goes up by one (non-numeric text counts
    /// as 0, so it becomes 1), indice is reset, and the next athlete for the judge's chosen event,
    /// type and category is requested. On success the FILIADO payload replaces and saves UserInfo,
    /// and InitFields redraws the panel, including the already-voted check. A REGISTRO_NOT_FOUND
    /// error ends the event, and its OK button returns to selection.
    /// </summary>
    void proximoAtleta(object data)
    {
        int pos =0;
        int.TryParse(TxAtletasAtual.text, out pos);
        pos++;
        TxAtletasAtual.text = "" + pos;
        UserInfo.getUserInfo().indice = 0;
        string url =ProtocalCommand.GET_ATLETA_POOMSE.Replace("#USER_ID#", PacServicesAPI.sessionId);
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
                Debug.Log("JSon: " + QueryStringParser.GetString("FILIADO"));
                UserInfo.getUserInfo().FromJSON(QueryStringParser.GetString("FILIADO"));
                UserInfo.getUserInfo().save();
                InitFields();
            } else if (QueryStringParser.GetString("ERROR").Contains("REGISTRO_NOT_FOUND"))
            {
                MessageDialogCreator.ShowMessageDialog("", "Final do Evento", "Ok", onButtonOkFinalEvento, null);
            }
            else
            {
                MessageDialogCreator.ShowMessageDialog("", "Problemas ao carregar o Atleta.\nPor favor verifique sua conexão com Internet.", "Ok", null, null);
            }
            
        });
    }

    private void onButtonOkFinalEvento(object data)
    {
        PanelManager.showPanel("PanelSelecao");
    }

    public void onButtonMenos1()
    {
        calculaValor(0.1);
    }
    
    public void onButtonMenos3()
    {
        calculaValor(0.3);
    }

    /// <summary>
    /// Subtracts the step while the result stays above 5. A step that would land on or below 5
    /// shows the minimum message and clamps the score to 5.00. Example: 5.20 − 0.3 = 4.90, which
    /// clamps to 5.00, while 5.20 − 0.1 = 5.10 is accepted. Parsing and formatting use the
    /// invariant culture, so the decimal separator is a dot on any device locale.
    /// </summary>
    private void calculaValor(double decrescimo)
    {
        double zeroDez = 0;
        // An empty score is treated as 10 before parsing.
        if (TxNota.text == string.Empty)
        {
            TxNota.text = "10.0";
        }
        
        // If the text does not parse, TryParse leaves zeroDez at 0, the step is skipped, and the
        // score is written as "0.00".
        if (double.TryParse(TxNota.text, NumberStyles.Float, CultureInfo.InvariantCulture, out zeroDez))
        {
            if (zeroDez - decrescimo > 5)
            {
                zeroDez -= decrescimo;
            }
            else
            {
                MessageDialogCreator.ShowMessageDialog("", "Valor mínimo da nota\n 5.00.", "Ok", null, null);
                zeroDez = 5;
            }
        }
        TxNota.text =zeroDez.ToString("F2", CultureInfo.InvariantCulture);
    }

    public void onButtonResetClicked()
    {
        // Restores the maximum score; no request is sent.
        TxNota.text = "10.00";
    }

    public void onButtonBackClicked()
    {
        PanelManager.showPanel("PanelSelecao");
    }
}
