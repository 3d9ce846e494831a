/*
 * Discovers the server address and opens an authenticated session at startup. Start clears
 * AppInfo.urlAddrss and asks the address provider for this app's server. On success it sends a
 * hello and answers the challenge built by PacServicesAPI.ResponseAuthentication. On a WELCOME
 * reply it stores the server URL in AppInfo.urlAddrss, which later Get and Post calls prefix. Each
 * step runs from the previous step's callback, and a failed reply stops the chain.
 */
using System.Collections;
using UnityEngine;

public class PacServicesMobileAPI : MonoBehaviour
{
    public delegate void OnGetUserData(bool success, string typeStatus, string stringJSON);
    public delegate void OnGetTaxService(bool success, string taxService, int limitTax);
    public delegate void OnSendSMSConfirmation(bool success, string code);
    public delegate void OnSendSMSConfirmationCode(bool success);
    public delegate void OnSendRechargeDataDone(bool success, string barcodeLine, string barcodeDate);
    
    public static System.Collections.ArrayList arrayOfFiles = new System.Collections.ArrayList();

    public OnGetUserData onGetUserData;
    public OnGetTaxService onGetTaxService;
    public OnSendSMSConfirmation onSendSMSConfirmation;
    public OnSendSMSConfirmationCode onSendSMSConfirmationCode;
    public OnSendRechargeDataDone onSendRechargeDataDone;

    /// <summary>
    /// Set in Awake; a later instance replaces an earlier one.
    /// </summary>
    public static PacServicesMobileAPI Instance;

    /// <summary>
    /// Set to true only by a successful challenge; once it is true, OpenSession does nothing.
    /// </summary>
    private bool sessionOpened;
    private WWW www;
    
    /// <summary>
    /// The provider's address plus AppInfo.urlService. It is used as a full URL because
    /// AppInfo.urlAddrss stays empty until the session opens.
    /// </summary>
    private string urlFirstServer = string.Empty;
    
    void Awake()
    {
        Instance = this;
    }

    void Start ()
    {
        // Cleared first so that PacServicesAPI.Get, which prefixes this value, uses the absolute
        // URLs built below.
        AppInfo.urlAddrss = string.Empty;
        GetApplicationAddress();
    }
    
    private void GetApplicationAddress()
    {                
        // Relies on PacServicesAPI's Awake having set its instance before this runs.
        PacServicesAPI.GetAPI().Get(AppInfo.urlGetAddrss + "/WebIpProvider/ServLet?ACTION=IPREQUEST&APP_NAME=" + AppInfo.appNameID, OnGetApplicationAddress);
    }
    
    private void OnGetApplicationAddress(string response)
    {
        // A null response from exhausted retries becomes an empty string, so parsing finds no
        // STATUS and the chain stops.
        QueryStringParser.Init((response ?? string.Empty).Trim());
        
        if (QueryStringParser.GetString("STATUS") == "SUCCESS")
        {
            urlFirstServer = QueryStringParser.GetString("ADDRESS") + AppInfo.urlService;
                        
            OpenSession();
        }
    }
    
    public void OpenSession()
    {
        // With a session already open this returns without a request; a call while a handshake is
        // pending sends another hello.
        if (!sessionOpened)
        {
            SendHello();
        }
    }
    
    #region SESSION MOBILE CONNECT
    
    private void SendHello()
    {
        // ProtocalCommand.HELLO is a template whose #GAME_ID# placeholder takes the app
        // identifier.
        string command = ProtocalCommand.HELLO.Replace("#GAME_ID#", AppInfo.appNameID);

        PacServicesAPI.GetAPI().Get(urlFirstServer + command, OnSendHello);
    }
    
    private void OnSendHello(string response)
    {   
        QueryStringParser.Init((response ?? string.Empty).Trim());
        
        // MESSAGE carries the ':', '+' and '-' delimited hello that ResponseAuthentication parses.
        if (QueryStringParser.GetString("STATUS") == "SUCCESS")
        {
            //response
            string challenger = PacServicesAPI.ResponseAuthentication(QueryStringParser.GetString("MESSAGE"));
            
            Challenge(challenger);
        } 
    }
    
    private void Challenge(string challenger)
    {
        // The computed reply replaces #CHALLENGER# and is sent to the same server as the hello.
        string command = ProtocalCommand.CHALLENGER.Replace("#CHALLENGER#", challenger);
        
        PacServicesAPI.GetAPI().Get(urlFirstServer + command, OnChallenge);
    }
    
    private void OnChallenge(string response)
    {
        QueryStringParser.Init((response ?? string.Empty).Trim());
        
        // The session opens only when STATUS is SUCCESS and MESSAGE is WELCOME.
        if (QueryStringParser.GetString("STATUS") == "SUCCESS" && 
            QueryStringParser.GetString("MESSAGE") == PacServicesAPI.AUTHENTICATION_SUCCESS)
        {
            sessionOpened = true;
            // From here on, PacServicesAPI prefixes this server URL to every Get and Post query.
            AppInfo.urlAddrss = urlFirstServer;
            
            Debug.Log("===========Session Opened===========");
        } 
    }
    
    #endregion
    
    #region PROTOCAL POOMSE MSB

    public delegate void GetResponse(string response);
    
    #endregion
}
