/*
 * Static settings shared by the whole app. urlAddrss stays empty until PacServicesMobileAPI opens
 * a session, and Get and Post prefix it to every query.
 */
using UnityEngine;
using System;

[Serializable]
public class AppInfo
{
    private const string APP_DATA_KEY = "APP_DATA_KEY";
    
    public static string appName = "MsbTkdSystem";
    public static string appNameID = "MSB_TKD_SYSTEM";
    public static string mainSceneName = "MsbTkdSystem";
    public static string urlService = "/WebTKDService/ServLet";
    public static string urlGetAddrss = "http://www.ipprovider.example:8080";
    public static string urlAddrss = string.Empty;
}
