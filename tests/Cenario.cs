using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// the engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test: the server stand-in on a free loopback port, and the scene that the example builds, started
public abstract class Cenario : IDisposable
{
    private readonly TextWriter saida = Console.Out;
    private readonly StringWriter log = new StringWriter();
    protected readonly TkdServer servidor;

    protected Cenario()
    {
        TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
        livre.Start();
        int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
        livre.Stop();
        servidor = new TkdServer(porta);
        File.Delete("PlayerPrefs.json");
        Console.SetOut(log);
        AppInfo.urlGetAddrss = servidor.Address;
        Cena.Monta();
        PlayerLoop.Run(0.5f);
    }

    public void Dispose()
    {
        Console.SetOut(saida);
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        servidor.Stop();
    }

    protected string Log => log.ToString();

    protected string Tela => Cena.Mostra();

    protected void Faz(params string[] comandos)
    {
        foreach (string comando in comandos)
        {
            Cena.Executa(comando);
        }
    }

    protected void Entra()
    {
        Faz("type IFLogin 1001", "type IFPassword juiz1", "click buttonLogin");
    }

    // the service's answer to a request of the test's own
    protected string Pede(string comando)
    {
        return new WWW(servidor.Address + AppInfo.urlService + comando).text;
    }

    // another judge's device: a session of its own, opened as the app opens one
    protected string Sessao()
    {
        string doApp = PacServicesAPI.sessionId;
        QueryStringParser.Init(Pede(ProtocalCommand.HELLO.Replace("#GAME_ID#", AppInfo.appNameID)));
        string desafio = PacServicesAPI.ResponseAuthentication(QueryStringParser.GetString("MESSAGE"));
        string sessao = PacServicesAPI.sessionId;
        PacServicesAPI.sessionId = doApp;
        Assert.Contains("WELCOME", Pede(ProtocalCommand.CHALLENGER.Replace("#CHALLENGER#", desafio)));
        return sessao;
    }

    protected void Nota(string sessao, int jurado, int atleta, string nota)
    {
        string comando = ProtocalCommand.SET_NOTA_ATLETA_POOMSE.Replace("#USER_ID#", sessao).Replace("#ESTADO#", "1");
        Assert.Equal("STATUS=SUCCESS", Pede(comando.Replace("#CUR_ID#", "" + atleta).Replace("#JURADO_ID#", "" + jurado).Replace("#NOTA#", nota)));
    }
}
