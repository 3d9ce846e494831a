/*
 * Holds a single shared record, since getUserInfo always returns the same instance, and fills it
 * from JSON taken either from a server response or from the copy kept in PlayerPrefs; save writes
 * it back there. FromJSON parses into a new object and copies all fourteen fields onto the shared
 * one, so references to the instance stay valid. When parsing gives null, a fresh default object
 * is copied instead, which resets every field.
 */
using UnityEngine;
using System;

[Serializable]
public class UserInfo
{
    /// <summary>
    /// save and load use this one key, so load reads back what save last wrote.
    /// </summary>
    private const string USER_DATA_KEY = "ATLETA_DATA_KEY";

    public enum Eventos
    {
        Poomsae_Individual,
        Poomsae_Dupla,
        Poomsae_Trio,
        Kyopa_Poomsae_Individual
    }

    public int idRegistro;
    public int faiId;
    public int indice;
    public string estadoId = string.Empty;
    public string categoria = string.Empty;
    public string graduacao = string.Empty;
    public string atletaName = string.Empty;
    public string atletaName1 = string.Empty;
    public string atletaName2 = string.Empty;
    public string academiaName = string.Empty;
    public string poomse1 = string.Empty;
    public string poomse2 = string.Empty;
    public string poomse3 = string.Empty;
    public string photo = string.Empty;

    private static readonly UserInfo userInfo = new UserInfo();

    public static UserInfo getUserInfo()
    {
        return userInfo;
    }

    //--------------------------------------------------------
    public void load()
    {
        FromJSON(PlayerPrefs.GetString(USER_DATA_KEY));
    }

    //--------------------------------------------------------
    public void FromJSON(string json)
    {
        UserInfo userInfo = JsonUtility.FromJson<UserInfo>(json);
        if (userInfo == null)
        {
            userInfo = new UserInfo();
        }

        preenche(userInfo);
    }

    private void preenche(UserInfo origem)
    {
        idRegistro = origem.idRegistro;
        faiId = origem.faiId;
        indice = origem.indice;
        estadoId = origem.estadoId;
        categoria = origem.categoria;
        graduacao = origem.graduacao;
        atletaName = origem.atletaName;
        atletaName1 = origem.atletaName1;
        atletaName2 = origem.atletaName2;
        academiaName = origem.academiaName;
        poomse1 = origem.poomse1;
        poomse2 = origem.poomse2;
        poomse3 = origem.poomse3;
        photo = origem.photo;
    }

    //--------------------------------------------------------
    public void save()
    {
        PlayerPrefs.SetString(USER_DATA_KEY, JsonUtility.ToJson(this));
    }

    //--------------------------------------------------------
    public byte[] getPhotoBytes()
    {
        // photo must hold Base64; the empty default gives an empty array, and any other non-Base64
        // text throws a FormatException.
        return Convert.FromBase64String(photo);
    }
}
