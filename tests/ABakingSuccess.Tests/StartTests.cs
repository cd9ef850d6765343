/*
 * Checks the game's start and end from outside normal play: the splash sequence into the main
 * menu, quitting when the launcher dies, a crash log after a scene throws, and two start-up
 * refusals. The first three run inside GameProcess.Run. The refusals start the built game as a
 * separate process and compare the first line it writes to standard error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ABakingSuccess;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ABakingSuccess.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsBothSplashLogosThenTheMainMenu()
        {
            GameProcess.Run(Steps);
        }

        private IEnumerable<Func<bool>> Steps(GameHost h)
        {
            yield return h.SceneIs<SplashScreenScene>();
            Sprite lorvoza = h.Sprite("LORVOZALogo"), splash = h.Sprite("SplashLogo");
            Assert.True(lorvoza.Visible);
            Assert.NotNull(lorvoza.Image);
            // When the second logo appears, the first has been hidden.
            yield return () => splash.Visible;
            Assert.False(lorvoza.Visible);
            yield return h.SceneIs<MainMenuScene>();
            // Once in the main menu, the game's own state is Scene.
            Assert.Equal(Game1.GameState.Scene, h.Game.currentGameState);
        }

        [Fact]
        public void GameQuitsOnceTheLauncherHasGone()
        {
            GameProcess.Run(KillThenWait, quits: true);
        }

        private IEnumerable<Func<bool>> KillThenWait(GameHost h)
        {
            yield return h.SceneIs<SplashScreenScene>();
            // The run is started with quits set. The 30-second wait gives the game time to end by
            // itself after the launcher is killed.
            h.KillLauncher();
            yield return h.Seconds(30);
        }

        /// <summary>A scene whose update fails, as any scene's bug would.</summary>
        private class FailingScene : Scene
        {
            public FailingScene(Global g) : base(g, "NoSuchScene") { }
            /// <summary>
            /// Every update throws, so the first frame after the switch fails.
            /// </summary>
            public override void Update(GameTime gameTime) { throw new InvalidOperationException("broken scene"); }
        }

        [Fact]
        public void AnExceptionInPlayWritesTheCrashLogOnTheDesktopAndQuits()
        {
            // After the game has quit, the crash log must hold the thrown message.
            GameProcess.Run(Crash, quits: true, after: h => Assert.Contains("broken scene", File.ReadAllText(h.CrashLog)));
        }

        private IEnumerable<Func<bool>> Crash(GameHost h)
        {
            yield return h.SceneIs<SplashScreenScene>();
            h.SceneMan.SetScene(new FailingScene(h.G));
            yield return h.Seconds(30);
        }

        /// <summary>Starts the built game as its own process and returns the first line it prints.</summary>
        private static string FirstErrorLine(string file, string args)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args);
            info.RedirectStandardError = true;
            // The process runs from the test assembly's folder, where the game's dll is looked up.
            info.WorkingDirectory = AppContext.BaseDirectory;
            using (Process p = Process.Start(info))
            {
                var line = p.StandardError.ReadLineAsync();
                // Waits at most 60 seconds for the first line. Kill(true) then ends the process
                // and its child processes either way, and a timeout returns null.
                bool done = line.Wait(TimeSpan.FromSeconds(60));
                p.Kill(true);
                return done ? line.Result : null;
            }
        }

        [Fact]
        public void StartedWithoutTheLauncherItAsksForTheLauncher()
        {
            string line = FirstErrorLine("dotnet", "ABakingSuccess.dll");
            Assert.Equal("Baking Success Survey Test Build: Please use the launcher to play this game.", line);
        }

        [Fact]
        public void WithoutA1024x768DisplayModeItRefusesToStart()
        {
            // A fresh folder under the temp directory, named by a GUID in its 32-hex-digit form,
            // so no two runs share the script.
            string launcher = Path.Combine(Path.GetTempPath(), "abs-tests", Guid.NewGuid().ToString("N"), "BSLauncher");
            Directory.CreateDirectory(Path.GetDirectoryName(launcher));
            // The bash script starts the game and passes $$, the script shell's own process id, as
            // its argument.
            File.WriteAllText(launcher, "#!/bin/bash\ndotnet ABakingSuccess.dll $$\n");
            // Read and execute rights for the user, so the script can run.
            File.SetUnixFileMode(launcher, UnixFileMode.UserRead | UnixFileMode.UserExecute);
            // Runs the script under a virtual X server whose only screen is 800x600 at 24-bit
            // depth; -a picks a free display number.
            string line = FirstErrorLine("xvfb-run", "-a -s \"-screen 0 800x600x24\" " + launcher);
            Assert.Contains("Baking Success requires a resolution of 1024x768 or higher.", line);
        }
    }
}
