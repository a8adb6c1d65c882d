using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace AEMobile.Android.GameFramework.UI
{
    /// <summary>
    /// The game's screens, bottom to top. Each frame the top one (FocusScreen) gets the input and the Back key,
    /// then every screen is updated and drawn from the bottom up, so popups show over the screens they cover.
    /// </summary>
    public class ScreenManager
    {
        private readonly List<GameScreen> screens = new List<GameScreen>();

        internal ScreenManager(AEGame game)
        {
            Game = game;
        }

        internal AEGame Game { get; private set; }

        public GameScreen FocusScreen
        {
            get { return screens.LastOrDefault(); }
        }

        /// <summary>Puts screen on top and loads it.</summary>
        public void AddScreen(GameScreen screen)
        {
            screens.Add(screen);
            screen.Load(this);
        }

        /// <summary>The top screen called name, or null.</summary>
        public GameScreen GetScreen(string name)
        {
            return screens.LastOrDefault(screen => screen.Name == name);
        }

        internal void Remove(GameScreen screen)
        {
            if (screens.Remove(screen))
            {
                screen.UnloadContent();
            }
        }

        /// <summary>Unloads every screen, top first, and adds next.</summary>
        internal void Replace(GameScreen next)
        {
            foreach (GameScreen screen in Enumerable.Reverse(screens.ToArray()))
            {
                Remove(screen);
            }
            AddScreen(next);
        }

        internal void Update(GameTime gameTime, InputState input)
        {
            GameScreen focus = FocusScreen;
            if (focus != null)
            {
                focus.HandleInput(input);
                if (input.BackPressed && screens.Contains(focus))
                {
                    focus.OnBackKeyPressed();
                }
            }
            foreach (GameScreen screen in screens.ToArray())
            {
                if (screens.Contains(screen))
                {
                    screen.Update(gameTime.ElapsedGameTime, gameTime.TotalGameTime);
                }
            }
        }

        internal void Draw(AESpriteBatch spriteBatch, GameTime gameTime)
        {
            foreach (GameScreen screen in screens.ToArray())
            {
                screen.Draw(spriteBatch, gameTime.ElapsedGameTime, gameTime.TotalGameTime);
            }
        }

        internal void Deactivate(object sender, EventArgs e)
        {
            foreach (GameScreen screen in screens.ToArray())
            {
                screen.Deactivate(sender, e);
            }
        }
    }
}
