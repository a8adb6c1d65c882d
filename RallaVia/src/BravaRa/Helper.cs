/*
 * Loads a sound effect by asset name from the given ContentManager and plays it once.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace BravaRa
{
    public class Helper
    {
        public static void PlaySoundEffect(ContentManager content, string name)
        {
            SoundEffect effect = content.Load<SoundEffect>(name);
            effect.Play();
        }
    }
}
