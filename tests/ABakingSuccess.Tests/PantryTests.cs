/*
 * Plays pantry (storage) levels through the real game and checks the round's flow, scoring,
 * tutorial, in-game menu and how level state and cookies are saved. Scenarios move to a level with
 * GameHost.ToPantry or ToPantryRound, act by clicking or pressing sprites, and wait on pantry
 * states such as Pregame, Scene, Tutorial and Postgame. Private scene fields are read and written
 * through GameHost.Get, Set and Call to shorten the timer, fake input, or look up item
 * descriptions. Saved results are checked by loading the profile file and reading the Tester
 * player's element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ABakingSuccess;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ABakingSuccess.Tests
{
    public class PantryTests
    {
        private static StorageScene Pantry(GameHost h) { return (StorageScene)h.Scene; }

        private static List<string> ListTexts(GameHost h)
        {
            // The shopping list has ten label sprites, listText1 to listText10, read in that
            // order.
            return Enumerable.Range(1, 10).Select(i => h.Sprite("listText" + i).Text).ToList();
        }

        private static string Describe(GameHost h, Sprite item)
        {
            // Calls the scene's private getItemDescription with the item's variable name; list
            // entries are these descriptions, so this maps a sprite onto its list text.
            return (string)GameHost.Call(h.Scene, "getItemDescription", item.VariableName);
        }

        /// <summary>The listed items of the level, in list order.</summary>
        private static List<Sprite> Listed(GameHost h)
        {
            StorageLevel level = Pantry(h).CurrentLevel;
            // For each list entry, picks the first storage item whose description matches;
            // ClickItems asserts this match is unique for every level.
            return level.ItemList.Select(d => level.StorageItems.First(s => Describe(h, s) == d)).ToList();
        }

        /// <summary>The current player's element of the saved profile file.</summary>
        private static XmlElement SavedPlayer(GameHost h)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(h.ProfilePath);
            // Scenarios play as the player named Tester, so the XPath selects that player's
            // element.
            return (XmlElement)doc.SelectSingleNode("/Profiles/Players/Player[@Name='Tester']");
        }

        private static string SavedState(GameHost h, int index)
        {
            // index is the level's position among the saved StorageLevels children, the same index
            // as StorageData.
            return ((XmlElement)SavedPlayer(h)["StorageLevels"].ChildNodes[index]).GetAttribute("State");
        }

        private static string SavedCookies(GameHost h)
        {
            return SavedPlayer(h)["Boosts"].GetAttribute("Cookies");
        }

        [Fact]
        public void CheckPantryStartsTheRound()
        {
            GameProcess.Run(CheckPantry);
        }

        private IEnumerable<Func<bool>> CheckPantry(GameHost h)
        {
            foreach (Func<bool> step in h.ToPantry(1)) yield return step;
            Assert.True(h.Sprite("uiStartWindow").Visible);
            h.Click("uiStartWindowCheckPantryButton");
            // Leaving the start window moves the pantry into its Scene state, where the list is
            // filled and the clock starts.
            yield return h.PantryIn("Scene");
            Assert.False(h.Sprite("uiStartWindow").Visible);
            Assert.Equal(Pantry(h).CurrentLevel.ItemList, ListTexts(h));
            Assert.True(h.Sprite("clockHand").Visible);
            TimeSpan left = GameHost.Get<TimeSpan>(h.Scene, "remainingLevelTime");
            // After a second of play the remaining time must have dropped, so the timer runs in
            // Scene.
            yield return h.Seconds(1);
            Assert.True(GameHost.Get<TimeSpan>(h.Scene, "remainingLevelTime") < left);
        }

        [Fact]
        public void SkipPassesAnOpenLevelWithoutCookiesButLeavesAPassedOne()
        {
            GameProcess.Run(Skip);
        }

        private IEnumerable<Func<bool>> Skip(GameHost h)
        {
            foreach (Func<bool> step in h.ToPantry(1, LevelInfo.LevelState.Passed)) yield return step;
            // On a level already Passed, skipping must not charge the 2 cookies set here.
            h.G.PlayerProfile.Cookies = 2;
            h.Click("uiStartWindowSkipPantryButton");
            yield return h.Frames(2);
            Assert.Equal(2, h.G.PlayerProfile.Cookies);
            // Restarting and reopening the level switches to the case where skipping should pass
            // it.
            h.Scene.Restart();
            h.G.PlayerProfile.StorageData[1].State = LevelInfo.LevelState.Open;
            yield return h.PantryIn("Pregame");
            h.Click("uiStartWindowSkipPantryButton");
            yield return () => h.NextScene == "WorldMap";
            Assert.Equal(LevelInfo.LevelState.Passed, h.G.PlayerProfile.StorageData[1].State);
            // Skipping an open level costs the cookies (2 to 0) and marks it Passed, both in
            // memory and in the file.
            Assert.Equal(0, h.G.PlayerProfile.Cookies);
            Assert.Equal("Passed", SavedState(h, 1));
            Assert.Equal("0", SavedCookies(h));
        }

        [Fact]
        public void ClickingAListedItemStrikesItAndHidesItAndAnUnlistedOneChangesNothing()
        {
            GameProcess.Run(ClickItems);
        }

        private IEnumerable<Func<bool>> ClickItems(GameHost h)
        {
            foreach (Func<bool> step in h.ToPantryRound(1)) yield return step;
            foreach (StorageLevel level in h.G.StorageLevels)
                foreach (string listed in level.ItemList)
                    Assert.Single(level.StorageItems, s => Describe(h, s) == listed);
            List<string> before = ListTexts(h);
            Sprite sponge = h.Item("stg_sponge"), cinnamon = h.Item("stg_cinnamon");
            // The sponge is not on this level's list, so pressing it must change nothing: it stays
            // visible, the labels stay and 10 items remain.
            Assert.DoesNotContain(Describe(h, sponge), before);
            h.Press(sponge);
            Assert.True(sponge.Visible);
            Assert.Equal(before, ListTexts(h));
            Assert.Equal(10, GameHost.Get<int>(h.Scene, "remainingNumberOfItems"));
            h.Press(cinnamon);
            Assert.False(cinnamon.Visible);
            // Labels are numbered from 1, so the list index is shifted by one to find the label
            // that must now be empty.
            Assert.Equal("", h.Sprite("listText" + (before.IndexOf("Cinnamon") + 1)).Text);
            Assert.DoesNotContain("Cinnamon", ListTexts(h));
            Assert.Equal(9, GameHost.Get<int>(h.Scene, "remainingNumberOfItems"));
        }

        [Fact]
        public void TheHurryWarningShowsNearTheEndAndTheTimeEndsTheRound()
        {
            GameProcess.Run(Hurry);
        }

        private IEnumerable<Func<bool>> Hurry(GameHost h)
        {
            foreach (Func<bool> step in h.ToPantryRound(1)) yield return step;
            Assert.False(h.Sprite("uiTimeHurry").Visible);
            // Cutting the timer to 5.5 s brings the round close enough to its end that the hurry
            // warning should start pulsing.
            GameHost.Set(h.Scene, "remainingLevelTime", TimeSpan.FromSeconds(5.5));
            yield return () => GameHost.StateOf(h.Scene, "hurryState") == "Pulse";
            Assert.True(h.Sprite("uiTimeHurry").Visible);
            yield return h.PantryIn("Postgame");
            Assert.True(h.Sprite("uiEndWindow").Visible);
            // The round runs out with nothing found, which earns the minimum single cookie.
            Assert.Equal(1, h.G.PlayerProfile.Cookies);
        }

        [Fact]
        public void TheFirstLevelsTutorialPointsAtTheSugar()
        {
            GameProcess.Run(TutorialSteps);
        }

        private IEnumerable<Func<bool>> TutorialSteps(GameHost h)
        {
            foreach (Func<bool> step in h.ToPantry(0)) yield return step;
            h.Click("uiStartWindowCheckPantryButton");
            yield return h.PantryIn("Tutorial");
            Tutorial tutorial = GameHost.Get<Tutorial>(h.Scene, "tutorial");
            // Builds a wait step that passes once the tutorial is waiting on a part of the given
            // type.
            Func<TutorialPart.PartType, Func<bool>> waitingOn = type => () =>
                tutorial.State == Tutorial.TutorialState.Waiting && tutorial.CurrentPart.Type == type;
            yield return waitingOn(TutorialPart.PartType.StartWindow);
            h.Press(GameHost.Get<Sprite>(tutorial, "tutorialStartWindowPlayButton"));
            yield return waitingOn(TutorialPart.PartType.MessageWindow);
            h.Press(GameHost.Get<Sprite>(tutorial, "tutorialMessageWindowOkButton"));
            yield return waitingOn(TutorialPart.PartType.Textbox);
            Sprite sugar = h.Item("stg_sugar"), arrow = GameHost.Get<Sprite>(tutorial, "tutorialArrow");
            Assert.Same(sugar, tutorial.CurrentPart.clickSprite);
            // The arrow sits 20 px left of the sugar's horizontal centre and 45 px above its top;
            // for a sprite at (100, 200) that is 60 wide this gives (110, 155).
            Assert.Equal(new Vector2(sugar.X + sugar.Width / 2 - 20, sugar.Y - 45), tutorial.CurrentPart.ArrowLocation);
            Assert.True(arrow.Visible);
            h.Press(sugar);
            Assert.False(sugar.Visible);
            Assert.DoesNotContain("Sugar", ListTexts(h));
            // Two more message windows follow the sugar step before the tutorial hands over to the
            // normal Scene state.
            for (int i = 0; i < 2; i++)
            {
                yield return waitingOn(TutorialPart.PartType.MessageWindow);
                h.Press(GameHost.Get<Sprite>(tutorial, "tutorialMessageWindowOkButton"));
            }
            yield return h.PantryIn("Scene");
        }

        [Fact]
        public void TheResultGivesCookiesByTheCountFoundSavesPassedAndRetryRestarts()
        {
            GameProcess.Run(Result);
        }

        private IEnumerable<Func<bool>> Result(GameHost h)
        {
            foreach (Func<bool> step in h.ToPantry(1)) yield return step;
            // Three rounds on the same level: all ten items found, four found, and three found.
            foreach (int found in new[] { 10, 4, 3 })
            {
                h.Click("uiStartWindowCheckPantryButton");
                yield return h.PantryIn("Scene");
                foreach (Sprite item in Listed(h).Take(found)) h.Press(item);
                // When items are left, the timer is cut to 100 ms so the round ends without
                // waiting out the full time.
                if (found < 10) GameHost.Set(h.Scene, "remainingLevelTime", TimeSpan.FromMilliseconds(100));
                yield return h.PantryIn("Postgame");
                // Reward rule: all 10 found gives 3 cookies, 4 to 9 gives 2, fewer gives 1; e.g.
                // found = 4 gives 2 and the ok bubble.
                int cookies = found == 10 ? 3 : found >= 4 ? 2 : 1;
                string bubble = found == 10 ? "stg_perfect_bubble" : found >= 4 ? "stg_ok_bubble" : "stg_bad_bubble";
                // The profile's cookie count must equal this round's reward, not a running total
                // over the three rounds.
                Assert.Equal(cookies, h.G.PlayerProfile.Cookies);
                Assert.Same(h.G.TexLib[bubble], h.Sprite("uiEndWindow").Image);
                Assert.Same(h.G.TexLib["stg_cookie_" + cookies], h.Sprite("uiEndWindowCookies").Image);
                Assert.Equal(cookies.ToString(), SavedCookies(h));
                Assert.Equal("Passed", SavedState(h, 1));
                // The last round leaves the end window open so Continue can be checked after the
                // loop.
                if (found == 3) break;
                h.Click("uiEndWindowRetryButton");
                // Retry must bring back the start window with a full list and every item visible
                // again.
                yield return h.PantryIn("Pregame");
                Assert.Equal(Pantry(h).CurrentLevel.ItemList, ListTexts(h));
                Assert.All(Pantry(h).CurrentLevel.StorageItems, s => Assert.True(s.Visible));
            }
            h.Click("uiEndWindowContinueButton");
            yield return () => h.NextScene == "WorldMap";
        }

        [Fact]
        public void ContinueAfterPantryLevel3PlaysCutscene3()
        {
            GameProcess.Run(Level3);
        }

        private IEnumerable<Func<bool>> Level3(GameHost h)
        {
            // ToPantryRound(2) is the third pantry level; finishing it and continuing must start
            // cutscene 3 instead of the world map.
            foreach (Func<bool> step in h.ToPantryRound(2)) yield return step;
            GameHost.Set(h.Scene, "remainingLevelTime", TimeSpan.FromMilliseconds(100));
            yield return h.PantryIn("Postgame");
            h.Click("uiEndWindowContinueButton");
            yield return () => h.NextScene == "Cutscene";
            Assert.Equal(3, GameHost.Get<int>(h.SceneMan, "cutsceneNumber"));
        }

        [Fact]
        public void TheInGameMenuRestartsSetsOptionsShowsHelpAndLeavesForTheMainMenu()
        {
            GameProcess.Run(Menu);
        }

        private IEnumerable<Func<bool>> Menu(GameHost h)
        {
            foreach (Func<bool> step in h.ToPantryRound(1)) yield return step;
            GameMenu menu = GameHost.Get<GameMenu>(h.Scene, "menu");
            Func<string, Sprite> button = name => GameHost.Get<Sprite>(menu, name);
            h.Click("spr_menubutton");
            yield return () => menu.Active;
            TimeSpan left = GameHost.Get<TimeSpan>(h.Scene, "remainingLevelTime");
            // While the menu is open the level timer must stay put for ten frames, so the round is
            // paused.
            yield return h.Frames(10);
            Assert.Equal(left, GameHost.Get<TimeSpan>(h.Scene, "remainingLevelTime"));

            HelpMenu help = GameHost.Get<HelpMenu>(menu, "helpMenu");
            h.Press(button("optionsHelpButton"));
            Assert.True(help.Enabled);
            yield return h.Frames(1);
            h.Press(GameHost.Get<Sprite>(help, "helpDoneButton"));
            Assert.False(help.Enabled);
            yield return h.Frames(1);

            foreach (string slider in new[] { "optionsMusicSlider", "optionsSFXSlider" })
            {
                Sprite box = button(slider + "Box");
                // Music goes to the box's right edge (volume 1), SFX 50 px left of its box (volume
                // 0), testing both clamps.
                int x = slider == "optionsMusicSlider" ? box.X + box.Width : box.X - 50;
                // Previous and current mouse states are set to the same position with no buttons
                // down, so processMouseInput sees only the pointer location while the ball is
                // marked as dragged.
                MouseState at = new MouseState(x, box.Y, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
                GameHost.Set(h.Scene, "previousMouseState", at);
                GameHost.Set(h.Scene, "currentMouseState", at);
                button(slider).Dragging = true;
                button(slider).DragOffset = Vector2.Zero;
                GameHost.Call(h.Scene, "processMouseInput");
                button(slider).Dragging = false;
            }
            Assert.Equal(1, h.G.PlayerProfile.MusicVolume, 4);
            Assert.Equal(0, h.G.PlayerProfile.SoundVolume, 4);

            bool fullscreen = h.Game.graphics.IsFullScreen;
            h.Press(button("optionsFullscreenButton"));
            Assert.Equal(!fullscreen, h.Game.graphics.IsFullScreen);
            Assert.Equal(!fullscreen, h.G.PlayerProfile.Fullscreen);

            h.Press(button("optionsOkButton"));
            Assert.False(menu.Active);
            XmlElement settings = SavedPlayer(h)["Settings"];
            // The saved music volume is parsed with the invariant culture so a comma decimal
            // separator on the test machine does not break the compare.
            Assert.Equal(1, double.Parse(settings.GetAttribute("MusicVolume"), System.Globalization.CultureInfo.InvariantCulture), 4);
            Assert.Equal("0", settings.GetAttribute("SFXVolume"));
            Assert.Equal((!fullscreen).ToString(), settings.GetAttribute("IsFullscreen"));

            foreach (bool shown in new[] { true, false })
            {
                // Escape down in the previous state and up in the current one forms a key release;
                // the first one should open the menu and the second close it.
                GameHost.Set(h.Scene, "previousKeyboardState", new KeyboardState(Keys.Escape));
                GameHost.Set(h.Scene, "currentKeyboardState", new KeyboardState());
                yield return () => menu.Active == shown;
            }

            h.Click("spr_menubutton");
            yield return () => menu.Active;
            h.Press(button("optionsRestartLevelButton"));
            yield return h.PantryIn("Pregame");
            Assert.False(menu.Active);
            // Restarting resets the level timer to its full minute and returns to the start
            // window.
            Assert.Equal(TimeSpan.FromMinutes(1), GameHost.Get<TimeSpan>(h.Scene, "remainingLevelTime"));

            h.Click("uiStartWindowCheckPantryButton");
            yield return h.PantryIn("Scene");
            h.Click("spr_menubutton");
            yield return () => menu.Active;
            h.Press(button("optionsMainMenuButton"));
            yield return () => h.NextScene == "MainMenu";
        }

        [Fact]
        public void PantryLevelsSavedToTheXmlReadBackTheSame()
        {
            GameProcess.Run(SaveAndLoad);
        }

        private IEnumerable<Func<bool>> SaveAndLoad(GameHost h)
        {
            yield return h.SceneIs<SplashScreenScene>();
            // Builds one string from every item's name, position, Z, texture and visibility plus
            // each level's list, so any field lost in the XML round trip changes it.
            Func<string> levels = () => string.Join("|", Enumerable.Range(0, h.G.StorageLevels.Count).Select(i => h.G.StorageLevels[i])
                .SelectMany(l => l.StorageItems.Select(s => s.VariableName + s.Position + s.Z + s.TextureName + s.Visible).Concat(l.ItemList)));
            string before = levels();
            h.G.SaveStorageLevelsToXML();
            h.G.LoadStorageLevelsFromXML();
            Assert.Equal(before, levels());
        }
    }
}
