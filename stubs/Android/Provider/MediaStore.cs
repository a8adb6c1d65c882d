// Stand-in for Android.Provider.MediaStore: the names of the media intents' extras.
namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ExtraOutput = "output";
    }
}
