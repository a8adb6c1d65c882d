// Stand-in for Android.OS.IInterface and Android.Runtime.IJavaObject: the marker interfaces of a Java binding.
namespace Android.OS
{
    public interface IInterface
    {
    }
}

namespace Android.Runtime
{
    public interface IJavaObject
    {
    }
}
