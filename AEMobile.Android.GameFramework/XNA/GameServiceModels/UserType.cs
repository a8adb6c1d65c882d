/*
 * Kinds of user account; Facebook and FaceBook share one value.
 */
namespace AEMobile.Android.GameFramework.XNA.GameServiceModels
{
    public enum UserType
    {
        Guest,
        FaceBook,
        Facebook = FaceBook
    }
}
