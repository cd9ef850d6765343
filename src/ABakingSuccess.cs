/*
 * Holds saved progress for one bakery level and provides a text element that draws a string with
 * its own colour, opacity and depth. The level record starts with every score, upgrade level and
 * flag at zero or false. Text elements chain their constructors so each overload sets the defaults
 * first and then overrides only what it takes.
 */
namespace ABakingSuccess {
    public class BakeryLevelInfo : LevelInfo {
        public BakeryLevelInfo() : base() {
            // The base constructor runs first, so these assignments override anything it sets for
            // these fields.
            topScore = 0;
            grade = 0;
            shopVisited = false;
            land = 0;
            UtensilsLevel = 0;
            SignLevel = 0;
            OvenMittLevel = 0;
            CurtainLevel = 0;
        }

        public int topScore;
        public int grade;
        public bool shopVisited;
        public int land;
        public int UtensilsLevel;
        public int SignLevel;
        public int OvenMittLevel;
        public int CurtainLevel;
    }
}

namespace ABakingSuccess { 
    public class TextElement {
        //===========================================================================
        // Constructor...
        //===========================================================================
        public TextElement(Microsoft.Xna.Framework.Graphics.SpriteFont font) {
            this.font = font;
            this.TextColor = Microsoft.Xna.Framework.Color.Black;
            this.Z = 0.1f;
            // This goes through the Alpha setter, so the text starts fully opaque.
            this.Alpha = 0xff;
            this.Visible = true;
            this.Position = Microsoft.Xna.Framework.Vector2.Zero;
        }

        public TextElement(Microsoft.Xna.Framework.Graphics.SpriteFont font, string text)
            : this(font) {
            // Each overload calls the shorter one first, so font, colour, depth, alpha and
            // visibility keep their defaults unless a later overload replaces them.
            this.Text = text;
        }

        public TextElement(Microsoft.Xna.Framework.Graphics.SpriteFont font, string text, Microsoft.Xna.Framework.Vector2 position)
            : this(font, text) {
            this.Position = position;
        }

        public TextElement(Microsoft.Xna.Framework.Graphics.SpriteFont font, string text, Microsoft.Xna.Framework.Vector2 position, bool visible)
            : this(font, text, position) {
            this.Visible = visible;
        }

        //===========================================================================
        // Private members...
        //===========================================================================
        private Microsoft.Xna.Framework.Graphics.SpriteFont font;
        /// <summary>
        /// Opacity is stored as a byte and set only through Alpha, which clamps it to 0–255.
        /// </summary>
        byte alpha;

        //===========================================================================
        // Public members...
        //===========================================================================
        public int Alpha {
            get { 
                return this.alpha; 
            }
            set { 
                // Out-of-range values are clamped, not wrapped: 300 becomes 255, -5 becomes 0, and
                // 128 stays 128.
                if (value > 0x0ff) { this.alpha = 0xff; } 
                else if (value < 0) { this.alpha = 0; } 
                else { this.alpha = (byte)value; } 
            }
        }

        public string Text;
        
        public Microsoft.Xna.Framework.Vector2 Position;

        public float Z;

        public bool Visible;

        public Microsoft.Xna.Framework.Color TextColor;

        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch) {
            if (this.Visible) {
                // The colour is rebuilt from TextColor's RGB with the stored alpha, so TextColor's
                // own alpha is ignored. Z is the layer depth, with no rotation, zero origin and
                // scale 1.
                spriteBatch.DrawString(this.font,
                    this.Text, 
                    this.Position, 
                    new Microsoft.Xna.Framework.Color(
                        this.TextColor.R, 
                        this.TextColor.G, 
                        this.TextColor.B, 
                        this.alpha), 0, 
                    Microsoft.Xna.Framework.Vector2.Zero, 
                    1f, 
                    Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 
                    this.Z);
            }
        }
        /// <summary>
        /// Update has no per-frame behaviour; the element changes only when its public fields are
        /// set.
        /// </summary>
        public void Update(Microsoft.Xna.Framework.GameTime gameTime) {

        }
    }
}
