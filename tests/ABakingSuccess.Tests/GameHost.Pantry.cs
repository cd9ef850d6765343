using System;
using System.Collections.Generic;
using System.Linq;
using ABakingSuccess;

namespace ABakingSuccess.Tests
{
    public sealed partial class GameHost
    {
        /// <summary>
        /// From the main menu, with a player, starts pantry level `index` as the world map's Start
        /// does (CurrentStorageLevelIndex, then the "Storage" scene) and waits for the start window.
        /// </summary>
        public IEnumerable<Func<bool>> ToPantry(int index, LevelInfo.LevelState state = LevelInfo.LevelState.Open)
        {
            foreach (Func<bool> step in ToMainMenu()) yield return step;
            G.PlayerProfile.AddPlayer("Tester");
            G.PlayerProfile.StorageData[index].State = state;
            G.CurrentStorageLevelIndex = index;
            SceneMan.LoadScene("Storage");
            yield return SceneIs<StorageScene>();
            yield return PantryIn("Pregame");
        }

        /// <summary>ToPantry, then Check pantry: waits for the round to run.</summary>
        public IEnumerable<Func<bool>> ToPantryRound(int index)
        {
            foreach (Func<bool> step in ToPantry(index)) yield return step;
            Click("uiStartWindowCheckPantryButton");
            yield return PantryIn("Scene");
        }

        public Func<bool> PantryIn(string state)
        {
            return () => Scene is StorageScene && StateOf(Scene) == state;
        }

        /// <summary>
        /// A left click on a sprite the scene's own pass updates before it reads the mouse
        /// (pantry items, tutorial and menu sprites): flagged, then the scene's mouse pass runs.
        /// </summary>
        public void Press(Sprite s)
        {
            s.Clicked = true;
            // Runs the scene's mouse pass at once, so the flag is read before the scene's own
            // update clears or resets it.
            Call(Scene, "processMouseInput");
        }

        public Sprite Item(string variableName)
        {
            // Throws if the level has no item of that name.
            return ((StorageScene)Scene).CurrentLevel.StorageItems.First(x => x.VariableName == variableName);
        }

        /// <summary>The scene the scene manager is fading to (set by LoadScene and LoadCutscene).</summary>
        public string NextScene { get { return Get<string>(SceneMan, "nextSceneName"); } }
    }
}
