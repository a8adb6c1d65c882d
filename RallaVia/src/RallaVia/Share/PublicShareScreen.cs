/*
 * Runs a portrait screen where the player picks social platforms, edits a description and posts a
 * texture with that text to each chosen platform, one at a time. Tapping a platform tile asks
 * GameService to authorize it, and an "ok" state adds its key to list, which is saved under
 * "SharedList" and restored on load. The share button builds a queue in display order, and
 * share(bool) posts its head; each async callback records success or error and sets canshare, and
 * Update then posts the next one until the queue is empty. OnDeactivated saves the queue and
 * results and raises a shared "fromPublicShare" flag, so when the screen runs again Update reloads
 * the texture and SetSecordInfo reports how each platform ended. The helper sprites below draw the
 * spinner, the toggling platform tiles, the text button and the tap-to-edit description box.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.Sprite;
using AEMobile.Android.GameFramework.UI.Control;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA;
using AEMobile.Android.GameFramework.XNA.Graphics;
using BravaRa;
using System;
using Microsoft.Xna.Framework.Media;
using Android.Content;
using System.Linq;
using System.ComponentModel;
using Android.App;

namespace RallaVia.Share
{
    /// <summary>
    /// SetInfo must be called before LoadContent runs, because LoadContent calls Equals on
    /// CurrentCulture and seeds the description box from ShareMessage.
    /// </summary>
    public class PublicShareScreen : GameScreen
    {
        /// <summary>
        /// Key that names this screen's StateManager store, so its saved lists are kept apart from
        /// other stores.
        /// </summary>
        private const string dataString = "PublicShareScreenData";
        private const string defaultAeurl = " From Example Games ";
        private const string chinaAeUrl = " 来自 Example Games ";
        private const string sina = "sina";
        private const string facebook = "facebook";
        private const string tencent = "tencent";
        private const string renren = "renren";
        private const string twitter = "twitter";
        /// <summary>
        /// Length limit for the description: the share button rejects longer text, and the
        /// description box cuts its display at this many characters.
        /// </summary>
        private const int MaxWord = 115;

        private Layer uiLayer;
        private Layer loadingLayer;
        private Layer messageLayer;

        /// <summary>
        /// Set when the user presses back while posting; Update then starts no further posts. It is
        /// reset after each press of the share button.
        /// </summary>
        private bool cancelshare;
        /// <summary>
        /// Raised by each post callback. Update sees it on the next frame and calls share(false),
        /// which lowers it again before posting, so each finished post moves the queue on by one
        /// step.
        /// </summary>
        private bool canshare;
        /// <summary>
        /// Keys of the platforms the user has switched on and authorized; restored from and saved
        /// to "SharedList".
        /// </summary>
        private List<string> list = new List<string>();
        /// <summary>
        /// Queue of platforms still to be posted to, consumed from index 0.
        /// </summary>
        private List<string> willsharelist = new List<string>();
        /// <summary>
        /// Maps a platform key to the error text of its last failed post; that text already starts
        /// with the platform's display name.
        /// </summary>
        private Dictionary<string, string> errorList = new Dictionary<string, string>();
        /// <summary>
        /// Keys of platforms posted to successfully; each key is added at most once.
        /// </summary>
        private List<string> successList = new List<string>();

        /// <summary>
        /// Platform keys in the order tiles are laid out and posts are made: chinaList for zh-CN,
        /// defalutList for any other culture.
        /// </summary>
        private List<string> currentList;

        private Texture2D ShareTexture;
        private string ShareMessage;
        private string gameUrl;
        private string CurrentCulture;
        private bool aeAdVisible;
        private EmbeddedContentManager embeddedContent;

        /// <summary>
        /// The two orders hold the same four keys and differ only in which pair comes first.
        /// </summary>
        private string[] chinaList = { sina, tencent, facebook, twitter };
        private string[] defalutList = { facebook, twitter, sina, tencent };

        private string aeurl = defaultAeurl;

        private string success = "Shared Successfully!";
        private string noSocial = "Please select one platform at least.";
        private string stringnullerror = "Description cannot be empty.";
        private string messageLength = string.Format("Description length can not exceed {0}.", MaxWord);

        StateManager stateManager;
        /// <summary>
        /// Created on first use, so the store is built only when something is read or saved.
        /// </summary>
        StateManager StateManager
        {
            get
            {
                if (stateManager == null)
                {
                    stateManager = new StateManager(dataString);
                }
                return stateManager;
            }
        }

        /// <summary>
        /// Stores what is to be shared and the culture that picks the texts; it must run before the
        /// screen loads.
        /// </summary>
        public void SetInfo(Texture2D shareTexture, string shareMessage, string currentCulture, string gameUrl)
        {
            this.ShareTexture = shareTexture;
            this.ShareMessage = shareMessage;
            this.CurrentCulture = currentCulture;
            this.gameUrl = gameUrl;
        }

        /// <summary>
        /// Used when the player returns to the screen. Besides storing the same values, it reads
        /// back the queue and results saved by OnDeactivated and shows one alert line per platform:
        /// successes first, then errors, then platforms still queued with the no-result text. For
        /// example, a saved successList [twitter] and willsharelist [facebook] under en-US give
        /// "Twitter Shared Successfully!" followed by "Facebook No result!".
        /// </summary>
        public void SetSecordInfo(Texture2D shareTexture, string shareMessage, string currentCulture, string gameUrl)
        {
            this.ShareTexture = shareTexture;
            this.ShareMessage = shareMessage;
            this.CurrentCulture = currentCulture;
            this.gameUrl = gameUrl;
            string noresult = "No result!";
            switch (currentCulture)
            {
                case "zh-CN":
                    noresult = "无返回结果！";
                    break;
            }
            // Each null read falls back to an empty collection, so the loops below can always run.
            willsharelist = StateManager.Get<List<string>>("willsharelist");
            if (willsharelist == null)
            {
                willsharelist = new List<string>();
            }
            errorList = StateManager.Get<Dictionary<string, string>>("errorList");
            if (errorList == null)
            {
                errorList = new Dictionary<string, string>();
            }
            successList = StateManager.Get<List<string>>("successList");
            if (successList == null)
            {
                successList = new List<string>();
            }
            string result = "";
            foreach (string success in successList)
            {
                result += getMessage(success) + " " + this.success + "\n";
            }
            foreach (string error in errorList.Keys)
            {
                result += getMessage(error) + " " + errorList[error] + "\n";
            }
            foreach (string nowill in willsharelist)
            {
                result += getMessage(nowill) + " " + noresult + "\n";
            }
            // No alert is shown when nothing was saved, for example when the app left and came
            // back without any post having started.
            if (!string.IsNullOrEmpty(result))
            {
                var dialog = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
                dialog.SetTitle("Alert");
                dialog.SetMessage(result);
                dialog.SetPositiveButton("OK", OkClicked);
                dialog.Show();
            }
            // Cleared after the report so that the next OnDeactivated saves empty lists and the
            // same results are not reported twice.
            willsharelist = new List<string>();
            successList = new List<string>();
            errorList = new Dictionary<string, string>();
        }
        /// <summary>
        /// Alert button handler with an empty body; tapping OK only closes the dialog.
        /// </summary>
        void OkClicked(object sender, DialogClickEventArgs e)
        {
        }

        public PublicShareScreen()
        {
            Orientation = DisplayOrientation.Portrait;
        }

        /// <summary>
        /// Builds three layers: the main UI, a dimmed loading overlay with a spinner, and a
        /// "Sharing..." message shown only while posting. The culture check switches texts and tile
        /// order before any control is created, because the controls read those values.
        /// </summary>
        protected override void LoadContent()
        {
            // What the back key does depends on which overlays are showing; see
            // PublicShareScreen_BackKeyPressed.
            BackKeyPressed += new EventHandler<CancelEventArgs>(PublicShareScreen_BackKeyPressed);

            AEGame game = Context as AEGame;
            Viewport viewPort = game.GraphicsDevice.Viewport;
            Vector2 ScreenSize = new Vector2(viewPort.Width, game.GraphicsDevice.Viewport.Height);
            embeddedContent = new EmbeddedContentManager(game, new System.Globalization.CultureInfo("en-US"));
            // Restores platforms switched on in earlier sessions, so their tiles start in the on
            // state.
            list = StateManager.Get<List<string>>("SharedList");
            if (list == null)
            {
                list = new List<string>();
            }

            SpriteFont titleFont = embeddedContent.Load<SpriteFont>("ShareTitleFont");
            SpriteFont buttonFont = embeddedContent.Load<SpriteFont>("ShareCommonChineseBlackFont18");
            // Characters the font lacks are drawn as '*' instead of making MeasureString or
            // DrawString throw.
            buttonFont.DefaultCharacter = '*';

            string shareTitle = "SHARE";
            string button = "Share";

            string loading = "Sharing...";

            // Default order first; it is replaced only for zh-CN below.
            currentList = defalutList.ToList();
            // Only zh-CN switches the texts, the tile order and the length message; any other
            // culture keeps the English defaults.
            if (CurrentCulture.Equals("zh-CN"))
            {
                GameService.SetChineseMode();
                shareTitle = "分享";
                button = "分享";
                success = "分享成功！";
                noSocial = "请至少选择一个分享平台。";
                stringnullerror = "描述文字不能为空!";
                currentList = chinaList.ToList();
                loading = "正在分享...";
                aeurl = chinaAeUrl;
                messageLength = string.Format("图片描述长度不能超过{0}。", MaxWord);
            }

            uiLayer = new Layer();
            AddLayer(uiLayer);
            loadingLayer = new Layer();
            loadingLayer.Visible = false;
            // While the loading overlay is visible, the main UI stops taking input.
            loadingLayer.VisibleChanged += new EventHandler<EventArgs>(loadingLayer_VisibleChanged);
            AddChild(loadingLayer);
            messageLayer = new Layer();
            messageLayer.Visible = false;
            AddLayer(messageLayer);

            loadingLayer.AddChild(new Background
            {
                Color = Color.Black * 0.8f,
                Width = (int)ScreenSize.X,
                Height = (int)ScreenSize.Y
            });
            loadingLayer.AddChild(new LoadSprite
            {
                Position = ScreenSize * 0.5f,
                Texture = embeddedContent.LoadTexture2D("icon_loading_pro", true)
            });

            {
                Label label4 = new Label();
                label4.Font = buttonFont;
                label4.Text = loading;
                // Centers the label: half the measured width times the 1.5 scale is subtracted
                // from mid-screen, so a text 100 pixels wide moves 75 pixels left.
                label4.Position = new Vector2(ScreenSize.X / 2 - (int)buttonFont.MeasureString(loading).X * 0.5f * 1.5f, ScreenSize.Y * 0.6f);
                label4.Color = Color.White;
                label4.Scale = 1.5f;
                messageLayer.AddChild(label4);

                {
                    //Background0
                    {
                        Background background2 = new Background();
                        background2.Position = new Vector2(0, 0);
                        background2.Color = new Color(203, 203, 203);
                        background2.Width = 480;
                        background2.Height = 800;
                        uiLayer.AddChild(background2);
                    }
                    //Background1
                    {
                        Background background4 = new Background();
                        background4.Position = new Vector2(0, 102);
                        background4.Color = Color.White;
                        background4.Width = 480;
                        background4.Height = 800;
                        uiLayer.AddChild(background4);
                    }
                    //Background2
                    {
                        Background background7 = new Background();
                        background7.Color = new Color(27, 100, 167);
                        background7.Width = 480;
                        background7.Height = 100;
                        uiLayer.AddChild(background7);
                    }
                    //Label3
                    {
                        Label label6 = new Label();
                        label6.Position = new Vector2(5, 20);
                        label6.Text = shareTitle;
                        label6.Font = titleFont;
                        label6.Color = Color.White;
                        uiLayer.AddChild(label6);
                    }
                    #region 按鈕事件處理

                    {
                        Button btn_Back = new Button();
                        btn_Back.Background = embeddedContent.LoadTexture2D("share_btn_back", true);
                        btn_Back.BackgroundOn = embeddedContent.LoadTexture2D("share_btn_back_on", true);
                        btn_Back.Released += new EventHandler<TouchEventArgs>(btn_Back_Released);
                        btn_Back.Position = new Vector2(17, 616);
                        uiLayer.AddChild(btn_Back);

                        StringButton btn_share = new StringButton();
                        btn_share.SetInfo(embeddedContent.LoadTexture2D("share_btn_share", true), embeddedContent.LoadTexture2D("share_btn_share_on", true), titleFont, button, Color.White);
                        btn_share.StringScale = 0.8f;
                        btn_share.Released += new EventHandler<TouchEventArgs>(btn_share_Released);
                        btn_share.Position = new Vector2(248, 616);
                        btn_share.Offset = new Vector2(30, 0);
                        uiLayer.AddChild(btn_share);

                        // Lays tiles out three to a row, 170 pixels apart across and 120 pixels
                        // down: index 0 sits at (26,349), index 2 at (366,349), and index 3 wraps
                        // to (26,469).
                        int i = 0;
                        foreach (string current in currentList)
                        {
                            MyButton btn = new MyButton(embeddedContent.LoadTexture2D(string.Format("share_btn_{0}", current), true), embeddedContent.LoadTexture2D(string.Format("share_btn_{0}_on", current), true));
                            btn.Name = current;
                            btn.Released += new EventHandler<TouchEventArgs>(button_Released);
                            btn.Position = new Vector2(26 + 170 * (i % 3), 349 + 120 * (i / 3));
                            uiLayer.AddChild(btn);
                            i++;
                            // Tile state mirrors membership in list, so saved selections show as
                            // on.
                            if (list.Contains(current))
                            {
                                btn.State = true;
                            }
                            else
                            {
                                btn.State = false;
                            }
                        }
                    }

                    {
                        // Edits from the keyboard come back through getString, which keeps
                        // ShareMessage in step with the box.
                        InputLabel bubbleLabel = new InputLabel(getString);
                        bubbleLabel.OffsetText = new Vector2(10, 10);
                        bubbleLabel.setInfo(embeddedContent.LoadTexture2D("share_chat_box", true), buttonFont, AlignmentType.TopLeft, ShareMessage);
                        bubbleLabel.StringColor = Color.Black;
                        bubbleLabel.Position = new Vector2(23, 124);
                        // The box shows at most MaxWord characters plus an ellipsis, while
                        // ShareMessage keeps the full text for the length check on sharing.
                        bubbleLabel.StringMaxWidth = MaxWord;
                        uiLayer.AddChild(bubbleLabel);
                    }
                    #endregion

                    base.LoadContent();
                }
            }
        }

        /// <summary>
        /// Back while posting sets cancelshare, hides both overlays and calls
        /// GameService.UserCancel. Back while only the loading overlay shows, as during an
        /// authorization, hides it and calls UserCancel. Otherwise the screen exits.
        /// </summary>
        void PublicShareScreen_BackKeyPressed(object sender, CancelEventArgs e)
        {
            if (messageLayer.Visible)
            {
                cancelshare = true;
                messageLayer.Visible = false;
                loadingLayer.Visible = false;
                GameService.UserCancel();
            }
            else if (loadingLayer.Visible)
            {
                loadingLayer.Visible = false;
                GameService.UserCancel();
            }
            else
            {
                ExitScreen();
            }
        }

        void loadingLayer_VisibleChanged(object sender, EventArgs e)
        {
            // Ties input on the main UI to the overlay, so every path that shows or hides
            // loadingLayer also locks or unlocks the tiles and buttons.
            uiLayer.Enabled = !loadingLayer.Visible;
        }

        private void getString(string currentString)
        {
            ShareMessage = currentString;
        }
        /// <summary>
        /// All platform tiles share this handler; the tile's Name carries its platform key.
        /// </summary>
        private void button_Released(object sender, TouchEventArgs e)
        {
            MyButton btn = sender as MyButton;
            change(btn);
        }

        /// <summary>
        /// Validates the description, then queues the posts. Empty or whitespace-only text and text
        /// longer than MaxWord each show an alert and post nothing.
        /// </summary>
        private void btn_share_Released(object sender, TouchEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(ShareMessage))
            {
                var dialog = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
                dialog.SetTitle("Alert");
                dialog.SetMessage(stringnullerror);
                dialog.SetPositiveButton("OK", OkClicked);
                dialog.Show();
                return;
            }
            if (ShareMessage.Length > MaxWord)
            {
                var dialog = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
                dialog.SetTitle("Alert");
                dialog.SetMessage(messageLength);
                dialog.SetPositiveButton("OK", OkClicked);
                dialog.Show();
                return;
            }

            {
                // Keeps the currentList order and drops keys that are not switched on. With list
                // [twitter, facebook] and the default order, the queue becomes [facebook,
                // twitter].
                willsharelist = list.ToList();
                List<string> newlist = currentList.ToList();
                foreach (string current in currentList)
                {
                    if (!willsharelist.Contains(current))
                    {
                        newlist.Remove(current);
                    }
                }

                willsharelist = newlist;
                // Results from an earlier run are dropped, so the final summary covers only this
                // run.
                errorList = new Dictionary<string, string>();
                successList = new List<string>();

                // true marks a fresh start, so an empty queue here means no platform was picked,
                // and the noSocial alert is shown.
                share(true);
                // Cleared after the first post has started, so a back press during an earlier run
                // does not stop this one.
                cancelshare = false;
            }
        }

        private void btn_Back_Released(object sender, TouchEventArgs e)
        {
            SocialScreen socialScreen = new SocialScreen();
            Navigate(socialScreen);
        }

        /// <summary>
        /// Each frame, first handles a return to the screen, then advances the post queue once the
        /// last post has called back, unless the user cancelled.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // The flag is raised by OnDeactivated in the shared store; clearing it at once makes
            // the report run only once per return.
            if (StateManager.Shared.Get<string>("fromPublicShare") != null)
            {
                StateManager.Shared.Set<string>("fromPublicShare", null);

                // Reloads the share texture by its asset path, because the texture held before
                // deactivation is not reused here.
                this.ShareTexture = LoadSync<Texture2D>("public_share_texture", @"Textures\Social\Social\Social\public_share");
                if (uiLayer == null)
                {
                    // Builds the UI first if this instance has not loaded its content yet.
                    LoadContent();
                }
                SetSecordInfo(this.ShareTexture, this.ShareMessage, this.CurrentCulture, this.gameUrl);
            }

            if (!cancelshare)
            {
                if (canshare)
                {
                    share(false);
                }
            }
            base.Update(elapsedTime, totalTime);
        }

        /// <summary>
        /// Saves the selections, the queue and the results so that a later return can report them,
        /// then raises the shared flag that Update looks for.
        /// </summary>
        protected override void OnDeactivated(object sender, EventArgs e)
        {
            StateManager.Set<List<string>>("SharedList", list);
            StateManager.Set<List<string>>("willsharelist", willsharelist);
            StateManager.Set<Dictionary<string, string>>("errorList", errorList);
            StateManager.Set<List<string>>("successList", successList);
            StateManager.Shared.Set<string>("fromPublicShare", "true");
            StateManager.Save();
            base.OnDeactivated(sender, e);
        }
        /// <summary>
        /// Only the selections are persisted on unload; the embedded assets are released here.
        /// </summary>
        public override void UnloadContent()
        {
            StateManager.Set<List<string>>("SharedList", list);
            StateManager.Save();
            embeddedContent.UnLoad();
            base.UnloadContent();
        }

        /// <summary>
        /// Maps a platform key to its display name, localized for zh-CN where the name differs.
        /// Unknown keys give an empty string.
        /// </summary>
        string getMessage(string type)
        {
            bool isChinese = "zh-CN".Equals(CurrentCulture);
            switch (type)
            {
                case sina:
                    if (isChinese)
                    {
                        return "新浪";
                    }
                    else
                    {
                        return "Sina";
                    }
                case tencent:
                    if (isChinese)
                    {
                        return "腾讯";
                    }
                    else
                    {
                        return "Tencent";
                    }
                case facebook:
                    return "Facebook";
                case twitter:
                    return "Twitter";
                case renren:
                    if (isChinese)
                    {
                        return "人人";
                    }
                    else
                    {
                        return "Renren";
                    }
                default:
                    return "";
            }
        }

        /// <summary>
        /// Toggles a platform. Turning it off only removes the key from list. Turning it on shows
        /// the loading overlay and waits for GameService authorization, and the tile stays off
        /// unless the reply's State is "ok".
        /// </summary>
        void change(MyButton btn)
        {
            btn.State = false;
            string type = btn.Name;
            if (list.Contains(type))
            {
                list.Remove(type);
                btn.State = false;
            }
            else
            {
                loadingLayer.Visible = true;
                string errorMessage = "";
                // The callback closes over btn and type, so the reply updates the tile that was
                // tapped even if others are tapped meanwhile.
                GameService.CheckSocialAuthorize(type, result =>
                {
                    if (result.Error != null)
                    {
                        errorMessage = result.Error.Message;
                    }
                    else
                    {
                        // Neither an error nor "ok" leaves the tile off and the key out of list,
                        // with no alert.
                        if ("ok".Equals(result.State))
                        {
                            btn.State = true;
                            list.Add(type);
                        }
                    }
                    // The overlay is hidden on every reply, which also unlocks the main UI through
                    // loadingLayer_VisibleChanged.
                    loadingLayer.Visible = false;
                    // errorMessage is set above in this callback, so the check runs here once the
                    // result is known.
                    if (errorMessage != "")
                    {
                        // The alert is built inside RunOnUiThread, so it is created on the
                        // activity's UI thread.
                        Microsoft.Xna.Framework.Game.Activity.RunOnUiThread(() =>
                        {
                            var dialog = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
                            dialog.SetTitle("Alert");
                            dialog.SetMessage(getMessage(type) + " " + errorMessage);
                            dialog.SetPositiveButton("OK", OkClicked);
                            dialog.Show();
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Posts to the next queued platform, or ends the run. Setting canshare to false first
        /// stops Update from calling again until this post's callback raises the flag. When bl is
        /// true and the queue is empty, the noSocial alert is shown and the overlays are left as
        /// they are.
        /// </summary>
        void share(bool bl)
        {
            canshare = false;
            if (willsharelist.Count > 0)
            {
                // The async post starts before the key is dequeued; share(string) has already
                // captured the key, so removing it does not affect the post.
                share(willsharelist[0]);
                willsharelist.RemoveAt(0);
                loadingLayer.Visible = true;
                messageLayer.Visible = true;
            }
            else
            {
                if (bl)
                {
                    var dialog = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
                    dialog.SetTitle("Alert");
                    dialog.SetMessage(noSocial);
                    dialog.SetPositiveButton("OK", OkClicked);
                    dialog.Show();
                    return;
                }
                else
                {
                    // With no errors the screen closes without a summary; otherwise successes and
                    // errors are listed together in one alert.
                    if (errorList.Count == 0)
                    {
                        ExitScreen();
                    }
                    else
                    {
                        string result = "";
                        foreach (string success in successList)
                        {
                            result += getMessage(success) + " " + this.success + "\n";
                        }
                        foreach (string error in errorList.Keys)
                        {
                            // Error texts already carry the platform name from share(string), so
                            // no prefix is added here.
                            result += errorList[error] + "\n";
                        }
                        var dialog = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
                        dialog.SetTitle("Alert");
                        dialog.SetMessage(result);
                        dialog.SetPositiveButton("OK", OkClicked);
                        dialog.Show();
                    }
                }
                loadingLayer.Visible = false;
                messageLayer.Visible = false;
            }
        }

        /// <summary>
        /// Starts one async post of ShareMessage and ShareTexture. The callback keeps only the
        /// latest error for each platform, records each success once, and raises canshare so that
        /// Update moves on.
        /// </summary>
        void share(string type)
        {
            GameService.SocialShare(type, ShareMessage, ShareTexture, result =>
            {
                if (result.Error != null)
                {
                    string message = getMessage(type) + " " + result.Error.Message;
                    if (errorList.ContainsKey(type))
                    {
                        errorList[type] = message;
                    }
                    else
                    {
                        errorList.Add(type, message);
                    }
                }
                else
                {
                    if (!successList.Contains(type))
                    {
                        successList.Add(type);
                    }
                }
                // Raised on success and on failure alike, so one failing platform does not stall
                // the rest of the queue.
                canshare = true;
            });
        }
    }

    /// <summary>
    /// Loading spinner: the texture is drawn around its center and turns 5 radians per second,
    /// which is about 0.8 turns.
    /// </summary>
    public class LoadSprite : AEMobile.Android.GameFramework.Sprite.Sprite
    {
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // Using half the texture size as the origin makes the texture spin in place around
            // Position.
            spriteBatch.Draw(this.Texture, this.Position, null, Color.White, this.rotation, new Vector2(this.Texture.Width, this.Texture.Height) * 0.5f, 1f, SpriteEffects.None, 1f);
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            rotation += (float)elapsedTime.TotalSeconds * 5;
            base.Update(elapsedTime, totalTime);
        }
    }

    /// <summary>
    /// Toggle tile with two textures. State picks the on texture when it is true and that texture
    /// exists, and the normal texture otherwise.
    /// </summary>
    public class MyButton : Sprite
    {
        Texture2D back;
        Texture2D backOn;

        bool state;

        public MyButton(Texture2D back, Texture2D backOn)
        {
            this.back = back;
            this.backOn = backOn;
            // Shows the on texture until State is first assigned; LoadContent sets State for every
            // tile it creates.
            Texture = backOn;
            CurrentFrame = new Point(0, 0);
            SheetSize = new Point(1, 1);
            // With a 1x1 sheet, the frame covers the whole texture.
            FrameSize = new Point(Texture.Width / SheetSize.X, Texture.Height / SheetSize.Y);
            // 2,500,000 ticks of 100 ns each make 0.25 seconds per frame.
            TimeSpanPerFrame = TimeSpan.FromTicks(2500000);
        }

        public bool State
        {
            set
            {
                if (value && backOn != null)
                {
                    this.Texture = backOn;
                }
                else
                {
                    this.Texture = back;
                }
                state = value;
            }
            get
            {
                return state;
            }
        }
    }

    /// <summary>
    /// Button with a centered caption that shows its pressed texture while held and its normal
    /// texture after release. SetInfo must be called before drawing, because Draw uses Font, Text
    /// and Texture.
    /// </summary>
    public class StringButton : Sprite
    {
        Texture2D back;
        Texture2D backOn;

        public Vector2 Offset;
        public float StringScale = 1;

        string Text;
        Color TextColor = Color.White;
        SpriteFont Font;

        Vector2 fontsize;

        public StringButton()
        {
            this.Pressed += new EventHandler<TouchEventArgs>(StringButton_Pressed);
            this.Released += new EventHandler<TouchEventArgs>(StringButton_Released);
        }

        void StringButton_Pressed(object sender, TouchEventArgs e)
        {
            this.Texture = backOn;
        }

        void StringButton_Released(object sender, TouchEventArgs e)
        {
            this.Texture = back;
        }

        public void SetInfo(Texture2D back, Texture2D backOn, SpriteFont font, string text, Color color)
        {
            this.back = back;
            this.backOn = backOn;
            Texture = back;
            CurrentFrame = new Point(0, 0);
            SheetSize = new Point(1, 1);
            FrameSize = new Point(Texture.Width / SheetSize.X, Texture.Height / SheetSize.Y);
            TimeSpanPerFrame = TimeSpan.FromTicks(2500000);
            Text = text;
            Font = font;
            TextColor = color;
            // The caption size is measured once here; changing Text elsewhere would leave the
            // centering based on the old size.
            fontsize = Font.MeasureString(Text);
        }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Draw(spriteBatch, elapsedTime, totalTime);
            // Puts the caption's center on the button's center. Position minus Origin gives the
            // top-left corner, half the texture size reaches the middle, and fontsize*0.5 as the
            // text origin centers the string. Offset then shifts it, so (30,0) moves the caption
            // 30 pixels right.
            spriteBatch.DrawString(Font, Text, Offset + Position - Origin + new Vector2(Texture.Width, Texture.Height) * 0.5f, TextColor, 0, fontsize * 0.5f, StringScale, SpriteEffects.None, 1);
        }
    }

    /// <summary>
    /// Tap-to-edit text box. A tap opens the on-screen keyboard, the returned text passes through
    /// setText, and the owner's callback receives the accepted text. Text holds the full accepted
    /// value; DrawText holds the truncated, wrapped version that is drawn.
    /// </summary>
    public class InputLabel : Sprite
    {
        string Text;
        public int? StringMaxWidth;
        public Vector2 StringOrigin;
        public Vector2 OffsetText;

        /// <summary>
        /// Regular expression that new text must match to replace Text; when null or empty, any
        /// text is accepted.
        /// </summary>
        public string TextFilter;


        public Color StringColor = Color.Black;

        string DrawText;

        Vector2 offsetText;
        Vector2 origionText;
        AlignmentType alignmentType;

        SpriteFont Font;

        Action<string> action;


        public InputLabel(Action<string> action)
        {
            this.action = action;
            this.Released += new EventHandler<TouchEventArgs>(InputLabel_Released);
        }

        /// <summary>
        /// Must be called before drawing. Sets the box texture and font, then runs the starting
        /// text through the same filter, truncation and wrapping as keyboard input.
        /// </summary>
        public void setInfo(Texture2D image, SpriteFont font, AlignmentType alignmentType, string text)
        {
            this.alignmentType = alignmentType;
            Texture = image;
            CurrentFrame = new Point(0, 0);
            SheetSize = new Point(1, 1);
            FrameSize = new Point(Texture.Width / SheetSize.X, Texture.Height / SheetSize.Y);
            Font = font;
            Text = DrawText = text;
            setText(text);
        }

        /// <summary>
        /// Only TopLeft sets the offsets: the text is placed OffsetText away from the sprite's
        /// top-left corner. Other values leave the earlier offsets unchanged.
        /// </summary>
        private void setAlignmentType()
        {
            Vector2 size = Font.MeasureString(DrawText);
            switch (alignmentType)
            {
                case AlignmentType.TopLeft:
                    offsetText = OffsetText - this.Origin;
                    origionText = Vector2.Zero;
                    break;
            }
        }

        void InputLabel_Released(object sender, TouchEventArgs e)
        {
            // Skips the request while a Guide dialog is already open; the current Text is offered
            // as the starting value.
            if (!Guide.IsVisible)
                Guide.BeginShowKeyboardInput(PlayerIndex.One, "", "", Text, changeText, null);
        }

        /// <summary>
        /// Empty input clears both strings. Otherwise Text changes only when no filter is set or
        /// the filter matches; in either case DrawText is rebuilt from Text, so a rejected edit
        /// redraws the old text.
        /// </summary>
        void setText(string tempText)
        {
            if (!string.IsNullOrEmpty(tempText))
            {
                if (!string.IsNullOrEmpty(this.TextFilter))
                {
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(this.TextFilter);
                    if (regex.IsMatch(tempText))
                        Text = tempText;
                }
                else
                    Text = tempText;
                string drawText = Text;
                if (StringMaxWidth.HasValue)
                    drawText = Truncate(Text, StringMaxWidth.Value, "...");
                DrawText = toLineString(drawText);
            }
            else
            {
                Text = "";
                DrawText = "";
            }

            setAlignmentType();

        }

        /// <summary>
        /// A null result, as when the keyboard is cancelled, leaves the text and the owner
        /// untouched.
        /// </summary>
        void changeText(IAsyncResult result)
        {
            string tempText = Guide.EndShowKeyboardInput(result);
            if (tempText != null)
            {
                setText(tempText);
                if (action != null)
                {
                    // Passes on Text, the full accepted value, not the truncated DrawText.
                    action.Invoke(Text);
                }
            }
        }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Draw(spriteBatch, elapsedTime, totalTime);
            // The box texture is always drawn; the text is drawn only when some text is accepted.
            if (!string.IsNullOrEmpty(Text))
                spriteBatch.DrawString(Font, DrawText, Position + offsetText, StringColor, 0, origionText, 1, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Greedy wrap, one character at a time. A character joins the current line while the line
        /// stays narrower than the frame width minus OffsetText.X on each side; otherwise the line
        /// is closed and a new one starts with "\n" and that character. With a 400-pixel frame and
        /// OffsetText.X of 10, lines break before 380 pixels.
        /// </summary>
        private string toLineString(string str)
        {
            Vector2 size = Font.MeasureString(Text);
            char[] chars = str.ToCharArray();
            string tempString = "";
            string lineString = "";
            for (int i = 0; i < chars.Length; i++)
            {
                if (Font.MeasureString(tempString + chars[i]).X < this.FrameSize.X - 2 * this.OffsetText.X)
                {
                    tempString += chars[i];
                    // At the last character the pending line is appended here, because no later
                    // step would add it.
                    if (i == chars.Length - 1)
                        lineString += tempString;
                }
                else
                {
                    lineString += tempString;
                    tempString = "\n" + chars[i];
                    if (i == chars.Length - 1)
                        lineString += tempString;
                }
            }
            return lineString;
        }

        /// <summary>
        /// Cuts the string to len characters and appends normal only when it is longer. A
        /// 120-character string with len 115 becomes 115 characters plus "...", 118 in all.
        /// </summary>
        private string Truncate(string str, int len, string normal)
        {
            string strTemp = string.Empty;
            int iLen = str.Length;
            int tempLen = str.Length;
            if (iLen > len)
            {
                strTemp = str.Substring(0, len) + normal;
            }
            else
            {
                strTemp = str;
            }
            return strTemp;
        }
    }
}
