namespace AEMobile.Android.GameFramework.Sprite
{
    /// <summary>A sprite the game moves and animates itself (see Sprite).</summary>
    public class UserSprite : SingleAutomaticSprite
    {
    }
}
