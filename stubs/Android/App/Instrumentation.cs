// Stand-in for Android.App.Instrumentation: how the system (here the launcher) drives an activity's lifecycle.
using Android.OS;

namespace Android.App
{
    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle)
        {
            activity.OnCreate(icicle);
        }

        public void CallActivityOnResume(Activity activity)
        {
            activity.OnResume();
        }

        public void CallActivityOnPause(Activity activity)
        {
            activity.OnPause();
        }

        public void CallActivityOnDestroy(Activity activity)
        {
            activity.OnDestroy();
        }
    }
}
