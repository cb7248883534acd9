/*
 * Turns a short event name into a tracking token and sends it as an Adjust event. LogEvent skips
 * the send when GetToken returns an empty token, so unknown names and level names are dropped
 * silently.
 */
using System.Collections.Generic;
using UnityEngine;
using com.adjust.sdk;

public class AdjustManager : MonoBehaviour
{

    public static void LogEvent(string str)
    {
        string token = GetToken(str);

        if (token == string.Empty)
            return;

        AdjustEvent adjustEvent = new AdjustEvent(token);
        Adjust.trackEvent(adjustEvent);
    }

    private static string GetToken(string str)
    {
        string token;
        // Inputs shorter than three characters make Substring throw. For names starting with
        // "lvl", the rest must parse as an integer or int.Parse throws, and the token is empty
        // either way.
        if (str.Substring(0, 3) == "lvl")
        {
            int level = int.Parse(str.Remove(0, 3));

            token = string.Empty;
        }
        else
        {
            switch (str)
            {
                case "rewarded":
                    token = "ADJUST_TOKEN_REWARDED";
                    break;
                case "interstitial":
                    token = "ADJUST_TOKEN_INTERSTITIAL";
                    break;
                case "rewarded-click":
                    token = "ADJUST_TOKEN_REWARDED_CLICK";
                    break;
                case "interstitial-click":
                    token = "ADJUST_TOKEN_INTERSTITIAL_CLICK";
                    break;
                default:
                    token = string.Empty;
                    break;
            }
                
        }

        return token;
    }
}
