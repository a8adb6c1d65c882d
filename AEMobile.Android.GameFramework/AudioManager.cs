/*
 * Keeps one SoundEffectInstance per name, made by AddSoundEffect and reused by every play, behind
 * a single lazily created instance reached through Current. IsPlaySounds starts from
 * StateManager.Shared and is true when no sound setting has been stored yet. Turning it off stops
 * every instance, and while it is off PlaySoundEffect does nothing; turning it back on restarts
 * nothing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace AEMobile.Android.GameFramework
{
    /// <summary>
    /// The game's named sound effects, one playing instance per name. While IsPlaySounds is false nothing plays.
    /// </summary>
    public class AudioManager
    {
        /// <summary>The stored sound setting, which the settings screens keep equal to IsPlaySounds.</summary>
        private const string SoundSettingKey = "IsPlaySounds";
        private static AudioManager current;

        /// <summary>
        /// A second AddSoundEffect with the same name replaces the instance, so later plays and
        /// stops of that name reach only the new one.
        /// </summary>
        private readonly Dictionary<string, SoundEffectInstance> sounds = new Dictionary<string, SoundEffectInstance>();
        private bool isPlaySounds;

        public static AudioManager Current
        {
            get { return current ?? (current = new AudioManager()); }
        }

        private AudioManager()
        {
            // A missing key means sounds start on; a stored key is read as bool, and Get gives
            // false when it cannot read it.
            isPlaySounds = !StateManager.Shared.Contains(SoundSettingKey) || StateManager.Shared.Get<bool>(SoundSettingKey);
        }

        public bool IsPlaySounds
        {
            get { return isPlaySounds; }
            set
            {
                isPlaySounds = value;
                if (!value)
                {
                    StopSoundEffect();
                }
            }
        }

        public void AddSoundEffect(string name, SoundEffect effect)
        {
            sounds[name] = effect.CreateInstance();
        }

        public void PlaySoundEffect(string name)
        {
            PlaySoundEffect(name, false);
        }

        /// <summary>Starts the sound from its beginning; a loop that is already playing goes on.</summary>
        public void PlaySoundEffect(string name, bool loop)
        {
            SoundEffectInstance sound;
            // Unknown names and the muted state are quiet no-ops rather than errors.
            if (!isPlaySounds || !sounds.TryGetValue(name, out sound))
            {
                return;
            }
            // Only a loop that is already playing and is asked to loop again is left alone, so
            // calling PlaySoundEffect("music", true) every frame keeps one running loop, while a
            // one-shot call restarts its sound each time.
            if (loop && sound.IsLooped && sound.State == SoundState.Playing)
            {
                return;
            }
            // Stop rewinds the instance so every call starts from the beginning, and the loop flag
            // is set before Play so it applies to this run.
            sound.Stop();
            sound.IsLooped = loop;
            sound.Play();
        }

        public void StopSoundEffect(string name)
        {
            SoundEffectInstance sound;
            if (sounds.TryGetValue(name, out sound))
            {
                sound.Stop();
            }
        }

        public void StopSoundEffect()
        {
            foreach (SoundEffectInstance sound in sounds.Values)
            {
                sound.Stop();
            }
        }
    }
}
