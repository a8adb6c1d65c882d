// Stand-in for the maker's sign-in and social web service: a guest account kept on this device and a local Facebook test account; the maker's game list comes from the stand-in server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using AEMobile.Android.GameFramework.XNA.GameServiceModels;
using Android.OS;
using Microsoft.Xna.Framework.Graphics;

namespace AEMobile.Android.GameFramework.XNA
{
    /// <summary>
    /// A guest sign-in gets a new numeric id the first time and the same id afterwards (kept in the "GameService"
    /// store). The Facebook test account is always authorised, on every social network; it has its own id, and
    /// offers the device's guest id as OldId until Bundle binds the two, after which it signs in with the guest's id.
    /// Callbacks are posted to the main thread (the game loop), as the service's answers arrive after the call returns.
    /// </summary>
    public static class GameService
    {
        private const long FacebookTestId = 100000;
        private const string FacebookTestName = "Facebook Test User";
        private const string AppListUrl = "http://gameservice.slots-game.example/GameService/GetAEAppList";

        private static readonly StateManager store = new StateManager("GameService");
        private static readonly Handler handler = new Handler();

        public static UserForSave user { get; set; }

        public static int moneyMount { get; set; }

        /// <summary>Names the game to the service; the local accounts need no setting up.</summary>
        public static void Initialize(int appId, int id2, bool flag1, bool flag2)
        {
        }

        public static void Login(UserType type, Action<GameServiceResult> callback)
        {
            UserForSave signedIn;
            if (type == UserType.Guest)
            {
                long guestId = store.Get<long>("GuestId");
                if (guestId == 0)
                {
                    guestId = new Random().Next((int)FacebookTestId + 1, int.MaxValue);
                    store.Set("GuestId", guestId);
                    store.Save();
                }
                signedIn = new UserForSave { Id = guestId.ToString(), DisplayName = "Guest" + guestId, Icon = "" };
            }
            else
            {
                long boundId = store.Get<long>("FacebookBoundId");
                signedIn = new UserForSave
                {
                    Id = (boundId != 0 ? boundId : FacebookTestId).ToString(),
                    DisplayName = FacebookTestName,
                    Icon = "",
                    OldId = boundId != 0 ? 0 : store.Get<long>("GuestId")
                };
            }
            Reply(callback, signedIn);
        }

        /// <summary>The test account is authorised already, so there is no Facebook sign-in page to show.</summary>
        public static void FacebookAuthenticate()
        {
        }

        /// <summary>Binds the Facebook account to the guest account user.OldId, whose id it keeps from now on.</summary>
        public static void Bundle(UserForSave user, Action<GameServiceResult> callback)
        {
            store.Set("FacebookBoundId", user.OldId);
            store.Save();
            Reply(callback, user);
        }

        /// <summary>Keeps the picture as the signed-in user's icon, a PNG file in the "GameService" folder.</summary>
        public static void UploadIcon(Texture2D picture, Action<GameServiceResult> callback)
        {
            string folder = Path.Combine(IsolatedStorageRoot.Path, "GameService");
            Directory.CreateDirectory(folder);
            using (FileStream file = File.Create(Path.Combine(folder, user.Id + ".png")))
            {
                picture.SaveAsPng(file, picture.Width, picture.Height);
            }
            Reply(callback, null);
        }

        /// <summary>The maker's games, as the web service lists them (reached through http_proxy, as every web host of the game).</summary>
        public static void GetAEAppList_WS(Action<GameServiceResult> callback)
        {
            Task.Run(async () =>
            {
                GameServiceResult result = new GameServiceResult();
                try
                {
                    using (HttpClient client = new HttpClient())
                        result.State = JsonSerializer.Deserialize<AEAppList>(await client.GetStringAsync(AppListUrl));
                }
                catch (Exception ex)
                {
                    result.Error = ex;
                }
                handler.Post(() => callback(result));
            });
        }

        /// <summary>The networks' app keys are not needed: the test account shares without them.</summary>
        public static void SocialShareInitialize(string sinaKey, string renrenKey, string tencentKey, string twitterKey, string twitterSecret, string facebookKey)
        {
        }

        public static void SocialShare(string network, string message, Texture2D image, Action<GameServiceResult> callback)
        {
            Console.WriteLine("GameService: shared to " + network + ": " + message);
            Reply(callback, null);
        }

        public static void CheckSocialAuthorize(string network, Action<GameServiceResult> callback)
        {
            Reply(callback, "ok");
        }

        /// <summary>Would show the networks' sign-in pages in Chinese; the test account needs none.</summary>
        public static void SetChineseMode()
        {
        }

        /// <summary>A share is made as soon as it is asked for, so none is left to cancel.</summary>
        public static void UserCancel()
        {
        }

        public static void InviteFacebookPlayGame(string appId, string facebookAppId, string friendIds)
        {
            Console.WriteLine("GameService: invited Facebook friends " + friendIds);
        }

        private static void Reply(Action<GameServiceResult> callback, object state)
        {
            handler.Post(() => callback(new GameServiceResult { State = state }));
        }
    }
}
