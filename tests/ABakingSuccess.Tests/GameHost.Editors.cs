using System;
using System.IO;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess.Tests
{
    public sealed partial class GameHost
    {
        /// <summary>
        /// Holds keys down in a scene's keyboard state, as its Update read them this frame: the next
        /// frames read them released, so the scene's KeyPressed sees them pressed.
        /// </summary>
        public void HoldKeys(Scene scene, params Keys[] keys)
        {
            // Only the current state is set, so the scene's next update sees these keys as going
            // down.
            Set(scene, "currentKeyboardState", new KeyboardState(keys));
        }

        /// <summary>The scene's debug-mode key handler, with a key going down now (F2, F5, F6, F7 act then).</summary>
        public void DebugKeyDown(Scene scene, Keys key)
        {
            // An empty previous state makes the key count as newly pressed.
            Set(scene, "previousKeyboardState", new KeyboardState());
            Set(scene, "currentKeyboardState", new KeyboardState(key));
            Call(scene, "processDebugModeKeyboardInput");
        }

        /// <summary>Reads Content/DynamicContent.xml again, as the next start of the game does.</summary>
        public void ReloadXml()
        {
            // The relative path resolves against the sandbox working directory GameHost sets.
            G.DynamicContentXML.Load(Path.Combine("Content", "DynamicContent.xml"));
        }
    }
}
