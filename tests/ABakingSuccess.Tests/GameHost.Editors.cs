using System;
using System.IO;
using System.Text.RegularExpressions;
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
            Set(scene, "currentKeyboardState", new KeyboardState(keys));
        }

        /// <summary>The scene's debug-mode key handler, with a key going down now (F2, F5, F6, F7 act then).</summary>
        public void DebugKeyDown(Scene scene, Keys key)
        {
            Set(scene, "previousKeyboardState", new KeyboardState());
            Set(scene, "currentKeyboardState", new KeyboardState(key));
            Call(scene, "processDebugModeKeyboardInput");
        }

        /// <summary>Reads Content/DynamicContent.xml again, as the next start of the game does.</summary>
        public void ReloadXml()
        {
            G.DynamicContentXML.Load(Path.Combine("Content", "DynamicContent.xml"));
        }

        /// <summary>Where Global.SaveXML's second copy lands: Content three folders above the working directory.</summary>
        public string SecondCopy
        {
            get { return Path.Combine(Directory.GetParent(Work).Parent.Parent.FullName, "Content", "DynamicContent.xml"); }
        }

        /// <summary>
        /// Before the start: makes the second copy's folder, and, while the sandbox's main menu layout
        /// has no animations for Fay and the zeppelin (the menu updates both while it fades out to
        /// another scene), gives those two sprites the animations the menu loads.
        /// </summary>
        public void PrepareEditors()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SecondCopy));
            string path = Path.Combine(Work, "Content", "DynamicContent.xml");
            string xml = File.ReadAllText(path);
            Match menu = Regex.Match(xml, "<MainMenuScene>.*?</MainMenuScene>", RegexOptions.Singleline);
            string section = menu.Value;
            foreach (string[] p in new[] { new[] { "menuFayAnim", "main_menu_fay_anim" }, new[] { "zeppelin", "main_menu_zeppelin_anim" } })
                section = Regex.Replace(section, "(VariableName=\"" + p[0] + "\"(?![^>]*AnimationName)[^>]*?) */>",
                    "$1 AnimationName=\"" + p[1] + "\" SpriteMode=\"Animation\" />");
            File.WriteAllText(path, xml.Replace(menu.Value, section));
        }
    }
}
