/*
 * Exercises the scoring screen with three judges. The app logs in as judge 1, the constructor
 * opens two more sessions, and tests post judges 2 and 3's scores straight to the server with
 * Nota. Each test starts on event selection, and opening an event loads the next unscored entry.
 * Waiting lets the screen pick up the other judges' scores before it shows means.
 */
using System.Globalization;
using Xunit;

public class NotasTests : Cenario
{
    /// <summary>
    /// Session ids for judges 2 and 3, each opened the way the app opens its own.
    /// </summary>
    private readonly string juiz2;
    private readonly string juiz3;

    public NotasTests()
    {
        Entra();
        juiz2 = Sessao();
        juiz3 = Sessao();
    }

    // the other two judges score the athlete's round
    private void Outros(int atleta, string nota)
    {
        Nota(juiz2, 2, atleta, nota);
        Nota(juiz3, 3, atleta, nota);
    }

    private void Envia()
    {
        // Sends the app judge's score, confirms it, closes the notice and gives the screen half a
        // second.
        Faz("click buttonEnviar", "click buttonConfirmationTrue", "click buttonOk", "wait 0.5");
    }

    [Fact]
    public void SelecaoMostraOAtletaNasNotas()
    {
        Assert.Contains("texto TxEvento1: Festival de Poomsae", Tela);
        Assert.DoesNotContain("buttonEvento2", Tela);
        Faz("click buttonEvento", "wait 0.5");
        Assert.Contains("campo IFNomeAluno: Pedro Alves", Tela);
        Assert.Contains("imagem foto 2x2", Tela);
        Assert.Contains("texto TxNota: 10.00", Tela);
    }

    [Fact]
    public void NotaNaoPassaDe5EReiniciaEm10()
    {
        // Each buttonMenos3 takes 0.30 off: 10.00 becomes 9.70, and fifteen more presses reach
        // 9.70 − 4.50 = 5.20. The next press would give 4.90, below the 5.00 floor, so a warning
        // shows and the score stays at 5.00.
        Faz("click buttonEvento", "wait 0.5", "click buttonMenos3");
        Assert.Contains("texto TxNota: 9.70", Tela);
        for (int i = 0; i < 15; i++)
        {
            Faz("click buttonMenos3");
        }
        Assert.Contains("texto TxNota: 5.20", Tela);
        Faz("click buttonMenos3");
        Assert.Contains("Valor mínimo da nota  5.00.", Tela);
        Faz("click buttonOk");
        Assert.Contains("texto TxNota: 5.00", Tela);
        Faz("click buttonReset");
        Assert.Contains("texto TxNota: 10.00", Tela);
    }

    [Fact]
    public void AparelhoComVirgulaDecimalMandaANotaComPonto()
    {
        // This culture uses ',' as the decimal separator, yet the score must still show as 9.70
        // and be accepted. Dispose in the base fixture restores the invariant culture.
        CultureInfo virgula = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        virgula.NumberFormat.NumberDecimalSeparator = ",";
        virgula.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = virgula;
        Faz("click buttonEvento", "wait 0.5", "click buttonMenos3");
        Assert.Contains("texto TxNota: 9.70", Tela);
        Faz("click buttonEnviar", "click buttonConfirmationTrue");
        Assert.Contains("Nota Registrada.", Tela);
    }

    [Fact]
    public void TresJuizesDaoAMediaEOProximoAtleta()
    {
        Faz("click buttonEvento", "wait 0.5", "click buttonMenos3");
        Nota(juiz2, 2, 101, "9.10");
        // With two of three scores in, led2 lights and sending stays disabled until judge 3
        // scores.
        Envia();
        Assert.Contains("imagem led2Ligado", Tela);
        Assert.Contains("botão buttonEnviar (desligado)", Tela);

        Nota(juiz3, 3, 101, "9.20");
        Faz("wait 5");
        // The mean is (9.70 + 9.10 + 9.20) / 3 = 28.00 / 3 = 9.33.
        Assert.Contains("Média Final: 9.33", Tela);
        Faz("click buttonOk", "wait 0.5");
        Assert.Contains("campo IFNomeAluno: Julia Rocha", Tela);
        Assert.Contains("imagem semFoto", Tela);
        Assert.Contains("botão buttonEnviar\n", Tela);
    }

    [Fact]
    public void FaixaPretaTemTresPoomsaesAteOFinalDoEvento()
    {
        // Athletes 101 and 102 are fully scored first, so the event opens on 103, who is scored
        // over three poomsaes.
        foreach (int atleta in new[] { 101, 102 })
        {
            Nota(PacServicesAPI.sessionId, 1, atleta, "9.00");
            Outros(atleta, "9.00");
        }
        Faz("click buttonEvento", "wait 0.5");
        Assert.Contains("texto txPoomse: Koryo", Tela);

        Outros(103, "8.00");
        Envia();
        // The app judge sends 10.00 unchanged, so (10 + 8 + 8) / 3 = 8.67. The next rounds give 28
        // / 3 = 9.33 and 24 / 3 = 8.00, and the final is (8.67 + 9.33 + 8.00) / 3 = 8.67.
        Assert.Contains("Média 1 Poomsae: 8.67", Tela);
        Faz("click buttonOk");
        Assert.Contains("texto txPoomse: Keumgang", Tela);

        Outros(103, "9.00");
        Envia();
        Assert.Contains("Média 1 Poomsae: 8.67 Média 2 Poomsae:9.33", Tela);
        Faz("click buttonOk");
        Assert.Contains("texto txPoomse: Taebaek", Tela);

        Outros(103, "7.00");
        Envia();
        Assert.Contains("Média 3 Poomsae: 8.00 Média Final:8.67", Tela);
        Faz("click buttonOk");
        Assert.Contains("Final do Evento", Tela);
        Faz("click buttonOk");
        Assert.Contains("PanelSelecao", Tela);
    }

    [Fact]
    public void JuizQueJaVotouEsperaOsOutros()
    {
        // Because judge 1's score is on the server before the event opens, the screen shows it,
        // lights led1 and disables sending.
        Nota(PacServicesAPI.sessionId, 1, 101, "8.80");
        Faz("click buttonEvento", "wait 0.5");
        Assert.Contains("botão buttonEnviar (desligado)", Tela);
        Assert.Contains("texto TxNota: 8.80", Tela);
        Assert.Contains("imagem led1Ligado", Tela);
    }

    [Fact]
    public void DuplaTrioEKyopaMostramSeusCampos()
    {
        Faz("click buttonEvento1", "wait 0.5");
        Assert.Contains("campo IFNomeDupla: Maria Prado", Tela);
        Assert.DoesNotContain("IFAcademia", Tela);
        Assert.DoesNotContain("IFNomeTrio", Tela);

        Nota(PacServicesAPI.sessionId, 1, 201, "9.00");
        Outros(201, "9.00");
        // After buttonBack, reopening the same event loads the next unscored entry: the trio 202,
        // then a kyopa entry.
        Faz("click buttonBack", "click buttonEvento1", "wait 0.5");
        Assert.Contains("campo IFNomeTrio: Tiago Melo", Tela);

        Nota(PacServicesAPI.sessionId, 1, 202, "9.00");
        Outros(202, "9.00");
        Faz("click buttonBack", "click buttonEvento1", "wait 0.5");
        Assert.Contains("texto txPoomse: Kyopa", Tela);
        Assert.Contains("campo IFAcademia: Academia Dragao", Tela);
    }
}
