// Stand-in for Android.Util.Log: the system log, written to the console.
namespace Android.Util
{
    public static class Log
    {
        public static void Info(string tag, string msg)
        {
            System.Console.WriteLine("I/" + tag + ": " + msg);
        }

        public static void Debug(string tag, string msg)
        {
            System.Console.WriteLine("D/" + tag + ": " + msg);
        }
    }
}
