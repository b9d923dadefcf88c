// Stand-in for the SocialWorker plug-in (posting to LINE through the device), which can't be had
// here: it reports what would be posted and answers a given callback NotAvailable.
using System;
using UnityEngine;

namespace SWorker
{
    public enum SocialWorkerResult { Success, NotAvailable, Error }

    public static class SocialWorker
    {
        public static void PostLine(string message, string imagePath, Action<SocialWorkerResult> onResult)
        {
            EngineHost.Say("line \"" + message + "\"" + (string.IsNullOrEmpty(imagePath) ? "" : " picture " + imagePath));
            onResult?.Invoke(SocialWorkerResult.NotAvailable);
        }
    }
}
