// Stand-in for Android.Media.AudioManager and Android.Telephony.TelephonyManager, the system services the game asks for.
namespace Android.Media
{
    public class AudioManager
    {
        /// <summary>True while music plays (here only the game's own, through MonoGame's MediaPlayer).</summary>
        public bool IsMusicActive
        {
            get { return Microsoft.Xna.Framework.Media.MediaPlayer.State == Microsoft.Xna.Framework.Media.MediaState.Playing; }
        }
    }
}

namespace Android.Telephony
{
    public class TelephonyManager
    {
        /// <summary>The device's id (the phone's IMEI on Android; here this machine's name).</summary>
        public string DeviceId
        {
            get { return System.Environment.MachineName; }
        }
    }
}
