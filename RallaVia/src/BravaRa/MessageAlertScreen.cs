/*
 * Shows a portrait dialog whose layout is fixed once in LoadContent from the userInfo friend
 * flags: a yes/no pair over bg_1 or a single ok button over bg_2. HandleInput maps each touch back
 * into layout coordinates by inverting Config.MatrixDisplay. A press inside a visible, enabled
 * entry marks it pressed, and a later release over that entry sets isSelected through
 * OnSelectEntry. Update and Draw then walk the same menuEntries list. The yes handler may send a
 * friend request before closing, and the other handlers and the back key only close the screen.
 */
using System;
using System.Collections.Generic;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System.ComponentModel;
using AEMobile.Android.GameFramework.XNA.Graphics;
using AEMobile.Android.GameFramework.Input;
using RallaVia;
using RallaVia.GameClients;

namespace BravaRa
{
    public class MessageAlertScreen : GameScreen
    {
        Texture2D bg;
        Texture2D bg_1;
        Texture2D bg_2;
		
        List<MenuEntry> menuEntries;
        MenuEntry yes_MenuEntry;
        MenuEntry no_MenuEntry;
        MenuEntry ok_MenuEntry;

        /// <summary>
        /// Set this before LoadContent runs, because LoadContent reads it only once to choose the
        /// layout; a null value gives the ok-only layout.
        /// </summary>
        public UserInfo userInfo;

        

        public MessageAlertScreen()
        {
            Name = "MessageAlertScreen";
            Orientation = DisplayOrientation.Portrait;
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            bg_1 = LoadSync<Texture2D>("bg_1", @"Textures\Social\Social\MessageAlert\bg_1");
            bg_2 = LoadSync<Texture2D>("bg_2", @"Textures\Social\Social\MessageAlert\bg_2");

            //initial menu entry
            menuEntries = new List<MenuEntry>();

            
            Texture2D no_texture = LoadSync<Texture2D>("no", @"Textures\Social\Social\MessageAlert\btn_no");
            Texture2D no_texture_on = LoadSync<Texture2D>("no_On", @"Textures\Social\Social\MessageAlert\btn_no_on");
            no_MenuEntry = new MenuEntry(no_texture);
            no_MenuEntry.Texture_AlternateItem = no_texture_on;
            no_MenuEntry.AlternateTime = 60;
            no_MenuEntry.Position = new Vector2(17, 436);
            // For the zh-cn language every button is raised by 40 layout units, so the no button
            // moves from (17, 436) to (17, 396); the yes and ok buttons repeat the same shift
            // below.
            if (EnvironmentInformation.Language.ToLower() == "zh-cn")
            {
                no_MenuEntry.Position -= new Vector2(0, 40);
            }
            no_MenuEntry.Selected += new EventHandler<EventArgs>(no_MenuEntrySelected);
            

            Texture2D yes_texture = LoadSync<Texture2D>("yes", @"Textures\Social\Social\MessageAlert\btn_yes");
            Texture2D yes_texture_on = LoadSync<Texture2D>("yes_On", @"Textures\Social\Social\MessageAlert\btn_yes_on");
            yes_MenuEntry = new MenuEntry(yes_texture);
            yes_MenuEntry.Texture_AlternateItem = yes_texture_on;
            yes_MenuEntry.AlternateTime = 60;
            yes_MenuEntry.Position = new Vector2(243, 436);
            if (EnvironmentInformation.Language.ToLower() == "zh-cn")
            {
                yes_MenuEntry.Position -= new Vector2(0, 40);
            }
            yes_MenuEntry.Selected += new EventHandler<EventArgs>(yes_MenuEntrySelected);

            Texture2D ok_texture = LoadSync<Texture2D>("ok", @"Textures\Social\Social\MessageAlert\btn_ok");
            Texture2D ok_texture_on = LoadSync<Texture2D>("ok_On", @"Textures\Social\Social\MessageAlert\btn_ok_on");
            ok_MenuEntry = new MenuEntry(ok_texture);
            ok_MenuEntry.Texture_AlternateItem = ok_texture_on;
            ok_MenuEntry.AlternateTime = 60;
            ok_MenuEntry.Position = new Vector2(89, 436);
            if (EnvironmentInformation.Language.ToLower() == "zh-cn")
            {
                ok_MenuEntry.Position -= new Vector2(0, 40);
            }
            ok_MenuEntry.Selected += new EventHandler<EventArgs>(ok_MenuEntrySelected);
			
			// The back key closes the dialog in the same way as the ok and no buttons.
			BackKeyPressed += new EventHandler<CancelEventArgs>(OnCancel);

            // The yes/no layout is used only when the user is a friend to me but not yet a friend
            // to him; every other case, including a null userInfo, falls to bg_2 with only the ok
            // button.
            if (userInfo != null && userInfo.IsFriend_ToMe && !userInfo.IsFriend_ToHim)
            {
                bg = bg_1;
                AddMenuEntry(no_MenuEntry);
                AddMenuEntry(yes_MenuEntry);
            }
            else
            {
                bg = bg_2;
                AddMenuEntry(ok_MenuEntry);
            }

            // The same matrix is used for drawing the buttons and, inverted, for hit-testing
            // touches, so both must stay in agreement.
            TransformMatrix = Config.MatrixDisplay;
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            
        }


