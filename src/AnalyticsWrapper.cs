using System.Collections.Generic;
using Fabric.Answers;
using UnityEngine;


// Adding this wrapper allows us to call analytics events from one single place and to disable them in this class in case of trouble with the SDK.
public class AnalyticsWrapper
{
    /// <summary>
    /// Exceptions from the SDK are logged and swallowed, so a failing analytics call never breaks
    /// gameplay. customAttributes may be null.
    /// </summary>
    public static void LogEvent(string eventName, Dictionary<string, object> customAttributes = null)
    {
        try
        {
            Answers.LogCustom(eventName, customAttributes);
        }
        catch (System.Exception e)
        {
            Debug.LogError("AnalyticsWrapper ERROR : " + e);
        }
    }
}
