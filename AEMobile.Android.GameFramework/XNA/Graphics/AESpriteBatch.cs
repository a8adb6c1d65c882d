using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AEMobile.Android.GameFramework.XNA.Graphics
{
    /// <summary>The sprite batch the game hands to every screen, layer and element it draws.</summary>
    public class AESpriteBatch : SpriteBatch
    {
        public AESpriteBatch(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }

        /// <summary>The matrix of the batch the framework began last, so a moved layer can begin its own on top of it.</summary>
        internal Matrix Transform { get; private set; }

        private static readonly FieldInfo BeginCalled = typeof(SpriteBatch).GetField("_beginCalled", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>Ends the batch begun last; an End with no batch begun does nothing.</summary>
        public new void End()
        {
            if ((bool)BeginCalled.GetValue(this))
                base.End();
        }

        internal void BeginWith(Matrix transform)
        {
            Transform = transform;
            Begin(SpriteSortMode.Deferred, null, null, null, null, null, transform);
        }
    }
}
