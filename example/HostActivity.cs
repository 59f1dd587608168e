// The host's part: stands for the Android app around the Unity player. The scripts reach it through
// AndroidJavaClass by the Java names below; the activity prints each call as
// `host: <Method>(<arguments>)` and keeps it for the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static object currentActivity;
    }
}

namespace com.tellalor.iyike.constant
{
    public static class TELLALORConstant
    {
        // The root of the book folders; it ends with '/'.
        public static string APP_ROOT_PATH = string.Empty;
    }
}

namespace Example
{
    public class HostActivity
    {
        public readonly List<string> Calls = new List<string>();
        public TextWriter Output;
        // What MsgGetUserAcceleration answers: the phone's user acceleration.
        public double UserAcceleration;

        public HostActivity(TextWriter output) { Output = output; }

        void Record(string method, params object[] args)
        {
            string[] texts = Array.ConvertAll(args, a => a is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : Convert.ToString(a));
            string call = method + "(" + string.Join(", ", texts) + ")";
            Calls.Add(call);
            if (Output != null) Output.WriteLine("host: " + call);
        }

        public void MsgRemoveGameLoadingView() { Record("MsgRemoveGameLoadingView"); }
        public void MsgShowModelLoadingView() { Record("MsgShowModelLoadingView"); }
        public void MsgRemoveModelLoadingView() { Record("MsgRemoveModelLoadingView"); }
        public void MsgShowScanView() { Record("MsgShowScanView"); }
        public void MsgRemoveScanView() { Record("MsgRemoveScanView"); }
        public void MsgSetCurMarkerIndex(int index) { Record("MsgSetCurMarkerIndex", index); }
        public void MsgBtnClick(int btnType, string btnId, string url, float posX, float posY) { Record("MsgBtnClick", btnType, btnId, url, posX, posY); }
        public void MsgStopAllAudio() { Record("MsgStopAllAudio"); }
        public void MsgShowOfflinePickerView() { Record("MsgShowOfflinePickerView"); }
        public void MsgWordRecognitionToOffline(int markerIndex) { Record("MsgWordRecognitionToOffline", markerIndex); }

        public double MsgGetUserAcceleration()
        {
            Record("MsgGetUserAcceleration");
            return UserAcceleration;
        }
    }
}
