// Stand-in for MonoGame for Android's AndroidGameActivity and Game.Activity: the activity that hosts the game.
using Android.OS;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity
    {
        private Game game;

        /// <summary>The game that this activity's view runs; the main thread's messages (Looper) run once a frame with it.</summary>
        public Game Game
        {
            get { return game; }
            set
            {
                game = value;
                game.Components.Add(new MainLoop(game));
            }
        }

        private class MainLoop : GameComponent
        {
            public MainLoop(Game game) : base(game)
            {
            }

            public override void Update(GameTime gameTime)
            {
                Looper.RunPending();
            }
        }
    }
}

/// <summary>
/// MonoGame for Android's static Game.Activity, as a C# 14 static extension property. It is declared in the global
/// namespace so that, like a member of Game, it is found wherever Game is, with or without a using directive.
/// </summary>
public static class AndroidGameExtensions
{
    private static Microsoft.Xna.Framework.AndroidGameActivity activity;

    extension(Microsoft.Xna.Framework.Game)
    {
        /// <summary>The activity the game runs in.</summary>
        public static Microsoft.Xna.Framework.AndroidGameActivity Activity { get => activity; set => activity = value; }
    }
}
