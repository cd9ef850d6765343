#region using statements
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace ABakingSuccess
{
    /// <summary>
    /// Saves data of one part of the intro story.
    /// </summary>
    public class IntroPart
    {
        #region Fields
        private Global globalVariables;

        public string Header;
        public string Text;
        public Texture2D Image;
        #endregion

        #region Constructor
        /// <summary>
        /// Header, Text and Image are not set here, so they stay null until the caller assigns
        /// them.
        /// </summary>
        public IntroPart(Global globalVariables)
        {
            this.globalVariables = globalVariables;
        }
        #endregion
    }
}
