// Stand-in for an Android phone (not the engine's code): the Java classes the game's scripts reach through AndroidJavaClass/AndroidJavaObject,
// and the host's handle on the phone (install and remove packages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        const string UnityPlayer = "com.unity3d.player.UnityPlayer";
        const string Activity = "android.app.Activity";
        const string PackageManager = "android.content.pm.PackageManager";
        const string PackageInfo = "android.content.pm.PackageInfo";
        const string Intent = "android.content.Intent";
        const string Uri = "android.net.Uri";
        const string JavaList = "java.util.ArrayList";
        const string ActionView = "android.intent.action.VIEW";
        const string ActionMain = "android.intent.action.MAIN";

        static readonly HashSet<string> knownClasses = new HashSet<string> { UnityPlayer, Intent, Uri };
        static readonly List<string> installed = new List<string>();
        static bool ownInstalled;
        static AndroidJavaObject currentActivity;

        // ---- host API ----

        /// <summary>Installs a package on the phone (the game's own package is installed from the start).</summary>
        public static void Install(string package)
        {
            EnsureOwn();
            if (string.IsNullOrEmpty(package) || installed.Contains(package)) return;
            installed.Add(package);
            Debug.Log("phone: installed " + package);
        }

        public static void Uninstall(string package)
        {
            EnsureOwn();
            if (installed.Remove(package)) Debug.Log("phone: uninstalled " + package);
        }

        public static bool IsInstalled(string package)
        {
            EnsureOwn();
            return package != null && installed.Contains(package);
        }

        public static IReadOnlyList<string> InstalledPackages { get { EnsureOwn(); return installed.ToArray(); } }

        static void EnsureOwn()
        {
            if (ownInstalled) return;
            ownInstalled = true;
            var own = Application.identifier;
            if (!string.IsNullOrEmpty(own) && !installed.Contains(own)) installed.Insert(0, own);
        }

        // ---- the Java side ----

        internal static void RequireClass(string className)
        {
            if (className == null || !knownClasses.Contains(className))
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        internal static void Construct(AndroidJavaObject obj, object[] args)
        {
            // Only the no-argument Intent constructor is accepted in this stub; Android's Intent
            // also has public constructors such as Intent(String action) and Intent(String action,
            // Uri uri), which throw NoSuchMethodError here.
            if (obj.className != Intent)
            {
                RequireClass(obj.className);
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no public constructor of " + obj.className);
            }
            // Intent()
            if (args.Length != 0)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no matching constructor of " + Intent);
        }

        internal static object GetStatic(string className, string field)
        {
            RequireClass(className);
            if (className == UnityPlayer && field == "currentActivity")
                return currentActivity ??= new AndroidJavaObject(AndroidJavaObject.DeviceMade.Mark, Activity);
            // Only ACTION_VIEW can be read in this stub; other constants that Android's Intent
            // defines, such as ACTION_MAIN, throw NoSuchFieldError here.
            if (className == Intent && field == "ACTION_VIEW") return ActionView;
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field " + field + " in " + className);
        }

        internal static object InvokeStatic(string className, string method, object[] args)
        {
            RequireClass(className);
            if (className == Uri && method == "parse" && args.Length == 1 && args[0] is string text)
            {
                var uri = Make(Uri);
                uri.fields["uriString"] = text;
                return uri;
            }
            throw NoMethod(className, method, args);
        }

        internal static object Invoke(AndroidJavaObject self, string method, object[] args)
        {
            switch (self.className)
            {
                case Activity:
                    if (method == "getPackageManager" && args.Length == 0) return Make(PackageManager);
                    if (method == "startActivity" && args.Length == 1 && args[0] is AndroidJavaObject intent && intent.className == Intent)
                    {
                        StartActivity(intent);
                        return null;
                    }
                    break;
                case PackageManager:
                    if (method == "getPackageInfo" && args.Length == 2 && args[0] is string name && args[1] is int)
                    {
                        if (!IsInstalled(name))
                            throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + name);
                        return MakePackageInfo(name);
                    }
                    if (method == "getInstalledPackages" && args.Length == 1 && args[0] is int)
                    {
                        var list = Make(JavaList);
                        list.items = new List<AndroidJavaObject>();
                        foreach (var p in InstalledPackages) list.items.Add(MakePackageInfo(p));
                        return list;
                    }
                    if (method == "getLaunchIntentForPackage" && args.Length == 1 && args[0] is string pkg)
                    {
                        if (!IsInstalled(pkg)) return null;
                        var launch = Make(Intent);
                        launch.fields["action"] = ActionMain;
                        launch.fields["package"] = pkg;
                        return launch;
                    }
                    break;
                case JavaList:
                    if (method == "size" && args.Length == 0) return self.items.Count;
                    if (method == "get" && args.Length == 1 && args[0] is int i)
                    {
                        if (i < 0 || i >= self.items.Count)
                            throw new AndroidJavaException("java.lang.IndexOutOfBoundsException: Index: " + i + ", Size: " + self.items.Count);
                        return self.items[i];
                    }
                    break;
                case Intent:
                    if (method == "setAction" && args.Length == 1 && (args[0] == null || args[0] is string))
                    {
                        self.fields["action"] = args[0];
                        return self;
                    }
                    if (method == "setData" && args.Length == 1 && (args[0] == null || IsUri(args[0])))
                    {
                        self.fields["data"] = args[0];
                        return self;
                    }
                    break;
            }
            throw NoMethod(self.className, method, args);
        }

        static void StartActivity(AndroidJavaObject intent)
        {
            intent.fields.TryGetValue("action", out var actionObj);
            intent.fields.TryGetValue("data", out var dataObj);
            intent.fields.TryGetValue("package", out var pkgObj);
            var action = actionObj as string;
            var package = pkgObj as string;
            string what;
            if (action == ActionMain && package != null)
            {
                if (!IsInstalled(package))
                    throw new AndroidJavaException("android.content.ActivityNotFoundException: " + package + " is not installed");
                what = "launch " + package;
            }
            else
            {
                if (action == null && dataObj == null)
                    throw new AndroidJavaException("android.content.ActivityNotFoundException: No Activity found to handle an empty Intent");
                var shortAction = action == null ? "" : action.Substring(action.LastIndexOf('.') + 1);
                what = (shortAction + " " + (dataObj?.ToString() ?? "") + (package != null ? " " + package : "")).Trim();
            }
            // Nothing is opened in this stub: the intent is only logged. Android would start the
            // matching activity, and would throw ActivityNotFoundException for a view intent that
            // no installed app handles.
            Debug.Log("startActivity: " + what);
        }

        static bool IsUri(object value) => value is AndroidJavaObject o && o.className == Uri;

        static AndroidJavaObject Make(string className) => new AndroidJavaObject(AndroidJavaObject.DeviceMade.Mark, className);

        static AndroidJavaObject MakePackageInfo(string package)
        {
            var info = Make(PackageInfo);
            info.fields["packageName"] = package;
            return info;
        }

        static AndroidJavaException NoMethod(string className, string method, object[] args) =>
            new AndroidJavaException("java.lang.NoSuchMethodError: no method " + method + " with " + args.Length + " argument(s) in " + className);
    }
}
