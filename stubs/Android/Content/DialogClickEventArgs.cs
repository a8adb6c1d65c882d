// Stand-in for Android.Content.DialogClickEventArgs: which button of a dialog was clicked.
using System;

namespace Android.Content
{
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        /// <summary>-1 for the positive button, -2 for the negative one, as Android's DialogInterface numbers them.</summary>
        public int Which { get; }
    }
}
