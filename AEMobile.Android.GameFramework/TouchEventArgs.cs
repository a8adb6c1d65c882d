using System;

namespace AEMobile.Android.GameFramework
{
    /// <summary>A touch on a button, a sprite or a screen.</summary>
    public class TouchEventArgs : EventArgs
    {
        internal TouchEventArgs(bool needTrigerEvent)
        {
            NeedTrigerEvent = needTrigerEvent;
        }

        /// <summary>False when the finger moved away from where it went down (a drag, not a tap).</summary>
        public bool NeedTrigerEvent { get; private set; }
    }
}
