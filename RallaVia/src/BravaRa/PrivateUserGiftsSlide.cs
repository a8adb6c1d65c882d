/*
 * Declares a Slide subclass holding plain public fields; no logic runs here.
 */
namespace BravaRa {
    using Microsoft.Xna.Framework;
    
    
    public class PrivateUserGiftsSlide : Slide {
        
        public string Type;
        
        public bool IsOpen;
        
        public bool IsOpenComplete;
        
        public float Delay;
        
        public int Texture2D_Index;
        #region CONSTRUCTOR
        /// <summary>
        /// Fields keep defaults: both flags false, Delay zero, Type null.
        /// </summary>
        public PrivateUserGiftsSlide() {
        }
        #endregion
    }
}
