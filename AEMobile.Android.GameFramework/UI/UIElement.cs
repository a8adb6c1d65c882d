using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace AEMobile.Android.GameFramework.UI
{
    /// <summary>
    /// What a layer or a screen holds: layers, controls and sprites. Position is in the parent layer's space;
    /// Origin, Scale and Rotation place the element around it as SpriteBatch.Draw does.
    /// </summary>
    public abstract class UIElement
    {
        protected Vector2 position;
        protected float rotation;
        private bool visible = true;
        private int width;
        private int height;
        private int? touchId;

        public string Name { get; set; }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Vector2 Origin { get; set; }

        public float Scale { get; set; } = 1f;

        public float Opacity { get; set; } = 1f;

        public int ZIndex { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    OnVisibleChanged();
                }
            }
        }

        /// <summary>The width given, or else the element's natural width (its picture's, its text's...).</summary>
        public int Width
        {
            get { return width != 0 ? width : (int)Measure().X; }
            set { width = value; }
        }

        public int Height
        {
            get { return height != 0 ? height : (int)Measure().Y; }
            set { height = value; }
        }

        public virtual void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
        }

        /// <summary>Draws the element into a batch that has already begun.</summary>
        public virtual void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
        }

        /// <summary>The size the element has when no Width or Height is given.</summary>
        internal virtual Vector2 Measure()
        {
            return Vector2.Zero;
        }

        internal virtual void OnVisibleChanged()
        {
        }

        /// <summary>Offers a touch at point (in the parent's space); true when the element took it.</summary>
        internal virtual bool HandleTouch(TouchLocation touch, Vector2 point, TouchEventArgs args)
        {
            return false;
        }

        /// <summary>
        /// Follows one finger from a press on the element to its release. Gives Pressed when it goes down on the element,
        /// Moved while it is held, Released when it comes up on the element, Invalid when it comes up elsewhere, else null.
        /// </summary>
        internal TouchLocationState? Follow(TouchLocation touch, Vector2 point)
        {
            if (touch.State == TouchLocationState.Pressed)
            {
                if (!Visible || !Enabled || !Contains(point))
                {
                    return null;
                }
                touchId = touch.Id;
                return TouchLocationState.Pressed;
            }
            if (touchId != touch.Id)
            {
                return null;
            }
            if (touch.State != TouchLocationState.Released)
            {
                return TouchLocationState.Moved;
            }
            touchId = null;
            return Contains(point) ? TouchLocationState.Released : TouchLocationState.Invalid;
        }

        /// <summary>Whether point (in the parent's space) falls on the element, its rotation aside.</summary>
        internal bool Contains(Vector2 point)
        {
            Vector2 topLeft = position - Origin * Scale;
            return point.X >= topLeft.X && point.Y >= topLeft.Y
                && point.X < topLeft.X + Width * Scale && point.Y < topLeft.Y + Height * Scale;
        }

        /// <summary>Draws texture stretched to the element's Width and Height, placed by Position, Origin, Scale and Rotation.</summary>
        internal void DrawTexture(AESpriteBatch spriteBatch, Texture2D texture, Color color)
        {
            Vector2 stretch = new Vector2(Width / (float)texture.Width, Height / (float)texture.Height);
            spriteBatch.Draw(texture, position, null, color * Opacity, rotation, Origin / stretch, stretch * Scale,
                SpriteEffects.None, 0f);
        }
    }
}
