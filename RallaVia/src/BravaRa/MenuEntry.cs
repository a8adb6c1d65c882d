/*
 * A touch menu item with a normal texture and an optional alternate texture. It derives a hit
 * rectangle from its position, origin and insets, or uses a rectangle set by the caller. Other
 * code sets isSelected, isPressed and AlternateTime. Update counts AlternateTime down while the
 * entry is selected, then raises Selected once and clears the flags. Draw shows the alternate
 * texture while isPressed is set, using either a scale factor or a fixed width and height.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.XNA.Graphics;
using System;

namespace BravaRa
{
    public class MenuEntry
    {
        /// <summary>
        /// Stays zero until HitBounds is first read with a texture, which then fills it from the
        /// texture size; a nonzero value set earlier is kept.
        /// </summary>
        public Vector2 Size = Vector2.Zero;
        public string Type = "";
        public string Name = "";
        public bool IsVisible = true;
        
        public Texture2D Texture_Item;
        public Texture2D Texture_AlternateItem;
        
        /// <summary>
        /// Milliseconds left before a selected entry fires. Update decrements it, and nothing here
        /// restores it after firing.
        /// </summary>
        public int AlternateTime;

        public Vector2 IntialPosition;
        public Vector2 Position;
        public Vector2 Origin_Position;
        
        /// <summary>
        /// Alpha from 0 to 255, used only by the two WH_SetByUser draw paths; IntialMenuEntry
        /// resets it to 255.
        /// </summary>
        public int TransparentAlpha;
        public float Scale;
        public float AlternateScale;

        /// <summary>
        /// Returns the main texture's unscaled pixel height, ignoring Scale and WH_Height; a null
        /// Texture_Item throws.
        /// </summary>
        public virtual int GetHeight()
        {
            return Texture_Item.Height;
        }

        public virtual int GetWidth()
        {
            return Texture_Item.Width;
        }
        
        //Set W and H By User
        public bool WH_SetByUser = false;
        public int WH_Width, WH_Height;

        /// <summary>
        /// Insets every side by X horizontally and Y vertically. The four fields below inset one
        /// side each, and the top and bottom ones act on Y despite their names.
        /// </summary>
        public Point HitBoundsOffset = new Point();
        public int HitBoundsOffset_X_left = 0;
        public int HitBoundsOffset_X_right = 0;
        public int HitBoundsOffset_X_top = 0;
        public int HitBoundsOffset_X_bottom = 0;
        
        public bool HitBounds_SetByUser_Flag = false;
        public Rectangle HitBounds_SetByUser;
        
        public Rectangle HitBounds
        {
            get
            {
                if (!HitBounds_SetByUser_Flag)
                {
                    if (Texture_Item != null)
                    {
                        if (Size.Equals(Vector2.Zero))
                        {
                            Size = new Vector2(Texture_Item.Width, Texture_Item.Height);
                        }

                        // For example, with Position (100,50), Origin (0,0), an 80x40 texture,
                        // HitBoundsOffset (5,5), left 2 and right 3, the result is X 107, Y 55,
                        // width 65 and height 30. Scale is not applied.
                        return new Rectangle((int)(Position.X - Origin_Position.X + HitBoundsOffset.X + HitBoundsOffset_X_left)
                                             ,
                                             (int)(Position.Y - Origin_Position.Y + HitBoundsOffset.Y + HitBoundsOffset_X_top)
                                             ,
                                             (int)(Size.X - (HitBoundsOffset.X * 2) - HitBoundsOffset_X_left - HitBoundsOffset_X_right)
                                             ,
                                             (int)(Size.Y - (HitBoundsOffset.Y * 2) - HitBoundsOffset_X_top - HitBoundsOffset_X_bottom)
                                             );
                    }
                    else
                    {
                        // Without a texture, the rectangle has zero size, so Contains matches no
                        // point.
                        return new Rectangle((int)Position.X, (int)Position.Y, 0, 0);
                    }
                }
                else
                {
                    // The caller's rectangle is used as is, ignoring Position, Origin and all
                    // offsets.
                    return new Rectangle(HitBounds_SetByUser.X
                                         ,
                                         HitBounds_SetByUser.Y
                                         ,
                                         HitBounds_SetByUser.Width
                                         ,
                                         HitBounds_SetByUser.Height
                                         );
                }
            }
        }

        #region Entry Events

        public event EventHandler<EventArgs> Selected;
        public event EventHandler<EventArgs> Released;

        /// <summary>
        /// State is reset before handlers run. Update then clears the flags again after this
        /// returns, so a handler's changes to isPressed, isReleased or isSelected do not survive.
        /// </summary>
        protected internal virtual void OnSelectEntry()
        {
            IntialMenuEntry();
            if (Selected != null)
            {
                // Handlers receive null instead of EventArgs.
                Selected(this, null);
            }
        }

        protected internal virtual void OnReleaseEntry()
        {
            if (Released != null)
            {
                Released(this, null);
            }
        }

        #endregion

        #region Constructor

        public MenuEntry(Texture2D texture, Texture2D alternateTexture)
        {
            Texture_Item = texture;
            Texture_AlternateItem = alternateTexture;

            Origin_Position = new Vector2(0, 0);
            TransparentAlpha = 255;
            Scale = 1;
            // AlternateScale starts at 1, the same as Scale.
            AlternateScale = Scale;
        }

        public MenuEntry(Texture2D texture) : this(texture, null)
        {

        }

        #endregion
        #region Methods

        public void IntialMenuEntry()
        {
            TransparentAlpha = 255;

            isPressed = false;
            isReleased = false;
            isSelected = false;
        }

        #endregion
        #region Updating and Drawing

        public bool isPressed = false;
        public bool isReleased = false;
        public bool isSelected = false;

        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // For example, AlternateTime 300 with 16 ms frames reaches -4 on the 19th Update. An
            // entry selected with 0 fires on the next Update.
            if (isSelected && AlternateTime > 0)
            {
                AlternateTime -= elapsedTime.Milliseconds;
            }

            if (isSelected && AlternateTime <= 0)
            {
                // Clearing isSelected right after this makes the event fire only once per
                // selection.
                OnSelectEntry();
                isPressed = false;
                isReleased = false;
                isSelected = false;
            }
        }

        /// <summary>
        /// Draws the menu entry.
        /// </summary>
        public virtual void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (IsVisible)
            {
                // If there is no alternate texture, a pressed entry falls through to the normal
                // texture.
                if (isPressed && Texture_AlternateItem != null)
                {
                    if (!WH_SetByUser)
                    {
                        // The final scale is the global Config.Scale times AlternateScale. Because
                        // the colour is White, TransparentAlpha has no effect here.
                        spriteBatch.Draw(Texture_AlternateItem, Position, new Rectangle(0, 0, Texture_AlternateItem.Width, Texture_AlternateItem.Height), Color.White, 0f, Origin_Position, RallaVia.Config.Scale * AlternateScale, SpriteEffects.None, 0);
                    }
                    else
                    {
                        // The destination size is WH_Width and WH_Height times AlternateScale,
                        // without Config.Scale. For example, a WH_Width of 120 with AlternateScale
                        // 1.5 draws 180 pixels wide.
                        spriteBatch.Draw(Texture_AlternateItem, new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Convert.ToInt32(WH_Width * AlternateScale), Convert.ToInt32(WH_Height * AlternateScale)), new Rectangle(0, 0, Texture_AlternateItem.Width, Texture_AlternateItem.Height), Color.FromNonPremultiplied(255, 255, 255, TransparentAlpha), 0f, Origin_Position, SpriteEffects.None, 0);
                    }
                }
                else if (Texture_Item != null)
                {
                    if (!WH_SetByUser)
                    {
                        spriteBatch.Draw(Texture_Item, Position, new Rectangle(0, 0, Texture_Item.Width, Texture_Item.Height), Color.White, 0f, Origin_Position, RallaVia.Config.Scale * Scale, SpriteEffects.None, 0);
                    }
                    else
                    {
                        // The same sizing as the pressed path, but multiplied by Scale, with alpha
                        // taken from TransparentAlpha.
                        spriteBatch.Draw(Texture_Item, new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Convert.ToInt32(WH_Width * Scale), Convert.ToInt32(WH_Height * Scale)), new Rectangle(0, 0, Texture_Item.Width, Texture_Item.Height), Color.FromNonPremultiplied(255, 255, 255, TransparentAlpha), 0f, Origin_Position, SpriteEffects.None, 0);
                    }
                }
            }
        }

        #endregion
        
    }
}
