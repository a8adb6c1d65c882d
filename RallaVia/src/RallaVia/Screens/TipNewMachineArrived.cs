namespace RallaVia.Screens
{
    /// <summary>
    /// Notice that new machines have arrived in the lobby.
    /// </summary>
    public class TipNewMachineArrived : TipMessageScreen
    {
        public TipNewMachineArrived() : base("New machines have arrived!\nCome and play them now.")
        {
        }
    }
}
