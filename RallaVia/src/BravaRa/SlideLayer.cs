/*
 * Extends Layer with settable properties for a slide's index, starting position, size, texture and
 * selection state; it adds no logic of its own, so callers set and read these values.
 */
#region Namespaces



using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

using AEMobile.Android.GameFramework.UI;

#endregion

namespace BravaRa
{
    public class SlideLayer : Layer
    {
        #region Properties

        public int Index { get; set; }

        public Vector2 IntialPosition { get; set; }

        public int LayerWidth { get; set; }

        public int LayerHeight { get; set; }

        public LogicTexture2D WebTexture2D_Pic { get; set; }

        public bool IsSelected { get; set; }

        #endregion
    }
}
