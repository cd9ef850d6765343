#region using statements

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace ABakingSuccess {
    /// <summary>
    /// Cutting board class
    /// </summary>
    public class CuttingBoard {
        #region Events
        /// <summary>
        /// Fires when the bread has been cut
        /// </summary>
        public event EventHandler BreadCut;

        private void onBreadCut() {
            // Without subscribers the event is null, so invoking it would throw.
            if ( BreadCut != null )
                BreadCut(this, EventArgs.Empty);
        }
        #endregion

        #region Variables

        Sprite cuttingBoard;
        Sprite knife;
        Sprite bread;
        Sprite breadSlices;
        Sprite breadAnim;

        public BakeryScene Bakery;

        //Generic enum for state machine
        BoardState State;

        //Our global variables
        Global globalVariables;

        //The speed of the slice animation
        int sliceMs = 100;
        //The time it will take to switch over to the next slice progress
        int remainingSliceMs = 100;
        //The default speed
        int defaultSlicingSpeedMs = 2250;
        /// <summary>
        /// Animation time setter
        /// </summary>
        public float SlicingSpeed {
            set {
                // The value scales the 2250 ms default, so 0.5 gives 1125 ms; the fraction of a
                // millisecond is cut off. bindSprites must have run first.
                breadAnim.AnimationDuration = new TimeSpan(0, 0, 0, 0, (int)(defaultSlicingSpeedMs * value));
            }
        }

        /// <summary>
        /// Boolean that returns whether this cutting board can be clicked or not
        /// </summary>
        public bool CanClick {
            get {
                // Cutting, BreadFadeOut and SliceAnim are excluded so a click cannot interrupt a
                // running animation.
                if ((State == BoardState.Empty) || State == BoardState.Bread || State == BoardState.Slices)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Boolean that returns whether the cutting board has an item on it ready for pickup
        /// </summary>
        public bool HasItem {
            get {
                // Only resting states count; while cutting, nothing on the board can be picked up.
                if ( State == BoardState.Bread || State == BoardState.Slices )
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Boolean that returns whether the cutting board has bread on it
        /// </summary>
        public bool HasBread {
            get {
                if ( State == BoardState.Bread )
                    return true;
                return false;
            }
        }

        /// <summary>
        /// An enum containing the state of this cutting board
        /// </summary>
        enum BoardState { 
            /// <summary>
            /// The normal flow is Empty, then Bread, Cutting, BreadFadeOut, Slices, and back to
            /// Empty.
            /// </summary>
            Empty,
            Bread,
            Cutting,
            BreadFadeOut,
            SliceAnim,
            Slices
        }

        #endregion

        #region Constructor
        public CuttingBoard(Global globalVariables, BakeryScene Bakery) {
            this.globalVariables = globalVariables;
            State = BoardState.Empty;
            this.Bakery = Bakery;
        }
        #endregion

        #region Bind Sprites
        /// <summary>
        /// Allows you to bind up to five sprites to this class
        /// </summary>
        /// <param name="cuttingBoard">The sprite representing the cutting board tile image</param>
        /// <param name="knife">The sprite representing the knife image</param>
        /// <param name="bread">The sprite representing the bread image</param>
        /// <param name="breadSlices">The sprite representing the sliced up breads image</param>
        /// <param name="breadAnim">The sprite containing the bread cutting animation</param>
        public void bindSprites(Sprite cuttingBoard, Sprite knife, Sprite bread, Sprite breadSlices, Sprite breadAnim) {
            // This must be called before ProcessClick, ProcessRightClick, Update or SlicingSpeed,
            // which all use these sprites without null checks.
            this.cuttingBoard = cuttingBoard;
            this.knife = knife;
            this.bread = bread;
            this.breadSlices = breadSlices;
            this.breadAnim = breadAnim;
            // Only the bread and the cutting animation start hidden; the slice sprite's visibility
            // is left as it is.
            this.bread.Visible = false;
            this.breadAnim.Visible = false;
            this.knife.Visible = true;
            this.knife.PixelPerfect = false;
        }
        #endregion

        #region Process Click
        /// <summary>
        /// Takes care of left click events
        /// </summary>
        public void ProcessClick() {
            switch (State) {
                case BoardState.Empty:
                    // These checks are not exclusive, but each one empties the hand, so at most
                    // one of them can act on a click.
                    if ( IsHolding("bread") ) {
                        bread.Visible = true;
                        ClearHand();
                        State = BoardState.Bread;
                    }
                    // The knife goes back onto the board and the state stays Empty.
                    if ( IsHolding("knife") ) {
                        ClearHand();
                        knife.Visible = true;
                    }
                    if ( IsHolding("breadSlice") ) {
                        breadSlices.Image = globalVariables.TexLib["bky_bg_on_board_bread_04"];
                        breadSlices.Visible = true;
                        ClearHand();
                        State = BoardState.Slices;
                    }

                    break;
                case BoardState.Bread:
                    // These branches put an item in the hand, so the knife check below only
                    // matches when the hand held the knife at the start of the click.
                    if ( !IsHolding() ) {
                        GetItem("bread");
                        bread.Visible = false;
                        State = BoardState.Empty;
                    }
                    else if(IsHolding("breadSlice")) {
                        // This is a swap: the held slice goes onto the board as a single slice
                        // (image 04), and the bread goes to the hand.
                        GetItem("bread");
                        bread.Visible = false;
                        breadSlices.Visible = true;
                        breadSlices.Image = globalVariables.TexLib["bky_bg_on_board_bread_04"];
                        State = BoardState.Slices;
                    }
                    // Using the knife takes it out of the hand. Update shows it on the board again
                    // once the animation ends.
                    if ( IsHolding("knife") ) {
                        ClearHand();
                        breadAnim.Visible = true;
                        breadAnim.Animating = true;
                        State = BoardState.Cutting;
                        globalVariables.PlaySound("SFX_BS_slicing_bread");
                    }
                    break;
                case BoardState.Slices:
                    if ( !IsHolding() ) {
                        // With an empty hand, image 03 means more than one slice remains. Taking
                        // one leaves the single-slice image 04 and the state stays Slices. Any
                        // other image means this was the last slice, so the board resets to Empty
                        // with image 01.
                        if ( breadSlices.Image == globalVariables.TexLib["bky_bg_on_board_bread_03"] ) {
                            breadSlices.Image = globalVariables.TexLib["bky_bg_on_board_bread_04"];
                            GetItem("breadSlice");
                        }
                        else {
                            GetItem("breadSlice");
                            breadSlices.Visible = false;
                            breadSlices.Image = globalVariables.TexLib["bky_bg_on_board_bread_01"];
                            State = BoardState.Empty;
                        }
                    }
                    else if ( IsHolding("breadSlice") ) {
                        // A slice can only be added when exactly one is shown (image 04), which
                        // turns it back into 03. On 03 the click does nothing and the slice stays
                        // in hand.
                        if ( breadSlices.Image == globalVariables.TexLib["bky_bg_on_board_bread_04"] ) {
                            breadSlices.Image = globalVariables.TexLib["bky_bg_on_board_bread_03"];
                            ClearHand();
                        }
                    }
                    else if ( IsHolding("bread") && breadSlices.Image == globalVariables.TexLib["bky_bg_on_board_bread_04"] ) {
                        // This is a swap: the held bread replaces the single remaining slice, and
                        // the slice goes to the hand.
                        GetItem("breadSlice");
                        breadSlices.Visible = false;
                        breadSlices.Image = globalVariables.TexLib["bky_bg_on_board_bread_01"];
                        bread.Visible = true;
                        State = BoardState.Bread;
                    }
                    // The knife is returned to the board and the Slices state is kept.
                    if ( IsHolding("knife") ) {
                        ClearHand();
                        knife.Visible = true;
                    }
                    break;
            }
        }
        #endregion

        #region Process Right Click
        /// <summary>
        /// Takes care of events related to the right mouse button
        /// </summary>
        public void ProcessRightClick() {
            if ( cuttingBoard.RightClicked || bread.RightClicked || breadSlices.RightClicked ) {
                Item selectedInventoryItem = null;
                if ( State == BoardState.Bread ) {
                    selectedInventoryItem = globalVariables.Items["bread"];
                }
                if ( State == BoardState.Slices ) {
                    selectedInventoryItem = globalVariables.Items["breadSlice"];
                }

                // Only Bread and Slices have something to serve, so in any other state a right
                // click does nothing.
                if ( selectedInventoryItem != null ) {
                    List<Customer> acceptingCustomers = new List<Customer>();

                    //Compile a list of customers that currently accept this item
                    if ( Bakery.customerLeft.CanServe )
                        if ( Bakery.customerLeft.OrderItem.Name == selectedInventoryItem.Name )
                            acceptingCustomers.Add(Bakery.customerLeft);

                    if ( Bakery.customerMid.CanServe )
                        if ( Bakery.customerMid.OrderItem.Name == selectedInventoryItem.Name )
                            acceptingCustomers.Add(Bakery.customerMid);

                    if ( Bakery.customerRight.CanServe )
                        if ( Bakery.customerRight.OrderItem.Name == selectedInventoryItem.Name )
                            acceptingCustomers.Add(Bakery.customerRight);

                    //If there's actually a customer waiting for this item, serve it to him
                    if ( acceptingCustomers.Count > 0 ) {
                        // This serves the customer with the lowest Patience. With equal values,
                        // the strict comparison keeps the earliest one in left, mid, right order.
                        int lowestPatienceIndex = 0;
                        for ( int i = 0; i < acceptingCustomers.Count; i++ ) {
                            if ( acceptingCustomers[i].Patience < acceptingCustomers[lowestPatienceIndex].Patience ) {
                                lowestPatienceIndex = i;
                            }
                        }

                        // The item flies from the bread sprite's position, also when slices are
                        // served.
                        acceptingCustomers[lowestPatienceIndex].FlyServe(selectedInventoryItem, bread.Position);

                        // Serving from the fuller image 03 leaves one slice (04). Otherwise the
                        // board is cleared, which also covers serving whole bread.
                        if ( breadSlices.Image == globalVariables.TexLib["bky_bg_on_board_bread_03"] ) {
                            breadSlices.Image = globalVariables.TexLib["bky_bg_on_board_bread_04"];
                            bread.Visible = false;
                            State = BoardState.Slices;
                        }
                        else {
                            bread.Visible = false;
                            breadSlices.Visible = false;
                            breadSlices.Image = globalVariables.TexLib["bky_bg_on_board_bread_01"];
                            State = BoardState.Empty;
                        }
                    }
                }
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// This function updates the visuals of the cutting board
        /// </summary>
        /// <param name="gameTime">We need this to calculate time taken between frames</param>
        public void Update(GameTime gameTime) {
            switch ( State ) {
                case BoardState.Empty:
                    break;
                case BoardState.Bread:
                    break;
                case BoardState.Cutting:
                    // This waits until the sprite reports that its animation has finished. The
                    // slices are shown under the fading bread, and the board only becomes Slices
                    // after the 500 ms fade.
                    if ( !breadAnim.Animating ) {
                        breadAnim.Visible = false;
                        knife.Visible = true;
                        breadSlices.Visible = true;
                        breadSlices.Image = globalVariables.TexLib["bky_bg_on_board_bread_03"];
                        bread.FadeOut(500);

                        State = BoardState.BreadFadeOut;
                    }
                    break;
                case BoardState.BreadFadeOut:
                    if ( bread.IsFadedOut ) {
                        // BreadCut fires once per cut, after the fade, so listeners see the slices
                        // already in place.
                        onBreadCut();
                        State = BoardState.Slices;
                    }
                    break;
                case BoardState.SliceAnim:
                    // Counts down frame time and steps the slice image 01, then 02, then 03, one
                    // step every sliceMs (100 ms), ending in Slices.
                    remainingSliceMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if ( remainingSliceMs <= 0 ) {
                        if ( breadSlices.Image == globalVariables.TexLib["bky_bg_on_board_bread_01"] ) {
                            breadSlices.Image = globalVariables.TexLib["bky_bg_on_board_bread_02"];
                            remainingSliceMs = sliceMs;
                        }
                        else if ( breadSlices.Image == globalVariables.TexLib["bky_bg_on_board_bread_02"] ) {
                            breadSlices.Image = globalVariables.TexLib["bky_bg_on_board_bread_03"];
                            remainingSliceMs = sliceMs;
                            State = BoardState.Slices;
                        }
                    }
                    break;
                case BoardState.Slices:
                    break;
            }
        }
        #endregion

        #region Draw
        /// <summary>
        /// This function draws the sprites used in this cutting board
        /// </summary>
        /// <param name="spriteBatch">Just the spritebatch used to draw</param>
        public void Draw(SpriteBatch spriteBatch) {
        }
        #endregion

        #region Reset
        /// <summary>
        /// Resets the screen
        /// </summary>
        public void Reset() {
            
        }
        #endregion

        #region Subroutines
        /// <summary>
        /// Mini function just to check if the player is currently holding item named itemName
        /// </summary>
        /// <param name="itemName">The name of the item referred by our global variables class</param>
        /// <returns>Returns a boolean whether you are holding the item</returns>
        bool IsHolding(string itemName) {
            // Items are matched by Name, not by reference.
            if ( globalVariables.mouseCursor.HeldItem != null )
                if ( globalVariables.mouseCursor.HeldItem.Name == itemName )
                    return true;
            return false;
        }

        /// <summary>
        /// Same as the function above, just returns true if he's holding anything at all
        /// </summary>
        /// <returns>Returns a boolean whether you are holding anything at all</returns>
        bool IsHolding() {
            if ( globalVariables.mouseCursor.HeldItem != null )
                return true;
            return false;
        }

        /// <summary>
        /// Subroutine to acquire item
        /// </summary>
        /// <param name="itemName">Name of the item to acquire</param>
        void GetItem(string itemName) {
            // This replaces whatever is in the hand, which the swap branches rely on.
            globalVariables.mouseCursor.HeldItem = globalVariables.Items[itemName];
        }

        /// <summary>
        /// Subroutine to clear the hand
        /// </summary>
        void ClearHand() {
            globalVariables.mouseCursor.ClearHeldItem();
        }

        #endregion
    }
}
