/*
 * Gives a UI element a picture that starts as a default texture and is later replaced by either a
 * built-in content asset or a remote image. A caller attaches a MenuEntry, Label or Button, then
 * calls LogicTexture2D_HeadPic_Refresh or LogicTexture2D_Intial. GetTexture2D_LocalServer then
 * either loads a numbered asset through the ContentManager or looks the image up in a per-category
 * StateManager cache held in RallaVia.Config. On a cache miss, download starts an asynchronous
 * WebClient read, and webClient_OpenReadCompleted decodes the bytes, pushes the texture to the
 * attached controls and stores it in the cache under the same key.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI.Control;



using System.Net;




namespace BravaRa
{
    /// <summary>
    /// 逻辑用的Texture2D
    /// </summary>
    public class LogicTexture2D : Texture2D
    {
        /// <summary>
        /// 本地服务器ID
        /// </summary>
        public string ID;

        /// <summary>
        /// 类型：true网络图片下载, false是内置文件图片
        /// </summary>
        public bool IsOnline;
        /// <summary>
        /// 线上图片对应的本地图片分类型(投票类型)
        /// </summary>
        public string OnlineType;

        /// <summary>
        /// 线上图片对应的文件名
        /// </summary>
        public string OnlineType_LocalFileName;


        /// <summary>
        /// 文件名：不带编号的文件名(即下载资源图片后，文件名需要加上URL编号，才是本地图片)
        /// </summary>
        public string LocalType;

        /// <summary>
        /// 本地图片文件名
        /// </summary>
        public string LocalType_LocalFileName;

        /// <summary>
        /// 如果是网络图片则是图片URL；不是网络图片则是文件编号
        /// </summary>
        public string LogicUrl;

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width;

        /// <summary>
        /// 高度
        /// </summary>
        public int Height;


        /// <summary>
        /// Logic用的Texture
        /// </summary>
        public Texture2D Logic_Texture2D;

        /// <summary>
        /// 游戏中要使用的菜单用MenuEntry,非必要
        /// </summary>
        public MenuEntry Web_MenuEntry;

        /// <summary>
        /// 游戏中要使用的Label,非必要
        /// </summary>
        public Label Web_Label;
        /// <summary>
        /// 游戏中要使用的Buuton,非必要
        /// </summary>
        public Button Web_Button;
        /// <summary>
        /// The built-in branch loads its numbered assets by name through this; it is taken from the
        /// game in the constructor.
        /// </summary>
        public ContentManager contentManager;


        /// <summary>
        /// Texture2D.FromStream decodes both cached and freshly downloaded images on this device.
        /// </summary>
        public GraphicsDevice graphicsDevice;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="inWidth">宽</param>
        /// <param name="inHeight">高</param>
        /// <param name="inDefaultTexture2D">默认图(如果下载失败，显示使用这个)</param>
        /// <param name="aEGame">游戏引擎,传入该值是为了要创建其他图片用</param>
        public LogicTexture2D(int inWidth, int inHeight, Texture2D inDefaultTexture2D, AEGame aEGame)
            : base(aEGame.GraphicsDevice, inWidth, inHeight)
        {
            // These fields hide Texture2D's own Width and Height and are the size pushed onto
            // every attached control. The base texture is only sized here; controls are given
            // Logic_Texture2D, which starts as the default so a failed or pending load still shows
            // something.
            this.Width = inWidth;
            this.Height = inHeight;

            this.Logic_Texture2D = inDefaultTexture2D;

            this.contentManager = aEGame.Content;
            this.graphicsDevice = aEGame.GraphicsDevice;
        }

        /// <summary>
        /// 刷新内置病毒头像
        /// </summary>
        /// <param name="inLogicUrl"></param>
        public void LogicTexture2D_HeadPic_Refresh(string inLogicUrl)
        {
            // Null or empty input and a repeat of the current value are ignored, so calling this
            // every frame with the same value neither reloads nor re-downloads.
            if (this.LogicUrl == inLogicUrl || String.IsNullOrEmpty(inLogicUrl))
            {
                return;
            }

            this.LogicUrl = inLogicUrl;


            // Int16.Parse throws for non-numeric text or values outside -32768..32767, and the
            // catch leaves inI at 0, which falls into the online branch. For example, "7" gives 7
            // (built-in), while a URL or "40000" gives 0 (online).
            int inI = 0;
            try
            {
                inI = Int16.Parse(this.LogicUrl);
            }
            catch (Exception)
            { }

            // Only 1 through 10 select a built-in head picture, and anything else is treated as a
            // URL. Both branches set the HeadPic category, which picks the icon_ asset prefix when
            // local and the HeadPic cache when online.
            if (inI >=1 && inI <= 10)
            {
                this.IsOnline = false;
                this.OnlineType = "HeadPic";
                this.LocalType = "HeadPic";
            }
            else
            {
                this.IsOnline = true;
                this.OnlineType = "HeadPic";
                this.LocalType = "HeadPic";
            }

            this.LogicTexture2D_Intial();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void LogicTexture2D_Intial()
        {
            // 读取本地文件
            if (!this.IsOnline && !String.IsNullOrEmpty(this.LogicUrl))
            {
                // GetTexture2D_LocalServer checks IsOnline again itself, so both branches reach
                // the same method; nothing happens while LogicUrl is null or empty.
                this.GetTexture2D_LocalServer();
            }


            // 读取网络图片
            if (this.IsOnline && !String.IsNullOrEmpty(this.LogicUrl))
            {
                // Online images load on the caller's (game) thread, as the controls and textures
                // they change are read there; only a download, when nothing is cached, runs apart.
                this.GetTexture2D_LocalServer();
            }
        }

        /// <summary>
        /// Loads the picture for the current LogicUrl according to IsOnline and applies it to the
        /// attached controls. The built-in path finishes here; the online path reads the cache here
        /// and otherwise falls back to download, whose result arrives later in
        /// webClient_OpenReadCompleted.
        /// </summary>
        private void GetTexture2D_LocalServer()
        {
            if (!this.IsOnline)
            {
                int inI = 0;
                try
                {
                    inI = Int16.Parse(this.LogicUrl);
                }
                catch (Exception)
                { }

                string inFileFormat = "";

                // Each known LocalType sets an asset prefix and a valid range (HeadPic 1 to 10,
                // ChatPic 1 to 8). An out-of-range number becomes 0, so nothing is loaded and the
                // current texture stays; for example, ChatPic with LogicUrl "9" keeps the default.
                if (this.LocalType == "HeadPic")
                {
                    inFileFormat = "Textures\\Social\\Social\\Common\\icon_";

                    if (inI < 1 || inI > 10)
                    {
                        inI = 0;
                    }
                }
                if (this.LocalType == "ChatPic")
                {
                    inFileFormat = "Textures\\Social\\Chat\\Chat_Icon_";

                    if (inI < 1 || inI > 8)
                    {
                        inI = 0;
                    }
                }

                if (inI > 0)
                {
                    // The asset name is the prefix with the number appended; for example, HeadPic
                    // and 3 give Textures\Social\Social\Common\icon_3.
                    this.LocalType_LocalFileName = string.Format(inFileFormat + "{0}", inI);
                    // A missing asset makes ContentManager.Load throw, and nothing in this method
                    // catches it, so the exception reaches the caller.
                    Texture2D inLogic_Texture2D = this.contentManager.Load<Texture2D>(this.LocalType_LocalFileName);
                    if (null != inLogic_Texture2D)
                    {
                        this.Logic_Texture2D = inLogic_Texture2D;

                        // Each attached control is optional and is skipped when null; the same
                        // three updates are repeated for cached and downloaded images.
                        if (this.Web_MenuEntry != null)
                        {
                            this.Web_MenuEntry.Texture_Item = this.Logic_Texture2D;
                            this.Web_MenuEntry.Texture_AlternateItem = this.Logic_Texture2D;

                            this.Web_MenuEntry.WH_Width = this.Width;
                            this.Web_MenuEntry.WH_Height = this.Height;

                            // The origin is the centre of the loaded image's own pixel size, not
                            // of Width and Height: a 64x48 image gives (32, 24) whatever WH_Width
                            // and WH_Height are set to.
                            this.Web_MenuEntry.Origin_Position = new Vector2((float)(this.Web_MenuEntry.Texture_Item.Width), (float)(this.Web_MenuEntry.Texture_Item.Height)) / 2f;
                        }


                        if (this.Web_Label != null)
                        {
                            this.Web_Label.Background = Logic_Texture2D;
                            this.Web_Label.Width = this.Width;
                            this.Web_Label.Height = this.Height;
                        }


                        if (this.Web_Button != null)
                        {
                            this.Web_Button.Background = Logic_Texture2D;
                            this.Web_Button.BackgroundOn = Logic_Texture2D;
                            this.Web_Button.Width = this.Width;
                            this.Web_Button.Height = this.Height;
                        }
                    }
                }

                


            }


            if (IsOnline)
            {
                // The cache key is ID followed by the URL's last path segment; for example, ID
                // "12" and a URL ending in /b.png give "12b.png". webClient_OpenReadCompleted
                // stores the download under this same field.
                this.OnlineType_LocalFileName = ID + System.IO.Path.GetFileName(LogicUrl);

                System.IO.Stream s = null;
                bool isOk = false;
                // Each StateManager is created on first use and kept in a static on
                // RallaVia.Config, so all instances share one cache per category, and the
                // completion handler writes into that same instance.
                if (OnlineType == "AEGame")
                {
                    if (RallaVia.Config.StateManager_AEGame == null)
                    {
                        RallaVia.Config.StateManager_AEGame = new StateManager("AEGame");
                    }
                    s = RallaVia.Config.StateManager_AEGame.Get<Stream>(OnlineType_LocalFileName);
                    isOk = true;
                }
                if (OnlineType == "HeadPic")
                {
                    if (RallaVia.Config.StateManager_HeadPic == null)
                    {
                        RallaVia.Config.StateManager_HeadPic = new StateManager("HeadPic");
                    }
                    s = RallaVia.Config.StateManager_HeadPic.Get<Stream>(OnlineType_LocalFileName);
                    isOk = true;
                }
                if (OnlineType == "GiftsPic")
                {
                    if (RallaVia.Config.StateManager_GiftsPic == null)
                    {
                        RallaVia.Config.StateManager_GiftsPic = new StateManager("GiftsPic");
                    }
                    s = RallaVia.Config.StateManager_GiftsPic.Get<Stream>(OnlineType_LocalFileName);
                    isOk = true;
                }
                // An OnlineType other than AEGame, HeadPic or GiftsPic leaves isOk false, and the
                // method returns with nothing loaded or downloaded.
                if (!isOk)
                {
                    return;
                }
                // A null stream means nothing is cached under this key, so the image is fetched;
                // the same happens when FromStream returns null for a cached stream.
                if (null == s)
                {
                    download(LogicUrl);
                }
                else
                {

                    Texture2D temp = Texture2D.FromStream(this.graphicsDevice, s);
                    if (null != temp)
                    {
                        this.Logic_Texture2D = temp;
                        if (this.Web_MenuEntry != null)
                        {
                            this.Web_MenuEntry.Texture_Item = this.Logic_Texture2D;
                            this.Web_MenuEntry.Texture_AlternateItem = this.Logic_Texture2D;

                            this.Web_MenuEntry.WH_Width = this.Width;
                            this.Web_MenuEntry.WH_Height = this.Height;

                            this.Web_MenuEntry.Origin_Position = new Vector2((float)(this.Web_MenuEntry.Texture_Item.Width), (float)(this.Web_MenuEntry.Texture_Item.Height)) / 2f;
                        }


                        if (this.Web_Label != null)
                        {
                            this.Web_Label.Background = Logic_Texture2D;
                            this.Web_Label.Width = this.Width;
                            this.Web_Label.Height = this.Height;
                        }


                        if (this.Web_Button != null)
                        {
                            this.Web_Button.Background = Logic_Texture2D;
                            this.Web_Button.BackgroundOn = Logic_Texture2D;
                            this.Web_Button.Width = this.Width;
                            this.Web_Button.Height = this.Height;
                        }
                    }
                    else
                    {
                        download(LogicUrl);
                    }
                }

            }
        }



        /// <summary>  
        /// 根据图片url网络获取数据流  
        /// </summary>  
        /// <param name="url">图片url</param>  
        public void download(string url)
        {
            // Starts an asynchronous read on a new WebClient and returns at once; the texture is
            // replaced later in webClient_OpenReadCompleted. A URL that is not absolute makes the
            // Uri constructor throw, and the empty catch then leaves the current texture in place.
            try
            {
                var uri = new Uri(url, UriKind.Absolute);
                var downloader = new WebClient();
                downloader.OpenReadAsync(uri);
                downloader.OpenReadCompleted += new OpenReadCompletedEventHandler(webClient_OpenReadCompleted);


            }
            catch (Exception e)
            {


            }
        }
        /// <summary>
        /// Sets the identity, URL, size and cache key before starting the read, so the completion
        /// handler applies the image at this size and caches it under ID plus file name. OnlineType
        /// is not set here, so the cache category is whatever it already held.
        /// </summary>
        public void download(string inID,string inUrl, int inWidth, int inHeight)
        {
            this.ID = inID;
            this.LogicUrl = inUrl;
            this.Width = inWidth;
            this.Height = inHeight;

            this.OnlineType_LocalFileName = ID + System.IO.Path.GetFileName(LogicUrl);

            try
            {
                var uri = new Uri(LogicUrl, UriKind.Absolute);
                var downloader = new WebClient();
                downloader.OpenReadAsync(uri);
                downloader.OpenReadCompleted += new OpenReadCompletedEventHandler(webClient_OpenReadCompleted);


            }
            catch (Exception e)
            {


            }
        }

        /// <summary>
        /// Runs when a WebClient read ends. A NotFound error returns early and keeps the current
        /// texture; any other failure, including reading Result after an error or a decode failure,
        /// ends in the empty catch with the same outcome.
        /// </summary>
        private void webClient_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            try
            {
                if (null != e.Error)
                {
                    if (e.Error.Message == "The remote server returned an error: NotFound.")
                    {
                        return;
                    }
                }

                // Buffered, as the phone's WebClient gave it, so that the cache below can read it again.
                Stream s = new MemoryStream();
                e.Result.CopyTo(s);
                // Rewinds after the copy so FromStream reads from the first byte instead of from
                // the end the copy left behind.
                s.Position = 0;
                Texture2D temp = Texture2D.FromStream(this.graphicsDevice, s);
                if (null != temp)
                {
                    this.Logic_Texture2D = temp;
                    if (this.Web_MenuEntry != null)
                    {
                        this.Web_MenuEntry.Texture_Item = this.Logic_Texture2D;
                        this.Web_MenuEntry.Texture_AlternateItem = this.Logic_Texture2D;

                        this.Web_MenuEntry.WH_Width = this.Width;
                        this.Web_MenuEntry.WH_Height = this.Height;

                        this.Web_MenuEntry.Origin_Position = new Vector2((float)(this.Web_MenuEntry.Texture_Item.Width), (float)(this.Web_MenuEntry.Texture_Item.Height)) / 2f;
                    }


                    if (this.Web_Label != null)
                    {
                        this.Web_Label.Background = Logic_Texture2D;
                        this.Web_Label.Width = this.Width;
                        this.Web_Label.Height = this.Height;
                    }


                    if (this.Web_Button != null)
                    {
                        this.Web_Button.Background = Logic_Texture2D;
                        this.Web_Button.BackgroundOn = Logic_Texture2D;
                        this.Web_Button.Width = this.Width;
                        this.Web_Button.Height = this.Height;
                    }

                    // The buffered stream is stored under OnlineType_LocalFileName and saved, so a
                    // later GetTexture2D_LocalServer with the same ID and URL finds it and skips
                    // the download.
                    if (OnlineType == "AEGame")
                    {
                        RallaVia.Config.StateManager_AEGame.Set<Stream>(OnlineType_LocalFileName, s);
                        RallaVia.Config.StateManager_AEGame.Save();
                    }
                    if (OnlineType == "HeadPic")
                    {
                        RallaVia.Config.StateManager_HeadPic.Set<Stream>(OnlineType_LocalFileName, s);
                        RallaVia.Config.StateManager_HeadPic.Save();
                    }
                    if (OnlineType == "GiftsPic")
                    {
                        RallaVia.Config.StateManager_GiftsPic.Set<Stream>(OnlineType_LocalFileName, s);
                        RallaVia.Config.StateManager_GiftsPic.Save();
                    }
                }

            }
            catch (Exception ex)
            {
            }

        }
    }
}
