using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework.XNA.Effects;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace AEMobile.Android.GameFramework.UI
{
    /// <summary>
    /// A group of elements drawn in ZIndex order and moved together by Position. While it is not Enabled,
    /// nothing in it takes touches.
    /// </summary>
    public class Layer : UIElement
    {
        private readonly List<UIElement> children = new List<UIElement>();
        private readonly List<AEBaseEffect> effects = new List<AEBaseEffect>();

        public event EventHandler<EventArgs> VisibleChanged;

        /// <summary>Adds child and returns this layer, so that adds can be chained.</summary>
        public Layer AddChild(UIElement child)
        {
            children.Add(child);
            return this;
        }

        public void RemoveChild(UIElement child)
        {
            children.Remove(child);
        }

        public void Clear()
        {
            children.Clear();
        }

        /// <summary>The first child called name, or null.</summary>
        public T GetChild<T>(string name) where T : UIElement
        {
            return (T)children.FirstOrDefault(child => child.Name == name);
        }

        /// <summary>Starts the effects on this layer, in place of any still running.</summary>
        public void ApplyEffects(params AEBaseEffect[] effects)
        {
            this.effects.Clear();
            this.effects.AddRange(effects);
        }

        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            foreach (UIElement child in children.ToArray())
            {
                child.Update(elapsedTime, totalTime);
            }
            foreach (AEBaseEffect effect in effects.ToArray())
            {
                if (effect.Update(this, elapsedTime) && effects.Remove(effect) && effect.Completed != null)
                {
                    effect.Completed();
                }
            }
        }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            Matrix outer = spriteBatch.Transform;
            bool moved = position != Vector2.Zero;
            if (moved)
            {
                spriteBatch.End();
                spriteBatch.BeginWith(Matrix.CreateTranslation(position.X, position.Y, 0f) * outer);
            }
            foreach (UIElement child in children.OrderBy(child => child.ZIndex).ToArray())
            {
                if (child.Visible)
                {
                    child.Draw(spriteBatch, elapsedTime, totalTime);
                }
            }
            if (moved)
            {
                spriteBatch.End();
                spriteBatch.BeginWith(outer);
            }
        }

        /// <summary>The extent of the children, from the layer's own origin.</summary>
        internal override Vector2 Measure()
        {
            Vector2 size = Vector2.Zero;
            foreach (UIElement child in children)
            {
                size = Vector2.Max(size, child.Position + (new Vector2(child.Width, child.Height) - child.Origin) * child.Scale);
            }
            return size;
        }

        internal override void OnVisibleChanged()
        {
            if (VisibleChanged != null)
            {
                VisibleChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Offers the touch to the children from the top one down; a press goes to the first that takes it.</summary>
        internal override bool HandleTouch(TouchLocation touch, Vector2 point, TouchEventArgs args)
        {
            if (!Visible || !Enabled)
            {
                return false;
            }
            Vector2 local = point - position;
            bool handled = false;
            foreach (UIElement child in Enumerable.Reverse(children).OrderByDescending(child => child.ZIndex).ToArray())
            {
                if (handled && touch.State == TouchLocationState.Pressed)
                {
                    break;
                }
                handled |= child.HandleTouch(touch, local, args);
            }
            return handled;
        }
    }
}
