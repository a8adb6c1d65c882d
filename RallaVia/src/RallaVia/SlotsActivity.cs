/*
 * Hosts the game inside an Android layout that also holds an ad view, and links the game to in-app
 * billing, photo picking and ads. OnCreate must run first. It fills the static views that the
 * static ad methods use, and sets Game.Activity so screens can reach this instance. It then starts
 * the game view beneath the ad layer and connects BillingService to an observer on a main-thread
 * Handler. Screens then call buyItem or showProductList, and OnActivityResult turns a gallery or
 * camera result into photoPath.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Media;
using Microsoft.Xna.Framework;
using Android.Content;
using Android.Widget;
using AEMobile.Android.GameFramework.XNA.Ad.Helpers; 
using BravaRa;
using System.IO; 
using Android.Graphics;  
using Android.Provider;
using Billing;
using Microsoft.Xna.Framework.Input.Touch;

namespace RallaVia
{
    /// <summary>
    /// Listing these changes stops Android from recreating the activity, and with it the running
    /// game, on rotation, keyboard or screen-size changes.
    /// </summary>
    [Activity(Label = "RallaVia"
        , MainLauncher = true
        , Icon = "@drawable/Icon"
        , Theme = "@style/Theme.Splash"
        , ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize)]
    //一定要继承，AndroidGameActivity

    public class SlotsActivity : AndroidGameActivity
    {
        /// <summary>
        /// Static so that the static ad helpers can reach them; they stay null until OnCreate runs.
        /// </summary>
        static View adView;
        static AbsoluteLayout mainView;
        static RelativeLayout adParentView;

        MelralixSlotsOnline lo;

        public static String TAG = "inAppBilling";
        public Boolean isPaused = false;
        public Boolean isIsAdShowd = false;
        public static String photoPath = null;

        //InAppBilling
        BillingService _billingService;
        PurchaseDatabase _purchaseDatabase;
        InAppBillingPurchaseObserver _inAppBillingObserver;
        Handler _handler;

        public bool inAppsSupported;


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.AD_MainView);
            //广告层
            mainView = FindViewById<AbsoluteLayout>(Resource.Id.mainView);
            adParentView = FindViewById<RelativeLayout>(Resource.Id.adParentView);
             
            //Xna层 
            adView = FindViewById<View>(Resource.Id.adView); 

            Game.Activity = this;
            lo = new MelralixSlotsOnline();
            //通过xml 中的id，获取静态的xna 画面
            mainView.AddView((View)lo.Window, 0);
            lo.Run();


            //InAppBilling  The handler is used to synchronize calls to postBillingChecked and RestoreTransactions
            //所有的处理均在主线程进行
            //获取一个handler，用于：BillingService 和 InAppBillingPurchaseObserver 之间的通信
            _handler = new Handler();
            //生成一个 "BillingService 请求的结果 的响应" 观察类，传入需要的 对象
            _inAppBillingObserver = new InAppBillingPurchaseObserver(this, lo, _handler);
            _billingService = new BillingService();
            _billingService.Context = this;
            // The inAppsSupported flag, set just below, decides whether IAPPaymentScreen starts
            // purchases.
            ResponseHandler.Register(_inAppBillingObserver);
            // check billing available.
            inAppsSupported = _billingService.CheckBillingSupportedMethod("inapp");

        }

        /// <summary>
        /// Acts only on an Ok result while a MyProfileHeadPicScreen is current. That screen's
        /// photoType picks the branch, and either branch stores the image's path in photoPath.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            
            if (resultCode == Android.App.Result.Ok && MyProfileHeadPicScreen.Current != null) 
            { 
                //从系统相册选择照片完毕后的操作  
                if (MyProfileHeadPicScreen.Current.photoType == "Photo")
                {
                    //获取更新后的照片路径
                    var imageUri = data.Data;
                    //图片解析成Bitmap对象
                    ContentResolver cr = this.ContentResolver;
                    Bitmap bitmap_data = BitmapFactory.DecodeStream(cr.OpenInputStream(imageUri));

                    // Only the file path is kept; the decoded bitmap is not stored.
                    photoPath = getFilePathFromUri(imageUri); 
                }
                //拍照完毕后的操作  
                else if (MyProfileHeadPicScreen.Current.photoType == "Camera")
                {
                    Java.IO.File imgaeFile = new Java.IO.File(MyProfileHeadPicScreen.Current.imageFilePath);
                    Android.Net.Uri imageUri = Android.Net.Uri.FromFile(imgaeFile);
                    var im = ContentResolver;

                    // The camera wrote to imageFilePath, so the file URI's path is that same path.
                    photoPath = imageUri.Path;
                }
            } 

        }

        private void cropImageUri(Intent data)
        {

        }

        /// <summary>
        /// Reads the MediaStore data column for the URI. If the cursor is empty, the column is
        /// missing or its value is null, the URI's own path is returned instead. The using block
        /// closes the cursor.
        /// </summary>
        private string getFilePathFromUri(Android.Net.Uri uri)
        {
            string[] proj = { MediaStore.Images.Media.InterfaceConsts.Data };
            using (var cursor = ContentResolver.Query(uri, proj, null, null, null))
            {
                if (cursor != null && cursor.MoveToFirst())
                {
                    int index = cursor.GetColumnIndex(proj[0]);
                    if (index >= 0 && cursor.GetString(index) != null)
                        return cursor.GetString(index);
                }
            }
            return uri.Path;
        }

        public static void createInterstitialAd()
        { 
            AdmobHelper.createIsAd(Game.Activity, "YOUR_ADMOB_ID");
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
            isPaused = true;
        }

        protected override void OnDestroy()
        {
            _billingService.Unbind();
            base.OnDestroy();
        }

        public static bool isMusicActive()
        {
            // IsMusicActive reports music playing anywhere on the device, not only in this game.
            AudioManager manager = (global::Android.Media.AudioManager)Game.Activity.GetSystemService(Context.AudioService);
            return manager.IsMusicActive;
        }

        // inAppBilling 
        public void buyItem(string strId)
        {
            // Requests an in-app purchase of the given product ID. Nothing is returned here; the
            // outcome can only arrive through the observer registered in OnCreate.
            _billingService.RequestPurchaseMethod(strId, "inapp", null);
        }

        //adpostion
        public static void setAdPosition(int y)
        {
            AbsoluteLayout.LayoutParams prms = new AbsoluteLayout.LayoutParams(AbsoluteLayout.LayoutParams.FillParent, AbsoluteLayout.LayoutParams.WrapContent, 0, y);
            mainView.UpdateViewLayout(adParentView, prms);
            AdmobHelper.Refresh(adView);
        }

        /// <summary>
        /// Places the ad's top at screenHeight minus the ad height, so it touches the bottom. For
        /// example, 800 with a 50-pixel ad gives y 750.
        /// </summary>
        public static void setAdPositionBottom(int screenHeight)
        {
            int adheight = AdmobHelper.GetAdHeight(adView);
            int bottom = screenHeight - adheight;

            AbsoluteLayout.LayoutParams prms = new AbsoluteLayout.LayoutParams(AbsoluteLayout.LayoutParams.FillParent, AbsoluteLayout.LayoutParams.WrapContent, 0, bottom);
            mainView.UpdateViewLayout(adParentView, prms);
            AdmobHelper.Refresh(adView);
        }

        public static void hide()
        {
            AdmobHelper.hide(adView);
        }

        public static void show()
        {
            AdmobHelper.show(adView);
        }

        private int count = 1;


        public void showProductList(int startId, string[] notifyIds)
        {
            _billingService.getPurchaseInformationMethod(startId, notifyIds);
        }
    }
}
