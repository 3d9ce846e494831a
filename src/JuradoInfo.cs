/*
 * Holds one evaluator's login and event selection and persists it as JSON in PlayerPrefs. load,
 * FromJSON and clearData copy values into the shared static instance through preenche instead of
 * replacing it, so references obtained from getJuradoInfo stay current. save writes the public
 * fields with JsonUtility, and delete removes the stored key and resets the fields.
 */
using UnityEngine;
using System;

[Serializable]
public class JuradoInfo
{
    /// <summary>
    /// A private const, so JsonUtility does not write it into the saved JSON.
    /// </summary>
    private const string USER_DATA_KEY = "JURADO_DATA_KEY";

    public int idAvaliador;
    public string ip = string.Empty;
    public string senha = string.Empty;
    public string regNornevelAvaliador = string.Empty;
    public string nomeAvaliador = string.Empty;
    public string estadoId = string.Empty;
    public string codigoEvento;
    public string tipoEvento = string.Empty;
    public string categoriaEvento = string.Empty;
    public string nomeEvento;
    public string totalCategorias;
    public string totalATetas;
    public string codigoEvento_1;
    public string nomeEvento_1;
    public string totalCategorias_1;
    public string totalATetas_1;
    public string codigoEvento_2;
    public string nomeEvento_2;
    public string totalCategorias_2;
    public string totalATetas_2;
    public string codigoEventoEscolhido;

    /// <summary>
    /// JsonUtility skips static fields, so serializing an instance does not recurse into this one.
    /// </summary>
    private static readonly JuradoInfo juradoInfo = new JuradoInfo();

    public static JuradoInfo getJuradoInfo()
    {             
        return juradoInfo;
    }

    public string ToJSON()
    {
        return JsonUtility.ToJson(this);
    }
                
    //--------------------------------------------------------
    public void load()
    {
        // With no saved key GetString returns an empty string, and FromJSON then falls back to
        // defaults.
        FromJSON(PlayerPrefs.GetString(USER_DATA_KEY));
                
    }
        
    //--------------------------------------------------------
    public void FromJSON(string json)
    {
        JuradoInfo juradoInfo = JsonUtility.FromJson<JuradoInfo>(json);
        // A null result, as for empty input, is replaced by a fresh instance, so the copy below
        // resets every field to its default.
        if (juradoInfo == null)
        {
            juradoInfo = new JuradoInfo();
        }
                
        preenche(juradoInfo);
    }

    /// <summary>
    /// Copies each serialized field explicitly; a new field must be added here, or load and
    /// clearData will leave it unchanged.
    /// </summary>
    private void preenche(JuradoInfo origem)
    {
        idAvaliador = origem.idAvaliador;
        ip = origem.ip;
        senha = origem.senha;
        regNornevelAvaliador = origem.regNornevelAvaliador;
        nomeAvaliador = origem.nomeAvaliador;
        estadoId = origem.estadoId;
        codigoEvento = origem.codigoEvento;
        categoriaEvento = origem.categoriaEvento;
        nomeEvento = origem.nomeEvento;
        totalCategorias = origem.totalCategorias;
        totalATetas = origem.totalATetas;
        codigoEvento_1 = origem.codigoEvento_1;
        nomeEvento_1 = origem.nomeEvento_1;
        totalCategorias_1 = origem.totalCategorias_1;
        totalATetas_1 = origem.totalATetas_1;
        codigoEvento_2 = origem.codigoEvento_2;
        nomeEvento_2 = origem.nomeEvento_2;
        totalCategorias_2 = origem.totalCategorias_2;
        totalATetas_2 = origem.totalATetas_2;
        codigoEventoEscolhido = origem.codigoEventoEscolhido;
        tipoEvento = origem.tipoEvento;
    }
        
    //--------------------------------------------------------
    public void save()
    {
        PlayerPrefs.SetString(USER_DATA_KEY, JsonUtility.ToJson(this));
    }
        
    //--------------------------------------------------------
    public void delete()
    {
        PlayerPrefs.DeleteKey(USER_DATA_KEY);
        clearData();
    }
        
    //--------------------------------------------------------
    public void clearData()
    {
        // Strings with initializers become empty, the others become null, and idAvaliador becomes
        // 0.
        preenche(new JuradoInfo());
    }

}
