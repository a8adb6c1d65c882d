/*
 * Loads a texture by name from the Textures folder and stretches it over a fixed rectangle given
 * at construction, whatever the texture's own size.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.Sprite;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace RallaVia.Sprites
{
    class ExpSprite : SingleAutomaticSprite
    {
        Rectangle rectangle;
        public ExpSprite(ContentManager content, string name,Rectangle rectangle)
        {
            Texture = content.Load<Texture2D>("Textures/"+name);
            FrameSize = new Point(Texture.Width, Texture.Height);
            CurrentFrame = new Point(0, 0);
            SheetSize = new Point(1, 1);
            this.rectangle = rectangle;
        }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // The stretched copy is drawn first, and then the base Draw runs as well.
            spriteBatch.Draw(Texture,rectangle,Color.White);
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
    }
}
