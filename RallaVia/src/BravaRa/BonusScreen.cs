/*
 * Shows a daily bonus popup over a dimmed backdrop. The popup lists seven coin amounts and
 * highlights the row that matches Today, with one button that leaves for HomeScreen. LoadContent
 * loads the font and textures, builds the button, hooks the Back key, moves the ad to the bottom
 * and refreshes the account. UnloadContent puts the ad back where it was. HandleInput maps each
 * touch through the inverse of TransformMatrix into 480x800 design coordinates, marks an entry
 * pressed on a Moved touch and selects it on a Released one. Update and Draw pass the frame on to
 * every entry in menuEntries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System.ComponentModel;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA.Graphics;
using RallaVia.GameClients;

namespace BravaRa
{
    /// <summary>
    /// The screen keeps its own menuEntries list and touch handling, so only entries passed to
    /// AddMenuEntry get input, updates and drawing here.
    /// </summary>
    public class BonusScreen : GameScreen
    {
        /// <summary>
        /// Font
        /// </summary>
        public SpriteFont BaskervilleOldFace_22_Font;

        /// <summary>
        /// Texture
        /// </summary>
        Texture2D blank;
        /// <summary>
        /// Popup background. Draw places it with its top-left corner at (50,61) in design
        /// coordinates.
        /// </summary>
        Texture2D bg_pop_Bonus;
        /// <summary>
        /// bonus_get_today1 to bonus_get_today7 are per-day overlays. Only the one matching Today
        /// is drawn, at x 66 and y from 155 to 535, one row apart.
        /// </summary>
        Texture2D bonus_get_today1;
        Texture2D bonus_get_today2;
        Texture2D bonus_get_today3;
        Texture2D bonus_get_today4;
        Texture2D bonus_get_today5;
        Texture2D bonus_get_today6;
        Texture2D bonus_get_today7;

        /// <summary>
        /// MenuEntry List
        /// </summary>
        List<MenuEntry> menuEntries;

        /// <summary>
        /// MenuEntry
        /// </summary>
        MenuEntry bonus_GetMenuEntry;

        /// <summary>
        /// bonusMoney Set By Today
        /// </summary>
        public int Today;

        /// <summary>
        /// The constructor only sets the name and portrait orientation. All content is loaded later
        /// in LoadContent.
        /// </summary>
        public BonusScreen()
            : base()
        {
            this.Name = "BonusScreen";
            this.Orientation = DisplayOrientation.Portrait;
        }

        /// <summary>
        /// LoadContent
        /// </summary>
        protected override void LoadContent()
        {
            // This global flag is set on every load, and nothing in this class sets it back,
            // including UnloadContent.
            RallaVia.Config.isSociaScreen = true;

            // base.LoadContent runs before any LoadSync call here.
            base.LoadContent();

            #region Font

            // Each LoadSync call pairs a key name with a content path. The font is used for every
            // coin label in Draw.
            BaskervilleOldFace_22_Font = this.LoadSync<SpriteFont>("BaskervilleOldFace_22_Font", "Fonts\\Social\\BaskervilleOldFace_22");

            #endregion

            #region Texture

            // blank is stretched over the whole 480x800 area in Draw as a tinted backdrop.
            blank = this.LoadSync<Texture2D>("blank", "Textures\\Social\\Common\\blank");
            bg_pop_Bonus = this.LoadSync<Texture2D>("bg_pop_Bonus", "Textures\\Social\\Bonus\\bonus_get_bg");
            bonus_get_today1 = this.LoadSync<Texture2D>("bonus_get_today1", "Textures\\Social\\Bonus\\bonus_get_today1");
            bonus_get_today2 = this.LoadSync<Texture2D>("bonus_get_today2", "Textures\\Social\\Bonus\\bonus_get_today2");
            bonus_get_today3 = this.LoadSync<Texture2D>("bonus_get_today3", "Textures\\Social\\Bonus\\bonus_get_today3");
            bonus_get_today4 = this.LoadSync<Texture2D>("bonus_get_today4", "Textures\\Social\\Bonus\\bonus_get_today4");
            bonus_get_today5 = this.LoadSync<Texture2D>("bonus_get_today5", "Textures\\Social\\Bonus\\bonus_get_today5");
            bonus_get_today6 = this.LoadSync<Texture2D>("bonus_get_today6", "Textures\\Social\\Bonus\\bonus_get_today6");
            bonus_get_today7 = this.LoadSync<Texture2D>("bonus_get_today7", "Textures\\Social\\Bonus\\bonus_get_today7");
            #endregion
            // The list must exist before AddMenuEntry is called below. AddMenuEntry calls Contains
            // on it and would throw on a null list.
            menuEntries = new List<MenuEntry>();

            #region MenuEntry

            // The button gets two textures: the normal one and an alternate one, attached through
            // Texture_AlternateItem.
            Texture2D bonus_GetMenuEntry_Texture = this.LoadSync<Texture2D>("bonus_Get", "Textures\\Social\\Bonus\\bonus_get_botton");
            Texture2D bonus_GetMenuEntry_Texture_On = this.LoadSync<Texture2D>("bonus_Get_On", "Textures\\Social\\Bonus\\bonus_get_botton_on");
            bonus_GetMenuEntry = new MenuEntry(bonus_GetMenuEntry_Texture);
            bonus_GetMenuEntry.Texture_AlternateItem = bonus_GetMenuEntry_Texture_On;
            // The position is in design coordinates, the same space HandleInput maps touches into
            // before testing HitBounds.
            bonus_GetMenuEntry.Position = new Vector2(131, 599);
            // When the entry is selected, the handler navigates to HomeScreen.
            bonus_GetMenuEntry.Selected += new EventHandler<EventArgs>(bonus_GetMenuEntry_Selected);
            AddMenuEntry(bonus_GetMenuEntry);

            #endregion

            // The Back key also leads to HomeScreen, through OnCancel, so both ways out of the
            // screen end in the same place.
            this.BackKeyPressed += new EventHandler<CancelEventArgs>(OnCancel);
            (this.Context as RallaVia.MelralixSlotsOnline).SetAd("bottom");
            // TransformMatrix is set to the same matrix Draw passes to every Begin. HandleInput
            // inverts it, so touch tests line up with what is drawn.
            this.TransformMatrix = RallaVia.Config.MatrixDisplay;
            GameClient.GameServiceAccount_Refresh();
        }

        /// <summary>
        /// Undoes the "bottom" ad position set in LoadContent by restoring
        /// Config.referenceAdPositionName after the base unload.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
            (this.Context as RallaVia.MelralixSlotsOnline).SetAd(RallaVia.Config.referenceAdPositionName);

        }


        /// <summary>
        /// ( 認 ) MenuEntry_Sound
        /// </summary>
        public void MenuEntry_Sound()
        {
            // HandleInput calls this for every Moved touch that lands on an entry. A finger
            // sliding across a button can therefore play the click more than once.
            AudioManager.Current.PlaySoundEffect("button_click");
        }

        /// <summary>
        /// ( 認 ) AddMenuEntry
        /// </summary>
        /// <param name="item"></param>
        public void AddMenuEntry(MenuEntry item)
        {
            // Duplicates are ignored, so each entry appears at most once and gets one Update and
            // one Draw per frame.
            if (!menuEntries.Contains(item))
            {
                menuEntries.Add(item);
            }
        }

        /// <summary>
        /// ( 認 ) RemoveMenuEntry
        /// </summary>
        /// <param name="item"></param>
        public void RemoveMenuEntry(MenuEntry item)
        {
            if (menuEntries.Contains(item))
            {
                // The entry's state is reset with IntialMenuEntry before it leaves the list.
                // Removing an entry that is not in the list does nothing.
                item.IntialMenuEntry();
                menuEntries.Remove(item);
            }
        }

        /// <summary>
        /// ( 認 ) OnSelectEntry
        /// </summary>
        /// <param name="entryIndex"></param>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            // entryIndex is a position in menuEntries with no bounds check. HandleInput only
            // passes indices from its own loop over the list.
            menuEntries[entryIndex].isSelected = true;
        }

        /// <summary>
        /// ( 認 ) OnReleaseEntry
        /// </summary>
        /// <param name="entryIndex"></param>
        protected virtual void OnReleaseEntry(int entryIndex)
        {
            menuEntries[entryIndex].isSelected = false;
        }

        /// <summary>
        /// ( 認 ) HandleInput
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public override bool HandleInput(AEMobile.Android.GameFramework.Input.InputState input)
        {
            // The base class handles input first. Its result is returned unchanged, whatever the
            // touch loop below does.
            bool flag = base.HandleInput(input);

            #region Touch Event

            TouchCollection touches = input.TouchState;
            foreach (TouchLocation tlocTemp in touches)
            {
                Vector2.Transform(tlocTemp.Position, Matrix.Invert(this.TransformMatrix));
                // Converts the screen touch into design coordinates. For example, if MatrixDisplay
                // scales by 1.5, a touch at (196.5, 898.5) maps to (131, 599), the button's
                // top-left position.
                Vector2 VectorTemp = Vector2.Transform(tlocTemp.Position, Matrix.Invert(this.TransformMatrix));
                // Truncated to int because Rectangle.Contains takes a Point. Fractional parts are
                // dropped, not rounded.
                Point pointTemp = new Point((int)VectorTemp.X, (int)VectorTemp.Y);
                switch (tlocTemp.State)
                {
                    // Moved marks the first visible, non-disabled entry under the finger as
                    // pressed, clears the input and stops at that entry. Pressed touches do
                    // nothing, so a tap reported only as Pressed then Released never sets
                    // isPressed and selects nothing.
                    case TouchLocationState.Moved:
                        for (int i = 0; i < menuEntries.Count; i++)
                        {
                            MenuEntry itemTemp = menuEntries[i];
                            // Entries whose Type is "Disable", and hidden entries, are skipped
                            // here and can never become pressed.
                            if (itemTemp.IsVisible == true && itemTemp.Type != "Disable")
                            {
                                Rectangle rectTemp = itemTemp.HitBounds;
                                if (rectTemp.Contains(pointTemp))
                                {
                                    input.Clear();
                                    itemTemp.isPressed = true;
                                    MenuEntry_Sound();
                                    break;
                                }
                            }

                        }
                        break;
                    // Released selects the first entry under the finger that is pressed and not
                    // yet selected, then stops. Every entry checked before it, and any entry
                    // missed or not pressed, is reset with IntialMenuEntry. Entries after the
                    // selected one keep their state because of the break.
                    case TouchLocationState.Released:
                        for (int i = 0; i < menuEntries.Count; i++)
                        {
                            MenuEntry itemTemp = menuEntries[i];
                            if (itemTemp.HitBounds.Contains(pointTemp))
                            {
                                // The isSelected check stops an entry from being selected a second
                                // time. An entry that is already selected is reset instead.
                                if (!itemTemp.isSelected && itemTemp.isPressed)
                                {
                                    input.Clear();
                                    OnSelectEntry(i);
                                    break;
                                }
                                else
                                {
                                    itemTemp.IntialMenuEntry();
                                }
                            }
                            else
                            {
                                itemTemp.IntialMenuEntry();
                            }

                        }
                        break;
                    // Pressed and Invalid states are ignored. Only Moved and Released change entry
                    // state.
                    case TouchLocationState.Pressed:
                        break;
                    case TouchLocationState.Invalid:
                        break;
                    default:
                        break;
                }

            }

            #endregion


            return flag;
        }

        /// <summary>
        /// Handles the Back key by navigating to a new HomeScreen. The CancelEventArgs is left
        /// untouched.
        /// </summary>
        protected void OnCancel(object sender, CancelEventArgs e)
        {
            this.Navigate(new HomeScreen());
        }

        /// <summary>
        /// Selected handler for the bonus button. It only navigates to HomeScreen; nothing in this
        /// class credits the coins shown.
        /// </summary>
        private void bonus_GetMenuEntry_Selected(object sender, EventArgs e)
        {
            this.Navigate(new HomeScreen());
        }



        /// <summary>
        /// Update
        /// </summary>
        /// <param name="elapsedTime"></param>
        /// <param name="totalTime"></param>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // Base update first, then each entry in list order, so entry animations advance once
            // per frame.
            base.Update(elapsedTime, totalTime);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry itemTemp = menuEntries[i];
                itemTemp.Update(elapsedTime, totalTime);
            }

        }

        /// <summary>
        /// Draw
        /// </summary>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            #region DrawShadow

            // The first batch draws the backdrop and popup frame, using the same display matrix as
            // the later batches.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, RallaVia.Config.MatrixDisplay);

            // The source rectangle is 480x800, and both the position and the origin are its center
            // (240,400), so Config.Scale grows the dimmed layer around the middle of the screen.
            // The tint (40,57,70) with alpha 200 darkens whatever lies below.
            spriteBatch.Draw(blank, new Vector2(480, 800) / 2,
                new Rectangle?(new Rectangle(0, 0, 480, 800)),
                Color.FromNonPremultiplied(40, 57, 70, 200),
           0f,
                new Vector2(480, 800) / 2,
                RallaVia.Config.Scale,
                SpriteEffects.None,
                0f);

            // The popup frame uses a top-left origin at (50,61), so scaling grows it right and
            // down from that corner.
            spriteBatch.Draw(bg_pop_Bonus, new Vector2(50, 61),
            new Rectangle?(new Rectangle(0, 0, bg_pop_Bonus.Width, bg_pop_Bonus.Height)),
            Color.White,
            0f,
            new Vector2(0, 0),
                RallaVia.Config.Scale,
                SpriteEffects.None,
                0f);
            spriteBatch.End();

            // The second batch draws the seven coin rows in white, then redraws the row for Today
            // in yellow over it.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, RallaVia.Config.MatrixDisplay);
            // There are two reward tables. When not logged in, the rows run 50000, 60000, 80000,
            // 100000, 120000, 140000, 150000; when logged in, they run 55000, 65000, 90000,
            // 110000, 130000, 150000, 170000. Rows sit at x 150 and y 168, 231, 294, 358, 423,
            // 483, 548.
            if (!RallaVia.Config.IsFaceBookLogined)
            {
                // Deferred mode draws in call order, so the later yellow label covers this white
                // one even though both use layer depth 1.
                spriteBatch.DrawString(BaskervilleOldFace_22_Font,  50000.ToString() + " coins", new Vector2(150, 168), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(BaskervilleOldFace_22_Font,  60000.ToString() + " coins", new Vector2(150, 231), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(BaskervilleOldFace_22_Font,  80000.ToString() + " coins", new Vector2(150, 294), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(BaskervilleOldFace_22_Font,  100000.ToString() + " coins", new Vector2(150, 358), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(BaskervilleOldFace_22_Font,  120000.ToString() + " coins", new Vector2(150, 423), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(BaskervilleOldFace_22_Font,  140000.ToString() + " coins", new Vector2(150, 483), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(BaskervilleOldFace_22_Font,  150000.ToString() + " coins", new Vector2(150, 548), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
            }
            else
            {
                spriteBatch.DrawString(BaskervilleOldFace_22_Font, 55000.ToString() + " coins", new Vector2(150, 168), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(BaskervilleOldFace_22_Font, 65000.ToString() + " coins", new Vector2(150, 231), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(BaskervilleOldFace_22_Font, 90000.ToString() + " coins", new Vector2(150, 294), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(BaskervilleOldFace_22_Font, 110000.ToString() + " coins", new Vector2(150, 358), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(BaskervilleOldFace_22_Font, 130000.ToString() + " coins", new Vector2(150, 423), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(BaskervilleOldFace_22_Font, 150000.ToString() + " coins", new Vector2(150, 483), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(BaskervilleOldFace_22_Font, 170000.ToString() + " coins", new Vector2(150, 548), Color.FromNonPremultiplied(255, 255, 255, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
            }

            // Today selects the highlighted row for days 1 to 7. Any other value, including the
            // default 0, draws no overlay and no yellow text; this class never assigns Today. For
            // example, Today = 3 when logged in draws bonus_get_today3 at (66,281) and a yellow
            // "90000 coins" at (150,294).
            switch (Today)
            {
                case 1:
                    spriteBatch.Draw(bonus_get_today1, new Vector2(66, 155),
                    new Rectangle?(new Rectangle(0, 0, bonus_get_today1.Width, bonus_get_today1.Height)),
                        Color.White,
                        0f,
                        new Vector2(0, 0),
                        RallaVia.Config.Scale,
                        SpriteEffects.None,
                        0f);
                    // The amount and position here repeat the white table above. Both places must
                    // be changed together, or the yellow text will not cover the white label.
                    if (!RallaVia.Config.IsFaceBookLogined)
                        spriteBatch.DrawString(BaskervilleOldFace_22_Font, 50000.ToString() + " coins", new Vector2(150, 168), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    else spriteBatch.DrawString(BaskervilleOldFace_22_Font, 55000.ToString() + " coins", new Vector2(150, 168), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    break;
                case 2:
                    spriteBatch.Draw(bonus_get_today2, new Vector2(66, 218),
                    new Rectangle?(new Rectangle(0, 0, bonus_get_today2.Width, bonus_get_today2.Height)),
                        Color.White,
                        0f,
                        new Vector2(0, 0),
                        RallaVia.Config.Scale,
                        SpriteEffects.None,
                        0f);
                    // Day 2 row: 60000 or 65000 coins at y 231, matching the second white label.
                    if (!RallaVia.Config.IsFaceBookLogined)
                        spriteBatch.DrawString(BaskervilleOldFace_22_Font, 60000.ToString() + " coins", new Vector2(150, 231), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    else spriteBatch.DrawString(BaskervilleOldFace_22_Font, 65000.ToString() + " coins", new Vector2(150, 231), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    break;

                case 3:
                    spriteBatch.Draw(bonus_get_today3, new Vector2(66, 281),
                    new Rectangle?(new Rectangle(0, 0, bonus_get_today3.Width, bonus_get_today3.Height)),
                        Color.White,
                        0f,
                        new Vector2(0, 0),
                         RallaVia.Config.Scale,
                        SpriteEffects.None,
                        0f);
                    // Day 3 row: 80000 or 90000 coins at y 294.
                    if (!RallaVia.Config.IsFaceBookLogined)
                        spriteBatch.DrawString(BaskervilleOldFace_22_Font, 80000.ToString() + " coins", new Vector2(150, 294), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    else spriteBatch.DrawString(BaskervilleOldFace_22_Font, 90000.ToString() + " coins", new Vector2(150, 294), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    break;
                case 4:
                    spriteBatch.Draw(bonus_get_today4, new Vector2(66, 344),
                    new Rectangle?(new Rectangle(0, 0, bonus_get_today4.Width, bonus_get_today4.Height)),
                        Color.White,
                        0f,
                        new Vector2(0, 0),
                         RallaVia.Config.Scale,
                        SpriteEffects.None,
                        0f);
                    // Day 4 row: 100000 or 110000 coins at y 358.
                    if (!RallaVia.Config.IsFaceBookLogined)
                        spriteBatch.DrawString(BaskervilleOldFace_22_Font, 100000.ToString() + " coins", new Vector2(150, 358), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    else spriteBatch.DrawString(BaskervilleOldFace_22_Font, 110000.ToString() + " coins", new Vector2(150, 358), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    break;
                case 5:
                    spriteBatch.Draw(bonus_get_today5, new Vector2(66, 407),
                    new Rectangle?(new Rectangle(0, 0, bonus_get_today5.Width, bonus_get_today5.Height)),
                        Color.White,
                        0f,
                        new Vector2(0, 0),
                         RallaVia.Config.Scale,
                        SpriteEffects.None,
                        0f);
                    // Day 5 row: 120000 or 130000 coins at y 423.
                    if (!RallaVia.Config.IsFaceBookLogined)
                        spriteBatch.DrawString(BaskervilleOldFace_22_Font, 120000.ToString() + " coins", new Vector2(150, 423), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    else spriteBatch.DrawString(BaskervilleOldFace_22_Font, 130000.ToString() + " coins", new Vector2(150, 423), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    break;
                case 6:
                    spriteBatch.Draw(bonus_get_today6, new Vector2(66, 470),
                    new Rectangle?(new Rectangle(0, 0, bonus_get_today6.Width, bonus_get_today6.Height)),
                        Color.White,
                        0f,
                        new Vector2(0, 0),
                         RallaVia.Config.Scale,
                        SpriteEffects.None,
                        0f);
                    // Day 6 row: 140000 or 150000 coins at y 483.
                    if (!RallaVia.Config.IsFaceBookLogined)
                        spriteBatch.DrawString(BaskervilleOldFace_22_Font, 140000.ToString() + " coins", new Vector2(150, 483), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    else spriteBatch.DrawString(BaskervilleOldFace_22_Font, 150000.ToString() + " coins", new Vector2(150, 483), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    break;
                case 7:
                    spriteBatch.Draw(bonus_get_today7, new Vector2(66, 535),
                    new Rectangle?(new Rectangle(0, 0, bonus_get_today7.Width, bonus_get_today7.Height)),
                        Color.White,
                        0f,
                        new Vector2(0, 0),
                         RallaVia.Config.Scale,
                        SpriteEffects.None,
                        0f);
                    // Day 7 row: 150000 or 170000 coins at y 548. The overlay sits at y 535, two
                    // pixels further below the day 6 overlay than the other steps.
                    if (!RallaVia.Config.IsFaceBookLogined)
                        spriteBatch.DrawString(BaskervilleOldFace_22_Font, 150000.ToString() + " coins", new Vector2(150, 548), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    else spriteBatch.DrawString(BaskervilleOldFace_22_Font, 170000.ToString() + " coins", new Vector2(150, 548), Color.FromNonPremultiplied(255, 232, 103, 255), 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    break;
                // Out-of-range days fall through here silently, leaving every row white.
                default:
                    break;
            }
            // Ending this batch flushes the text before the button batch starts, so the button is
            // drawn over the popup.
            spriteBatch.End();

            #endregion

            // The third batch draws the menu entries in list order, on top of the popup and
            // labels.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, RallaVia.Config.MatrixDisplay);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry item = menuEntries[i];
                item.Draw(spriteBatch, elapsedTime, totalTime);
            }

            spriteBatch.End();

            // base.Draw runs last, after all three batches have ended, so anything it draws lands
            // over this screen's content.
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
    }
}
