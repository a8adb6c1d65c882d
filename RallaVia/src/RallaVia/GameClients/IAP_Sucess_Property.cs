/*
 * Pairs a string ID with an integer amount as one value type.
 */
namespace RallaVia.GameClients
{
    public struct IAP_Sucess_Property
    {
        public string ID;
        public int Amount;
    }
}
