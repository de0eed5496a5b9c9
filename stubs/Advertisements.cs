// Stand-in for Unity's ad service (UnityEngine.Advertisements): no ad is shown. IsReady answers true
// and Show reports its result at once: Finished, or the result a test has set in NextResult.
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
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad " + placementId + ": " + NextResult);
            options.resultCallback?.Invoke(NextResult);
        }
    }
}
