// Stand-in for Android.Provider.MediaStore: the names of the media intents' extras.
namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ExtraOutput = "output";

        public static class Images
        {
            public static class Media
            {
                public static class InterfaceConsts
                {
                    /// <summary>The column that holds a media file's path.</summary>
                    public const string Data = "_data";
                }
            }
        }
    }
}
