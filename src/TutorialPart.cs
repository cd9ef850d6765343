/*
 * Describes one step of a tutorial: its kind, the header, text and arrow position to show, flags
 * naming the event or input the step waits for, an optional function to run, and a wait time.
 * Apart from the arrow helpers and two property setters, the class only stores this data.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess {
    public class TutorialPart {
        Global globalVariables;
        public PartType Type;
        public bool WaitForDoughMachineReady = false;
        public bool WaitForOvenReady = false;
        public bool WaitForRightClick = false;
        public bool WaitForRecipeHover = false;
        public bool recipeHover = false;
        public bool WaitForRecipeHoverOff = false;
        public bool recipeHoverOff = false;
        public bool WaitForPuzzleSolved = false;
        public bool SpecialBoxPosition = false;
        public bool WaitForCoffeeReady = false;
        public bool WaitForDeepFrierReady = false;
        public bool WaitForBreadCut = false;
        public bool WaitForFryingPanReady = false;
        public bool HideArrow = false;
        public bool AllowNormalInput = false;
        private ExecuteFunctionDelegate executeFunction;
        public delegate void ExecuteFunctionDelegate();
        /// <summary>
        /// Setting the function keeps IsSpawnFunctionSet in step: true for any non-null delegate
        /// and false for null.
        /// </summary>
        public ExecuteFunctionDelegate ExecuteFunction { 
            get { return executeFunction; }
            set {
                executeFunction = value;
                if (value != null) {
                    IsSpawnFunctionSet = true;
                } else {
                    IsSpawnFunctionSet = false;
                }
            }
        }

        public bool IsSpawnFunctionSet = false;
        public string Header;
        public string Text;
        public Vector2 ArrowLocation;
        public Vector2 BoxPosition;
        public Sprite clickSprite;
        public bool RightClick = false;

        public Item orderItem;

        public enum PartType {
            StartWindow,
            MessageWindow,
            Textbox,
            Textbox2,
            WaitTimer,
            ExecuteFunction,
            WaitForEvent
        }

        public TutorialPart(Global globalVariables, PartType Type) {
            this.globalVariables = globalVariables;
            this.Type = Type;
        }

        TimeSpan _WaitTime;
        /// <summary>
        /// Setting the wait also copies it into r_WaitTime, so r_WaitTime restarts at the full wait
        /// whenever a wait is assigned.
        /// </summary>
        public TimeSpan WaitTime {
            get { return _WaitTime; }
            set {
                _WaitTime = value;
                r_WaitTime = value;
            }
        }

        public TimeSpan r_WaitTime;

        /// <summary>
        /// Places the arrow above the sprite, 20 left of its horizontal centre and 45 above its
        /// top: a sprite at (100, 200) with width 80 gives (120, 155).
        /// </summary>
        public void PointArrowAt(Sprite sprite) {
            int x = (int)sprite.Position.X + sprite.Width / 2 - 20;
            int y = (int)sprite.Position.Y - 35 - 10;
            ArrowLocation = new Vector2(x, y);
        }

        /// <summary>
        /// Same x as PointArrowAt, but y is 35 above the sprite's vertical centre: a height of 60
        /// at y 200 gives 195.
        /// </summary>
        public void PointArrowAtCenter(Sprite sprite) {
            int x = (int)sprite.Position.X + sprite.Width / 2 - 20;
            int y = (int)sprite.Position.Y + sprite.Height / 2 - 35;
            ArrowLocation = new Vector2(x, y);
        }

        public void bindSprites() {
        }

        public void ProcessClick() {
        }

        public void Update(GameTime gameTime) {
        }

        public void Draw(SpriteBatch spriteBatch) {
        }

        public void Reset() {
        }
    }
}
