using System;
using System.Collections.Generic;
using ABakingSuccess;

namespace ABakingSuccess.Tests
{
    public sealed partial class GameHost
    {
        /// <summary>
        /// From the main menu, with a player (its profile set up first, if asked), starts bakery level
        /// `index` (open) as the world map's Start does: CurrentBakeryLevelIndex, then the "Bakery" scene.
        /// </summary>
        public IEnumerable<Func<bool>> LoadBakeryLevel(int index, Action<Profile> setup = null)
        {
            foreach (Func<bool> step in ToMainMenu()) yield return step;
            G.PlayerProfile.AddPlayer("Tester");
            // Opened whatever the new profile holds, so any level can be started. setup runs after
            // this and can override it.
            G.PlayerProfile.BakeryData[index].State = LevelInfo.LevelState.Open;
            if (setup != null) setup(G.PlayerProfile);
            // The index is set before the scene loads, as the world map's Start does.
            G.CurrentBakeryLevelIndex = index;
            SceneMan.LoadScene("Bakery");
            yield return SceneIs<BakeryScene>();
        }

        /// <summary>LoadBakeryLevel, then waits for its start window. For levels without a shop.</summary>
        public IEnumerable<Func<bool>> ToBakeryLevel(int index)
        {
            foreach (Func<bool> step in LoadBakeryLevel(index)) yield return step;
            yield return BakeryStartWindow();
        }

        /// <summary>ToBakeryLevel, then the start button: waits for play (UI platform and clock shown).</summary>
        public IEnumerable<Func<bool>> ToBakeryPlay(int index)
        {
            foreach (Func<bool> step in ToBakeryLevel(index)) yield return step;
            Click("uiStartButton");
            yield return BakeryIn("Scene");
        }

        /// <summary>Waits for the bakery's start window to be shown, passing the level's intro and tutorial.</summary>
        public Func<bool> BakeryStartWindow()
        {
            return () =>
            {
                // This runs every frame until the window shows, so each waiting intro part is
                // passed as it comes.
                NextIntroPart();
                Tutorial tutorial = Get<Tutorial>(Scene, "tutorial");
                // A waiting tutorial would hold the level, so it is switched off instead of played
                // through.
                if (tutorial.State == Tutorial.TutorialState.Waiting) tutorial.State = Tutorial.TutorialState.Disabled;
                // Alpha 255: the start button has finished fading in and can take the click.
                return BakeryIn("Pregame")() && Sprite("uiStartButton").Alpha == 255;
            };
        }

        /// <summary>Moves a bakery intro waiting on its part to the next, as its button does; true.</summary>
        public bool NextIntroPart()
        {
            Introductor intro = Get<Introductor>(Scene, "introductor");
            // Calls only while the part waits, so a part still playing is not skipped.
            if (intro.State == Introductor.IntroductorState.Waiting) Call(intro, "Next");
            return true;
        }

        public Func<bool> BakeryIn(string state)
        {
            return () => Scene is BakeryScene && StateOf(Scene) == state;
        }
    }
}
