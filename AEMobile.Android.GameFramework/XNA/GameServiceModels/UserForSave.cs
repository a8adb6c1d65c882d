namespace AEMobile.Android.GameFramework.XNA.GameServiceModels
{
    /// <summary>A signed-in user of the game service.</summary>
    public class UserForSave
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }

        public string Icon { get; set; }

        /// <summary>The account ids from before the user was bound to the service; 0 when there are none.</summary>
        public long OldId { get; set; }

        public long OldId2 { get; set; }
    }
}
