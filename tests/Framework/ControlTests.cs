/*
 * Checks when a Button raises Released, feeding one touch per update through ScreenTests.Frame.
 * The button sits at (100,20), 80 by 40, inside a layer at (0,100), so on screen it covers x 100
 * to 180 and y 120 to 160. A press and a release both inside it count as a tap. A press or a
 * release outside does not raise the event. A touch that moves off and back before release still
 * raises Released, but with NeedTrigerEvent false.
 */
namespace RallaVia.Tests.Framework
{
    using System.Collections.Generic;
    using AEMobile.Android.GameFramework;
    using AEMobile.Android.GameFramework.UI;
    using AEMobile.Android.GameFramework.UI.Control;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input.Touch;
    using Xunit;

    public class ControlTests
    {
        [Fact]
        public void Button_IsReleasedByATapOnIt_NotOffIt_AndADragIsNoTap()
        {
            ScreenManager screens = new ScreenManager(null);
            RecordingScreen screen = new RecordingScreen("Choose");
            screens.AddScreen(screen);
            Button button = new Button { Position = new Vector2(100, 20), Width = 80, Height = 40 };
            List<TouchEventArgs> released = new List<TouchEventArgs>();
            button.Released += (sender, e) => released.Add(e);
            screen.AddLayer(new Layer { Position = new Vector2(0, 100) }.AddChild(button));

            ScreenTests.Frame(screens, false, new TouchLocation(1, TouchLocationState.Pressed, new Vector2(110, 130)));
            ScreenTests.Frame(screens, false, new TouchLocation(1, TouchLocationState.Released, new Vector2(110, 130)));
            Assert.Single(released);
            // A clean tap is flagged as one the handler should act on.
            Assert.True(released[0].NeedTrigerEvent);

            ScreenTests.Frame(screens, false, new TouchLocation(2, TouchLocationState.Pressed, new Vector2(110, 130)));
            // (110,30) is inside the button's own coordinates but misses it on screen, because the
            // layer adds 100 to y.
            ScreenTests.Frame(screens, false, new TouchLocation(2, TouchLocationState.Released, new Vector2(110, 30)));
            ScreenTests.Frame(screens, false, new TouchLocation(3, TouchLocationState.Pressed, new Vector2(110, 30)));
            ScreenTests.Frame(screens, false, new TouchLocation(3, TouchLocationState.Released, new Vector2(110, 130)));
            Assert.Single(released);

            ScreenTests.Frame(screens, false, new TouchLocation(4, TouchLocationState.Pressed, new Vector2(105, 125)));
            // The move to x 60 leaves the button and the release at x 170 lands back on it; the
            // release is still reported, but flagged as a drag.
            ScreenTests.Frame(screens, false, new TouchLocation(4, TouchLocationState.Moved, new Vector2(60, 125)));
            ScreenTests.Frame(screens, false, new TouchLocation(4, TouchLocationState.Released, new Vector2(170, 125)));
            Assert.Equal(2, released.Count);
            Assert.False(released[1].NeedTrigerEvent);
        }
    }
}