        #region Method
        public void MenuEntry_Sound()
        {
            if (StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("button_click");
            }
        }

        /// <summary>
        /// Duplicate adds are ignored, so an entry appears at most once and gets one Update and
        /// Draw per frame.
        /// </summary>
        public void AddMenuEntry(MenuEntry item)
        {
            if (!menuEntries.Contains(item))
            {
                menuEntries.Add(item);
            }
        }

        /// <summary>
        /// The entry's state is reset through IntialMenuEntry before it leaves the list; an entry
        /// that is not in the list is left untouched.
        /// </summary>
        public void RemoveMenuEntry(MenuEntry item)
        {
            if (menuEntries.Contains(item))
            {
                item.IntialMenuEntry();
                menuEntries.Remove(item);
            }
        }

        /// <summary>
        /// entryIndex must be a valid index into menuEntries, or the list indexer throws.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = true;
        }

        protected virtual void OnReleaseEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = false;
        }
        #endregion

        #region Update and Draw
        public override bool HandleInput(InputState input)
        {
            bool result = base.HandleInput(input);

            //check touch
            #region
            TouchCollection touches = input.TouchState;
            foreach (TouchLocation t in touches)
            {

                //get point
                Vector2 point1 = t.Position;
                // Touch positions arrive in screen space, while HitBounds uses the untransformed
                // layout, so the inverse of the display matrix maps the point back before testing.
                Vector2 point2 = Vector2.Transform(point1, Matrix.Invert(Config.MatrixDisplay));
                // The fractional part is truncated, because Rectangle.Contains takes an integer
                // Point.
                Point point = new Point((int)point2.X, (int)point2.Y);

                switch (t.State)
                {
                    #region Pressed
                    case TouchLocationState.Pressed:
                        for (int i = 0; i < menuEntries.Count; i++)
                        {
                            MenuEntry item = menuEntries[i];
                            // Invisible entries and entries whose Type is "Disable" cannot be
                            // pressed; the first entry that contains the point takes the press and
                            // the loop stops.
                            if (item.IsVisible && item.Type != "Disable")
                            {
                                if (item.HitBounds.Contains(point))
                                {
                                    input.Clear();
                                    item.isPressed = true;
                                    MenuEntry_Sound();
                                    break;
                                }
                            }
                        }
                        break;
                    #endregion
                    #region Released
                    case TouchLocationState.Released:
                        for (int i = 0; i < menuEntries.Count; i++)
                        {
                            MenuEntry item = menuEntries[i];
                            // On release, an entry that contains the point, was pressed and is not
                            // already selected becomes selected, and the loop stops. Entries
                            // checked before it, and every entry when none qualifies, are reset
                            // through IntialMenuEntry, which clears stale presses when a finger
                            // lifts elsewhere.
                            if (item.HitBounds.Contains(point))
                            {
                                if (!item.isSelected && item.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry(i);
                                    break;
                                }
                                else
                                {
                                    item.IntialMenuEntry();
                                }
                            }
                            else
                            {
                                item.IntialMenuEntry();
                            }
                        }
                        break;
                    #endregion
                    #region Moved
                    // Moving a finger does nothing, so sliding off a pressed button only takes
                    // effect when the touch is released.
                    case TouchLocationState.Moved:
                        break;
                    #endregion
                }

            }
            #endregion

            return result;
        }

        protected void OnCancel(object sender, CancelEventArgs e)
        {
            ExitScreen();
        }
 
        void no_MenuEntrySelected(object sender, EventArgs e)
        {           
            ExitScreen();        
        }

        void yes_MenuEntrySelected(object sender, EventArgs e)
        {
            // The friend request is sent only when both GameClient.IntialUserInfo and userInfo are
            // non-null; the screen exits in either case.
            if (GameClient.IntialUserInfo != null && userInfo != null)
            {
                Config.gameClient.Message_Send_AskForFriends(userInfo.UserID.ToString());
            }
            
            ExitScreen();
        }

        void ok_MenuEntrySelected(object sender, EventArgs e)
        {
            ExitScreen();
        }

        

        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);

            // Each entry is updated every frame so that it can advance its own timed state between
            // the normal and alternate textures.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry item = menuEntries[i];

                item.Update(elapsedTime, totalTime);
            }
        }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // Draw {BACKGROUND}
            spriteBatch.Begin();

            // The background is drawn in its own batch without the display matrix, placed at the
            // origin and sized by Config.Scale. The buttons are then drawn in a second batch that
            // uses Config.MatrixDisplay.
            spriteBatch.Draw(bg, new Vector2(0, 0), new Rectangle(0, 0, bg.Width, bg.Height), Color.White, 0f, new Vector2(0f, 0f), Config.Scale, SpriteEffects.None, 0f);

            spriteBatch.End();

            //Begin
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Config.MatrixDisplay);

            // Draw {MenuEntry}
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                menuEntry.Draw(spriteBatch, elapsedTime, totalTime);
            }

            //End
            spriteBatch.End();

            // The base draw runs last, after both batches have ended.
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
        #endregion

    }
}
