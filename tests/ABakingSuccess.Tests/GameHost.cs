using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using ABakingSuccess;
using Microsoft.Xna.Framework;
using Xunit;

// One game window at a time: the scenes only update while their window is the active one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ABakingSuccess.Tests
{
    /// <summary>
    /// Runs each game test in a process of its own (MonoGame can't make a second game in one
    /// process here): the test method, run again in a child process, builds its GameHost there.
    /// </summary>
    public static class GameProcess
    {
        /// <summary>
        /// Set only in the child, so Run can tell which side it is on.
        /// </summary>
        private const string ChildVariable = "ABS_TEST_CHILD";

        public static void Main(string[] args)
        {
            // args hold the test class's full name and the test method's name, as the parent
            // passes them.
            Type type = typeof(GameProcess).Assembly.GetType(args[0]);
            try
            {
                // A new instance runs the test again. Its call to Run then finds the child
                // variable and starts the game.
                type.GetMethod(args[1]).Invoke(Activator.CreateInstance(type), null);
            }
            catch (TargetInvocationException e)
            {
                // The assertion's text goes to stderr, and the parent shows it in its own failure.
                Console.Error.WriteLine(e.InnerException);
                Environment.Exit(1);
            }
            Environment.Exit(0);
        }

        /// <summary>
        /// Starts the game, runs the script in its loop, then the check after it. quits: the game
        /// is expected to quit by itself before the script ends.
        /// </summary>
        public static void Run(Func<GameHost, IEnumerable<Func<bool>>> script, Action<GameHost> before = null,
            Action<GameHost> after = null, bool quits = false)
        {
            // The caller must be the [Fact] method itself: that is what the child runs again.
            MethodBase test = new StackFrame(1).GetMethod();
            if (Environment.GetEnvironmentVariable(ChildVariable) == null)
            {
                ProcessStartInfo info = new ProcessStartInfo("dotnet");
                info.ArgumentList.Add(typeof(GameProcess).Assembly.Location);
                info.ArgumentList.Add(test.DeclaringType.FullName);
                info.ArgumentList.Add(test.Name);
                info.Environment[ChildVariable] = "1";
                // Mesa's llvmpipe can hang joining its render threads when the window closes (XCloseDisplay)
                info.Environment["LP_NUM_THREADS"] = "0";
                info.RedirectStandardError = true;
                info.RedirectStandardOutput = true;
                using (Process p = Process.Start(info))
                {
                    // Both pipes are read before waiting, so a child filling one cannot block on
                    // it.
                    var output = p.StandardOutput.ReadToEndAsync();
                    var errors = p.StandardError.ReadToEndAsync();
                    // Ten minutes, then the child and its processes are killed.
                    if (!p.WaitForExit(600000)) p.Kill(true);
                    // Wait again after a kill, so ExitCode can be read.
                    p.WaitForExit();
                    Assert.True(p.ExitCode == 0, errors.Result + output.Result);
                }
                return;
            }
            using (GameHost host = new GameHost(before))
            {
                bool finished = host.Run(script);
                // A crash log is expected when the game is meant to quit.
                if (File.Exists(host.CrashLog) && !quits)
                    throw new Xunit.Sdk.XunitException("The game crashed:\n" + File.ReadAllText(host.CrashLog));
                // finished must be false when quits is set, and true otherwise.
                Assert.True(finished != quits, quits ? "the game did not quit" : "the game quit before the script ended");
                if (after != null) after(host);
            }
        }
    }

    /// <summary>
    /// Runs the real game (Game1 with its LoadContent, content, DynamicContent.xml and SceneManager)
    /// in its own loop, started behind a running process named BSLauncher as Program.Main starts it,
    /// in a sandbox working directory with its own profile and Desktop folders. A script of steps
    /// runs inside the loop, once per frame, as a game component.
    /// </summary>
    public sealed partial class GameHost : IDisposable
    {
        public readonly string Root, Work, Config, Desktop;
        public Game1 Game;
        public Global G;
        private Process launcher;

        public GameHost(Action<GameHost> prepare = null)
        {
            Root = Path.Combine(Path.GetTempPath(), "abs-tests", Guid.NewGuid().ToString("N"));
            // Work sits three levels below Root/src, so ../../../Content from it is
            // Root/src/Content, the folder XmlCopy points into.
            Work = Path.Combine(Root, "src", "bin", "Debug", "run");
            Config = Path.Combine(Root, "config");
            Desktop = Path.Combine(Root, "home", "Desktop");
            string output = AppContext.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(Work, "Content"));
            Directory.CreateDirectory(Path.Combine(Root, "src", "Content"));
            Directory.CreateDirectory(Config);
            Directory.CreateDirectory(Desktop);
            File.Copy(Path.Combine(output, "Content", "DynamicContent.xml"), Path.Combine(Work, "Content", "DynamicContent.xml"));
            // Links instead of copies: the game reads textures and animations without copying them
            // per test.
            Directory.CreateSymbolicLink(Path.Combine(Work, "Textures"), Path.Combine(output, "Textures"));
            Directory.CreateSymbolicLink(Path.Combine(Work, "Animations"), Path.Combine(output, "Animations"));
            // Set in this process, which hosts the game: the profile goes under Config and the
            // crash log under home/Desktop.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Config);
            Environment.SetEnvironmentVariable("HOME", Path.Combine(Root, "home"));
            Directory.SetCurrentDirectory(Work);
            // prepare runs once the sandbox exists and before the game is made, so it can seed
            // files there.
            if (prepare != null) prepare(this);
            // The launcher must be running first: its process id goes to Game1.
            StartLauncher();
            Game = new Game1(launcher.Id, "BSLauncher");
        }

        /// <summary>A process named BSLauncher, as the real launcher is, that lives until killed.</summary>
        private void StartLauncher()
        {
            string script = Path.Combine(Root, "BSLauncher");
            // It sleeps 600 s, as long as the parent's time limit for the child. Dispose kills it
            // sooner.
            File.WriteAllText(script, "#!/bin/bash\nsleep 600\n");
            // bash needs read as well as execute to run the script.
            File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserExecute);
            ProcessStartInfo info = new ProcessStartInfo(script);
            // its own pipes: the test's output closes when the game's process ends, crashed or not
            info.RedirectStandardInput = info.RedirectStandardOutput = info.RedirectStandardError = true;
            launcher = Process.Start(info);
        }

        public void KillLauncher()
        {
            launcher.Kill(true);
            launcher.WaitForExit();
        }

        public string ProfilePath { get { return Path.Combine(Config, "Baking Success", "surveyProfiles.xml"); } }
        public string CrashLog { get { return Path.Combine(Desktop, "BS_CrashLog.txt"); } }
        public string XmlCopy { get { return Path.Combine(Root, "src", "Content", "DynamicContent.xml"); } }

        /// <summary>
        /// Runs the game loop until the script ends (then exits the game) or the game exits by itself.
        /// Each yielded condition is polled once a frame until it holds; a wait over 120 s fails.
        /// Returns whether the script ended (false: the game quit by itself first).
        /// </summary>
        public bool Run(Func<GameHost, IEnumerable<Func<bool>>> script)
        {
            Driver driver = new Driver(this, script(this).GetEnumerator());
            Game.Components.Add(driver);
            Game.Run();
            if (driver.Failure != null)
                throw new Xunit.Sdk.XunitException("Step failed: " + driver.Failure);
            return driver.Finished;
        }

        public SceneManager SceneMan { get { return Game.SceneMan; } }
        public Scene Scene { get { return Game.SceneMan.CurrentScene; } }

        /// <summary>Waits until the scene manager has loaded a scene of type T and is ready.</summary>
        public Func<bool> SceneIs<T>() where T : Scene
        {
            // Type alone is not enough: the manager must have finished fading in.
            return () => Scene is T && SceneMan.State == SceneManager.ManagerState.Ready;
        }

        /// <summary>Leaves the splash screen at once for the main menu (SceneManager.LoadScene).</summary>
        public IEnumerable<Func<bool>> ToMainMenu()
        {
            yield return SceneIs<SplashScreenScene>();
            SceneMan.LoadScene("MainMenu");
            yield return SceneIs<MainMenuScene>();
        }

        public Func<bool> Frames(int n)
        {
            // Polled once in the frame it is yielded, so Frames(2) holds on the third poll, two
            // frames later.
            return () => n-- <= 0;
        }

        public Func<bool> Seconds(double s)
        {
            DateTime end = DateTime.MinValue;
            return () =>
            {
                // The deadline starts at the first poll, when the step is reached, not when it was
                // created.
                if (end == DateTime.MinValue) end = DateTime.Now.AddSeconds(s);
                return DateTime.Now >= end;
            };
        }

        public List<Sprite> Sprites(Scene scene = null)
        {
            return Get<List<Sprite>>(scene ?? Scene, "elementList");
        }

        public Sprite Sprite(string variableName, Scene scene = null)
        {
            Sprite s = Sprites(scene).FirstOrDefault(x => x.VariableName == variableName);
            // Fails with the sprite's name rather than a null reference later.
            Assert.True(s != null, "no sprite " + variableName);
            return s;
        }

        /// <summary>Marks a sprite clicked, as Game1.assignLeftClick does for a left click on it.</summary>
        public void Click(string variableName)
        {
            Sprite(variableName).Clicked = true;
        }

        public static T Get<T>(object target, string name)
        {
            // Walks the base types, since reflection does not return private members declared in a
            // base class.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return (T)f.GetValue(target);
                PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (p != null) return (T)p.GetValue(target);
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        public static void Set(object target, string name, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) { f.SetValue(target, value); return; }
                PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (p != null) { p.SetValue(target, value); return; }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        public static object Call(object target, string name, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                // Matches by name and argument count only, taking the first such method of the
                // most derived type.
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m != null) return m.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        /// <summary>The state field of a scene or part, by its name (most use State).</summary>
        public static string StateOf(object target, string name = "State")
        {
            // Enum states come back as their names, for example "Scene" or "Pregame".
            return Get<object>(target, name).ToString();
        }

        public void Dispose()
        {
            // Each step is tried on its own, so a failing Game.Dispose still lets the launcher be
            // killed.
            try { Game.Dispose(); } catch (Exception) { }
            try { if (!launcher.HasExited) KillLauncher(); } catch (Exception) { }
        }

        private class Driver : GameComponent
        {
            private GameHost host;
            private IEnumerator<Func<bool>> steps;
            private DateTime waitStarted = DateTime.Now;
            public bool Finished;
            public string Failure;

            public Driver(GameHost host, IEnumerator<Func<bool>> steps) : base(host.Game)
            {
                this.host = host;
                this.steps = steps;
            }

            private static readonly MethodInfo threadingRun = typeof(Game).Assembly
                .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.Static | BindingFlags.NonPublic);

            /// <summary>
            /// The loading thread's textures are made on this thread, one per pass of MonoGame's loop
            /// (about a thousand frames for the bakery): do the queued work for a while each frame,
            /// as the loop itself would.
            /// </summary>
            private static void RunQueuedGraphicsWork()
            {
                Stopwatch watch = Stopwatch.StartNew();
                while (watch.ElapsedMilliseconds < 12)
                {
                    // MonoGame's internal Threading.Run does the work queued for the game thread.
                    threadingRun.Invoke(null, null);
                    System.Threading.Thread.Yield();
                }
            }

            public override void Update(GameTime gameTime)
            {
                // Exit takes effect later, so later frames must not run steps again.
                if (Finished || Failure != null) return;
                // Fetched in the loop, not in the constructor, before any step can use G.
                if (host.G == null) host.G = Get<Global>(host.Game, "globalVariables");
                // Queued texture work is done only while a scene is loading.
                if (host.SceneMan.State == SceneManager.ManagerState.LoadScene) RunQueuedGraphicsWork();
                try
                {
                    // Current is null before the first MoveNext. Several steps whose conditions
                    // already hold run in one frame.
                    while (steps.Current == null || steps.Current())
                    {
                        // The 120 s limit counts from the start of each wait, not of the script.
                        waitStarted = DateTime.Now;
                        if (!steps.MoveNext())
                        {
                            Finished = true;
                            host.Game.Exit();
                            return;
                        }
                    }
                    if ((DateTime.Now - waitStarted).TotalSeconds > 120)
                    {
                        Failure = "timed out waiting";
                        host.Game.Exit();
                    }
                }
                catch (Exception e)
                {
                    // Assertion failures in a step end up here too. Run rethrows them once the
                    // game has exited.
                    Failure = e.ToString();
                    host.Game.Exit();
                }
            }
        }
    }
}
