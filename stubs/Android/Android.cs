// Stand-in for Unity's Android JNI bridge (AndroidJavaObject/AndroidJavaClass): plain device stand-in that prints each call and models intents, the activity, the package manager and the promotion plug-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        public static HashSet<string> InstalledPackages = new HashSet<string>();
    }

    public class AndroidJavaObject : IDisposable
    {
        public readonly string ClassName;
        public string Action, Type, Value;
        public readonly Dictionary<string, object> Extras = new Dictionary<string, object>();

        /// <summary>
        /// This stub ignores the arguments, whereas Unity passes them to the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Invoke(methodName, args) is T t ? t : default(T); }
        public T GetStatic<T>(string fieldName) { return Field(fieldName) is T t ? t : default(T); }
        /// <summary>
        /// Does nothing in this stub; Unity's Dispose releases the Java object reference.
        /// </summary>
        public void Dispose() { }

        protected object Invoke(string method, object[] args)
        {
            Engine.Print("[android] " + ClassName + "." + method + "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")");
            switch (ClassName + "." + method)
            {
                case "android.content.Intent.setAction": Action = (string)args[0]; return this;
                case "android.content.Intent.setType": Type = (string)args[0]; return this;
                case "android.content.Intent.putExtra": Extras[(string)args[0]] = args[1]; return this;
                case "android.content.Intent.createChooser":
                    var chooser = new AndroidJavaObject("android.content.Intent") { Action = "android.intent.action.CHOOSER" };
                    chooser.Extras["android.intent.extra.INTENT"] = args[0];
                    chooser.Extras["android.intent.extra.TITLE"] = args[1];
                    return chooser;
                case "android.net.Uri.parse": return new AndroidJavaObject("android.net.Uri") { Value = (string)args[0] };
                case "android.app.Activity.startActivity": Engine.Print("[android] started activity: " + args[0]); return null;
                case "android.app.Activity.getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
                // Installation is read from AndroidDevice.InstalledPackages here rather than from
                // a device.
                case "android.content.pm.PackageManager.getLaunchIntentForPackage":
                    if (!AndroidDevice.InstalledPackages.Contains((string)args[0])) return null;
                    return new AndroidJavaObject("android.content.Intent") { Action = "android.intent.action.MAIN", Value = (string)args[0] };
                case "com.telbetor.promotion.Unity3d.Unity3dHelper.showPromotion":
                    Engine.Print("[promo] promotion shown");
                    LeanTween.delayedCall(1f, () =>
                    {
                        Engine.Print("[promo] promotion closed");
                        GameObject.Find("TelbetorInit")?.SendMessage("CrossPromoClosed", "");
                    });
                    return null;
                case "com.telbetor.promotion.Unity3d.Unity3dHelper.fetchSquare": Engine.Print("[promo] square fetched"); return null;
                case "com.telbetor.promotion.Unity3d.Unity3dHelper.showSquare":
                    Engine.Print("[promo] square shown at " + Convert.ToSingle(args[0]).ToString("0.00", CultureInfo.InvariantCulture)
                        + "," + Convert.ToSingle(args[1]).ToString("0.00", CultureInfo.InvariantCulture));
                    return null;
                case "com.telbetor.promotion.Unity3d.Unity3dHelper.removeSquare": Engine.Print("[promo] square removed"); return null;
            }
            // Any other method only prints and returns null, so Call<T> gives default; Unity would
            // invoke the Java method.
            return null;
        }

        object Field(string name)
        {
            switch (ClassName + "." + name)
            {
                case "android.content.Intent.ACTION_SEND": return "android.intent.action.SEND";
                case "android.content.Intent.EXTRA_STREAM": return "android.intent.extra.STREAM";
                case "android.content.Intent.EXTRA_TEXT": return "android.intent.extra.TEXT";
                case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity");
            }
            return null;
        }

        public override string ToString()
        {
            if (Value != null && Action == null) return Value;
            if (ClassName != "android.content.Intent") return ClassName;
            return "Intent { act=" + Action + (Type != null ? " typ=" + Type : "") + (Value != null ? " pkg=" + Value : "")
                + (Extras.Count > 0 ? " extras={" + string.Join(", ", Extras.Select(e => e.Key + "=" + e.Value)) + "}" : "") + " }";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Invoke(methodName, args) is T t ? t : default(T); }
    }
}
