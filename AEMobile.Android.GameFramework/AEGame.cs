using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA.GameServiceModels;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace AEMobile.Android.GameFramework
{
    /// <summary>
    /// The game: its graphics at the 480x800 design size scaled to the screen, and its screens (Screens), which it
    /// hands the input, updates and draws every frame.
    /// </summary>
    public class AEGame : Game
    {
        private const int DesignWidth = 480;
        private const int DesignHeight = 800;

        /// <summary>The scale from the design size to the back buffer (the smaller of the two axes).</summary>
        public static float min = 1f;

        /// <summary>The icon of the game's message boxes.</summary>
        public static MessageBoxIcon MessageBoxIcon_Select = MessageBoxIcon.Alert;

        private AESpriteBatch spriteBatch;
        private bool backWasDown;
        private System.Action<Texture2D> printScreenCallbacks;

        public AEGame()
        {
            Graphics = new GraphicsDeviceManager(this);
            Screens = new ScreenManager(this);
            BackgroundContent = new BackgroundContentManager();
        }

        public GraphicsDeviceManager Graphics { get; private set; }

        public ScreenManager Screens { get; private set; }

        public BackgroundContentManager BackgroundContent { get; private set; }

        /// <summary>Whether to look for a newer version of the game; nothing on this host offers one.</summary>
        public bool UpdateCheck { get; set; }

        /// <summary>Draws the design space scaled by min.</summary>
        public Matrix ScreenMatrix
        {
            get { return Matrix.CreateScale(min, min, 1f); }
        }

        /// <summary>
        /// On Android Game.Run() returns at once and the activity's view drives the frames; this keeps that contract
        /// by only handing the game to the activity. The host runs the frames after OnCreate with RunLoop()
        /// (a call through a Game reference, ((Game)game).Run(), reaches MonoGame's loop as well).
        /// </summary>
        public new void Run()
        {
            if (Game.Activity != null)
            {
                Game.Activity.Game = this;
            }
        }

        /// <summary>Runs MonoGame's game loop until the game exits.</summary>
        public void RunLoop()
        {
            base.Run();
        }

        /// <summary>
        /// Sizes the back buffer to the design size in the given orientation. The phone's whole screen is the window
        /// on this host, so the game is windowed at that size.
        /// </summary>
        public void changeGraphicsSize(DisplayOrientation orientation)
        {
            bool landscape = orientation == DisplayOrientation.LandscapeLeft || orientation == DisplayOrientation.LandscapeRight;
            Graphics.SupportedOrientations = orientation;
            Graphics.IsFullScreen = false;
            Graphics.PreferredBackBufferWidth = landscape ? DesignHeight : DesignWidth;
            Graphics.PreferredBackBufferHeight = landscape ? DesignWidth : DesignHeight;
            if (GraphicsDevice != null)
            {
                Graphics.ApplyChanges();
            }
            int width = GraphicsDevice != null ? GraphicsDevice.PresentationParameters.BackBufferWidth : Graphics.PreferredBackBufferWidth;
            int height = GraphicsDevice != null ? GraphicsDevice.PresentationParameters.BackBufferHeight : Graphics.PreferredBackBufferHeight;
            min = Math.Min(width / (float)Graphics.PreferredBackBufferWidth, height / (float)Graphics.PreferredBackBufferHeight);
        }

        /// <summary>Called when an in-app purchase has been delivered; the game credits it.</summary>
        public virtual void OnPropertyUsed(PurchasedProperty property)
        {
        }

        /// <summary>Captures the next frame drawn and hands it to callback.</summary>
        public void PrintScreen(System.Action<Texture2D> callback)
        {
            printScreenCallbacks += callback;
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            BackgroundContent.IsLoaded = true;
        }

        /// <summary>Hands the frame's input to the top screen (the phone's Back key is Escape here too) and updates the screens.</summary>
        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            bool backDown = GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed
                || Keyboard.GetState().IsKeyDown(Keys.Escape);
            GameScreen focus = Screens.FocusScreen;
            InputState input = InputState.Read(focus == null ? 0 : focus.EnabledGestures, backDown && !backWasDown);
            backWasDown = backDown;
            Screens.Update(gameTime, input);
        }

        /// <summary>Draws the screens from the bottom up over what is already drawn, then takes any screenshot asked for.</summary>
        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            if (spriteBatch == null)
            {
                spriteBatch = new AESpriteBatch(GraphicsDevice);
            }
            Screens.Draw(spriteBatch, gameTime);
            if (printScreenCallbacks != null)
            {
                System.Action<Texture2D> callbacks = printScreenCallbacks;
                printScreenCallbacks = null;
                callbacks(CaptureBackBuffer());
            }
        }

        protected override void OnDeactivated(object sender, EventArgs args)
        {
            base.OnDeactivated(sender, args);
            Screens.Deactivate(sender, args);
        }

        private Texture2D CaptureBackBuffer()
        {
            int width = GraphicsDevice.PresentationParameters.BackBufferWidth;
            int height = GraphicsDevice.PresentationParameters.BackBufferHeight;
            Color[] data = new Color[width * height];
            GraphicsDevice.GetBackBufferData(data);
            Texture2D texture = new Texture2D(GraphicsDevice, width, height);
            texture.SetData(data);
            return texture;
        }
    }
}
