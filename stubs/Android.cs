// Stands in for the phone's native side: Unity's Java bridge and the Android activity with its ad, billing, store, share and redeem services, which are not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal Type target;

        public void Call(string methodName, params object[] args)
        {
            MethodInfo m = target.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
            if (m == null)
            {
                throw new MissingMethodException(target.Name, methodName);
            }
            m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored here, unlike Unity, where it names the Java class to load.
        /// </summary>
        public AndroidJavaClass(string className)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)(object)new AndroidJavaObject { target = typeof(NativeActivity) };
        }
    }

    // The stand-in activity: prints its visible effects and answers the SDK object next frame.
    public static class NativeActivity
    {
        public static bool Paid;
        static Dictionary<string, string> codes;
        static HashSet<string> usedCodes = new HashSet<string>();

        public static void Reset()
        {
            Paid = false;
            usedCodes.Clear();
        }

        static void Answer(string method, string arg = null)
        {
            Host.Later(() =>
            {
                var sdk = GameObject.Find("SDK");
                if (sdk != null)
                {
                    if (arg == null) sdk.SendMessage(method);
                    else sdk.SendMessage(method, arg);
                }
            });
        }

        public static void ShowBanner(string place) { Console.WriteLine("ad: banner " + place); }
        public static void CloseBanner() { Console.WriteLine("ad: banner closed"); }
        public static void ShowInterstitial(string place) { Console.WriteLine("ad: interstitial " + place); }
        public static void HasAwardAds(string place) { Answer("HasVideo", place); }

        public static void ShowVideo(string place)
        {
            Console.WriteLine("ad: video " + place);
            Answer("VideoBack", place);
        }

        public static void IsShowComment() { Answer("ShowComment"); }

        public static void GotoMarket()
        {
            Console.WriteLine("store: rating page");
            Answer("CommentBack");
        }

        public static void SwitchShare() { Answer("OpenShare"); }
        public static void SwitchAboutUs() { Answer("OpenAboutUs"); }
        public static void IsShowAdTip() { Answer("ShowAdTip"); }

        public static void ExitSDK()
        {
            Console.WriteLine("exit");
            Answer("OpenQuit");
        }

        public static void GetVersionName() { Answer("VersionName", "1.0"); }
        public static void GetChannelName() { Answer("ChannelName", "default"); }
        public static void GetTime() { Answer("TimeBack", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()); }

        public static void IsCanPay()
        {
            if (!Paid)
            {
                Answer("PayClose");
            }
        }

        public static void DoPay(int price, string productId, string productName, string productDesc)
        {
            Console.WriteLine("pay: " + productName + " (" + productId + ") " + price);
            if (Paid) Answer("BuyDiams", productId);
            else Answer("PayError", "支付失败：无法支付");
        }

        public static void StatisticsPay(double money, string productId, int number, double coin)
        {
            Console.WriteLine("stats: pay " + productId + " x" + number + " " + money);
        }

        public static void Share(string text) { Console.WriteLine("share: " + text); }
        public static void SkipQQChat() { Console.WriteLine("qq: chat"); }
        public static void SetVibrator() { Console.WriteLine("vibrate"); }

        // The stand-in redeem server: CODE=ID lines from redeem_codes.txt, each code good once a run.
        public static void GetRedeemCode(string code)
        {
            if (codes == null)
            {
                codes = new Dictionary<string, string>();
                foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "redeem_codes.txt")))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) codes[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            if (codes.TryGetValue(code, out string id) && usedCodes.Add(code))
            {
                Answer("GetRedeemCode", id);
            }
            else
            {
                Answer("GetRedeemCodeErr", "兑换码无效或已使用");
            }
        }
    }
}
