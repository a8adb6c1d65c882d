namespace AEMobile.Android.GameFramework.UI
{
    /// <summary>A named value handed to the screen that Navigate or Popup opens (see GameScreen.GetParameter).</summary>
    public class NavigationParameter
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
