// Stand-in of the app's web service (/WebTKDService/ServLet) and of its IP provider (/WebIpProvider/ServLet),
// which can't be had here: one program on 127.0.0.1, the port as its argument (8080 if none), answering the
// protocol of shared/design.md from dados.json and from the requests it gets. POST is answered as GET.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public class TkdServer
{
    // the words of the login challenge, as the protocol has them
    private static readonly string[] pW1 = { "BANANA", "TOMATES", "QUEIJO", "QUIABO", "MELANCIA", "ABACAXI", "JENJIBRE", "CANELA", "CRAVO", "ALFACE" };
    private static readonly string[] pW2 = { "banana", "tomates", "queijo", "quiabo", "melancia", "abacaxi", "jenjibre", "canela", "cravo", "alface" };
    private static readonly string[] pW3 = { "bAnAnA", "tOmAtEs", "qUeIjO", "qUiAbO", "mElAnCiA", "aBaCaxI", "jEnJiBrE", "cAnElA", "cRaVo", "aLfAcE" };
    private static readonly string[] pW4 = { "BaNaNa", "ToMaTeS", "QuEiJo", "QuIaBo", "MeLaNcIa", "AbAcAxI", "JeNjIbRe", "CaNeLa", "CrAvO", "AlFaCe" };
    private static readonly int[] rnd = { 5, 7, 8, 1, 2, 9, 3, 6, 4, 0 };
    private static readonly int[] pwCase = { 0, 1, 2, 3, 3, 2, 1, 0, 3, 2 };
    private static readonly string[] medias = { "MEDIA", "MEDIA_FP", "MEDIA_FP_1" };

    private readonly HttpListener listener = new HttpListener();
    private readonly Random random = new Random();
    private readonly JsonArray jurados;
    private readonly JsonArray atletas;
    private readonly Dictionary<string, string> desafios = new Dictionary<string, string>();
    private readonly HashSet<string> sessoes = new HashSet<string>();
    // per athlete: the judges in the order they first scored, and each round's notes by judge
    private readonly Dictionary<string, List<string>> ordem = new Dictionary<string, List<string>>();
    private readonly Dictionary<string, Dictionary<string, double>[]> notas = new Dictionary<string, Dictionary<string, double>[]>();

    public string Address { get; }

    public static void Main(string[] args)
    {
        TkdServer servidor = new TkdServer(args.Length > 0 ? int.Parse(args[0]) : 8080);
        Console.WriteLine("TkdServer (stand-in) em " + servidor.Address);
        Thread.Sleep(Timeout.Infinite);
    }

    public TkdServer(int porta)
    {
        JsonNode dados = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dados.json")));
        jurados = dados["jurados"].AsArray();
        atletas = dados["atletas"].AsArray();
        Address = "http://127.0.0.1:" + porta;
        listener.Prefixes.Add(Address + "/");
        listener.Start();
        new Thread(Atende) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    private void Atende()
    {
        while (true)
        {
            HttpListenerContext contexto;
            try
            {
                contexto = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            byte[] resposta = Encoding.UTF8.GetBytes(Responde(contexto.Request.Url.AbsolutePath, contexto.Request.QueryString));
            contexto.Response.OutputStream.Write(resposta);
            contexto.Response.Close();
        }
    }

    private string Responde(string caminho, NameValueCollection q)
    {
        string acao = q["ACTION"];
        if (caminho == "/WebIpProvider/ServLet")
        {
            return acao == "IPREQUEST" && q["APP_NAME"] == "MSB_TKD_SYSTEM" ? "STATUS=SUCCESS&ADDRESS=" + Address : "STATUS=FAIL";
        }
        if (caminho != "/WebTKDService/ServLet")
        {
            return "STATUS=FAIL";
        }
        if (acao == "HELLO")
        {
            return q["GAME_ID"] == "MSB_TKD_SYSTEM" ? Hello() : "STATUS=FAIL";
        }
        if (acao == "AUTHENTICATION")
        {
            string desafio = q["CHALLENGER"] ?? string.Empty;
            string sessao = desafio.Substring(desafio.LastIndexOf('-') + 1).Trim();
            if (desafios.GetValueOrDefault(sessao) != desafio)
            {
                return "STATUS=FAIL";
            }
            sessoes.Add(sessao);
            return "STATUS=SUCCESS&MESSAGE=WELCOME";
        }
        if (!sessoes.Contains(q["USER_ID"] ?? string.Empty))
        {
            return "STATUS=FAIL&ERROR=USER_NOT_AUTHENTICATE";
        }
        switch (acao)
        {
            case "USER_LOGIN_POOMSE":
                JsonNode jurado = jurados.FirstOrDefault(j => (string)j["regNornevelAvaliador"] == q["LOGIN"] && (string)j["senha"] == q["SENHA"]);
                return jurado == null ? "STATUS=FAIL&ERROR=REGISTRO_NOT_FOUND" : "STATUS=SUCCESS&FILIADO=" + jurado.ToJsonString();
            case "GET_EVENTO_POOMSE":
                JsonNode evento = Pendentes(q["COD_EVENTO"]).FirstOrDefault();
                return evento == null ? "STATUS=FAIL&ERROR=REGISTRO_NOT_FOUND"
                    : "STATUS=SUCCESS&TIPO_EVENTO=" + evento["tipo"] + "&CATEGORIA=" + evento["filiado"]["categoria"];
            case "GET_ATLETA_POOMSE":
                JsonNode atleta = Pendentes(q["COD_EVENTO"]).FirstOrDefault(a => a["tipo"].ToString() == q["TIPO_EVENTO"] && (string)a["filiado"]["categoria"] == q["CATEGORIA"]);
                return atleta == null ? "STATUS=FAIL&ERROR=REGISTRO_NOT_FOUND" : "STATUS=SUCCESS&FILIADO=" + atleta["filiado"].ToJsonString();
            case "SET_NOTA_ATLETA_POOMSE":
                return SetNota(q["CUR_ID"], q["JURADO_ID"], q["NOTA"]);
            case "GET_NOTA_ATLETA_POOMSE":
                return GetNota(q["CUR_ID"]);
        }
        return "STATUS=FAIL&ERROR=ACTION_NOT_FOUND";
    }

    private string Hello()
    {
        int palavra1 = random.Next(10);
        int palavra2 = random.Next(10);
        string sessao = random.Next(100000, 1000000).ToString();
        string[] resposta = new[] { pW1, pW2, pW4, pW3 }[pwCase[palavra2]];
        desafios[sessao] = "Hello, Who I m : " + resposta[rnd[palavra1]] + " - " + sessao;
        return "STATUS=SUCCESS&MESSAGE=DESAFIO:" + pW1[palavra1] + "+" + pW2[palavra2] + "-" + sessao;
    }

    private IEnumerable<JsonNode> Pendentes(string codigoEvento)
    {
        return atletas.Where(a => (string)a["evento"] == codigoEvento && Rodadas(a).Any(r => r.Count < 3));
    }

    // one round when faiId <= 10 or Kyopa (3), else three
    private Dictionary<string, double>[] Rodadas(JsonNode atleta)
    {
        string id = atleta["filiado"]["idRegistro"].ToString();
        if (!notas.ContainsKey(id))
        {
            int total = (int)atleta["filiado"]["faiId"] <= 10 || (int)atleta["tipo"] == 3 ? 1 : 3;
            notas[id] = Enumerable.Range(0, total).Select(r => new Dictionary<string, double>()).ToArray();
            ordem[id] = new List<string>();
        }
        return notas[id];
    }

    private JsonNode Atleta(string id)
    {
        return atletas.FirstOrDefault(a => a["filiado"]["idRegistro"].ToString() == id);
    }

    private string SetNota(string id, string jurado, string texto)
    {
        JsonNode atleta = Atleta(id);
        if (atleta == null)
        {
            return "STATUS=FAIL&ERROR=REGISTRO_NOT_FOUND";
        }
        if (!double.TryParse(texto, NumberStyles.Float, CultureInfo.InvariantCulture, out double nota))
        {
            return "STATUS=FAIL&ERROR=NOTA_INVALIDA";
        }
        Dictionary<string, double> rodada = Rodadas(atleta).FirstOrDefault(r => !r.ContainsKey(jurado));
        if (rodada == null || rodada.Count == 3)
        {
            return "STATUS=FAIL&ERROR=NOTA_JA_REGISTRADA";
        }
        rodada[jurado] = nota;
        if (!ordem[id].Contains(jurado))
        {
            ordem[id].Add(jurado);
        }
        return "STATUS=SUCCESS";
    }

    private string GetNota(string id)
    {
        JsonNode atleta = Atleta(id);
        if (atleta == null)
        {
            return "STATUS=FAIL&ERROR=REGISTRO_NOT_FOUND";
        }
        Dictionary<string, double>[] rodadas = Rodadas(atleta);
        StringBuilder resposta = new StringBuilder("STATUS=SUCCESS");
        resposta.Append("&TOTAL_NOTAS=" + rodadas[0].Count);
        resposta.Append("&TOTAL_NOTAS_FP=" + (rodadas.Length > 1 ? rodadas[1].Count : 0));
        resposta.Append("&TOTAL_NOTAS_FP_1=" + (rodadas.Length > 2 ? rodadas[2].Count : 0));
        List<double> mediasDasRodadas = new List<double>();
        for (int r = 0; r < rodadas.Length; r++)
        {
            for (int k = 0; k < ordem[id].Count; k++)
            {
                if (rodadas[r].TryGetValue(ordem[id][k], out double nota))
                {
                    resposta.Append("&NOTA_" + (r + 1) + "_" + (k + 1) + "=" + nota.ToString("F2"));
                }
            }
            if (rodadas[r].Count > 0)
            {
                mediasDasRodadas.Add(rodadas[r].Values.Average());
                resposta.Append("&" + medias[r] + "=" + mediasDasRodadas.Last().ToString("F2"));
            }
        }
        for (int k = 0; k < ordem[id].Count; k++)
        {
            resposta.Append("&JURADO_" + (k + 1) + "=" + ordem[id][k]);
        }
        if (mediasDasRodadas.Count > 0)
        {
            resposta.Append("&MEDIA_FINAL=" + mediasDasRodadas.Average().ToString("F2"));
        }
        return resposta.ToString();
    }
}
