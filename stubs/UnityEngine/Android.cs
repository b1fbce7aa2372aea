// Stands in for the Android bridge (AndroidJavaClass/AndroidJavaObject) and the China Mobile MM billing activity behind it: always unpaid unless a test sets the answer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Java side calls: recorded in EngineHost.ActivityCalls; answers reach Unity next frame, as UnitySendMessage does.
        public virtual void Call(string methodName, params object[] args)
        {
            throw new InvalidOperationException("No Java object behind this AndroidJavaObject: " + methodName);
        }

        public virtual T GetStatic<T>(string fieldName)
        {
            throw new InvalidOperationException("No Java class behind this AndroidJavaObject: " + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        // com.unity3d.player.UnityPlayer.currentActivity is the China Mobile activity.
        public override T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new ChinaMobileActivity();
            return base.GetStatic<T>(fieldName);
        }
    }

    // The game's Android activity with the China Mobile MM SDK: answers through the GameObject "ChinaMobileManager".
    class ChinaMobileActivity : AndroidJavaObject
    {
        public override void Call(string methodName, params object[] args)
        {
            List<string> parts = new List<string> { methodName };
            foreach (object a in args) parts.Add(a == null ? "" : a.ToString());
            EngineHost.ActivityCalls.Add(string.Join(":", parts));

            switch (methodName)
            {
                case "doBilling":
                    SendToUnity("OnPayResult", EngineHost.billingAnswer + "|" + (args.Length > 1 ? args[1] : ""));
                    break;
                case "isMusicEnabled":
                    SendToUnity("OnisMusicEnabled", "ON");
                    break;
                case "exitGame":
                    EngineHost.QuitRequested = true;
                    break;
                case "viewMoreGames":
                    break;
                default:
                    throw new InvalidOperationException("The activity has no method " + methodName);
            }
        }

        // Like UnitySendMessage("ChinaMobileManager", method, message): delivered at the start of the next frame.
        static void SendToUnity(string method, string message)
        {
            Engine.queuedMessages.Add(() =>
            {
                GameObject target = GameObject.Find("ChinaMobileManager");
                if (target != null) target.SendMessage(method, message);
            });
        }
    }
}
