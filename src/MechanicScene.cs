/*
 * Runs a pipe-rotation puzzle on a 6 by 6 grid. Construction and Restart bind scene sprites by
 * name and build a PipePuzzle from a random route for the current mechanic level; construction
 * also lays out 36 piece sprites over the grid. Update drives a state machine: fade in from black,
 * run the tutorial, then play with a running clock until a click leaves the puzzle solved. At that
 * point the level is marked passed, the profile is saved, and after 2 seconds the scene fades out
 * to the world map. Every exit, including those from the GameMenu, goes through ChangeTo, then
 * FadeOut, then ChangeScene.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess
{
    public class MechanicScene : Scene
    {
        /// <summary>
        /// The scene's state.
        /// </summary>
        private enum SceneState
        {
            Init,
            FadeIn,
            Scene,
            Tutorial,
            Solved,
            FadeOut,
            ChangeScene
        }

        /// <summary>
        /// Update advances State once per frame; nextGameState is written by ChangeTo and read in
        /// ChangeScene.
        /// </summary>
        private SceneState State;
        private Tutorial tutorial;
        private Sprite blackOverlay;
        private Game1.GameState nextGameState;
        private GameMenu menu;

        private Sprite grid;
        private Sprite menuButton;
        private Sprite timerClock;
        private Sprite clockHand;

        public MechanicLevelInfo CurrentLevelInfo;
        private PipePuzzle puzzle;
        /// <summary>
        /// pieces is filled column by column, so index k is column k / 6 and row k % 6. The puzzle
        /// arrays GridPieces and GridPower use the same mapping.
        /// </summary>
        private List<Sprite> pieces;
        /// <summary>
        /// playTime drives the clock hand and is reset for each new puzzle.
        /// </summary>
        private TimeSpan playTime;
        /// <summary>
        /// solvedDelay is the countdown after solving, before the change to the world map.
        /// </summary>
        private TimeSpan solvedDelay;

        /// <summary>
        /// Raised when the pipes carry the power from the inlet to the outlet.
        /// </summary>
        public event EventHandler PuzzleSolved;

        public MechanicScene(Global globalVariables)
            : base(globalVariables, "MechanicScene")
        {
            // Order matters here. Textures must be cached before loadPuzzle assigns images, and
            // bindSprites must run before createPieces, which reads grid's Width and Position.
            CacheTextures();
            menu = new GameMenu(globalVariables, this);
            menu.bindSprites();
            // Pointing the menu at ChangeTo makes menu exits fade out like every other exit.
            menu.changeTo = ChangeTo;
            bindSprites();
            createPieces();
            loadPuzzle();

            // The overlay starts visible; the Init state then fades it out to reveal the scene.
            blackOverlay = new Sprite(globalVariables);
            blackOverlay.PixelPerfect = false;
            blackOverlay.VariableName = "blackOverlay";
            blackOverlay.Image = globalVariables.TexLib.blackOverlay;
            blackOverlay.Position = Vector2.Zero;
            blackOverlay.Z = 0.0f;
            blackOverlay.Visible = true;
            blackOverlay.Selectable = false;
            State = SceneState.Init;

            tutorial = new Tutorial(globalVariables, this);
            createTutorials();
        }

        /// <summary>
        /// Caches the pipe pieces, plain and powered.
        /// </summary>
        private void CacheTextures()
        {
            // Only pieces 1 to 7 are cached, each as a plain texture and an "_on" texture, so
            // updatePieces finds a texture only for piece values 1 to 7.
            for (int piece = 1; piece <= 7; piece++)
            {
                LoadTexture("egr_pipe_" + piece);
                LoadTexture("egr_pipe_" + piece + "_on");
            }
        }

        private void bindSprites()
        {
            // Sprites are matched by VariableName; a name that appears twice keeps the last match.
            foreach (Sprite sprite in elementList)
            {
                if (sprite.VariableName == "grid")
                {
                    grid = sprite;
                }
                if (sprite.VariableName == "menuButton")
                {
                    menuButton = sprite;
                }
                if (sprite.VariableName == "timerClock")
                {
                    timerClock = sprite;
                }
                if (sprite.VariableName == "clockHand")
                {
                    clockHand = sprite;
                }
            }
        }

        /// <summary>
        /// Creates a sprite for each cell of the grid, column by column.
        /// </summary>
        private void createPieces()
        {
            pieces = new List<Sprite>();
            // Integer division drops any leftover pixels; for example, a Width of 480 gives
            // 80-pixel cells.
            int cellSize = grid.Width / 6;
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    Sprite piece = new Sprite(globalVariables);
                    piece.PixelPerfect = false;
                    piece.Position = grid.Position + new Vector2(i * cellSize, j * cellSize);
                    piece.Z = grid.Z - 0.1f;
                    pieces.Add(piece);
                }
            }
        }

        /// <summary>
        /// Builds a new puzzle from a route of the level's mode.
        /// </summary>
        private void loadPuzzle()
        {
            int index = globalVariables.CurrentMechanicLevelIndex;
            // The level index selects both the profile entry and, below, the puzzle's mode and
            // type.
            CurrentLevelInfo = globalVariables.PlayerProfile.MechanicData[index];

            // Even and odd indices alternate between the PuzzleMode values 0 and 1, and the route
            // list follows the mode.
            PipePuzzle.PuzzleMode mode = (PipePuzzle.PuzzleMode)(index % 2);
            List<List<Point>> routes = globalVariables.VerticalRoutes;
            if (mode == PipePuzzle.PuzzleMode.Horizontal)
            {
                routes = globalVariables.HorizontalRoutes;
            }

            puzzle = new PipePuzzle(globalVariables.rnd);
            // Picks a random route from the list; an empty list would make the indexing throw.
            // index % 4 cycles through four PuzzleType values.
            puzzle.Init(routes[globalVariables.rnd.Next(routes.Count)], mode, (PipePuzzle.PuzzleType)(index % 4));

            // Layer names equal the mode names, so hiding both layers and showing one leaves only
            // the current mode's layer visible.
            hideLayer(PipePuzzle.PuzzleMode.Vertical.ToString());
            hideLayer(PipePuzzle.PuzzleMode.Horizontal.ToString());
            showLayer(mode.ToString());
            playTime = TimeSpan.Zero;
            updatePieces();
        }

        /// <summary>
        /// Shows each cell's piece, powered or not.
        /// </summary>
        private void updatePieces()
        {
            for (int k = 0; k < pieces.Count; k++)
            {
                // Builds each texture name from the cell's piece number and adds "_on" when the
                // cell carries power; for example, piece 3 with power 1 becomes "egr_pipe_3_on".
                string name = "egr_pipe_" + puzzle.GridPieces[k / 6, k % 6];
                if (puzzle.GridPower[k / 6, k % 6] == 1)
                {
                    name += "_on";
                }
                pieces[k].Image = globalVariables.TexLib[name];
            }
        }

        private void createTutorials()
        {
            // Only the first mechanic level builds tutorial parts.
            if (globalVariables.CurrentMechanicLevelIndex == 0)
            {
                createFirstTutorial();
            }
        }

        /// <summary>
        /// Creates a tutorial for the first level.
        /// </summary>
        private void createFirstTutorial()
        {
            TutorialPart theStartWindow = new TutorialPart(globalVariables, TutorialPart.PartType.StartWindow);
            theStartWindow.Header = "The Engine Room";
            theStartWindow.Text = "This tutorial will teach you how to repair the zeppelin's machines.";
            tutorial.Add(theStartWindow);
            TutorialPart theHint = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
            theHint.Header = "Turning the pipes";
            theHint.Text = "Left-click a pipe to turn it. Turn the pipes until the power runs all the way from the inlet to the outlet.";
            tutorial.Add(theHint);
            // The last part waits for PuzzleSolved with normal input allowed, so processMouseInput
            // still lets the player turn pieces during the Tutorial state.
            TutorialPart theSolve = new TutorialPart(globalVariables, TutorialPart.PartType.WaitForEvent);
            theSolve.WaitForPuzzleSolved = true;
            theSolve.AllowNormalInput = true;
            tutorial.Add(theSolve);
            // The tutorial listens to PuzzleSolved, so the event raised in rotatePiece completes
            // the tutorial.
            PuzzleSolved += tutorial.GetPuzzleSolvedListener();
        }

        public override void Restart()
        {
            // Restart reloads and rebinds the scene sprites, but the piece sprites are not rebuilt
            // and keep their original positions.
            elementList.Clear();
            loadSpritesFromXML(sceneName);
            bindSprites();
            // Resetting to Init replays the fade-in, the song and the tutorial start.
            State = SceneState.Init;
            base.Restart();
            menu.Reset();
            loadPuzzle();

            tutorial = new Tutorial(globalVariables, this);
            createTutorials();
        }

        /// <summary>
        /// Start fading out.
        /// </summary>
        public void FadeOut()
        {
            blackOverlay.Visible = false;
            blackOverlay.Z = 0.0f;
            blackOverlay.FadeIn(500);
            // Update waits in FadeOut until the overlay is fully faded in, then moves to
            // ChangeScene.
            State = SceneState.FadeOut;
        }

        /// <summary>
        /// Turns a piece, shows the power and ends the level once the route is powered.
        /// </summary>
        private void rotatePiece(int k)
        {
            globalVariables.PlaySound("SFX_BS_Switch-SoundBible.com-350629905");
            // k is mapped to a column and row in the same way as in createPieces.
            puzzle.RotatePiece(k / 6, k % 6);
            updatePieces();

            if (puzzle.Solved)
            {
                globalVariables.PlaySound(getMachineSound());
                // The event is raised only when something has subscribed to it.
                if (PuzzleSolved != null)
                {
                    PuzzleSolved(this, EventArgs.Empty);
                }
                // The level is marked passed on the shared profile entry and saved at once.
                CurrentLevelInfo.State = LevelInfo.LevelState.Passed;
                globalVariables.PlayerProfile.SaveProfile();
                solvedDelay = new TimeSpan(0, 0, 2);
                // The Solved state stops further piece clicks, because processMouseInput acts only
                // in the Scene and Tutorial states.
                State = SceneState.Solved;
            }
        }

        /// <summary>
        /// The sound of the repaired machine.
        /// </summary>
        private string getMachineSound()
        {
            // Each known PuzzleType has its own sound; any other type gets the default sound.
            switch (puzzle.Type)
            {
                case PipePuzzle.PuzzleType.AirPump:
                    return "SFX_BS_Air_machine_NB";
                case PipePuzzle.PuzzleType.Navi:
                    return "SFX_BS_navigator_GB";
                case PipePuzzle.PuzzleType.Generator:
                    return "SFX_BS_generator_hum_Soundjay";
                default:
                    return "SFX_BS_Steam_engine_Soundjay";
            }
        }

        /// <summary>
        /// The wrench while the pieces can be turned, highlighted over the grid.
        /// </summary>
        private void updateCursor()
        {
            string cursor = "defaultCursor";
            // The wrench cursor shows only while the menu is closed and pieces can be turned; over
            // the grid it switches to its highlighted version.
            if (!menu.Active && (State == SceneState.Scene || (State == SceneState.Tutorial && tutorial.AllowNormalInput)))
            {
                cursor = "wrenchCursor";
                if (grid.IsMouseHovering())
                {
                    cursor = "wrenchCursorHL";
                }
            }
            globalVariables.mouseCursor.SetCursor(cursor);
        }

        /// <summary>
        /// Updates the scene and all its elements and objects.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // The overlay and menu are updated on every frame, whatever the state.
            blackOverlay.Update(gameTime);
            menu.Update(gameTime);

            switch (State)
            {
                case SceneState.Init:
                    // Init lasts a single frame: it starts the song and begins fading the overlay
                    // out.
                    globalVariables.PlaySong("engineroom");
                    blackOverlay.Visible = true;
                    blackOverlay.Z = 0.0f;
                    blackOverlay.FadeOut(500);
                    State = SceneState.FadeIn;
                    break;
                case SceneState.FadeIn:
                    if (blackOverlay.IsFadedOut == true)
                    {
                        // Once the fade has finished, the overlay is hidden, the clock opening
                        // animation starts, and the tutorial begins.
                        blackOverlay.Z = 1.0f;
                        blackOverlay.Visible = false;
                        timerClock.Animating = true;
                        globalVariables.PlaySound("SFX_BS_clock_open");
                        tutorial.Start();
                        State = SceneState.Tutorial;
                    }
                    break;
                case SceneState.Tutorial:
                    tutorial.Update(gameTime);
                    // Play starts when the tutorial reports Disabled.
                    if (tutorial.State == Tutorial.TutorialState.Disabled)
                    {
                        State = SceneState.Scene;
                    }
                    break;
                case SceneState.Scene:
                    if (menu.Active == false)
                    {
                        // The clock counts only while the menu is closed.
                        playTime += gameTime.ElapsedGameTime;
                        // The hand stays hidden until the clock's opening animation has stopped.
                        clockHand.Visible = !timerClock.Animating;
                        // The hand turns 6 degrees per second, one full turn per minute; for
                        // example, 15 s gives 90 degrees.
                        clockHand.EulerAngle = (float)playTime.TotalSeconds * 6;
                    }
                    break;
                case SceneState.Solved:
                    solvedDelay -= gameTime.ElapsedGameTime;
                    if (solvedDelay <= TimeSpan.Zero)
                    {
                        // ChangeTo starts the fade-out, so this branch stops running after the
                        // first call.
                        ChangeTo(Game1.GameState.WorldMap);
                    }
                    break;
                case SceneState.FadeOut:
                    if (blackOverlay.IsFadedIn == true)
                    {
                        State = SceneState.ChangeScene;
                    }
                    break;
                case SceneState.ChangeScene:
                    // MainMenu and WorldMap load their scenes; Mechanic restarts this scene in
                    // place. Any other target leaves the scene in ChangeScene.
                    if (nextGameState == Game1.GameState.MainMenu)
                    {
                        globalVariables.game.SceneMan.LoadScene("MainMenu");
                    }
                    if (nextGameState == Game1.GameState.WorldMap)
                    {
                        globalVariables.game.SceneMan.LoadScene("WorldMap");
                    }
                    if (nextGameState == Game1.GameState.Mechanic)
                    {
                        Restart();
                    }
                    break;
            }

            // base.Update runs only while the menu is closed; with the menu open, mouse and
            // keyboard input are still handled here so the menu can respond.
            if (!menu.Active)
            {
                base.Update(gameTime);
            }
            else
            {
                processMouseInput();
                processKeyboardInput();
            }

            // The pieces are kept in their own list, so they are updated here apart from the base
            // update.
            foreach (Sprite piece in pieces)
            {
                piece.Update(gameTime);
            }
            updateCursor();
        }

        /// <summary>
        /// Changes the state of the Scene to another state. The scene will fade before changing.
        /// </summary>
        /// <param name="nextState">The state to fade into after the current state.</param>
        public void ChangeTo(Game1.GameState nextState)
        {
            // Requests made while a fade-out or scene change is already under way are ignored, so
            // the first target requested wins.
            if (State != SceneState.FadeOut && State != SceneState.ChangeScene)
            {
                nextGameState = nextState;
                FadeOut();
            }
        }

        /// <summary>
        /// Displays the scene.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            blackOverlay.Draw(spriteBatch);
            tutorial.Draw(spriteBatch);

            // During Init, only the overlay and the tutorial are drawn.
            if (State != SceneState.Init)
            {
                menu.Draw(spriteBatch);
                foreach (Sprite piece in pieces)
                {
                    piece.Draw(spriteBatch);
                }

                base.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Processes mouse input.
        /// </summary>
        protected override void processMouseInput()
        {
            // In debug mode the mouse events are not assigned here, but the Clicked checks below
            // still run.
            if (DebugMode == false)
            {
                switch (State)
                {
                    case SceneState.Scene:
                        if (menu.Active == false)
                        {
                            // In the Scene state, clicks go to the pieces and the scene sprites
                            // while the menu is closed, and only to the menu while it is open.
                            assignMouseEvents(pieces);
                            assignMouseEvents(elementList);
                        }
                        else
                        {
                            menu.ProcessMouseEvents();
                        }
                        break;
                    case SceneState.Tutorial:
                        tutorial.ProcessMouseEvents();
                        // During the tutorial, pieces receive clicks only when the current part
                        // allows normal input.
                        if (tutorial.AllowNormalInput)
                        {
                            assignMouseEvents(pieces);
                        }
                        break;
                }
            }

            switch (State)
            {
                case SceneState.Scene:
                case SceneState.Tutorial:
                    if (menuButton.Clicked)
                    {
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                        menu.Show();
                    }
                    for (int k = 0; k < pieces.Count; k++)
                    {
                        // The State check matters within a single pass: once a rotation solves the
                        // puzzle, any other clicked pieces are not turned.
                        if (pieces[k].Clicked && State != SceneState.Solved)
                        {
                            rotatePiece(k);
                        }
                    }
                    break;
            }

            base.processMouseInput();
        }

        /// <summary>
        /// Processes keyboard input.
        /// </summary>
        protected override void processKeyboardInput()
        {
            // Escape toggles the menu only in the Scene state, not during the tutorial or the
            // fades.
            if (KeyPressed(Keys.Escape) && State == SceneState.Scene)
            {
                if (menu.Active == false)
                {
                    menu.Show();
                }
                else
                {
                    menu.Hide();
                }
            }

            base.processKeyboardInput();
        }
    }
}
