/*
 * Drives the game's main menu and player profile through scripted runs of the real game and checks
 * the results both on screen and in the saved profile file. Each test hands an iterator scenario
 * to GameProcess.Run. The scenario yields Func<bool> steps between its actions and asserts inline
 * once the game has moved past them. Optional before and after callbacks prepare files and the
 * environment, or inspect what the run left on disk. MenuWithPlayer is the shared prefix: it
 * creates a player at the splash screen so that the menu opens straight into its Menu state
 * instead of asking for a name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ABakingSuccess;
using Xunit;

namespace ABakingSuccess.Tests
{
    public class MainMenuTests
    {
        /// <summary>
        /// Reads the scene's state name through GameHost.StateOf so scenarios can wait on or assert
        /// menu states such as "Menu", "Profile" or "LockedInfo".
        /// </summary>
        private static string MenuState(GameHost h)
        {
            return GameHost.StateOf(h.Scene);
        }

        /// <summary>Adds a player at the splash screen (Profile.AddPlayer), then opens the main menu.</summary>
        private static IEnumerable<Func<bool>> MenuWithPlayer(GameHost h, string name)
        {
            // The player is added only once the splash screen is up, so the profile object exists
            // and the menu later finds a player.
            yield return h.SceneIs<SplashScreenScene>();
            h.G.PlayerProfile.AddPlayer(name);
            foreach (Func<bool> step in h.ToMainMenu()) yield return step;
            yield return () => MenuState(h) == "Menu";
        }

        /// <summary>
        /// Reads the names straight from the profile object, not the file, so it reflects deletions
        /// before anything is saved.
        /// </summary>
        private static List<string> Names(GameHost h)
        {
            return h.G.PlayerProfile.GetProfileNames();
        }

        [Fact]
        public void TheFirstPlayerIsCreatedFromTheTypedName()
        {
            // The after callback runs once the game has exited, so it checks the profile file the
            // run wrote, not the in-memory state.
            GameProcess.Run(CreateFirstPlayer, after: h =>
                Assert.Contains("<CurrentPlayer Name=\"ann\" />", File.ReadAllText(h.ProfilePath)));
        }

        private IEnumerable<Func<bool>> CreateFirstPlayer(GameHost h)
        {
            foreach (Func<bool> step in h.ToMainMenu()) yield return step;
            // With no saved players the menu is expected to open in CreatePlayer rather than Menu.
            yield return () => MenuState(h) == "CreatePlayer";
            // Pressing Enter with an empty name must leave the scene in CreatePlayer and add no
            // player, which the next two asserts check.
            foreach (Func<bool> step in h.TypeText("\n")) yield return step;
            Assert.Equal("CreatePlayer", MenuState(h));
            Assert.False(h.G.PlayerProfile.HasPlayers);
            foreach (Func<bool> step in h.TypeText("ann")) yield return step;
            Assert.Equal("ann", h.Sprite("createPlayerNameLabel").Text);
            h.Click("createPlayerOkButton");
            yield return () => MenuState(h) == "Menu";
            Assert.Equal("ann", h.Sprite("menuPlayerNameLabel").Text);
        }

        [Fact]
        public void PlayersAreChangedAddedAndDeletedInTheProfileWindow()
        {
            GameProcess.Run(ChangeAddDelete, after: h =>
            {
                // After the run, bob must be the current player and no Player element for ann may
                // remain in the file.
                string xml = File.ReadAllText(h.ProfilePath);
                Assert.Contains("<CurrentPlayer Name=\"bob\" />", xml);
                Assert.DoesNotContain("Player Name=\"ann\"", xml);
            });
        }

        private IEnumerable<Func<bool>> ChangeAddDelete(GameHost h)
        {
            foreach (Func<bool> step in MenuWithPlayer(h, "ann")) yield return step;
            h.Click("menuChangePlayerButton");
            yield return () => MenuState(h) == "Profile";
            // With one player, the second slot shows the "New Player" placeholder that opens the
            // add-player flow.
            Assert.Equal("New Player", h.Sprite("profileWindowSlot2").Text);
            // Deleting while ann is the only player must keep her; the profile never drops its
            // last player.
            h.Click("profileWindowDeleteButton");
            yield return h.Frames(5);
            Assert.Equal(new[] { "ann" }, Names(h));
            h.Click("profileWindowSlot2");
            yield return () => MenuState(h) == "AddPlayer";
            // The trailing newline submits the name, which both adds bob and makes him current, as
            // the next asserts show.
            foreach (Func<bool> step in h.TypeText("bob\n")) yield return step;
            yield return () => MenuState(h) == "Profile";
            Assert.Equal(new[] { "ann", "bob" }, Names(h));
            Assert.Equal("bob", h.G.PlayerProfile.PlayerName);
            // Selecting slot 1 switches the current player back to ann, so the following delete
            // removes her and leaves only bob.
            h.Click("profileWindowSlot1");
            yield return () => h.G.PlayerProfile.PlayerName == "ann";
            h.Click("profileWindowDeleteButton");
            yield return () => Names(h).Count == 1;
            Assert.Equal(new[] { "bob" }, Names(h));
            h.Click("profileWindowOkButton");
            yield return () => MenuState(h) == "Menu";
            Assert.Equal("bob", h.Sprite("menuPlayerNameLabel").Text);
        }

        /// <summary>
        /// Profile XML in the shape the game saves, with {0} filled by WriteSavedProfiles with the
        /// same level entries for both players; bob is current, windowed, at music volume 0.25 with
        /// 2 cookies.
        /// </summary>
        private const string SavedProfiles =
            "<Profiles><Settings><CurrentPlayer Name=\"bob\" /></Settings><Players>" +
            "<Player Name=\"ann\"><Settings SFXVolume=\"0.5\" MusicVolume=\"0.5\" IsFullscreen=\"True\" /><Boosts Cookies=\"0\" TimeBoosts=\"0\" />{0}</Player>" +
            "<Player Name=\"bob\"><Settings SFXVolume=\"0.0625\" MusicVolume=\"0.25\" IsFullscreen=\"False\" /><Boosts Cookies=\"2\" TimeBoosts=\"0\" />{0}</Player>" +
            "</Players></Profiles>";

        /// <summary>A profile file as an earlier run leaves it: two players, the current one windowed, level entries for the game's levels.</summary>
        private static void WriteSavedProfiles(GameHost h)
        {
            XmlDocument content = new XmlDocument();
            content.Load(Path.Combine(h.Work, "Content", "DynamicContent.xml"));
            // Builds an element holding count copies of one Level entry, e.g. levels("X", "<L/>",
            // 2) gives "<X><L/><L/></X>".
            Func<string, string, int, string> levels = (name, level, count) =>
                "<" + name + ">" + string.Concat(Enumerable.Repeat(level, count)) + "</" + name + ">";
            // Bakery and storage level counts are taken from the game's DynamicContent.xml so the
            // saved lists match the levels the game loads; mechanic levels use a fixed 12.
            string data =
                levels("BakeryLevels", "<Level State=\"Locked\" TopScore=\"0\" ShopVisited=\"False\" Land=\"1\" Grade=\"0\" UtensilsLevel=\"0\" SignLevel=\"0\" OvenMittLevel=\"0\" CurtainLevel=\"0\" />",
                    content.DocumentElement["BakeryLevels"].ChildNodes.Count) +
                levels("StorageLevels", "<Level State=\"Locked\" RemainingCookies=\"0\" />", content.DocumentElement["StorageLevels"].ChildNodes.Count) +
                levels("MechanicLevels", "<Level State=\"Locked\" />", 12);
            // The profile's directory may not exist yet in a fresh work area, so it is created
            // before writing.
            Directory.CreateDirectory(Path.GetDirectoryName(h.ProfilePath));
            File.WriteAllText(h.ProfilePath, string.Format(SavedProfiles, data));
        }

        [Fact]
        public void TheNextStartFindsThePlayersTheCurrentPlayerAndTheWindowedSetting()
        {
            // The profile is written before the game starts, so the splash screen already sees
            // bob's saved settings.
            GameProcess.Run(NextStart, before: WriteSavedProfiles);
        }

        private IEnumerable<Func<bool>> NextStart(GameHost h)
        {
            yield return h.SceneIs<SplashScreenScene>();
            // bob's saved IsFullscreen="False" must already apply at the splash screen, before the
            // menu is reached.
            Assert.False(h.Game.graphics.IsFullScreen);
            foreach (Func<bool> step in h.ToMainMenu()) yield return step;
            yield return () => MenuState(h) == "Menu";
            Assert.Equal("bob", h.Sprite("menuPlayerNameLabel").Text);
            Assert.Equal(new[] { "ann", "bob" }, Names(h));
            Assert.Equal(0.25f, h.G.PlayerProfile.MusicVolume);
            Assert.Equal(2, h.G.PlayerProfile.Cookies);
        }

        [Fact]
        public void OptionsSetTheVolumesAndFullscreenAndOkSavesThem()
        {
            // After OK, the saved music volume must be 1 and the last fullscreen toggle, which was
            // refused, must leave the setting windowed.
            GameProcess.Run(Options, after: h =>
                Assert.Contains("MusicVolume=\"1\" IsFullscreen=\"False\"", File.ReadAllText(h.ProfilePath)));
        }

        /// <summary>Drags a slider's ball to x as the scene does while its ball is held.</summary>
        private static IEnumerable<Func<bool>> Drag(GameHost h, string ball, int x)
        {
            // Setting Dragging by hand stands in for a press on the ball; the mouse then moves to
            // x at the ball's height for three frames so the scene can follow it.
            Sprite s = h.Sprite(ball);
            s.Dragging = true;
            GameHost.MouseTo(x, s.Y + 5);
            yield return h.Frames(3);
            s.Dragging = false;
        }

        private IEnumerable<Func<bool>> Options(GameHost h)
        {
            foreach (Func<bool> step in MenuWithPlayer(h, "ann")) yield return step;
            Profile profile = h.G.PlayerProfile;
            h.Click("menuOptionsButton");
            yield return () => MenuState(h) == "Options";
            // The new player starts fullscreen; Alt+Enter below is expected to switch to windowed.
            Assert.True(h.Game.graphics.IsFullScreen);
            GameHost.PushKey(GameHost.LeftAlt, true);
            foreach (Func<bool> step in h.TypeText("\n")) yield return step;
            GameHost.PushKey(GameHost.LeftAlt, false);
            yield return h.Frames(3);
            Assert.False(h.Game.graphics.IsFullScreen);
            Sprite box = h.Sprite("optionsSFXSliderBox"), music = h.Sprite("optionsMusicSlider"), sfx = h.Sprite("optionsSFXSlider");
            // The ball's travel runs from the box's left edge to its right edge minus the ball
            // width; both sliders are measured with the SFX box and ball.
            int left = box.X, right = box.X + box.Width - sfx.Width;
            // x = 0 lies left of the box and 1000 right of it, so the asserts expect the ball and
            // volume to be clamped to 0 and 1.
            foreach (Func<bool> step in Drag(h, "optionsMusicSlider", 0)) yield return step;
            Assert.Equal(0f, profile.MusicVolume);
            foreach (Func<bool> step in Drag(h, "optionsMusicSlider", 1000)) yield return step;
            Assert.Equal(1f, profile.MusicVolume);
            foreach (Func<bool> step in Drag(h, "optionsSFXSlider", (left + right) / 2)) yield return step;
            Assert.Equal((left + right) / 2, sfx.X);
            // Volume follows the curve (0.12 + 0.88·t)^4 with t the ball's fraction of travel; at
            // t = 0.5 this is 0.56^4 ≈ 0.098, checked to 4 places.
            Assert.Equal(Math.Pow(0.12 + 0.88 * (sfx.X - left) / (right - left), 4), profile.SoundVolume, 4);

            h.Click("optionsFullscreenButton");
            yield return () => h.Game.graphics.IsFullScreen && profile.Fullscreen;
            h.Click("optionsFullscreenButton");
            yield return () => !h.Game.graphics.IsFullScreen && !profile.Fullscreen;
            // With windowed mode disabled, the next toggle from fullscreen is expected to be
            // refused, so the game stays windowed.
            h.Game.DisableWindowed = true;
            h.Click("optionsFullscreenButton");
            yield return h.Frames(5);
            Assert.False(h.Game.graphics.IsFullScreen);
            h.Game.DisableWindowed = false;

            h.Click("optionsOkButton");
            yield return () => MenuState(h) == "Menu";
            h.Click("menuOptionsButton");
            yield return () => MenuState(h) == "Options";
            // Reopening Options places the balls again from the saved volumes, so a one-pixel
            // rounding tolerance is allowed.
            Assert.InRange(music.X, right - 1, right);
            Assert.InRange(sfx.X, (left + right) / 2 - 1, (left + right) / 2);
        }

        [Fact]
        public void HelpPagesWrapRoundAndDoneClosesThemFromTheMenuAndFromOptions()
        {
            GameProcess.Run(Help);
        }

        private IEnumerable<Func<bool>> Help(GameHost h)
        {
            foreach (Func<bool> step in MenuWithPlayer(h, "ann")) yield return step;
            HelpMenu help = GameHost.Get<HelpMenu>(h.Scene, "helpMenu");
            Sprite page = GameHost.Get<Sprite>(help, "helpContent");
            // Clicks a help sprite directly: sets Clicked, lets the menu process it, then clears
            // the flag so later frames do not see a second click.
            Action<string> press = name =>
            {
                Sprite arrow = GameHost.Get<Sprite>(help, name);
                arrow.Clicked = true;
                help.ProcessClick();
                arrow.Clicked = false;
            };
            h.Click("menuHelpButton");
            yield return () => help.Enabled;
            Assert.Same(h.G.TexLib["help_01"], page.Image);
            press("helpRightArrow");
            Assert.Same(h.G.TexLib["help_02"], page.Image);
            // After one press shows page 2, seven more make eight in all; with eight pages this
            // wraps back to page 1.
            for (int i = 0; i < 7; i++) press("helpRightArrow");
            Assert.Same(h.G.TexLib["help_01"], page.Image);
            // Going left from page 1 wraps to the last page, help_08.
            press("helpLeftArrow");
            Assert.Same(h.G.TexLib["help_08"], page.Image);
            press("helpDoneButton");
            Assert.False(help.Enabled);

            h.Click("menuOptionsButton");
            yield return () => MenuState(h) == "Options";
            h.Click("optionsHelpButton");
            yield return () => help.Enabled;
            press("helpDoneButton");
            Assert.False(help.Enabled);
        }

        [Fact]
        public void AchievementsOpenDescribeTheHoveredPrizeAndDoneClosesThem()
        {
            GameProcess.Run(AchievementsView);
        }

        private IEnumerable<Func<bool>> AchievementsView(GameHost h)
        {
            foreach (Func<bool> step in MenuWithPlayer(h, "ann")) yield return step;
            Achievements achievements = GameHost.Get<Achievements>(h.Scene, "achievements");
            h.Game.graphics.ToggleFullScreen(); // windowed: Xvfb has no window manager to size a fullscreen window to the screen
            h.Click("menuAchievementsButton");
            yield return () => achievements.State == Achievements.AchievementsState.Show;
            Assert.Equal("Achievements", MenuState(h));
            Assert.True(GameHost.Get<Sprite>(achievements, "bakerIcon").Visible);
            // Moves the pointer over a prize; the scenario waits until the shared textbox shows
            // that prize's description.
            GameHost.MouseTo(180, 290);
            yield return () => GameHost.Get<Sprite>(achievements, "textbox").Text == "Serve 25 customers.";
            // The done button is marked clicked and processed directly, and the scenario then
            // waits for the scene to return to Menu.
            GameHost.Get<Sprite>(achievements, "doneButton").Clicked = true;
            achievements.ProcessMouseEvents();
            yield return () => MenuState(h) == "Menu";
            Assert.False(achievements.Active);
        }

        [Fact]
        public void ExpertChallengesAndEndlessShowTheirLockedNoticeAndOkClosesIt()
        {
            GameProcess.Run(Locked);
        }

        private IEnumerable<Func<bool>> Locked(GameHost h)
        {
            foreach (Func<bool> step in MenuWithPlayer(h, "ann")) yield return step;
            // Each locked mode button paired with the notice texture it should show; challenges
            // and endless share one notice.
            var modes = new[] {
                ("menuExpertModeButton", "main_menu_locked_expert"),
                ("menuChallengesButton", "main_menu_locked_endl_chal"),
                ("menuEndlessPlayButton", "main_menu_locked_endl_chal") };
            foreach (var (button, notice) in modes)
            {
                h.Click(button);
                yield return () => MenuState(h) == "LockedInfo";
                Assert.Same(h.G.TexLib[notice], h.Sprite("lockedBg").Image);
                h.Click("lockedOkButton");
                yield return () => MenuState(h) == "Menu";
            }
        }

        private const string SurveyUrl = "https://example.com/survey?id=7";

        [Fact]
        public void QuitExitsAndHandsTheSurveyLinkToTheSystemsOpener()
        {
            GameProcess.Run(Quit, quits: true, before: h =>
            {
                // Supplies a survey file in the work area so that quitting has a link to hand to
                // the system opener.
                File.WriteAllText(Path.Combine(h.Work, "survey.xml"), "<Survey><Link URL=\"" + SurveyUrl + "\" /></Survey>");
                string bin = Path.Combine(h.Root, "bin"), opener = Path.Combine(bin, "xdg-open");
                Directory.CreateDirectory(bin);
                File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" > " + Path.Combine(h.Root, "opened.txt") + "\n");
                File.SetUnixFileMode(opener, UnixFileMode.UserRead | UnixFileMode.UserExecute);
                Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            }, after: h =>
            {
                string opened = Path.Combine(h.Root, "opened.txt");
                // The opener may run after the game exits, so this polls for up to 100 × 100 ms =
                // 10 s before reading the file.
                for (int i = 0; i < 100 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
                Assert.Equal(SurveyUrl, File.ReadAllText(opened).Trim());
            });
        }

        private IEnumerable<Func<bool>> Quit(GameHost h)
        {
            foreach (Func<bool> step in MenuWithPlayer(h, "ann")) yield return step;
            h.Click("menuQuitButton");
            // quits: true tells the runner the game is expected to exit; 30 seconds leaves time
            // for that before the scenario ends.
            yield return h.Seconds(30);
        }

        [Fact]
        public void ProfileRefusesDuplicateNamesKeepsItsLastPlayerAndReadsBackWhatItSaved()
        {
            GameProcess.Run(ProfileRules);
        }

        private IEnumerable<Func<bool>> ProfileRules(GameHost h)
        {
            yield return h.SceneIs<SplashScreenScene>();
            Profile profile = h.G.PlayerProfile;
            profile.AddPlayer("ann");
            // Adding an existing name throws a plain Exception whose message is "Duplicate name".
            Assert.Equal("Duplicate name", Assert.Throws<Exception>(() => profile.AddPlayer("ann")).Message);
            profile.AddPlayer("bob");
            profile.SetCurrentPlayer("ann");
            profile.MusicVolume = 0.25f;
            profile.Fullscreen = false;
            profile.Cookies = 2;
            profile.Cutscene1Shown = true;
            profile.SaveProfile();

            // A new Profile built from the same game object reads back the file SaveProfile just
            // wrote, so each value checked here must have gone through the XML.
            Profile read = new Profile(h.G);
            Assert.Equal("ann", read.PlayerName);
            Assert.Equal(new[] { "ann", "bob" }, read.GetProfileNames());
            Assert.Equal(0.25f, read.MusicVolume);
            Assert.False(read.Fullscreen);
            Assert.Equal(2, read.Cookies);
            Assert.True(read.Cutscene1Shown);
            Assert.Equal(profile.BakeryData.Count, read.BakeryData.Count);

            read.DeleteCurrentPlayer();
            Assert.Equal(new[] { "bob" }, read.GetProfileNames());
            Assert.Equal("bob", read.PlayerName);
            // Deleting when only bob remains leaves him in place, so a profile is never left
            // without a player.
            read.DeleteCurrentPlayer();
            Assert.Equal(new[] { "bob" }, read.GetProfileNames());
        }
    }
}
