using System;
using AEMobile.Android.GameFramework.UI;

namespace AEMobile.Android.GameFramework.XNA.Effects
{
    /// <summary>An animation of a layer, run by the layer's Update until it is done; then Completed runs.</summary>
    public abstract class AEBaseEffect
    {
        public System.Action Completed { get; set; }

        /// <summary>Advances the effect by elapsedTime; true when it has finished.</summary>
        internal abstract bool Update(Layer layer, TimeSpan elapsedTime);
    }
}
