/*
 * Plain model pairing an integer Id with an Amount held as a double.
 */
namespace AEMobile.Android.GameFramework.XNA.GameServiceModels
{
    public class Goods
    {
        public int Id { get; set; }

        public double Amount { get; set; }
    }
}
