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

        public LevelInfo() {
            State = LevelState.Locked;
        }
    }

    public class MechanicLevelInfo : LevelInfo {
        public MechanicLevelInfo() {
        }
    }
}
