/*
 * Tests the engine-room pipe puzzle in two ways. Most tests drive the real game through
 * GameProcess.Run, with scripts whose yielded conditions are polled once a frame. The rest build
 * PipePuzzle objects directly, with no game running. The game tests read the scene's private
 * "puzzle" and "pieces" members by name. They set a piece's Clicked flag and let the next frame's
 * update act on it. The grid is 6 by 6, and the piece at x, y is Pieces[x * 6 + y].
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ABakingSuccess;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ABakingSuccess.Tests
{
    public class EngineRoomTests
    {
        /// <summary>Main menu, a player, then the engine room level as the world map's Start opens it.</summary>
        private static IEnumerable<Func<bool>> ToEngineRoom(GameHost h, int index)
        {
            foreach (Func<bool> step in h.ToMainMenu()) yield return step;
            h.G.PlayerProfile.AddPlayer("Reid");
            h.G.PlayerProfile.SetCurrentPlayer("Reid");
            // The level index must be set before LoadScene, because the Mechanic scene reads it
            // while loading.
            h.G.CurrentMechanicLevelIndex = index;
            h.SceneMan.LoadScene("Mechanic");
            yield return h.SceneIs<MechanicScene>();
        }

        /// <summary>
        /// These members are found by reflection, so renaming "puzzle" or "pieces" in the scene
        /// fails every game test here at run time.
        /// </summary>
        private static PipePuzzle Puzzle(GameHost h) { return GameHost.Get<PipePuzzle>(h.Scene, "puzzle"); }
        private static List<Sprite> Pieces(GameHost h) { return GameHost.Get<List<Sprite>>(h.Scene, "pieces"); }

        private static string PieceImage(PipePuzzle p, int x, int y)
        {
            // For example, piece 5 with power 1 gives "egr_pipe_5_on", and the same piece
            // unpowered gives "egr_pipe_5".
            return "egr_pipe_" + p.GridPieces[x, y] + (p.GridPower[x, y] == 1 ? "_on" : "");
        }

        [Fact]
        public void OpensWithAPuzzleFromARouteOfTheLevelsModeAndTheWrenchOverTheGrid()
        {
            GameProcess.Run(Opens);
        }

        private IEnumerable<Func<bool>> Opens(GameHost h)
        {
            foreach (Func<bool> step in ToEngineRoom(h, 1)) yield return step;
            yield return () => GameHost.StateOf(h.Scene) == "Scene";
            PipePuzzle p = Puzzle(h);
            Assert.Equal(PipePuzzle.PuzzleMode.Horizontal, p.Mode);
            Assert.Contains(p.Route, h.G.HorizontalRoutes);
            Assert.True(h.Sprite("horizontalInlet").Visible);
            Assert.False(h.Sprite("verticalInlet").Visible);
            // k / 6 is x and k % 6 is y, so k = 13 checks cell (2, 1) against Pieces[13].
            for (int k = 0; k < 36; k++)
                Assert.Equal(PieceImage(p, k / 6, k % 6), Pieces(h)[k].TextureName);
            Sprite grid = h.Sprite("grid");
            // The grid is moved around the pointer instead of moving the pointer. With the grid 10
            // px up and left of it the cursor must be highlighted, and with the grid 10 px down
            // and right it must not.
            Vector2 mouse = new Vector2(Mouse.GetState().X, Mouse.GetState().Y);
            grid.Position = mouse - new Vector2(10, 10);
            // Frames(2) holds only on its third poll, so the scene gets two updates before the
            // cursor is checked.
            yield return h.Frames(2);
            Assert.Equal("wrenchCursorHL", h.G.mouseCursor.Name);
            grid.Position = mouse + new Vector2(10, 10);
            yield return h.Frames(2);
            Assert.Equal("wrenchCursor", h.G.mouseCursor.Name);
        }

        [Fact]
        public void AClickOnAPieceRotatesItAndThePowerIsTracedAgain()
        {
            GameProcess.Run(Rotates);
        }

        private IEnumerable<Func<bool>> Rotates(GameHost h)
        {
            foreach (Func<bool> step in ToEngineRoom(h, 2)) yield return step;
            yield return () => GameHost.StateOf(h.Scene) == "Scene";
            PipePuzzle p = Puzzle(h);
            Point start = p.Route[0];
            // This is the rotation table, indexed by the current piece. Pieces 0 and 1 stay the
            // same, 2, 4, 3 and 5 turn in a cycle of four, and 6 and 7 swap.
            int[] next = { 0, 1, 4, 5, 3, 2, 7, 6 };
            HashSet<int> powers = new HashSet<int>();
            for (int i = 0; i < 4; i++)
            {
                int before = p.GridPieces[start.X, start.Y];
                Pieces(h)[start.X * 6 + start.Y].Clicked = true;
                yield return h.Frames(1);
                int piece = p.GridPieces[start.X, start.Y];
                Assert.Equal(next[before], piece);
                // The start cell is powered only when it holds piece 3, 4 or 7.
                Assert.Equal(piece == 3 || piece == 4 || piece == 7 ? 1 : 0, p.GridPower[start.X, start.Y]);
                Assert.Equal(PieceImage(p, start.X, start.Y), Pieces(h)[start.X * 6 + start.Y].TextureName);
                powers.Add(p.GridPower[start.X, start.Y]);
            }
            // Four clicks walk a whole corner cycle (2, 4, 3, 5) or two full straight swaps (6,
            // 7), so both power values must appear. A start piece of 0 or 1 would never change and
            // would fail this check.
            Assert.Equal(2, powers.Count);
        }

        [Fact]
        public void SolvingSavesPassedTellsTheTutorialAndReturnsToTheWorldMap()
        {
            GameProcess.Run(Solves, after: h =>
            {
                XmlDocument profile = new XmlDocument();
                profile.Load(h.ProfilePath);
                XmlElement level = (XmlElement)profile.SelectSingleNode("/Profiles/Players/Player[@Name='Reid']/MechanicLevels/Level");
                Assert.Equal("Passed", level.GetAttribute("State"));
            });
        }

        private IEnumerable<Func<bool>> Solves(GameHost h)
        {
            foreach (Func<bool> step in ToEngineRoom(h, 0)) yield return step;
            Tutorial tutorial = GameHost.Get<Tutorial>(h.Scene, "tutorial");
            // Level 0 opens its tutorial. Its start window and first message are passed by
            // flagging each button and running the tutorial's own mouse pass directly.
            foreach (string button in new[] { "tutorialStartWindowPlayButton", "tutorialMessageWindowOkButton" })
            {
                yield return () => tutorial.State == Tutorial.TutorialState.Waiting;
                GameHost.Get<Sprite>(tutorial, button).Clicked = true;
                GameHost.Call(tutorial, "ProcessMouseEvents");
            }
            yield return () => tutorial.State == Tutorial.TutorialState.Waiting && tutorial.CurrentPart.WaitForPuzzleSolved;
            PipePuzzle p = Puzzle(h);
            // A second puzzle with the same route, mode and type is solved to give the piece each
            // route cell must show.
            PipePuzzle target = new PipePuzzle(new Random());
            target.Init(p.Route, p.Mode, p.Type);
            target.Solve();
            foreach (Point c in p.Route)
            {
                // Each click rotates the piece once and is given one frame. The loop stops once
                // Solved holds, so no click lands after the puzzle is finished.
                while (!p.Solved && p.GridPieces[c.X, c.Y] != target.GridPieces[c.X, c.Y])
                {
                    Pieces(h)[c.X * 6 + c.Y].Clicked = true;
                    yield return h.Frames(1);
                }
            }
            Assert.True(p.Solved);
            Assert.Equal(Tutorial.TutorialState.Disabled, tutorial.State);
            // This checks the profile in memory. The after check reads the saved file once the
            // game has exited and expects the first Level element of Reid's MechanicLevels to be
            // Passed.
            Assert.Equal(LevelInfo.LevelState.Passed, h.G.PlayerProfile.MechanicData[0].State);
            yield return h.SceneIs<WorldMapScene>();
        }

        [Fact]
        public void ItsGameMenuRestartsWithANewPuzzleSavesOnOkAndGoesToTheMainMenu()
        {
            GameProcess.Run(Menu);
        }

        private IEnumerable<Func<bool>> Menu(GameHost h)
        {
            foreach (Func<bool> step in ToEngineRoom(h, 1)) yield return step;
            yield return () => GameHost.StateOf(h.Scene) == "Scene";
            GameMenu menu = GameHost.Get<GameMenu>(h.Scene, "menu");
            PipePuzzle first = Puzzle(h);
            // Each pass opens the menu with menuButton and waits until it is active before
            // flagging one of its buttons.
            foreach (string button in new[] { "optionsRestartLevelButton", "optionsOkButton", "optionsMainMenuButton" })
            {
                h.Click("menuButton");
                yield return () => menu.Active;
                GameHost.Get<Sprite>(menu, button).Clicked = true;
                GameHost.Call(menu, "ProcessMouseEvents");
                if (button == "optionsRestartLevelButton")
                {
                    // Restart must replace the puzzle object, which is why the check compares
                    // references. It also waits for the scene to come back to its "Scene" state.
                    yield return () => Puzzle(h) != first && GameHost.StateOf(h.Scene) == "Scene";
                    Assert.Contains(Puzzle(h).Route, h.G.HorizontalRoutes);
                }
                // The menu closes after Restart and OK, but is still active after the main-menu
                // button while the scene changes.
                Assert.Equal(button == "optionsMainMenuButton", menu.Active);
            }
            yield return h.SceneIs<MainMenuScene>();
        }

        /// <summary>The routes DynamicContent.xml holds, by mode.</summary>
        private static IEnumerable<object[]> Routes()
        {
            XmlDocument xml = new XmlDocument();
            // This reads the copy in the test output folder, not the sandbox copy the game loads.
            xml.Load(Path.Combine(AppContext.BaseDirectory, "Content", "DynamicContent.xml"));
            foreach (PipePuzzle.PuzzleMode mode in new[] { PipePuzzle.PuzzleMode.Vertical, PipePuzzle.PuzzleMode.Horizontal })
                foreach (XmlNode route in xml.DocumentElement[mode + "Routes"].ChildNodes)
                    yield return new object[] { mode, route.ChildNodes.Cast<XmlElement>()
                        .Select(e => new Point(int.Parse(e.GetAttribute("X")), int.Parse(e.GetAttribute("Y")))).ToList() };
        }

        [Fact]
        public void ContentRoutesRunFromTheModesStartToItsEndAndScrambledCanBeSolvedByRotation()
        {
            foreach (object[] r in Routes())
            {
                PipePuzzle.PuzzleMode mode = (PipePuzzle.PuzzleMode)r[0];
                List<Point> route = (List<Point>)r[1];
                bool vertical = mode == PipePuzzle.PuzzleMode.Vertical;
                // A vertical route must run from (3, 0) to (2, 5), and a horizontal one from (0,
                // 2) to (5, 3).
                Assert.Equal(vertical ? new Point(3, 0) : new Point(0, 2), route[0]);
                Assert.Equal(vertical ? new Point(2, 5) : new Point(5, 3), route[route.Count - 1]);
                for (int seed = 0; seed < 20; seed++)
                {
                    // Both puzzles get the same seed and the same Init, so they start from the
                    // same scramble before target is solved.
                    PipePuzzle p = new PipePuzzle(new Random(seed)), target = new PipePuzzle(new Random(seed));
                    p.Init(route, mode, PipePuzzle.PuzzleType.SteamEngine);
                    target.Init(route, mode, PipePuzzle.PuzzleType.SteamEngine);
                    target.Solve();
                    foreach (Point c in route)
                        for (int i = 0; i < 3 && p.GridPieces[c.X, c.Y] != target.GridPieces[c.X, c.Y]; i++)
                            p.RotatePiece(c.X, c.Y);
                    Assert.True(p.Solved, mode + " route, seed " + seed);
                }
            }
        }

        [Fact]
        public void RotationTurnsCornersAndStraightsAQuarterAndLeavesTheCross()
        {
            PipePuzzle p = new PipePuzzle(new Random(1));
            // The first route comes from the Vertical block, which Routes reads first. Cell (0, 5)
            // is then overwritten with each piece from 1 to 7.
            p.Init((List<Point>)Routes().First()[1], PipePuzzle.PuzzleMode.Vertical, PipePuzzle.PuzzleType.Navi);
            int[] next = { 0, 1, 4, 5, 3, 2, 7, 6 };
            for (int piece = 1; piece <= 7; piece++)
            {
                p.GridPieces[0, 5] = piece;
                p.RotatePiece(0, 5);
                Assert.Equal(next[piece], p.GridPieces[0, 5]);
            }
        }

        /// <summary>
        /// This route enters the end cell (5, 3) from (5, 4) rather than from (4, 3) beside it.
        /// </summary>
        private static readonly List<Point> EndFromBelow = new List<Point>
        {
            new Point(0, 2), new Point(1, 2), new Point(2, 2), new Point(3, 2), new Point(4, 2),
            new Point(4, 3), new Point(4, 4), new Point(5, 4), new Point(5, 3)
        };

        [Fact]
        public void PowerIsTracedFromTheInletAlongAlignedPiecesAndSolvedOnlyWhenTheEndOpensOutward()
        {
            PipePuzzle p = new PipePuzzle(new Random(3));
            p.Init(EndFromBelow, PipePuzzle.PuzzleMode.Horizontal, PipePuzzle.PuzzleType.Generator);
            p.Solve();
            Assert.True(p.Solved);
            Assert.All(EndFromBelow, c => Assert.Equal(1, p.GridPower[c.X, c.Y]));

            // One rotation of (4, 3) cuts the power to the end, and a second one restores it. In
            // the table only pieces 6 and 7 return in two turns while changing on one, so that
            // cell holds a straight.
            p.RotatePiece(4, 3);
            Assert.Equal(0, p.GridPower[5, 3]);
            Assert.False(p.Solved);
            p.RotatePiece(4, 3);
            Assert.True(p.Solved);

            Assert.Equal(5, p.GridPieces[5, 3]);
            // Piece 5 rotates to 2, which is still powered from below but no longer solves the
            // puzzle.
            p.RotatePiece(5, 3);
            Assert.Equal(1, p.GridPower[5, 3]);
            Assert.False(p.Solved);
        }
    }
}
