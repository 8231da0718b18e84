// Stand-in for the native plug-in binding's review prompt (a device feature): it records and logs
// each request instead of asking the store to show a prompt.
using UnityEngine;

public class NPBinding
{
    public static readonly UtilityBinding Utility = new UtilityBinding();

    internal static void Reset()
    {
        Utility.RateMyApp.requests = 0;
    }

    public class UtilityBinding
    {
        public readonly RateMyAppBinding RateMyApp = new RateMyAppBinding();
    }

    public class RateMyAppBinding
    {
        public int requests;

        public void AskForReviewNow()
        {
            requests++;
            Debug.Log("Review prompt requested");
        }
    }
}
