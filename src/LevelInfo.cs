/*
 * Holds a level's progress state, which starts Locked; the nested enums give grades and lands
 * explicit numeric values, and MechanicLevelInfo adds nothing to the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess {
    public class LevelInfo {
        public enum LevelState {
            Locked,
            Open,
            Passed
        }
        public LevelState State;
        public enum LevelGrades { Open = 0, Ok = 1, Expert = 2 }
        public enum Lands { Forest = 1, Lake = 2, Desert = 3, Tundra = 4, Mountains = 5 }

        public LevelInfo() {
            State = LevelState.Locked;
        }
    }

    public class MechanicLevelInfo : LevelInfo {
        public MechanicLevelInfo() {
        }
    }
}
