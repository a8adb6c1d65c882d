/*
 * Shows a waiting screen while the shared GameClient connects and logs in; when isGaming is true,
 * it also waits for a current room game. Update adds frame time to LoadingDelay while that
 * condition is unmet. After 60 seconds in a game, or 24 seconds otherwise, it sets IsLoadFailed
 * and adds Retry and Cancel entries; once the condition is met it calls ExitScreen one time. Draw
 * shows an animated loading strip until IsLoadFailed, then a dimmed failure box whose buttons
 * HandleInput turns into selections. Retry builds a new client and reconnects; Cancel disconnects
 * if logged in and goes to the login screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System.ComponentModel;
using AEMobile.Android.GameFramework.XNA.Graphics;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.Input;
using Microsoft.Xna.Framework.Audio;
using RallaVia.GameClients;


namespace BravaRa
{
    public class ConnectResultScreen : GameScreen
    {
        public SpriteFont MSSansSerif_18_Font;
        public SpriteFont MSSansSerif_21_Font;
        private Texture2D bg;
        private Texture2D blank;
        private Texture2D bg_pop_loading;
        private Texture2D bg_pop_pane_big;
        private Texture2D bg_pop_pane_small;
        private List<MenuEntry> menuEntries;

        /// <summary>
        /// Milliseconds spent waiting, compared against the timeout in Update; reset to 0 in
        /// LoadContent and on Retry.
        /// </summary>
        public int LoadingDelay;
        /// <summary>
        /// Current frame, 0 to 7, of the eight-frame loading strip.
        /// </summary>
        private int isPop_Loading_loading_index;
        /// <summary>
        /// Milliseconds since the loading strip last moved to the next frame.
        /// </summary>
        private int isPop_Loading_loading_delay;

        private MenuEntry retryMenuEntry;
        private MenuEntry cancelMenuEntry;

        /// <summary>
        /// Switches Draw from the loading strip to the failure box; Update sets it on timeout and
        /// Retry clears it.
        /// </summary>
        public bool IsLoadFailed;
        /// <summary>
        /// Lets Update call ExitScreen once, not on every frame after the wait condition is met.
        /// </summary>
        public bool IsExist;
        private bool isGaming;

        private float exitTime = 0.5f;

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public ConnectResultScreen(bool isGaming)
        {
            // The constructor stores this screen in the static GameClient.connectResultScreen, and
            // UnloadContent sets that back to null.
            Name = "ConnectResultScreen";

            Orientation = Microsoft.Xna.Framework.DisplayOrientation.Portrait;

            //連線大廳設定畫面
            GameClient.connectResultScreen = this;
            this.isGaming = isGaming;
        }

        /// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();
            MSSansSerif_18_Font = LoadSync<SpriteFont>("MSSansSerif_18_Font", "Fonts\\Social\\MSSansSerif_18");
            MSSansSerif_21_Font = LoadSync<SpriteFont>("MSSansSerif_21_Font", "Fonts\\Social\\MSSansSerif_21");

            bg = LoadSync<Texture2D>("bg", "Textures\\Social\\Common\\bg_blackjack");

            blank = LoadSync<Texture2D>("blank", "Textures\\Social\\Common\\blank");
            bg_pop_loading = LoadSync<Texture2D>("bg_pop_loading", "Textures\\Social\\Common\\loading");
            bg_pop_pane_big = LoadSync<Texture2D>("bg_pop_pane_big", "Textures\\Social\\Common\\bg_pop_pane_big");
            bg_pop_pane_small = LoadSync<Texture2D>("bg_pop_pane_small", "Textures\\Social\\Common\\bg_pop_pane_small");

            // Update adds the Retry and Cancel entries built below only after a timeout, so until
            // then Update, Draw and HandleInput have no entries to process.
            menuEntries = new List<MenuEntry>();

            LoadingDelay = 0;
            isPop_Loading_loading_index = 0;
            isPop_Loading_loading_delay = 0;

            //retry
            Texture2D texture_retry = LoadSync<Texture2D>("retry", "Textures\\Social\\Common\\btn_retry");
            Texture2D texture_retry_on = LoadSync<Texture2D>("retry_On", "Textures\\Social\\Common\\btn_retry_on");
            retryMenuEntry = new MenuEntry(texture_retry);
            retryMenuEntry.Texture_AlternateItem = texture_retry_on;
            retryMenuEntry.AlternateTime = 60;
            // Draw replaces these positions on every frame while the failure box is shown.
            retryMenuEntry.Position = new Vector2(33, 184);
            retryMenuEntry.Selected += new EventHandler<EventArgs>(RetryMenuEntrySelected);

            //cancel
            Texture2D texture_cancel = LoadSync<Texture2D>("cancel", "Textures\\Social\\Common\\btn_cancel");
            Texture2D texture_cancel_on = LoadSync<Texture2D>("cancel_On", "Textures\\Social\\Common\\btn_cancel_on");
            cancelMenuEntry = new MenuEntry(texture_cancel);
            cancelMenuEntry.Texture_AlternateItem = texture_cancel_on;
            cancelMenuEntry.AlternateTime = 60;
            cancelMenuEntry.Position = new Vector2(158, 184);
            cancelMenuEntry.Selected += new EventHandler<EventArgs>(CancelMenuEntrySelected);

            // OnCancel has an empty body, so the back key triggers no action in this class.
            this.BackKeyPressed += new EventHandler<CancelEventArgs>(OnCancel);

            IsLoadFailed = false;
            IsExist = false;

            // HandleInput inverts this matrix to bring touch points into the coordinates of the
            // entries' HitBounds.
            this.TransformMatrix = RallaVia.Config.MatrixDisplay;
        }

        /// <summary>
        /// Unloads graphics content for this screen.
        /// </summary>
        public override void UnloadContent()
        {
            GameClient.connectResultScreen = null;
            base.UnloadContent();
        }

        #endregion

        #region Handle Input

        public void MenuEntry_Sound()
        {
        }

        /// <summary>
        /// Adds a new menu entry to the menu.
        /// </summary>
        public void AddMenuEntry(MenuEntry item)
        {
            // After a timeout Update calls this on every frame, so the Contains check keeps each
            // entry in the list once.
            if (menuEntries == null) return;
            if (menuEntries.Contains(item)) return;

            menuEntries.Add(item);
        }

        public void RemoveMenuEntry(MenuEntry item)
        {
            if (menuEntries == null) return;
            if (!menuEntries.Contains(item)) return;

            // The entry is reset before removal so it starts unpressed if a later timeout adds it
            // again.
            item.IntialMenuEntry();
            menuEntries.Remove(item);
        }

        protected virtual void OnSelectEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = true;
        }

        protected virtual void OnReleaseEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = false;
        }

        public override bool HandleInput(InputState input)
        {
            bool flag = base.HandleInput(input);

            TouchCollection tcs = input.TouchState;
            foreach (TouchLocation tc in tcs)
            {
                // Touch positions arrive in screen coordinates; the inverse of TransformMatrix
                // maps them back to layout coordinates.
                Vector2 position = Vector2.Transform(tc.Position,
                    Matrix.Invert(this.TransformMatrix));
                Point point = new Point((int)position.X, (int)position.Y);
                switch (tc.State)
                {
                    case TouchLocationState.Pressed:
                        // Only the first entry under the finger is marked pressed, and the loop
                        // stops there.
                        for (int i = 0; i < menuEntries.Count; i++)
                        {
                            MenuEntry menuEntry = menuEntries[i];
                            if (menuEntry.HitBounds.Contains(point))
                            {
                                input.Clear();
                                menuEntry.isPressed = true;

                                this.MenuEntry_Sound();
                                break;
                            }
                        }
                        break;
                    case TouchLocationState.Released:
                        // A release selects an entry only when it lands on one that was pressed
                        // and is not already selected. Other entries are reset with
                        // IntialMenuEntry, but the break after a selection leaves entries later in
                        // the list untouched in that pass.
                        for (int i = 0; i < menuEntries.Count; i++)
                        {
                            MenuEntry menuEntry = menuEntries[i];

                            if (menuEntry.HitBounds.Contains(point))
                            {
                                if (
                                        (!menuEntry.isSelected) &&
                                        (menuEntry.isPressed)
                                    )
                                {
                                    input.Clear();
                                    this.OnSelectEntry(i);
                                    break;
                                }
                                menuEntry.IntialMenuEntry();
                            }
                            else
                            {
                                menuEntry.IntialMenuEntry();
                            }
                        }
                        break;
                    case TouchLocationState.Moved:
                        // Moves are ignored; continue goes on to the next touch.
                        continue;
                }
            }

            // Returns the base handler's result unchanged; the touch handling above does not
            // affect it.
            return flag;
        }

        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected void OnCancel(object sender, CancelEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Starts a new connection attempt by replacing the shared Config.gameClient and setting
        /// the user id and the retry and resume flags on GameClient. LoadingDelay and IsLoadFailed
        /// are reset, so Update times again and Draw shows the loading strip. Both buttons are
        /// removed before Connection is called, and any exception from removing them is ignored so
        /// the connection still starts.
        /// </summary>
        private void RetryMenuEntrySelected(object sender, EventArgs e)
        {
            //連線大廳設定畫面
            RallaVia.Config.gameClient = new RallaVia.GameClients.GameClient((this.Context as RallaVia.MelralixSlotsOnline));
            GameClient.AEUserID = RallaVia.Config.AEUserID;
            GameClient.isRetry = false;
            GameClient.isResume = false;
            LoadingDelay = 0;

            IsLoadFailed = false;
            try
            {
                RemoveMenuEntry(retryMenuEntry);
                RemoveMenuEntry(cancelMenuEntry);
            }
            catch (Exception)
            {
            }

            RallaVia.Config.gameClient.Connection();
        }

        private void CancelMenuEntrySelected(object sender, EventArgs e)
        {
            // Unconnection runs only when the client reports a logged-in connection; the move to a
            // new LoginScreen happens either way.
            if (GameClient.IsConnectedLogined)
                RallaVia.Config.gameClient.Unconnection();
            LoginScreen logIn = new LoginScreen();
            Navigate(logIn);
        }

        #region Update and Draw

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);

            // In a game the wait also needs a current room game, and the limit is 60000 ms instead
            // of 24000 ms.
            if (isGaming)
            {
                if ((!(GameClient.IsConnectedLogined)) ||
                    (GameClient.Room_CurrentGame == null))
                {
                    // TimeSpan.Milliseconds is the millisecond part, 0 to 999, not the total. At
                    // 16 ms per frame the 60000 ms limit is passed after about 3750 frames.
                    LoadingDelay = LoadingDelay + elapsedTime.Milliseconds;
                    if (LoadingDelay > 60000)
                    {
                        IsLoadFailed = true;
                        // LoadingDelay keeps growing after the timeout, so these calls repeat
                        // every frame and AddMenuEntry drops the duplicates.
                        AddMenuEntry(retryMenuEntry);
                        AddMenuEntry(cancelMenuEntry);

                    }
                }
                else if (!(IsExist))
                {
                    // If the connection succeeds after a timeout, the screen still exits here
                    // while the failure box is shown.
                    IsExist = true;
                    this.ExitScreen();
                }
            }
            else
            {
                if (!(GameClient.IsConnectedLogined))
                {
                    LoadingDelay = LoadingDelay + elapsedTime.Milliseconds;
                    if (LoadingDelay > 24000)
                    {
                        IsLoadFailed = true;
                        AddMenuEntry(retryMenuEntry);
                        AddMenuEntry(cancelMenuEntry);

                    }
                }
                else if (!(IsExist))
                {
                    IsExist = true;
                    this.ExitScreen();
                }
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry tempMenuEntry = menuEntries[i];
                tempMenuEntry.Update(elapsedTime, totalTime);
            }
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null,
                    RallaVia.Config.MatrixDisplay);

            spriteBatch.Draw(bg, new Vector2(0, 0), new Rectangle(0, 0, bg.Width, bg.Height),
                Color.White, 0, new Vector2(0, 0),
            RallaVia.Config.Scale, SpriteEffects.None, 0);

            if (!(IsLoadFailed))
            {
                // The strip advances in Draw, not Update. After more than 100 ms it moves one
                // frame and wraps from 7 to 0, so a full cycle takes just over 800 ms.
                isPop_Loading_loading_delay = isPop_Loading_loading_delay + elapsedTime.Milliseconds;

                if (isPop_Loading_loading_delay > 100)
                {
                    isPop_Loading_loading_delay = 0;
                    isPop_Loading_loading_index = isPop_Loading_loading_index + 1;

                    if (isPop_Loading_loading_index > 7)
                    {
                        isPop_Loading_loading_index = 0;
                    }

                }
                // The texture is a row of eight equal frames. The source rectangle starts at width
                // / 8 times the index, so in a 640-pixel-wide strip frame 3 starts at x = 240.
                spriteBatch.Draw(bg_pop_loading, new Vector2(204, 449),
                    new Rectangle(Convert.ToInt32((((float)bg_pop_loading.Width) / 8) * isPop_Loading_loading_index), 0, bg_pop_loading.Width / 8, bg_pop_loading.Height),
                    Color.White, 0, new Vector2(0, 0),
                RallaVia.Config.Scale, SpriteEffects.None, 0);
            }
            else
            {
                Vector2 TextPosition;

                // A 480x800 region of blank, centred on (240, 400) with a tint of alpha 200, dims
                // the whole layout behind the box.
                spriteBatch.Draw(blank, new Vector2(480, 800) / 2, new Rectangle(0, 0, 480, 800),
                    Color.FromNonPremultiplied(40, 57, 70, 200), 0,
                new Vector2(480, 800) / 2, RallaVia.Config.Scale, SpriteEffects.None, 0);


                // (240, 400) minus (0, 50) puts the box centre at (240, 350), and the pane is
                // drawn around its own centre.
                Vector2 BoxPosition = new Vector2(480, 800) / 2 - new Vector2(0, 50);

                spriteBatch.Draw(bg_pop_pane_small, BoxPosition, new Rectangle(0, 0, bg_pop_pane_small.Width, bg_pop_pane_small.Height),
                    Color.White, 0, new Vector2(bg_pop_pane_small.Width, bg_pop_pane_small.Height) / 2,
                RallaVia.Config.Scale, SpriteEffects.None, 0);

                // The message starts at (90, 298), up and left of the box centre.
                TextPosition = BoxPosition + new Vector2(-150, -52);
                spriteBatch.DrawString(MSSansSerif_18_Font, "Unable to connect server.", TextPosition, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);


                // Retry goes to (53, 362) and Cancel to (252, 362), below the message.
                retryMenuEntry.Position = new Vector2(480, 800) / 2 - new Vector2(0, 50) + new Vector2(-187, 12);
                cancelMenuEntry.Position = new Vector2(480, 800) / 2 - new Vector2(0, 50) + new Vector2(12, 12);
            }

            // Entries are drawn after the box so they appear on top of it.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry tempMenuEntry = menuEntries[i];
                tempMenuEntry.Draw(spriteBatch, elapsedTime, totalTime);
            }

            spriteBatch.End();
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }

        #endregion
    }
}
