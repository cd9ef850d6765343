/*
 * Models a 6-by-6 pipe-rotation puzzle held in two parallel grids indexed [x, y], with y growing
 * downward. Init fills every cell with a random piece, overwrites the cells of the supplied route
 * with pieces that join it end to end, then turns every cell at random so the player has to rotate
 * pieces back. After every rotation, power is recomputed by a flood fill from a fixed entry cell.
 * Solved reads that result and checks that it reaches a fixed exit cell whose piece opens outward.
 * Init must run before Solve, RotatePiece or Solved give meaningful results.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace ABakingSuccess
{
    public class PipePuzzle
    {
        public enum PuzzleMode
        {
            Vertical, Horizontal
        }
        /// <summary>
        /// Chooses the entry and exit cells in Init and which outward opening isRoutePowered
        /// demands at the exit.
        /// </summary>
        public PuzzleMode Mode;

        public enum PuzzleType
        {
            AirPump, Navi, Generator, SteamEngine
        }
        public PuzzleType Type;

        /// <summary>
        /// Cells in order from entry to exit. layRoute reads route[1] for the first cell, so it
        /// needs at least two points.
        /// </summary>
        public List<Point> Route;
        private Point startPoint;
        private Point endPoint;

        /// <summary>
        /// Piece codes as the matching code treats them: 1 opens on all four sides, 2 left-bottom,
        /// 3 right-top, 4 left-top, 5 right-bottom, 6 left-right, 7 top-bottom.
        /// </summary>
        private int[,] gridPieces;
        /// <summary>
        /// 1 marks a cell reached by the flood fill, 0 one that is not; it is fully rebuilt by
        /// updatePower.
        /// </summary>
        private int[,] gridPower;

        Random rnd;

        /// <summary>
        /// Computed on each read from the current gridPower, so it reflects the latest rotation.
        /// Before Init both grids are all zero, so it is false.
        /// </summary>
        public bool Solved
        {
            get 
            {
                return isRoutePowered();
            }
        }

        /// <summary>
        /// Returns the live array rather than a copy, so writes by a caller change the puzzle
        /// without recomputing power.
        /// </summary>
        public int[,] GridPieces
        {
            get
            {
                return gridPieces;
            }
        }

        public int[,] GridPower
        {
            get
            {
                return gridPower;
            }
        }

        /// <summary>
        /// Both grids start all zero; the shared Random is kept for randomizePieces and
        /// scramblePipes.
        /// </summary>
        public PipePuzzle(Random rnd)
        {
            this.rnd = rnd;

            gridPieces = new int[6, 6];
            gridPower = new int[6, 6];
        }

        /// <summary>
        /// Writes the route's original unrotated pieces back over the player's rotations, then
        /// refloods so Solved becomes true.
        /// </summary>
        public void Solve()
        {
            layRoute(Route);
            updatePower();
        }

        public void Init(List<Point> route, PuzzleMode mode, PuzzleType type)
        {
            Route = route;
            Mode = mode;
            Type = type;

            // Vertical runs from (3,0) on the top edge to (2,5) on the bottom; Horizontal runs
            // from (0,2) on the left edge to (5,3) on the right.
            if (Mode == PuzzleMode.Vertical)
            {
                startPoint = new Point(3, 0);
                endPoint = new Point(2, 5);
            }
            else
            {
                startPoint = new Point(0, 2);
                endPoint = new Point(5, 3);
            }

            // Order matters: random fill first so layRoute can overwrite the route cells, then
            // scrambling so the route is hidden too. Power is recomputed last from the final
            // layout.
            randomizePieces();
            layRoute(Route);
            scramblePipes();

            updatePower();
        }

        /// <summary>
        /// Clears all power, then floods from the entry cell if its piece opens toward the outer
        /// edge; if not, nothing is powered.
        /// </summary>
        private void updatePower()
        {
            for (int i = 0; i < 6; i++)
                for (int j = 0; j < 6; j++)
                    gridPower[i, j] = 0;

            for (int i = 0; i < 6; i++)
                for (int j = 0; j < 6; j++)
                {
                    // Only the entry cell is tested. Once it is powered, setPower returns at once
                    // on the later passes because the cell is already marked.
                    if (isPipePowered(startPoint.X, startPoint.Y))
                        setPower(startPoint.X, startPoint.Y, 0);
                }
        }

        /// <summary>
        /// Recursive flood fill. A cell is marked before its neighbours are visited, so loops of
        /// connected pipes end instead of recursing forever.
        /// </summary>
        private void setPower(int i, int j, int control)
        {
            if (gridPower[i, j] == 0)
                gridPower[i, j] = 1;
            else
                return;

            // control caps recursion depth at 35. It is pre-incremented per branch, so siblings
            // get rising values: from control 0, the up, down, left and right calls receive 1, 2,
            // 3 and 4 if all four are taken.
            if (control < 35)
            {
                if (i != 0 &&
                    gridPower[i - 1, j] == 0 && arePipesAligned(i, j, i - 1, j))
                    setPower(i - 1, j, ++control);

                if (i != 5 &&
                    arePipesAligned(i, j, i + 1, j) && gridPower[i + 1, j] == 0)
                    setPower(i + 1, j, ++control);

                if (j != 0 &&
                    arePipesAligned(i, j, i, j - 1) && gridPower[i, j - 1] == 0)
                    setPower(i, j - 1, ++control);

                if (j != 5 &&
                    arePipesAligned(i, j, i, j + 1) && gridPower[i, j + 1] == 0)
                    setPower(i, j + 1, ++control);
            }
        }

        /// <summary>
        /// Each of the four fixed edge cells counts as fed when its piece opens outward: (3,0)
        /// needs a top opening (7,1,3,4), (0,2) a left one (2,1,4,6), (5,3) a right one (1,3,5,6)
        /// and (2,5) a bottom one (2,1,5,7).
        /// </summary>
        private bool isPipePowered(int i, int j)
        {
            if (i == 3 && j == 0)
            {
                switch (gridPieces[i, j])
                {
                    case 7:
                    case 1:
                    case 3:
                    case 4:
                        return true;
                }
            }
            if (i == 0 && j == 2)
            {
                switch (gridPieces[i, j])
                {
                    case 2:
                    case 1:
                    case 4:
                    case 6:
                        return true;
                }
            }
            if (i == 5 && j == 3)
            {
                switch (gridPieces[i, j])
                {
                    case 1:
                    case 3:
                    case 5:
                    case 6:
                        return true;
                }
            }
            if (i == 2 && j == 5)
            {
                switch (gridPieces[i, j])
                {
                    case 2:
                    case 1:
                    case 5:
                    case 7:
                        return true;
                }
            }

            // Otherwise the cell is fed by a neighbour that is already powered and joined to it.
            if (i != 1 && i != 0 && gridPower[i - 1, j] == 1 &&
                arePipesAligned(i, j, i - 1, j))
                return true;

            if (i != 4 && i != 5 && gridPower[i + 1, j] == 1 &&
                arePipesAligned(i, j, i + 1, j))
                return true;

            if (j != 1 && j != 0 && gridPower[i, j - 1] == 1 &&
                arePipesAligned(i, j, i, j - 1))
                return true;

            if (j != 4 && j != 5 && gridPower[i, j + 1] == 1 &&
                arePipesAligned(i, j, i, j + 1))
                return true;

            return false;
        }

        /// <summary>
        /// Power at both endpoints is not enough; the exit piece must also open off the grid. For
        /// example, a powered 6 at (2,5) in Vertical mode fails because it has no bottom opening.
        /// </summary>
        private bool isRoutePowered()
        {
            if (gridPower[startPoint.X, startPoint.Y] == 1 &&
                gridPower[endPoint.X, endPoint.Y] == 1)
            {
                if (Mode == PuzzleMode.Vertical)
                {
                    if (gridPieces[2, 5] == 1 || gridPieces[2, 5] == 2 ||
                        gridPieces[2, 5] == 5 || gridPieces[2, 5] == 7)
                        return true;
                }
                else
                {
                    if (gridPieces[5, 3] == 1 || gridPieces[5, 3] == 3 ||
                        gridPieces[5, 3] == 5 || gridPieces[5, 3] == 6)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the first cell has an opening facing the second and the second has one facing
        /// back. For example, p1 at (2,0) holding 4 (left-top) and p2 at (1,0) holding 6
        /// (left-right) match in the first block, since 6 opens right and 4 opens left.
        /// </summary>
        private bool arePipesAligned(int p1x, int p1y, int p2x, int p2y)
        {
            int p1 = gridPieces[p1x, p1y];
            int p2 = gridPieces[p2x, p2y];

            // p2 is to the left, so p2 must open right (3,5,6 or 1) and p1 must open left.
            if (p1x > p2x)
            {
                switch (p2)
                {
                    case 7:
                        break;
                    case 1:
                        if (p1 == 1 || p1 == 2 || p1 == 4 || p1 == 6)
                            return true;
                        break;
                    case 3:
                        if (p1 == 1 || p1 == 2 || p1 == 4 || p1 == 6)
                            return true;
                        break;
                    case 5:
                        if (p1 == 1 || p1 == 2 || p1 == 4 || p1 == 6)
                            return true;
                        break;
                    case 6:
                        if (p1 == 1 || p1 == 2 || p1 == 4 || p1 == 6)
                            return true;
                        break;
                }
            }
            // p2 is to the right, so p2 must open left (2,4,6 or 1) and p1 must open right.
            if (p1x < p2x)
            {
                switch (p2)
                {
                    case 7:
                        break;
                    case 1:
                        if (p1 == 1 || p1 == 3 || p1 == 5 || p1 == 6)
                            return true;
                        break;
                    case 2:
                        if (p1 == 1 || p1 == 3 || p1 == 5 || p1 == 6)
                            return true;
                        break;
                    case 4:
                        if (p1 == 1 || p1 == 3 || p1 == 5 || p1 == 6)
                            return true;
                        break;
                    case 6:
                        if (p1 == 1 || p1 == 3 || p1 == 5 || p1 == 6)
                            return true;
                        break;
                }
            }

            // p2 is below, so p2 must open at the top (3,4,7 or 1) and p1 at the bottom.
            if (p1y < p2y)
            {
                switch (p2)
                {
                    case 1:
                        if (p1 == 1 || p1 == 2 || p1 == 5 || p1 == 7)
                            return true;
                        break;
                    case 3:
                        if (p1 == 1 || p1 == 2 || p1 == 5 || p1 == 7)
                            return true;
                        break;
                    case 4:
                        if (p1 == 1 || p1 == 2 || p1 == 5 || p1 == 7)
                            return true;
                        break;
                    case 7:
                        if (p1 == 1 || p1 == 2 || p1 == 5 || p1 == 7)
                            return true;
                        break;
                }
            }
            // p2 is above, so p2 must open at the bottom (2,5,7 or 1) and p1 at the top.
            if (p1y > p2y)
            {
                switch (p2)
                {
                    case 1:
                        if (p1 == 1 || p1 == 3 || p1 == 4 || p1 == 7)
                            return true;
                        break;
                    case 2:
                        if (p1 == 1 || p1 == 3 || p1 == 4 || p1 == 7)
                            return true;
                        break;
                    case 5:
                        if (p1 == 1 || p1 == 3 || p1 == 4 || p1 == 7)
                            return true;
                        break;
                    case 7:
                        if (p1 == 1 || p1 == 3 || p1 == 4 || p1 == 7)
                            return true;
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Rotates each cell, route cells included. The loop bound calls rnd.Next(1, 5) again on
        /// every pass, and each RotatePiece also reruns the flood fill.
        /// </summary>
        private void scramblePipes()
        {
            for (int x = 0; x < 6; x++)
            {
                for (int y = 0; y < 6; y++)
                {
                    for (int i = 0; i < rnd.Next(1, 5); i++)
                        RotatePiece(x, y);
                }
            }
        }

        /// <summary>
        /// Turns a piece a quarter clockwise: corners cycle 2→4→3→5→2, straights swap 6↔7, and 1
        /// stays unchanged. Power is recomputed each time so gridPower always matches the grid.
        /// </summary>
        public void RotatePiece(int i, int j)
        {
            switch (gridPieces[i, j])
            {
                case 2:
                    gridPieces[i, j] = 4;
                    break;
                case 3:
                    gridPieces[i, j] = 5;
                    break;
                case 4:
                    gridPieces[i, j] = 3;
                    break;
                case 5:
                    gridPieces[i, j] = 2;
                    break;
                case 6:
                    gridPieces[i, j] = 7;
                    break;
                case 7:
                    gridPieces[i, j] = 6;
                    break;
            }
            updatePower();
        }

        private void randomizePieces()
        {
            // Next(1, 8) yields codes 1 to 7.
            for (int i = 0; i < 6; i++)
                for (int j = 0; j < 6; j++)
                    gridPieces[i, j] = rnd.Next(1, 8);
        }

        /// <summary>
        /// The first cell's previous point and the last cell's next point lie just off the grid,
        /// above or left of the start and below or right of the end. This makes the end pieces open
        /// toward the edge that isPipePowered and isRoutePowered test.
        /// </summary>
        private void layRoute(List<Point> route)
        {
            for (int i = 0; i < route.Count; i++)
            {
                if (i == 0)
                {
                    Point cur = route[i];
                    Point prev;
                    if (Mode == PuzzleMode.Vertical)
                        prev = new Point(cur.X, cur.Y - 1);
                    else
                        prev = new Point(cur.X - 1, cur.Y);
                    Point next = route[i + 1];
                    setGridPiece(cur, getRoutePiece(prev, cur, next));
                }
                else if (i < route.Count - 1)
                {
                    Point cur = route[i];
                    Point prev = route[i - 1];
                    Point next = route[i + 1];
                    setGridPiece(cur, getRoutePiece(prev, cur, next));
                }
                else
                {
                    Point cur = route[i];
                    Point prev = route[i - 1];
                    Point next;
                    if (Mode == PuzzleMode.Vertical)
                        next = new Point(cur.X, cur.Y + 1);
                    else
                        next = new Point(cur.X + 1, cur.Y);
                    setGridPiece(cur, getRoutePiece(prev, cur, next));
                }
            }
        }

        /// <summary>
        /// Converts the directions toward the previous and next cells into a piece code. For
        /// example, in Vertical mode the first cell (3,0) gets previous (3,-1) and next (3,1),
        /// giving "top" and "bottom" and returning 7.
        /// </summary>
        private int getRoutePiece(Point previous, Point current, Point next)
        {
            string P = "", N = "";

            // X differences are checked before Y, so a diagonal neighbour is read as left or
            // right.
            if (previous.X < current.X)
                P = "left";
            else if (previous.X > current.X)
                P = "right";
            else if (previous.Y < current.Y)
                P = "top";
            else if (previous.Y > current.Y)
                P = "bottom";

            if (next.X < current.X)
                N = "left";
            else if (next.X > current.X)
                N = "right";
            else if (next.Y < current.Y)
                N = "top";
            else if (next.Y > current.Y)
                N = "bottom";

            switch (P)
            {
                case "left":
                    if (N == "right")
                        return 6;
                    if (N == "top")
                        return 4;
                    if (N == "bottom")
                        return 2;
                    break;
                case "right":
                    if (N == "left")
                        return 6;
                    if (N == "top")
                        return 3;
                    if (N == "bottom")
                        return 5;
                    break;
                case "top":
                    if (N == "right")
                        return 3;
                    if (N == "left")
                        return 4;
                    if (N == "bottom")
                        return 7;
                    break;
                case "bottom":
                    if (N == "right")
                        return 5;
                    if (N == "top")
                        return 7;
                    if (N == "left")
                        return 2;
                    break;
            }

            // Reached when both directions are equal, neither is set, or the points coincide. The
            // -1 is then stored as the cell's piece, and no alignment or rotation case matches it.
            return -1;
        }

        /// <summary>
        /// Writes the piece without range checks, so a route point outside 0 to 5 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void setGridPiece(Point gridPoint, int piece)
        {
            gridPieces[gridPoint.X, gridPoint.Y] = piece;
        }
    }
}
