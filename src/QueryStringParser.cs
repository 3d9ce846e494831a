/*
 * Parses a key=value&key=value string into static storage and reads values back by key. Init
 * replaces the stored pairs, so GetString and the typed getters read whatever the most recent Init
 * parsed. Read the results before another response is parsed.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;

public class QueryStringParser
{   
    /// <summary>
    /// One single-entry dictionary per pair, kept in input order.
    /// </summary>
    private static List<Dictionary<string, string>> listOfParameters = new List<Dictionary<string, string>>();
    
    public static void Init(string queryString)
    {
        listOfParameters.Clear();
        
        try
        {
            string[] rawParameters = queryString.Split('&');
            
            foreach (string parameter in rawParameters)
            {
                // Splitting into at most two parts keeps any further '=' in the value, so
                // MESSAGE=a=b yields a=b; a segment with no '=' is skipped.
                string[] keyAndValuePair = parameter.Split(new char[] { '=' }, 2);
                if (keyAndValuePair.Length < 2)
                {
                    continue;
                }
                
                Dictionary<string, string> listOfPairs = new Dictionary<string, string>();
                
                listOfPairs.Add(keyAndValuePair[0], keyAndValuePair[1]);
                
                listOfParameters.Add(listOfPairs);
            }
        } 
        catch (Exception e) 
        {
            // A null input throws on Split and lands here, leaving the list empty.
            Debug.Log(e.ToString());
        }
    }

    public static string GetString(string key)
    {
        // Returns the first matching pair, so a duplicated key yields its first value; a missing
        // key yields an empty string.
        foreach (Dictionary<string, string> listOfPairs in listOfParameters)
        {
            if (listOfPairs.ContainsKey(key))
            {
                string value = string.Empty;
                
                listOfPairs.TryGetValue(key, out value);
                
                return value;
            }
        }
        
        return string.Empty;
    }
    
    public static int GetInt(string key)
    {
        // A missing key gives an empty string, which int.Parse rejects with FormatException;
        // GetFloat and GetBool fail the same way.
        return int.Parse(GetString(key));
    }    
    
    public static float GetFloat(string key)
    {
        return float.Parse(GetString(key), CultureInfo.InvariantCulture);
    }
    
    public static bool GetBool(string key)
    {
        return bool.Parse(GetString(key));
    }
}
