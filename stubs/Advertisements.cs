// Stand-in for the engine maker's ads service (UnityEngine.Advertisements), which can't be had here:
// it is supported, ready once initialized, and answers each Show as a test-mode video watched to its
// end; only a test's own call sets result to Skipped or Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult result = ShowResult.Finished;
        static bool initialized;

        public static bool isSupported => true;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId = null)
        {
            return initialized;
        }

        public static void Show(string placementId = "video", ShowOptions options = null)
        {
            Console.WriteLine("ad shown: " + placementId);
            options?.resultCallback?.Invoke(result);
        }
    }
}
