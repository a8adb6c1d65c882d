using System;

namespace AEMobile.Android.GameFramework.XNA
{
    /// <summary>The outcome handed to a GameService callback: Error is null on success, State holds the result.</summary>
    public class GameServiceResult
    {
        public Exception Error { get; set; }

        public object State { get; set; }
    }
}
