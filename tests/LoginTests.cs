using System.Text;
using UnityEngine;
using Xunit;

public class LoginTests : Cenario
{
    [Fact]
    public void AoIniciarASessaoEAberta()
    {
        Assert.Contains("Session Opened", Log);
        // The service URL is the address the IP provider returned plus urlService.
        Assert.Equal(servidor.Address + AppInfo.urlService, AppInfo.urlAddrss);
        Assert.Contains("PanelLogin", Tela);

        // the IP provider can't be reached: the retries end with no answer, and no exception
        servidor.Stop();
        // Mounting the scene again with the server stopped exercises the startup retries.
        Cena.Monta();
        PlayerLoop.Run(0.5f);
        Assert.DoesNotContain("Exception", Log);
        Assert.Contains("PanelLogin", Tela);
    }

    [Fact]
    public void SenhaComCaracteresDeUrlEntra()
    {
        // '&' separates query-string pairs, so this checks that the password reaches the service
        // whole.
        Faz("type IFLogin 1004", "type IFPassword juiz&4", "click buttonLogin");
        Assert.Contains("PanelSelecao", Tela);
    }

    [Fact]
    public void LoginCertoMostraASelecaoEOAppReiniciadoPreencheOsCampos()
    {
        Entra();
        Assert.Contains("PanelSelecao", Tela);
        Assert.DoesNotContain("PanelLogin", Tela);

        // Mounting again stands in for an app restart, and the saved login fills the fields and
        // enables the button.
        Cena.Monta();
        PlayerLoop.Run(0.5f);
        Assert.Contains("campo IFLogin: 1001", Tela);
        Assert.Contains("campo IFPassword: juiz1", Tela);
        Assert.Contains("botão buttonLogin\n", Tela);
    }

    [Fact]
    public void SenhaErradaAbreODialogo()
    {
        Faz("type IFLogin 1001", "type IFPassword errada", "click buttonLogin");
        Assert.Contains("Registro ou senha Inválidos.", Tela);
        Assert.Contains("PanelLogin", Tela);
    }

    [Fact]
    public void CampoVazioDeixaOBotaoDesligado()
    {
        Faz("type IFLogin 1001");
        Assert.Contains("botão buttonLogin (desligado)", Tela);
        // A click on the disabled button must send no request, so no response is logged.
        Faz("click buttonLogin");
        Assert.DoesNotContain("Response:", Log);
        Faz("type IFPassword juiz1");
        Assert.Contains("botão buttonLogin\n", Tela);
    }

    [Fact]
    public void TesteDeConexaoDizSeOServidorResponde()
    {
        Faz("click buttonConectionTest");
        Assert.Contains("Conexão OK", Tela);

        servidor.Stop();
        Faz("click buttonOk", "click buttonConectionTest");
        Assert.Contains("Sem conexão com o servidor.", Tela);
    }

    [Fact]
    public void SessaoExpiradaCarregaASplashScreen()
    {
        PacServicesAPI.sessionId = "1";
        Entra();
        Assert.Contains("Sua conexão expirou. Vamos reconectar.", Tela);
        Faz("click buttonOk");
        Assert.Contains("LoadScene: SplashScreen", Log);
    }

    [Fact]
    public void PostEntregaARespostaDoServico()
    {
        string resposta = null;
        // The reply reaches the callback only after the player loop runs.
        PacServicesAPI.GetAPI().Post(ProtocalCommand.HELLO.Replace("#GAME_ID#", AppInfo.appNameID), Encoding.UTF8.GetBytes("dados"), "text/plain", (r) => resposta = r);
        PlayerLoop.Run(0.1f);
        Assert.StartsWith("STATUS=SUCCESS&MESSAGE=", resposta);
    }
}
