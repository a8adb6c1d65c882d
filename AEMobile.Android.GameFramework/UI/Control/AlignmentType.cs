namespace AEMobile.Android.GameFramework.UI.Control
{
    /// <summary>Where a control puts its text in its box; the Stretch kinds place it as TopLeft.</summary>
    public enum AlignmentType
    {
        TopLeft,
        TopStretch,
        CenterTop,
        CenterLeft,
        Center,
        BottomLeft
    }
}
