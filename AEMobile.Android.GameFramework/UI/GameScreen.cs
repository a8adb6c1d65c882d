using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework.Input;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace AEMobile.Android.GameFramework.UI
{
    /// <summary>
    /// A screen of the game, designed at 480x800 and drawn through TransformMatrix. The screen manager loads it
    /// (Initialize, LoadContent) when it is added, gives it input while it is on top, updates and draws it every
    /// frame, and unloads it when it leaves.
    /// </summary>
    public class GameScreen
    {
        /// <summary>How far (in design pixels) a finger may move and still make a tap.</summary>
        private const float TapSlop = 10f;

        private readonly Layer root = new Layer();
        private readonly Dictionary<string, ScreenContentManager> contents = new Dictionary<string, ScreenContentManager>();
        private readonly Dictionary<string, Dictionary<string, object>> assets = new Dictionary<string, Dictionary<string, object>>();
        private readonly Dictionary<int, Vector2> touchStarts = new Dictionary<int, Vector2>();
        private readonly HashSet<int> drags = new HashSet<int>();
        private NavigationParameter[] parameters = new NavigationParameter[0];

        public event EventHandler<CancelEventArgs> BackKeyPressed;

        /// <summary>Any finger lifted on the screen.</summary>
        public event EventHandler<TouchEventArgs> Released;

        public AEGame Context { get; internal set; }

        internal ScreenManager Manager { get; set; }

        public string Name { get; set; }

        public DisplayOrientation Orientation { get; set; }

        public bool AccelerometerEnabled { get; set; }

        /// <summary>The gestures the touch panel reports (in InputState.Gestures) while this screen is on top.</summary>
        public GestureType EnabledGestures { get; set; }

        /// <summary>When true every release counts as a tap (TouchEventArgs.NeedTrigerEvent), however far the finger moved.</summary>
        public bool MovedDetectionDisabled { get; set; }

        public Matrix TransformMatrix { get; set; } = Matrix.Identity;

        public int Width
        {
            get { return 480; }
        }

        public int Height
        {
            get { return 800; }
        }

        /// <summary>The screen is on top: no popup covers it.</summary>
        public bool IsActive
        {
            get { return Manager != null && Manager.FocusScreen == this; }
        }

        public virtual void Initialize()
        {
        }

        protected virtual void LoadContent()
        {
        }

        /// <summary>Frees everything LoadSync loaded for this screen.</summary>
        public virtual void UnloadContent()
        {
            foreach (ScreenContentManager content in contents.Values)
            {
                content.Unload();
            }
            contents.Clear();
            assets.Clear();
        }

        public virtual void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            root.Update(elapsedTime, totalTime);
        }

        /// <summary>Hands the touches to the layers and controls (Pressed, Released) and raises the screen's Released.</summary>
        public virtual bool HandleInput(InputState input)
        {
            bool handled = false;
            Matrix toDesign = Matrix.Invert(TransformMatrix);
            foreach (TouchLocation touch in input.TouchState)
            {
                Vector2 point = Vector2.Transform(touch.Position, toDesign);
                Vector2 start;
                if (touch.State == TouchLocationState.Pressed)
                {
                    touchStarts[touch.Id] = point;
                    drags.Remove(touch.Id);
                }
                else if (touchStarts.TryGetValue(touch.Id, out start) && Vector2.Distance(start, point) > TapSlop)
                {
                    drags.Add(touch.Id);
                }
                TouchEventArgs args = new TouchEventArgs(MovedDetectionDisabled || !drags.Contains(touch.Id));
                handled |= root.HandleTouch(touch, point, args);
                if (touch.State == TouchLocationState.Released)
                {
                    touchStarts.Remove(touch.Id);
                    drags.Remove(touch.Id);
                    if (Released != null)
                    {
                        Released(this, args);
                    }
                }
            }
            return handled;
        }

        /// <summary>Draws the layers and elements in ZIndex order, in a batch of its own begun with TransformMatrix.</summary>
        public virtual void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            spriteBatch.BeginWith(TransformMatrix);
            root.Draw(spriteBatch, elapsedTime, totalTime);
            spriteBatch.End();
        }

        /// <summary>Called when the game goes to the background.</summary>
        protected virtual void OnDeactivated(object sender, EventArgs e)
        {
        }

        /// <summary>Loads the asset at assetPath once; later calls with the same key give the same asset.</summary>
        public T LoadSync<T>(string key, string assetPath)
        {
            return LoadSync<T>(string.Empty, key, assetPath);
        }

        /// <summary>As LoadSync(key, assetPath), filed under group so that UnLoad(group) frees it.</summary>
        public T LoadSync<T>(string group, string key, string assetPath)
        {
            Dictionary<string, object> loaded;
            if (!assets.TryGetValue(group, out loaded))
            {
                assets[group] = loaded = new Dictionary<string, object>();
                contents[group] = new ScreenContentManager(Context.Services, Context.Content.RootDirectory);
            }
            object asset;
            if (!loaded.TryGetValue(key, out asset))
            {
                loaded[key] = asset = contents[group].LoadAsset<T>(assetPath);
            }
            return (T)asset;
        }

        public void UnLoad(string group)
        {
            ScreenContentManager content;
            if (contents.TryGetValue(group, out content))
            {
                content.Unload();
                contents.Remove(group);
                assets.Remove(group);
            }
        }

        public void AddLayer(Layer layer)
        {
            root.AddChild(layer);
        }

        public void RemoveLayer(Layer layer)
        {
            root.RemoveChild(layer);
        }

        /// <summary>A new layer, already added to the screen.</summary>
        public Layer CreateLayer()
        {
            Layer layer = new Layer();
            AddLayer(layer);
            return layer;
        }

        public void AddChild(UIElement child)
        {
            root.AddChild(child);
        }

        /// <summary>Closes every screen and opens next in their place.</summary>
        public void Navigate(GameScreen next, params NavigationParameter[] parameters)
        {
            next.parameters = parameters;
            Manager.Replace(next);
        }

        /// <summary>Opens url outside the game (browser, store), as Android does with an ACTION_VIEW intent.</summary>
        public void Navigate(string url)
        {
            Microsoft.Xna.Framework.Game.Activity.StartActivity(new global::Android.Content.Intent(
                global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse(url)));
        }

        /// <summary>Opens screen over this one; this one stays loaded, inactive, until screen exits.</summary>
        public void Popup(GameScreen screen, params NavigationParameter[] parameters)
        {
            screen.parameters = parameters;
            Manager.AddScreen(screen);
        }

        /// <summary>Closes this screen; the one under it comes back on top.</summary>
        public void ExitScreen()
        {
            Manager.Remove(this);
        }

        public T GetParameter<T>(string name)
        {
            NavigationParameter parameter = parameters.FirstOrDefault(p => p.Name == name);
            return parameter == null ? default(T) : (T)parameter.Value;
        }

        public bool HasParameter(string name)
        {
            return parameters.Any(p => p.Name == name);
        }

        internal void Load(ScreenManager manager)
        {
            Manager = manager;
            Context = manager.Game;
            Initialize();
            LoadContent();
        }

        /// <summary>
        /// The Back key. A screen that handles BackKeyPressed does its own back action: most exit or navigate, some
        /// only close a panel or open a dialog over themselves and stay. Without a handler Back closes the screen.
        /// </summary>
        internal void OnBackKeyPressed()
        {
            if (BackKeyPressed == null)
            {
                ExitScreen();
                return;
            }
            BackKeyPressed(this, new CancelEventArgs());
        }

        internal void Deactivate(object sender, EventArgs e)
        {
            OnDeactivated(sender, e);
        }
    }
}
