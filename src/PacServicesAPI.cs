/*
 * Sends HTTP requests through coroutines with Unity's WWW class and hands the response body,
 * stripped of html tags and trimmed, to a callback. One instance survives scene loads and is
 * reached through GetAPI. Get and Post prefix AppInfo.urlAddrss to the query string. Get retries
 * connection failures and intercepts an expired-session reply, while Post makes a single attempt.
 * ResponseAuthentication turns the server's hello message into the handshake reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PacServicesAPI : MonoBehaviour 
{
    public const string REQUEST_FAIL = "FAIL";
    public const string REQUEST_SUCCESS = "SUCCESS";
    public const string REQUEST_RECORD_NOT_FOUND = "REGISTRO_NOT_FOUND";
    public const string AUTHENTICATION_SUCCESS = "WELCOME";

    public delegate void GetResponse(string response);

    /// <summary>
    /// Set by ResponseAuthentication from the hello message, still containing any '#' characters.
    /// </summary>
    public static string sessionId;

    private static PacServicesAPI instance;    
    /// <summary>
    /// Shared by every GET on this instance and reset to 5 by each Get call, so overlapping
    /// requests draw on one budget.
    /// </summary>
    private int retryCount = 5;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        // The latest Awake wins, so GetAPI returns the most recently awakened instance, or null
        // before any Awake.
        instance = this;        
    }
    
    void Start () 
    {
    }
    
    public static PacServicesAPI GetAPI()
    {
        return instance;
    }
    
    public void Post(string queryString, byte[] data, string contentType, GetResponse callbackResponse)
    {
        // AppInfo.urlAddrss is empty until a session opens, so callers pass full URLs before that
        // and only the query afterwards.
        queryString = AppInfo.urlAddrss + queryString;
        
        StartCoroutine(PerformPost(queryString, data, contentType, callbackResponse));
    }
    
    public IEnumerator PerformPost(string queryString, byte[] data, string contentType, GetResponse callbackResponse) 
    {        
        // Only spaces are escaped; other characters go through as given.
        queryString = queryString.Replace(" ", "%20");
        // WWWForm supplies only its default header dictionary. Content-Type is overwritten, and
        // the raw data bytes are sent instead of the form.
        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        headers["Content-Type"] = contentType;
        
        WWW www = new WWW(queryString, data, headers);
        yield return www;
        
        // Errors are not examined, so the callback receives whatever text came back, possibly
        // empty.
        string response = www.text.Replace("<html>", string.Empty).Replace("</html>", string.Empty).Trim();
            callbackResponse(response);
            
        }
    
    public void Get(string querystring, GetResponse callbackResponse)
    {
        querystring = AppInfo.urlAddrss + querystring;
        // Each new Get restores the full five attempts.
        retryCount = 5;
        querystring = querystring.Replace(" ", "%20");

        StartCoroutine(PerforGet(querystring, callbackResponse));
    }
    
    IEnumerator PerforGet(string queryString, GetResponse callbackResponse)
    {
        queryString = queryString.Replace(" ", "%20");
             
        WWW www = new WWW(queryString);
        
        if(www != null)
        {
            while (!www.isDone) 
            {
                // Yielding the WWW object resumes the coroutine when the download completes.
                yield return www;
            }
            
            if (www.error != null)
            {
                // Only errors containing these phrases are retried; other errors fall through, and
                // the body text is passed on.
                if (www.error.Contains("Failed") || www.error.Contains("couldn't connect to host"))
                {
                    retryCount--;
                    
                    // The first failure leaves 4 and retries; the fifth leaves 0, so five attempts
                    // in all come before a null callback.
                    if (retryCount > 0)
                    {
                        StartCoroutine(PerforGet(queryString, callbackResponse));
                    } 
                    else 
                    {
                        callbackResponse(null);
                    }
                    
                    // Ends this coroutine once the retry is started or the null result is
                    // delivered.
                    yield break;
                }
            }
            
            string response = www.text.Replace("<html>", string.Empty).Replace("</html>", string.Empty).Trim();
            
            // An expired session is not reported to the caller: its callback never runs, and
            // confirming the dialog loads the SplashScreen scene.
            if (response.Contains("USER_NOT_AUTHENTICATE"))
            {
                MessageDialogCreator.ShowMessageDialog(string.Empty, "Sua conexão expirou. Vamos reconectar.", "Ok", (dataClose)=> {
                    UnityEngine.SceneManagement.SceneManager.LoadScene("SplashScreen");
                }, null);
                    
            } else {
                callbackResponse(response);
            }
        } 
        else 
        {
            callbackResponse(null);
        }
    }
    
    /// <summary>
    /// Parses a hello message of the form text:WORD1+word2-session and builds the reply. WORD1 is
    /// looked up in the upper-case list and word2 in the lower-case list. WORD1's index, mapped
    /// through rndDictionary, picks the reply word; word2's index, mapped through pwCaseDictionary,
    /// picks which of the four casings of that word is returned.
    /// </summary>
    public static string ResponseAuthentication(string resposta)
    {
        string[] pW1Dictionary = { "BANANA", "TOMATES", "QUEIJO", "QUIABO", "MELANCIA", "ABACAXI", "JENJIBRE", "CANELA", "CRAVO", "ALFACE"};
        string[] pW2Dictionary = { "banana", "tomates", "queijo", "quiabo", "melancia", "abacaxi", "jenjibre", "canela", "cravo", "alface"};
        string[] pW3Dictionary = { "bAnAnA", "tOmAtEs", "qUeIjO", "qUiAbO", "mElAnCiA", "aBaCaxI", "jEnJiBrE", "cAnElA", "cRaVo", "aLfAcE"};
        string[] pW4Dictionary = { "BaNaNa", "ToMaTeS", "QuEiJo", "QuIaBo", "MeLaNcIa", "AbAcAxI", "JeNjIbRe", "CaNeLa", "CrAvO", "AlFaCe"};
        int[] rndDictionary = { 5, 7, 8, 1, 2, 9, 3, 6, 4, 0, };

        int[] pwCaseDictionary = { 0, 1, 2, 3, 3, 2, 1, 0, 3, 2 };
            
        // Fields are located by the first ':', '+' and '-'. If '+' or '-' is missing or comes
        // before its start delimiter, the computed length is negative and Substring throws
        // ArgumentOutOfRangeException.
        int iniIndex = resposta.IndexOf(":") + 1;
        int size = resposta.IndexOf("+") - iniIndex;
        string word1ID = resposta.Substring(iniIndex, size).Trim();
            
        iniIndex = resposta.IndexOf("+") + 1;
        size = resposta.IndexOf("-") - iniIndex;
        string word2ID = resposta.Substring(iniIndex, size).Trim();            
    
        // Everything after the first '-' becomes the session id, which is stored before any '#' is
        // removed.
        sessionId = resposta.Substring(resposta.IndexOf("-") + 1).Trim();    
        
        int word1Index = 0;
        int word2Index = 0;
        
        // An unmatched word leaves its index at 0, the same as a match on the first entry.
        for (int i = 0; i < 10; i++)
        {
            if (pW1Dictionary[i] == word1ID && word1Index == 0)
            {
                word1Index = i;
            }
            if (pW2Dictionary[i] == word2ID && word2Index == 0)
            {
                word2Index = i;
            }
        }
        
        int word1RandomIndex = rndDictionary[word1Index];               
        int pwCase = pwCaseDictionary[word2Index];    
                
        if (pwCase == 0)
        {
            resposta = pW1Dictionary[word1RandomIndex];
        } 
        else if (pwCase == 1)
        {
            resposta = pW2Dictionary[word1RandomIndex];
        } 
        else if (pwCase == 2)
        {
            resposta = pW4Dictionary[word1RandomIndex];
        } 
        else if (pwCase == 3)
        {
            resposta = pW3Dictionary[word1RandomIndex];
        } 
    
        // The reply repeats the session id with its '#' characters removed.
        return "Hello, Who I m : " + resposta + " - " + sessionId.Replace("#", string.Empty);    
    }
}
