#region using statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace ABakingSuccess
{
    /// <summary>
    /// Storage object for level-information which needs to be saved (persisted) between levels
    /// </summary>
    public class StorageLevelInfo : LevelInfo
    {
        #region Properties
        /// <summary>
        /// How many cookies are left to bake after this level.
        /// This is used to display the amount on the next level.
        /// </summary>
        public int remainingCookies; //cookie count left after this level   
        #endregion

        #region Constructor & Others
        /// <summary>
        /// remainingCookies starts at 0. The inherited LevelInfo fields are set by the base
        /// constructor, which runs before this body.
        /// </summary>
        public StorageLevelInfo()
        {
            // init values
            this.remainingCookies = 0;
        }
        #endregion
    }
}
