/*
 * Moves a layer linearly toward a target, driven by Layer.Update each frame until Update returns
 * true.
 */
using System;
using Microsoft.Xna.Framework;
using AEMobile.Android.GameFramework.UI;

namespace AEMobile.Android.GameFramework.XNA.Effects
{
    /// <summary>Moves the layer in a straight line from where it is to target, over duration.</summary>
    public class AEMoveToEffect : AEBaseEffect
    {
        private readonly TimeSpan duration;
        private readonly Vector2 target;
        private TimeSpan elapsed;
        private Vector2? start;

        public AEMoveToEffect(TimeSpan duration, Vector2 target)
        {
            this.duration = duration;
            this.target = target;
        }

        internal override bool Update(Layer layer, TimeSpan elapsedTime)
        {
            if (start == null)
            {
                // The start is taken on the first Update, not in the constructor, so the move
                // begins from wherever the layer is when the effect starts running.
                start = layer.Position;
            }
            elapsed += elapsedTime;
            // With a 500 ms duration and 250 ms elapsed, the amount is 0.5 and the layer sits
            // halfway. A zero duration gives 1 at once and skips the division.
            float amount = elapsed >= duration ? 1f : (float)(elapsed.Ticks / (double)duration.Ticks);
            layer.Position = Vector2.Lerp(start.Value, target, amount);
            return amount >= 1f;
        }
    }
}
