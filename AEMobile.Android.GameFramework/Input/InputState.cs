using System.Collections.Generic;
using Microsoft.Xna.Framework.Input.Touch;

namespace AEMobile.Android.GameFramework.Input
{
    /// <summary>One frame of input for the focused screen: the touches, the gestures it enabled and the Back key.</summary>
    public class InputState
    {
        internal InputState(TouchCollection touchState, List<GestureSample> gestures, bool backPressed)
        {
            TouchState = touchState;
            Gestures = gestures;
            BackPressed = backPressed;
        }

        public TouchCollection TouchState { get; private set; }

        public List<GestureSample> Gestures { get; private set; }

        /// <summary>The Back key went down this frame.</summary>
        internal bool BackPressed { get; private set; }

        /// <summary>Consumes the input: whatever looks at it later in this frame sees nothing.</summary>
        public void Clear()
        {
            TouchState = new TouchCollection(new TouchLocation[0]);
            Gestures = new List<GestureSample>();
            BackPressed = false;
        }

        /// <summary>Reads the touch panel, the gestures enabled and the Back key as a phone reports them.</summary>
        internal static InputState Read(GestureType enabledGestures, bool backPressed)
        {
            if (TouchPanel.EnabledGestures != enabledGestures)
            {
                TouchPanel.EnabledGestures = enabledGestures;
            }
            TouchCollection touches = TouchPanel.GetState();
            List<GestureSample> gestures = new List<GestureSample>();
            while (TouchPanel.IsGestureAvailable)
            {
                gestures.Add(TouchPanel.ReadGesture());
            }
            return new InputState(touches, gestures, backPressed);
        }
    }
}
