/*
 * Manages a dipping bowl that turns a held bread slice into raw French toast, then hands the toast
 * back or sends it to a frying pan. A left click with a slice starts the dip animation and puts
 * the bowl in its animating state, during which further left clicks are ignored. Update watches
 * for the animation to stop and only then places the toast in the bowl. A left click with an empty
 * hand picks the toast up. A right click flies it, through the bakery scene, to the first frying
 * pan that can take it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess {
    public class BatterBowl {
        Sprite bowl;
        Sprite breadDipAnim;

        /// <summary>
        /// Item currently sitting in the bowl; null means the bowl is empty, which HasItem reports.
        /// </summary>
        Item bowlItem;

        public bool CanClick { get {
                if (State == BowlState.Ready) {
                    return true;
                } else {
                    return false;
                }
            }
        }

        public bool HasItem { get { 
                if (bowlItem != null) {
                    return true;
                } else {
                    return false;
                }
            }
        }

        enum BowlState {
            Ready,
            Animating
        }

        BowlState State;

        BakeryScene Bakery;
        Global globalVariables;

        public BatterBowl(Global globalVariables, BakeryScene Bakery) {
            this.globalVariables = globalVariables;
            State = BowlState.Ready;
            bowlItem = null;
            this.Bakery = Bakery;
        }

        public void bindSprites(Sprite bowl, Sprite breadDipAnim) {
            this.bowl = bowl;
            this.breadDipAnim = breadDipAnim;
        }

        /// <summary>
        /// Pan 1 is tried first and pan 2 is the fallback, each only if the current level has that
        /// pan and it can cook; if neither qualifies, the toast stays. The start point centres the
        /// item on the bowl: a 100-wide bowl and a 40-wide item give an x offset of 30.
        /// </summary>
        public void ProcessRightClick() {
            if (bowl.RightClicked || breadDipAnim.RightClicked) {
                if (bowlItem != null) {
                    if (Bakery.CurrentLevel.fryingPan1 && Bakery.fryPan1.CanCook) {
                        Bakery.fryPan1.FlyCook(bowlItem, bowl.Position + new Vector2(bowl.Width/2 - bowlItem.Image.Width/2, bowl.Height/2 - bowlItem.Image.Height/2));
                        breadDipAnim.Visible = false;
                        bowlItem = null;
                    } else if (Bakery.CurrentLevel.fryingPan2 && Bakery.fryPan2.CanCook) {
                        Bakery.fryPan2.FlyCook(bowlItem, bowl.Position + new Vector2(bowl.Width / 2 - bowlItem.Image.Width / 2, bowl.Height / 2 - bowlItem.Image.Height / 2));
                        breadDipAnim.Visible = false;
                        bowlItem = null;
                    }
                }
            }
        }

        public void ProcessClick() {
            if (State == BowlState.Ready) {
                if (bowl.Clicked || breadDipAnim.Clicked) {
                    if (!IsHolding() && bowlItem != null) {
                        GetItem();
                        breadDipAnim.Visible = false;
                        globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                    } else if (IsHolding("breadSlice")) {
                        ClearHand();
                        if (bowlItem != null) {
                            GetItem();
                        }
                        breadDipAnim.Visible = true;
                        breadDipAnim.Animating = true;
                        State = BowlState.Animating;
                        globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        globalVariables.PlaySound("SFX_BS_slice_dunk");
                    } else if (IsHolding("rawFrenchToast") && bowlItem == null) {
                        ClearHand();
                        bowlItem = globalVariables.Items["rawFrenchToast"];
                        breadDipAnim.SetAnimationFrame(breadDipAnim.LastFrameIndex);
                        breadDipAnim.Visible = true;
                        globalVariables.PlaySound("SFX_BS_slice_dunk");
                    }
                }                
            }
        }

        /// <summary>
        /// Completes a dip: once the sprite stops animating, the toast becomes the bowl item and
        /// clicks are accepted again.
        /// </summary>
        public void Update(GameTime gameTime) {
            if (State == BowlState.Animating) {
                if (!breadDipAnim.Animating) {
                    bowlItem = globalVariables.Items["rawFrenchToast"];
                    State = BowlState.Ready;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch) {
        }

        public void Reset() {
        }

        bool IsHolding(string itemName) {
            if (globalVariables.mouseCursor.HeldItem != null && globalVariables.mouseCursor.HeldItem.Name == itemName) {
                return true;
            } else {
                return false;
            }
        }

        bool IsHolding() {
            if (globalVariables.mouseCursor.HeldItem != null) {
                return true;
            } else {
                return false;
            }
        }

        void GetItem(string itemName) {
            globalVariables.mouseCursor.HeldItem = globalVariables.Items[itemName];
        }

        /// <summary>
        /// Hands the player the shared item looked up by the bowl item's name and empties the bowl.
        /// </summary>
        void GetItem() {
            if (bowlItem != null) {
                globalVariables.mouseCursor.HeldItem = globalVariables.Items[bowlItem.Name];
                bowlItem = null;
            }
        }

        void ClearHand() {
            globalVariables.mouseCursor.ClearHeldItem();
        }
    }
}
