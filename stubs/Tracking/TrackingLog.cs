// STAND-IN for the tracking SDKs' transport: each event becomes one line of <data folder>/Tracking/tracking.log
// (time, SDK, show/click, module, code, text, depth, data), tab-separated.
using System;
using System.IO;
using System.Text;
using Pro.Common;

internal static class TrackingLog
{
    private static readonly object _Lock = new object();

    internal static void Write(string aSdk, string aAction, object aModule, int aCode, string aText, object aDepth, string aData)
    {
        string aLine = string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), aSdk, aAction, aModule, aCode, aText, aDepth, aData) + Environment.NewLine;
        lock (_Lock)
        {
            string aFolder = Path.Combine(MyTools.DataFolder, "Tracking");
            Directory.CreateDirectory(aFolder);
            using (FileStream aStream = new FileStream(Path.Combine(aFolder, "tracking.log"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            {
                byte[] aBytes = Encoding.UTF8.GetBytes(aLine);
                aStream.Write(aBytes, 0, aBytes.Length);
            }
        }
    }
}
