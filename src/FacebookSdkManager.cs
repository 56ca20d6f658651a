/*
 * Initializes the Facebook SDK on Awake when needed, activates the app, and offers static helpers
 * that log app events.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FacebookSdkManager : MonoBehaviour
{
    void Awake()
    {
        // ActivateApp runs only once the SDK is initialized, either right away or from the Init
        // callback.
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            //Handle FB.Init
            FB.Init(() =>
            {
                FB.ActivateApp();
            });
        }
    }

    // https://developers.facebook.com/docs/analytics/events_reference/#appevents-custom-event-names
    // https://developers.facebook.com/docs/unity/reference/current/FB.LogAppEvent
    public static void LogCompletedTutorialEvent(string contentId, bool success)
    {
        var parameters = new Dictionary<string, object>();
        parameters["fb_content_id"] = contentId;
        // Success is sent as the integer 1 or 0 rather than as a bool.
        parameters["fb_success"] = success ? 1 : 0;

        FB.LogAppEvent("fb_mobile_tutorial_completion", null, parameters);
    }

    public static void LogAchievedLevelEvent(string level)
    {
        var parameters = new Dictionary<string, object>();
        parameters[Facebook.Unity.AppEventParameterName.Level] = level;

        FB.LogAppEvent(Facebook.Unity.AppEventName.AchievedLevel, null, parameters);
    }

    public static void LogEvent(string eventName, float? value = null)
    {
        // The value is optional. When it is null, the event is logged with no value to sum.
        FB.LogAppEvent(eventName, value);
    }
}
