/*
 * Exercises ScreenManager's stack of screens, with no running game except in the asset test.
 * RecordingScreen sets flags when its content loads or unloads and may attach a Back handler.
 * Frame pushes one update carrying the given touches and back state, and the other test classes
 * drive input through it too. The tests cover Popup stacking, Navigate replacing the stack,
 * ExitScreen and Back popping the top screen unless a Back handler is attached, and LoadSync's
 * cache per group and key.
 */
namespace RallaVia.Tests.Framework
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using AEMobile.Android.GameFramework;
    using AEMobile.Android.GameFramework.Input;
    using AEMobile.Android.GameFramework.UI;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input.Touch;
    using Xunit;

    /// <summary>A screen that records its loading and unloading and may handle Back.</summary>
    public class RecordingScreen : GameScreen
    {
        /// <summary>
        /// Set when LoadContent runs; the tests read it to see that adding or popping up the screen
        /// loaded its content.
        /// </summary>
        public bool Loaded;
        public bool Unloaded;

        public RecordingScreen(string name, EventHandler<CancelEventArgs> onBack = null)
        {
            Name = name;
            // A handler is attached only when given, because with any BackKeyPressed handler the
            // screen stays on Back, even if that handler leaves Cancel false.
            if (onBack != null)
            {
                BackKeyPressed += onBack;
            }
        }

        protected override void LoadContent()
        {
            Loaded = true;
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            Unloaded = true;
            base.UnloadContent();
        }
    }

    public class ScreenTests
    {
        internal static void Frame(ScreenManager screens, bool back, params TouchLocation[] touches)
        {
            // Each call is one frame with a fresh GameTime and no gestures; the touches and the
            // back flag are all the input it carries.
            screens.Update(new GameTime(), new InputState(new TouchCollection(touches), new List<GestureSample>(), back));
        }

        [Fact]
        public void Popup_StacksOverTheScreen_AndNavigate_ReplacesAllScreens()
        {
            ScreenManager screens = new ScreenManager(null);
            RecordingScreen home = new RecordingScreen("HomeScreen");
            RecordingScreen popup = new RecordingScreen("Popup");
            screens.AddScreen(home);
            // Popup loads the new screen on top and gives it focus, while home stays loaded and
            // can still be found by name.
            home.Popup(popup);

            Assert.True(popup.Loaded);
            Assert.Same(popup, screens.FocusScreen);
            Assert.False(home.IsActive);
            Assert.False(home.Unloaded);
            Assert.Same(home, screens.GetScreen("HomeScreen"));

            RecordingScreen next = new RecordingScreen("Next");
            // Navigating from the popup unloads both screens beneath the new one, not just the
            // popup.
            popup.Navigate(next, new NavigationParameter[0]);

            Assert.Same(next, screens.FocusScreen);
            Assert.True(home.Unloaded && popup.Unloaded && next.Loaded);
            Assert.Null(screens.GetScreen("HomeScreen"));
        }

        [Fact]
        public void ExitScreen_AndBack_ReturnToTheScreenBelow_UnlessAHandlerKeepsIt()
        {
            ScreenManager screens = new ScreenManager(null);
            RecordingScreen home = new RecordingScreen("HomeScreen");
            screens.AddScreen(home);

            RecordingScreen tip = new RecordingScreen("Tip");
            home.Popup(tip);
            tip.ExitScreen();
            Assert.True(tip.Unloaded);
            Assert.True(home.IsActive);

            RecordingScreen plain = new RecordingScreen("Plain");
            home.Popup(plain);
            // Back with no handler on the top screen pops it the way ExitScreen does.
            Frame(screens, true);
            Assert.True(plain.Unloaded);
            Assert.Same(home, screens.FocusScreen);

            // Setting Cancel keeps the screen on top.
            RecordingScreen cancelling = new RecordingScreen("Quit", (sender, e) => e.Cancel = true);
            home.Popup(cancelling);
            Frame(screens, true);
            Assert.Same(cancelling, screens.FocusScreen);

            // A handler that only closes a panel of its screen keeps the screen too (PublicShareScreen, PaytableScreen).
            RecordingScreen panel = new RecordingScreen("Share", (sender, e) => { });
            cancelling.Popup(panel);
            Frame(screens, true);
            Assert.Same(panel, screens.FocusScreen);
            Assert.False(panel.Unloaded);
        }

        /// <summary>Needs a graphics device: run under Xvfb.</summary>
        [Fact]
        public void LoadSync_GivesTheCachedAssetForAKey_UntilItsGroupIsUnloaded()
        {
            // A fresh folder for each run keeps files left by earlier runs out of the cache
            // checks.
            string folder = "Resource/test" + Guid.NewGuid().ToString("N");
            string directory = Path.Combine(IsolatedStorageRoot.Path, folder);
            Directory.CreateDirectory(directory);
            foreach (string file in new[] { "a.xnb", "b.xnb" })
            {
                // Both files hold the same embedded texture, so only object identity, not content,
                // shows which load produced a result.
                using (Stream picture = typeof(AEGame).Assembly.GetManifestResourceStream("AEMobile.Android.GameFramework.Embedded.share_chat_box.xnb"))
                using (Stream copy = File.Create(Path.Combine(directory, file)))
                {
                    picture.CopyTo(copy);
                }
            }
            using (AEGame game = new AEGame())
            {
                ((IGraphicsDeviceManager)game.Graphics).CreateDevice();
                RecordingScreen screen = new RecordingScreen("Machine");
                game.Screens.AddScreen(screen);

                Texture2D first = screen.LoadSync<Texture2D>("1", "background", "/" + folder + "/a.xnb");
                // LoadSync takes group, key and path: reusing key background returns the cached
                // texture and ignores the new path b.xnb, while a new key loads a separate one.
                Assert.Same(first, screen.LoadSync<Texture2D>("1", "background", "/" + folder + "/b.xnb"));
                Assert.NotSame(first, screen.LoadSync<Texture2D>("1", "other", "/" + folder + "/b.xnb"));

                // Unloading group 1 disposes its textures and empties its cache, so the next load
                // of the same key creates a new texture.
                screen.UnLoad("1");
                Assert.True(first.IsDisposed);
                Assert.NotSame(first, screen.LoadSync<Texture2D>("1", "background", "/" + folder + "/a.xnb"));
            }
        }
    }
}
