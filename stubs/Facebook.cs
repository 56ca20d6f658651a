// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in, analytics and billing service that is not
// rebuilt: it prints the events it is given, and FB.Canvas.Pay never buys anything, it answers with a
// cancelled result, or an error when no product is given. MenuBase stands in for the SDK's example menu.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface IPayResult : IResult { }

    class PayResult : IPayResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
    }

    public static class AppEventName
    {
        public const string AchievedLevel = "fb_mobile_level_achieved";
    }

    public static class AppEventParameterName
    {
        public const string Level = "fb_level";
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            Console.WriteLine("FB: initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Console.WriteLine("FB: app activated");

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Console.WriteLine("FB event: " + logEvent + (valueToSum is float v ? " = " + v : "")
                + (parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}"));

        public static class Canvas
        {
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null,
                string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
            {
                bool none = string.IsNullOrEmpty(product);
                callback?.Invoke(new PayResult
                {
                    Error = none ? "no product given" : null,
                    Cancelled = !none,
                    RawResult = $"{{\"product\": \"{product}\", \"action\": \"{action}\", \"quantity\": {quantity}, \"status\": \"{(none ? "error" : "cancelled")}\"}}"
                });
            }
        }
    }
}

namespace Facebook.Unity.Example
{
    // The SDK example's menu: OnGUI draws GetGui; HandleResult prints the result.
    internal abstract class MenuBase : MonoBehaviour
    {
        protected abstract void GetGui();
        protected void OnGUI() => GetGui();
        protected void LabelAndTextField(string label, ref string text) => text = GUILayout.TextField(text);
        protected bool Button(string label) => GUILayout.Button(label);

        protected void HandleResult(IResult result) =>
            Debug.Log((result.Cancelled ? "Cancelled" : "Error") + " Response: " + (result.Error == null ? "" : result.Error + " ") + result.RawResult);
    }
}
