/*
 * Drives the masked input fields, the message dialog, the query-string parser and the saved judge
 * data through the shared fixture, checking the scene dump (Tela) and the console log (Log).
 * Invalid values open a warning dialog that buttonOk must close before the next input.
 */
using UnityEngine;
using Xunit;

public class CenaTests : Cenario
{
    [Fact]
    public void CpfMostraAMascaraEConfereOsDigitos()
    {
        Faz("type IFCPF 52998224725");
        Assert.Contains("texto TextMask: 529.982.247-25", Tela);
        Assert.Contains("CPF válido: True", Log);
        Assert.DoesNotContain("CanvasMessageDialog", Tela);

        // Changing the last digit from 5 to 3 breaks the second CPF check digit, so validation
        // fails.
        Faz("type IFCPF 52998224735");
        Assert.Contains("CPF válido: False", Log);
        Assert.Contains("Este CPF: 529.982.247-35 não me parece ser válido !", Tela);
        Faz("click buttonOk", "type IFCPF 11111111111");
        // With all eleven digits equal, the check-digit arithmetic gives 1 and 1, yet the number
        // is still rejected.
        Assert.Contains("Este CPF: 111.111.111-11", Tela);
    }

    [Fact]
    public void DataMostraAMascaraEAvisaQuandoInvalida()
    {
        Faz("type IFData 25122020");
        Assert.Contains("texto TextMask: 25/12/2020", Tela);
        Assert.DoesNotContain("messageBox", Tela);
        Faz("type IFData 29022024");
        // 2024 is a leap year, so 29 February is accepted, while the same day in 2023 is not.
        Assert.DoesNotContain("messageBox", Tela);

        Faz("type IFData 29022023");
        Assert.Contains("Esta Data: 29/02/2023 não parece", Tela);
        Faz("click buttonOk", "type IFData 30022020");
        Assert.Contains("texto messageBoxLabel: Esta Data: 30/02/2020 não parece ser válida !", Tela);
        Faz("click buttonOk");
        Assert.DoesNotContain("messageBox", Tela);
    }

    [Fact]
    public void DinheiroNumeroETelefoneMostramSuasMascaras()
    {
        Faz("type IFDinheiro 123456789", "type IFNumero 12345", "type IFTelefone 11987654321");
        // The last two typed digits become the cents: 123456789 reads as 1.234.567,89.
        Assert.Contains("texto TextMask: R$1.234.567,89", Tela);
        Assert.Contains("texto TextMask: 123,45", Tela);
        Assert.Contains("texto TextMask: (11)98765-4321", Tela);
    }

    [Fact]
    public void AsTresFormasDoDialogoDevolvemODadoEOTempo()
    {
        object recebido = null;
        // In the two-button form, the last argument, 7, goes to whichever callback fires, and time
        // stays stopped (timeScale 0) until a button is pressed.
        MessageDialogCreator.ShowMessageDialog("", "Confirma?", "Confirmar", "Corrigir", (d) => recebido = "confirmou " + d, (d) => recebido = "corrigiu " + d, 7);
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("buttonOk", Tela);
        Faz("click buttonConfirmationFalse");
        Assert.Equal("corrigiu 7", recebido);
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("CanvasMessageDialog", Tela);

        MessageDialogCreator.ShowMessageDialog("", "Aviso", "Ok", (d) => recebido = d, "dado");
        Faz("click buttonOk");
        Assert.Equal("dado", recebido);

        // The close-only form has no confirmation buttons. Closing still runs the callback and
        // sets timeScale back to 1.
        MessageDialogCreator.ShowMessageDialog("", "Fechar", (d) => recebido = "fechou");
        Assert.DoesNotContain("buttonConfirmationTrue", Tela);
        Faz("click buttonClose");
        Assert.Equal("fechou", recebido);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void QueryStringParserLeOPrimeiroParEPulaOParSemValor()
    {
        // The first STATUS pair wins over the later one, and an unknown key reads as an empty
        // string.
        QueryStringParser.Init("STATUS=SUCCESS&TOTAL=3&STATUS=FAIL");
        Assert.Equal("SUCCESS", QueryStringParser.GetString("STATUS"));
        Assert.Equal(3, QueryStringParser.GetInt("TOTAL"));
        Assert.Equal(string.Empty, QueryStringParser.GetString("NADA"));

        // A pair with no '=' is skipped without losing its neighbours, and Init drops what the
        // earlier string held, so TOTAL is gone.
        QueryStringParser.Init("A=1&QUEBRADO&B=2");
        Assert.Equal("1", QueryStringParser.GetString("A"));
        Assert.Equal("2", QueryStringParser.GetString("B"));
        Assert.Equal(string.Empty, QueryStringParser.GetString("TOTAL"));
    }

    [Fact]
    public void JuradoInfoSalvoECarregadoDeNovo()
    {
        JuradoInfo jurado = JuradoInfo.getJuradoInfo();
        jurado.FromJSON("{\"idAvaliador\":5,\"senha\":\"s\",\"tipoEvento\":\"2\",\"codigoEventoEscolhido\":\"10\"}");
        // The base fixture deletes PlayerPrefs.json before every test, so load can only see what
        // save wrote.
        jurado.save();
        jurado.clearData();
        Assert.Equal(0, jurado.idAvaliador);

        jurado.load();
        Assert.Equal(5, jurado.idAvaliador);
        Assert.Equal("2", jurado.tipoEvento);
        Assert.Equal("10", jurado.codigoEventoEscolhido);

        jurado.delete();
        jurado.load();
        Assert.Equal(string.Empty, jurado.senha);
    }
}
