namespace AEMobile.Android.GameFramework.Sprite
{
    /// <summary>A sprite that animates itself through its sheet (see Sprite).</summary>
    public class SingleAutomaticSprite : Sprite
    {
    }
}
