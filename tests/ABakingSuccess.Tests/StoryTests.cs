/*
 * Story-mode scenarios for the game, each written as an iterator that GameProcess.Run drives. The
 * iterator yields conditions, and the code after each yield relies on that condition already
 * holding. The helpers NewPlayer, StoryMode and ToMap are spliced into the scenarios with foreach,
 * so a scenario reads as one sequence of steps. The tests change profile and scene state directly
 * and reach private scene members by name through GameHost's Get, Set and Call. They then check
 * sprites, textures and the saved profile file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ABakingSuccess;
using Xunit;

namespace ABakingSuccess.Tests
{
    public class StoryTests
    {
        /// <summary>A first player, made as the main menu makes one.</summary>
        private static IEnumerable<Func<bool>> NewPlayer(GameHost h)
        {
            // Waits for the splash scene before adding the player, so the profile exists before
            // any scenario touches PlayerProfile.
            yield return h.SceneIs<SplashScreenScene>();
            h.G.PlayerProfile.AddPlayer("Fay");
        }

        /// <summary>Story mode from the main menu.</summary>
        private static IEnumerable<Func<bool>> StoryMode(GameHost h)
        {
            // Scenarios that already left the menu, such as going back into story mode, first
            // reload the main menu and wait until it is the active scene.
            if (!(h.Scene is MainMenuScene))
            {
                h.SceneMan.LoadScene("MainMenu");
                yield return h.SceneIs<MainMenuScene>();
            }
            // The story button is clicked only once the menu reports its Menu state.
            yield return () => GameHost.StateOf(h.Scene) == "Menu";
            h.Click("menuStoryModeButton");
            // Waiting for a Ready manager and a scene other than the menu means the transition has
            // finished, so callers can assert on h.Scene right away.
            yield return () => h.SceneMan.State == SceneManager.ManagerState.Ready && !(h.Scene is MainMenuScene);
        }

        /// <summary>
        /// Loads the world map directly rather than through story mode, so no cutscene is chosen on
        /// the way.
        /// </summary>
        private static IEnumerable<Func<bool>> ToMap(GameHost h)
        {
            h.SceneMan.LoadScene("WorldMap");
            yield return h.SceneIs<WorldMapScene>();
            yield return () => GameHost.StateOf(h.Scene) == "Scene";
        }

        /// <summary>
        /// Reads the saved profile from disk, so the checks on it prove a value was written out and
        /// not only held in memory.
        /// </summary>
        private static string ProfileText(GameHost h) { return File.ReadAllText(h.ProfilePath); }

        [Fact]
        public void FirstStoryStartPlaysCutscene1ThenTheMapAndTheNextGoesStraightToTheMap()
        {
            GameProcess.Run(Cutscene1);
        }

        private IEnumerable<Func<bool>> Cutscene1(GameHost h)
        {
            foreach (var s in NewPlayer(h)) yield return s;
            foreach (var s in StoryMode(h)) yield return s;
            Assert.IsType<CutsceneScene>(h.Scene);
            // A fresh player's first story start must pick cutscene number 1.
            Assert.Equal(1, GameHost.Get<int>(h.Scene, "cutSceneNumber"));
            yield return () => GameHost.StateOf(h.Scene) == "Scene";
            Sprite image = h.Sprite("image"), text = h.Sprite("textArea");
            Assert.Same(h.G.TexLib["cutscene_01_01"], image.Image);
            Assert.StartsWith("Once upon a time", text.Text);
            // Zeroing the slide timer makes the next slide due at once, so the following wait sees
            // the second image without real delay.
            GameHost.Set(h.Scene, "changeSlideTimer", TimeSpan.Zero);
            yield return () => GameHost.StateOf(h.Scene) == "Scene" && image.Image == h.G.TexLib["cutscene_01_02"];
            Assert.StartsWith("Life was peaceful", text.Text);
            h.Click("nextButton");
            yield return () => GameHost.StateOf(h.Scene) == "Scene" && image.Image == h.G.TexLib["cutscene_01_03"];
            // The flag is still false mid-cutscene and is set only when the cutscene ends.
            Assert.False(h.G.PlayerProfile.Cutscene1Shown);
            h.Click("skipButton");
            yield return h.SceneIs<WorldMapScene>();
            Assert.True(h.G.PlayerProfile.Cutscene1Shown);
            // The flag must also have reached the profile file, stored under the attribute First.
            Assert.Contains("First=\"True\"", ProfileText(h));
            // With the flag set, a second story start must land on the world map with no cutscene.
            foreach (var s in StoryMode(h)) yield return s;
            Assert.IsType<WorldMapScene>(h.Scene);
        }

        [Fact]
        public void TheMapRevealsTheFirstLevelAndStartOpensIt()
        {
            GameProcess.Run(RevealAndStart);
        }

        private IEnumerable<Func<bool>> RevealAndStart(GameHost h)
        {
            foreach (var s in NewPlayer(h)) yield return s;
            // Marking cutscene 1 as shown makes story mode go straight to the map.
            h.G.PlayerProfile.Cutscene1Shown = true;
            foreach (var s in StoryMode(h)) yield return s;
            Assert.IsType<WorldMapScene>(h.Scene);
            yield return () => GameHost.StateOf(h.Scene) == "Scene";
            Sprite level1 = h.Sprite("level1");
            Assert.True(level1.Visible);
            Assert.False(h.Sprite("level2").Visible);
            // On entry the first level is preselected and drawn with the highlighted open texture.
            Assert.Same(level1, GameHost.Get<Sprite>(h.Scene, "selectedLevelButton"));
            Assert.Same(h.G.TexLib["world_map_level_open_hl"], level1.Image);
            Assert.Equal("Level 1", h.Sprite("levelLabel").Text);
            Assert.Equal("0", h.Sprite("bakeryFundBannerText").Text);
            Assert.True(h.Sprite("startButton").Visible);
            Assert.Equal(LevelInfo.LevelState.Open, h.G.PlayerProfile.BakeryData[0].State);
            Assert.Contains("<Level State=\"Open\"", ProfileText(h));
            h.Click("startButton");
            yield return h.SceneIs<BakeryScene>();
            // Starting from level1 sets the bakery index to 0.
            Assert.Equal(0, h.G.CurrentBakeryLevelIndex);
        }

        [Fact]
        public void TheFinishedMapPlaysCutscene4ThenTheSurveyEndWhoseOkQuits()
        {
            // Run is told the game should quit, and its after check reads the saved profile for
            // the Fourth flag.
            GameProcess.Run(FinishedMap, quits: true, after: h => Assert.Contains("Fourth=\"True\"", ProfileText(h)));
        }

        private IEnumerable<Func<bool>> FinishedMap(GameHost h)
        {
            foreach (var s in NewPlayer(h)) yield return s;
            Profile p = h.G.PlayerProfile;
            p.Cutscene1Shown = true;
            // Passing every bakery, storage and mechanic level, then saving, gives the
            // finished-map state that sends the map on to cutscene 4.
            foreach (LevelInfo l in p.BakeryData) l.State = LevelInfo.LevelState.Passed;
            foreach (LevelInfo l in p.StorageData) l.State = LevelInfo.LevelState.Passed;
            foreach (LevelInfo l in p.MechanicData) l.State = LevelInfo.LevelState.Passed;
            p.SaveProfile();
            foreach (var s in StoryMode(h)) yield return s;
            Assert.IsType<WorldMapScene>(h.Scene);
            // The map scene moves on to the cutscene by itself, so this waits for a CutsceneScene
            // under a Ready manager.
            yield return () => h.Scene is CutsceneScene && h.SceneMan.State == SceneManager.ManagerState.Ready;
            Assert.Equal(4, GameHost.Get<int>(h.Scene, "cutSceneNumber"));
            yield return () => GameHost.StateOf(h.Scene) == "Scene";
            Assert.Same(h.G.TexLib["cutscene_04_01"], h.Sprite("image").Image);
            h.Click("skipButton");
            yield return h.SceneIs<SurveyEndScene>();
            Assert.True(p.Cutscene4Shown);
            // Once cutscene 4 has been shown, story mode opens the survey end scene again.
            foreach (var s in StoryMode(h)) yield return s;
            Assert.IsType<SurveyEndScene>(h.Scene);
            yield return () => GameHost.StateOf(h.Scene) == "Scene";
            h.Click("thanksWindowOkButton");
            // The final wait leaves room for the quit that the OK button triggers.
            yield return h.Seconds(30);
        }

        /// <summary>
        /// Maps a button name to its profile entry by number and prefix.
        /// </summary>
        private static void SetState(GameHost h, string button, LevelInfo.LevelState state)
        {
            // TrimStart removes leading letters drawn from the three prefixes and stops at the
            // first digit. For example, "storage1" gives "1", so i is 0, and "level3" gives index
            // 2.
            int i = int.Parse(button.TrimStart("levelstoragemechanic".ToCharArray())) - 1;
            Profile p = h.G.PlayerProfile;
            // Casting the last branch gives the conditional expression a single LevelInfo type.
            LevelInfo l = button.StartsWith("level") ? p.BakeryData[i] : button.StartsWith("storage") ? p.StorageData[i] : (LevelInfo)p.MechanicData[i];
            l.State = state;
        }

        [Fact]
        public void EachPassRevealsTheNextButtonInMapOrderUntilTheDataEndsAndArrowsSkipPassedMinigames()
        {
            GameProcess.Run(RevealOrder);
        }

        private IEnumerable<Func<bool>> RevealOrder(GameHost h)
        {
            foreach (var s in NewPlayer(h)) yield return s;
            foreach (var s in ToMap(h)) yield return s;
            Profile p = h.G.PlayerProfile;
            while (p.BakeryData.Count < 4) p.BakeryData.Add(new BakeryLevelInfo());
            p.BakeryData.RemoveRange(4, p.BakeryData.Count - 4);
            Scene map = h.Scene;
            // A fresh profile has nothing to reveal.
            Assert.False((bool)GameHost.Call(map, "shouldReveal"));
            string last = "level1";
            foreach (string next in new[] { "level2", "storage1", "level3", "level4", "mechanic1" })
            {
                // Each round passes the last button, asks the map to rebuild its buttons from the
                // profile, and expects the next one in map order. The next one is then opened so
                // it is no longer pending reveal.
                SetState(h, last, LevelInfo.LevelState.Passed);
                GameHost.Call(map, "initLevelButtons");
                Assert.True((bool)GameHost.Call(map, "shouldReveal"));
                Assert.Equal(next, ((Sprite)GameHost.Call(map, "getRevealButton")).VariableName);
                SetState(h, next, LevelInfo.LevelState.Open);
                last = next;
            }
            // After the loop only mechanic1 is Open and every earlier button is Passed, so
            // storage1 is a passed minigame between level2 and level3.
            GameHost.Call(map, "initLevelButtons");
            // The arrows skip the passed storage1 and wrap at both ends, from mechanic1 to level1
            // and back.
            foreach (string[] step in new[] { new[] { "level2", "selectNextLevel", "level3" }, new[] { "level3", "selectPreviousLevel", "level2" },
                new[] { "mechanic1", "selectNextLevel", "level1" }, new[] { "level1", "selectPreviousLevel", "mechanic1" } })
            {
                GameHost.Set(map, "selectedLevelButton", h.Sprite(step[0]));
                GameHost.Call(map, step[1]);
                Assert.Equal(step[2], GameHost.Get<Sprite>(map, "selectedLevelButton").VariableName);
            }
            SetState(h, "mechanic1", LevelInfo.LevelState.Passed);
            GameHost.Call(map, "initLevelButtons");
            Assert.True((bool)GameHost.Call(map, "shouldReveal"));
            // With all four bakery levels and the minigames passed, shouldReveal still holds, but
            // there is no further button to return.
            Assert.Null(GameHost.Call(map, "getRevealButton"));
        }

        [Fact]
        public void StartOpensTheSceneOfTheClickedButtonsKindAndBannersShowLandAndGrade()
        {
            GameProcess.Run(StartByKind);
        }

        private IEnumerable<Func<bool>> StartByKind(GameHost h)
        {
            foreach (var s in NewPlayer(h)) yield return s;
            foreach (var s in ToMap(h)) yield return s;
            Scene map = h.Scene;
            BakeryLevelInfo b = h.G.PlayerProfile.BakeryData[0];
            string[] lands = { "wm_banner_forest", "wm_banner_water", "wm_banner_desert", "wm_banner_winter", "wm_banner_mountain" };
            // A land value from 1 to 5 picks lands[land - 1]; for example, 3 gives the desert
            // banner.
            for (int land = 1; land <= 5; land++)
            {
                b.land = land;
                GameHost.Call(map, "updateSelectedLevel");
                Assert.Same(h.G.TexLib[lands[land - 1]], h.Sprite("landBanner").Image);
            }
            Assert.Same(h.G.TexLib["wm_status_opened"], h.Sprite("levelStatusBanner").Image);
            b.State = LevelInfo.LevelState.Passed;
            // A passed level shows "cleared" for an Ok grade and "perfect" for an Expert grade.
            foreach (var grade in new[] { LevelInfo.LevelGrades.Ok, LevelInfo.LevelGrades.Expert })
            {
                b.grade = (int)grade;
                GameHost.Call(map, "updateSelectedLevel");
                Assert.Same(h.G.TexLib[grade == LevelInfo.LevelGrades.Ok ? "wm_status_cleared" : "wm_status_perfect"], h.Sprite("levelStatusBanner").Image);
            }

            SetState(h, "storage1", LevelInfo.LevelState.Open);
            SetState(h, "mechanic1", LevelInfo.LevelState.Open);
            // Builds the map's Scene state value from the type of its State member, so it can be
            // restored after each start.
            object scene = Enum.Parse(GameHost.Get<object>(map, "State").GetType(), "Scene");
            foreach (var kind in new[] { Tuple.Create("mechanic1", Game1.GameState.Mechanic, "CurrentMechanicLevelIndex"),
                Tuple.Create("storage1", Game1.GameState.Storage, "CurrentStorageLevelIndex"), Tuple.Create("level1", Game1.GameState.Bakery, "CurrentBakeryLevelIndex") })
            {
                // Setting the index to -1 first means the later check for 0 proves that Start
                // wrote it.
                GameHost.Set(h.G, kind.Item3, -1);
                h.Click(kind.Item1);
                yield return () => GameHost.Get<Sprite>(map, "selectedLevelButton") == h.Sprite(kind.Item1);
                h.Click("startButton");
                yield return () => GameHost.StateOf(map) == "FadeOut";
                // Each kind of button must queue its own game state and set its own index, which
                // is 0 for button number 1.
                Assert.Equal(kind.Item2, GameHost.Get<Game1.GameState>(map, "nextGameState"));
                Assert.Equal(0, GameHost.Get<int>(h.G, kind.Item3));
                // Puts the map back out of FadeOut, so the next click and start run from the same
                // state as the first.
                GameHost.Set(map, "State", scene);
            }
            // Clicking a passed minigame must not select it, so after two frames the selection
            // stays on level1 from the last loop round.
            SetState(h, "storage1", LevelInfo.LevelState.Passed);
            h.Click("storage1");
            yield return h.Frames(2);
            Assert.Equal("level1", GameHost.Get<Sprite>(map, "selectedLevelButton").VariableName);
        }
    }
}
