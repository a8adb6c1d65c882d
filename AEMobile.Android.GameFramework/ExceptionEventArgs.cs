using System;

namespace AEMobile.Android.GameFramework
{
    /// <summary>The failure reported by an event such as RecommendGameManager.Failed.</summary>
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
