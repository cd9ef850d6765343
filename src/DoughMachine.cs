/*
 * Runs a dough-making machine as a per-frame state machine: ingredient button presses are
 * buffered, turned into a queue of at most three orders, and each order goes through tank, mixing,
 * spurt and flour-poof animations until a dough appears in the first of five belt slots. Update
 * drives everything: it turns finished button presses into queue entries, repositions the numbered
 * queue markers, then advances State by one step. Make starts a cycle and runs the conveyor shift
 * first when slot 1 is occupied. The five dough sprites are fixed slots whose images are copied
 * forward as the belt moves, and numDough counts how many hold dough. bindSprites must run before
 * Init, and Init before Update or any click handling, since they fill and measure the sprite
 * fields the rest of the class reads.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Linq;

namespace ABakingSuccess
{
    public class DoughMachine
    {
        /// <summary>
        /// None marks that no order is being made; it is the value after construction and Reset,
        /// and GetDoughTexture, setDoughHoverTexture and getOrderSymbol have no case for it.
        /// </summary>
        public enum DoughType
        {
            None,
            Bread,
            Bun,
            Cookie,
            Pancake,
            Cake,
            Cone,
            Doughnut
        }

        /// <summary>
        /// Listed in the order Update walks through one production cycle: TankRises,
        /// IngredientTransfer, TankLowers, Mixing, Spurting and SpawnDough follow each other, and
        /// SpawnDough returns to Ready; MoveConvoy comes before TankRises when slot 1 is occupied.
        /// </summary>
        public enum MachineState
        {
            Ready,
            Button,
            MoveConvoy,
            TankRises,
            IngredientTransfer,
            TankLowers,
            Mixing,
            Spurting,
            SpawnDough
        }

        /// <summary>
        /// Set once the current cycle has placed its dough in slot 1, so SpawnDough does not spawn
        /// again while the flour poof stays on frame 8; cleared when the cycle returns to Ready and
        /// in Reset.
        /// </summary>
        bool doughSpawned;
        Sprite machineContainerAnim;
        Sprite flourPoofAnim;
        Sprite doughMixAnim;
        Sprite doughSpurtAnim;
        Sprite conveyorAnim;
        Sprite breadButton;
        Sprite bunButton;
        Sprite cakeButton;
        Sprite coneButton;
        Sprite cookieButton;
        Sprite donutButton;
        Sprite pancakeButton;
        /// <summary>
        /// Handed to DoughMachineDisplay in Init.
        /// </summary>
        Sprite orderSymbol1;
        Sprite orderSymbol2;
        Sprite orderSymbol3;
        /// <summary>
        /// Pending presses: each is set when its button is clicked and its press animation starts,
        /// and Update turns it into a queue entry once that animation stops; pendingClicks counts
        /// them toward the three-order limit.
        /// </summary>
        bool breadButtonClicked;
        bool bunButtonClicked;
        bool cakeButtonClicked;
        bool coneButtonClicked;
        bool cookieButtonClicked;
        bool donutButtonClicked;
        bool pancakeButtonClicked;
        /// <summary>
        /// Five belt slots. New dough appears in slot 1 and the conveyor shifts dough toward slot
        /// 5; the sprites stay in their slots and only their images are copied forward.
        /// </summary>
        Sprite dough1;
        Sprite dough2;
        Sprite dough3;
        Sprite dough4;
        Sprite dough5;
        /// <summary>
        /// Count of doughs on the belt: incremented at spawn and decremented whenever the player
        /// takes one by click or right-click.
        /// </summary>
        int numDough;
        /// <summary>
        /// Slot centers, recorded in Init as position plus half the image size; GetFixedPosition
        /// turns them back into top-left positions for whatever image sits in a slot.
        /// </summary>
        Vector2 dough1Pos;
        Vector2 dough2Pos;
        Vector2 dough3Pos;
        Vector2 dough4Pos;
        Vector2 dough5Pos;
        /// <summary>
        /// Rest scale of each slot, taken in Init; a dough moving between two slots is scaled
        /// between the two neighbouring values.
        /// </summary>
        float dough1Scale;
        float dough2Scale;
        float dough3Scale;
        float dough4Scale;
        float dough5Scale;
        BakeryScene Bakery;
        Global globalVariables;
        /// <summary>
        /// Conveyor loop started by Make; moveConvoy stops it when a shift completes, if the
        /// instance is still live.
        /// </summary>
        SoundEffectInstance convoySound;

        TimeSpan tankFillTime;  // determines length of the ingredients transfer
        TimeSpan r_tankFillTime;    // used to determine if tank has filled

        DoughType dough;

        /// <summary>
        /// Duration of the mixing animation at a MixingSpeed of 1.
        /// </summary>
        int defaultMixingSpeedMs = 2856;

        /// <summary>
        /// Write-only multiplier for the mixing animation length: 0.5 gives 1428 ms and 1.5 gives
        /// 4284 ms, with the product truncated to whole milliseconds. doughMixAnim must already be
        /// bound by bindSprites.
        /// </summary>
        public float MixingSpeed
        {
            set { doughMixAnim.AnimationDuration = new TimeSpan(0, 0, 0, 0, (int)(defaultMixingSpeedMs * value)); }
        }

        public MachineState State;
        /// <summary>
        /// Raised from Update when the machine is back in Ready with an empty queue after having
        /// been busy; the constructor and Reset both drop every handler.
        /// </summary>
        public event EventHandler Ready;
        /// <summary>
        /// Starts true so no event fires before any work is done. Update clears it whenever State
        /// is not Ready and sets it again when it raises Ready, so each busy period yields one
        /// event.
        /// </summary>
        bool ready = true;

        /// <summary>
        /// The order being made stays at the front, since Make only peeks, until SpawnDough
        /// dequeues it; it therefore still counts toward the limit and keeps its marker.
        /// </summary>
        Queue<DoughType> doughQueue;   // holds queued doughs
        /// <summary>
        /// Kept the same length as doughQueue: Update adds one marker per enqueue and SpawnDough
        /// removes one per dequeue.
        /// </summary>
        List<Sprite> queueMarkers;  // the numbers showing queue position (1, 2 or 3)
        /// <summary>
        /// Created in Init; gets an Add for every enqueued order and a Remove for every spawn.
        /// </summary>
        DoughMachineDisplay display;

        /// <summary>
        /// Sets up only state and collections; the sprites are not available until bindSprites and
        /// Init have run.
        /// </summary>
        public DoughMachine(Global globalVariables, BakeryScene Bakery)
        {
            this.State = MachineState.Ready;
            this.dough = DoughType.None;
            this.globalVariables = globalVariables;
            this.Bakery = Bakery;
            this.doughQueue = new Queue<DoughType>(); 
            this.queueMarkers = new List<Sprite>();
            this.Ready = null;
            // One second of ingredient transfer; r_tankFillTime counts down from a copy of this
            // value.
            this.tankFillTime = new TimeSpan(0, 0, 1);
            this.r_tankFillTime = tankFillTime;
        }

        /// <summary>
        /// Assigns each field from the sprite whose VariableName matches it. A later sprite with
        /// the same name replaces an earlier one, and a name that is absent leaves its field null;
        /// Init dereferences every one of these fields, so each name must be in the list.
        /// </summary>
        public void bindSprites(List<Sprite> elementList)
        {
            foreach (Sprite sprite in elementList)
            {
                if (sprite.VariableName == "machineContainerAnim")
                    machineContainerAnim = sprite;

                if (sprite.VariableName == "flourPoofAnim")
                    flourPoofAnim = sprite;

                if (sprite.VariableName == "doughMixAnim")
                    doughMixAnim = sprite;

                if (sprite.VariableName == "doughSpurtAnim")
                    doughSpurtAnim = sprite;

                if (sprite.VariableName == "conveyorAnim")
                    conveyorAnim = sprite;

                if (sprite.VariableName == "breadButton")
                    breadButton = sprite;

                if (sprite.VariableName == "bunButton")
                    bunButton = sprite;

                if (sprite.VariableName == "cakeButton")
                    cakeButton = sprite;

                if (sprite.VariableName == "coneButton")
                    coneButton = sprite;

                if (sprite.VariableName == "cookieButton")
                    cookieButton = sprite;

                if (sprite.VariableName == "donutButton")
                    donutButton = sprite;

                if (sprite.VariableName == "pancakeButton")
                    pancakeButton = sprite;

                if (sprite.VariableName == "dough1")
                    dough1 = sprite;

                if (sprite.VariableName == "dough2")
                    dough2 = sprite;

                if (sprite.VariableName == "dough3")
                    dough3 = sprite;

                if (sprite.VariableName == "dough4")
                    dough4 = sprite;

                if (sprite.VariableName == "dough5")
                    dough5 = sprite;

                if (sprite.VariableName == "orderSymbol1")
                    orderSymbol1 = sprite;

                if (sprite.VariableName == "orderSymbol2")
                    orderSymbol2 = sprite;

                if (sprite.VariableName == "orderSymbol3")
                    orderSymbol3 = sprite;
            }
        }

        /// <summary>
        /// Captures the layout values that the belt logic relies on. Reset calls it again, which
        /// re-reads the sprites' current positions and scales and replaces the display.
        /// </summary>
        public void Init()
        {
            // For a sprite at (100, 40) with a 64x48 image the center is (132, 64); Width and
            // Height are ints, so odd sizes round down (a 65-pixel width also adds 32).
            dough1Pos = new Vector2(dough1.Position.X + dough1.Image.Width / 2,
                                    dough1.Position.Y + dough1.Image.Height / 2);
            dough2Pos = new Vector2(dough2.Position.X + dough2.Image.Width / 2,
                                    dough2.Position.Y + dough2.Image.Height / 2);
            dough3Pos = new Vector2(dough3.Position.X + dough3.Image.Width / 2,
                                    dough3.Position.Y + dough3.Image.Height / 2);
            dough4Pos = new Vector2(dough4.Position.X + dough4.Image.Width / 2,
                                    dough4.Position.Y + dough4.Image.Height / 2);
            dough5Pos = new Vector2(dough5.Position.X + dough5.Image.Width / 2,
                                    dough5.Position.Y + dough5.Image.Height / 2);
            dough1Scale = dough1.Scale;
            dough2Scale = dough2.Scale;
            dough3Scale = dough3.Scale;
            dough4Scale = dough4.Scale;
            dough5Scale = dough5.Scale;

            // All seven ingredient buttons share a 20 ms frame time, which sets how long a press
            // animation runs before Update turns the press into a queue entry.
            int ingredientButtonFrameTimeMs = 20;
            breadButton.AnimationFrameTimeMs = ingredientButtonFrameTimeMs;
            bunButton.AnimationFrameTimeMs = ingredientButtonFrameTimeMs;
            cakeButton.AnimationFrameTimeMs = ingredientButtonFrameTimeMs;
            coneButton.AnimationFrameTimeMs = ingredientButtonFrameTimeMs;
            cookieButton.AnimationFrameTimeMs = ingredientButtonFrameTimeMs;
            donutButton.AnimationFrameTimeMs = ingredientButtonFrameTimeMs;
            pancakeButton.AnimationFrameTimeMs = ingredientButtonFrameTimeMs;

            dough1.HoverImageOffset = Vector2.Zero;
            dough2.HoverImageOffset = Vector2.Zero;
            dough3.HoverImageOffset = Vector2.Zero;
            dough4.HoverImageOffset = Vector2.Zero;
            dough5.HoverImageOffset = Vector2.Zero;

            // The display is built from the three order symbol sprites and follows the queue
            // through Add and Remove.
            display = new DoughMachineDisplay(globalVariables, orderSymbol1, orderSymbol2, orderSymbol3);
        }

        /// <summary>
        /// Starts a cycle for doughType, but only from Ready; in any other state the call is
        /// ignored. Update calls it with the front of the queue.
        /// </summary>
        public void Make(DoughType doughType)
        {
            if (State != MachineState.Ready)
            {
                return;
            }
            dough = doughType;

            // An empty slot 1 lets the new dough go straight to the tank. An occupied slot 1 needs
            // the conveyor shift first, and moveConvoy then starts the tank itself.
            bool machineIsEmpty = !dough1.Visible;
            if (machineIsEmpty)
            {
                // Same start sequence that moveConvoy runs at the end of a shift: the mixing
                // animation starts with ResetAnimationOnPause off, and TankRises pauses it at
                // frame 8.
                doughMixAnim.Animating = true;
                doughMixAnim.ResetAnimationOnPause = false;
                globalVariables.PlaySound("SFX_BS_dough_master_rises");
                State = MachineState.TankRises;
            }
            else
            {
                State = MachineState.MoveConvoy;
                convoySound = globalVariables.PlaySound("SFX_BS_conveyor_belt");
            }
        }

        /// <summary>
        /// Raw texture for the order being made, read at spawn time; None gives null.
        /// </summary>
        Texture2D GetDoughTexture()
        {
            switch (dough)
            {
                case DoughType.Bread:
                    return globalVariables.TexLib["bky_bg_bread_raw"];
                case DoughType.Bun:
                    return globalVariables.TexLib["bky_bg_bun_raw"];
                case DoughType.Cake:
                    return globalVariables.TexLib["bky_bg_cake_raw"];
                case DoughType.Cone:
                    return globalVariables.TexLib["bky_bg_cone_raw"];
                case DoughType.Cookie:
                    return globalVariables.TexLib["bky_bg_cookie_raw"];
                case DoughType.Doughnut:
                    return globalVariables.TexLib["bky_bg_donut_raw"];
                case DoughType.Pancake:
                    return globalVariables.TexLib["bky_bg_pancake_raw"];
            }
            return null;
        }

        /// <summary>
        /// Returns to an idle, empty machine: slots hidden, counter, queue, markers and transfer
        /// countdown cleared, and Ready handlers dropped. The final Init call rebuilds slot
        /// centers, scales and the display.
        /// </summary>
        public void Reset()
        {
            State = MachineState.Ready;
            dough = DoughType.None;
            numDough = 0;
            dough1.Visible = false;
            dough2.Visible = false;
            dough3.Visible = false;
            dough4.Visible = false;
            dough5.Visible = false;
            conveyorAnim.ResetAnimation();
            doughQueue.Clear();
            queueMarkers.Clear();
            Ready = null;
            doughSpawned = false;

            r_tankFillTime = tankFillTime;
            Init();
        }

        /// <summary>
        /// Raises Ready only if a handler is attached.
        /// </summary>
        void onReady()
        {
            if (Ready != null)
                Ready(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reverse of GetDoughTexture: looks up the texture's name in the library and maps each raw
        /// dough texture to its item; any other texture gives null.
        /// </summary>
        public Item GetDoughItem(Texture2D image)
        {
            string textureName = globalVariables.TexLib.GetTextureName(image);
            switch (textureName)
            {
                case "bky_bg_bread_raw":
                    return globalVariables.Items["breadDough"];
                case "bky_bg_bun_raw":
                    return globalVariables.Items["bunDough"];
                case "bky_bg_cake_raw":
                    return globalVariables.Items["cakeDough"];
                case "bky_bg_cone_raw":
                    return globalVariables.Items["coneDough"];
                case "bky_bg_cookie_raw":
                    return globalVariables.Items["cookieDough"];
                case "bky_bg_donut_raw":
                    return globalVariables.Items["donutDough"];
                case "bky_bg_pancake_raw":
                    return globalVariables.Items["pancakeDough"];
            }
            return null;
        }

        private void ClearHand()
        {
            globalVariables.mouseCursor.ClearHeldItem();
        }

        /// <summary>
        /// Sends one dough straight to a cooker chosen by its item name. Bread, bun, cake and
        /// cookie go to oven1, or to oven2 if the level has it; donut and cone go to the first
        /// enabled, empty deep frier; pancake goes to the first enabled pan that CanCook. On a
        /// match the slot is hidden and numDough drops; with no free cooker the dough stays. The
        /// slot image must be a raw dough texture, since the item's Name is read.
        /// </summary>
        private void processFlyCook(ref Sprite item)
        {
            if (!item.Visible)
                return;

            var doughName = GetDoughItem(item.Image).Name;

            if (doughName == "cookieDough" || doughName == "cakeDough" 
                || doughName == "breadDough" || doughName == "bunDough")
            {
                if (Bakery.oven1.IsEmpty)
                {
                    item.Visible = false;
                    numDough--;
                    Bakery.oven1.FlyCook(GetDoughItem(item.Image), item.Position);
                }
                else if (Bakery.oven2.IsEmpty && Bakery.CurrentLevel.oven2)
                {
                    item.Visible = false;
                    numDough--;
                    Bakery.oven2.FlyCook(GetDoughItem(item.Image), item.Position);
                }
            }
            else if (doughName == "donutDough" || doughName == "coneDough")
            {
                if (Bakery.CurrentLevel.deepFrier1 && Bakery.deepFrier1.IsEmpty)
                {
                    item.Visible = false;
                    numDough--;
                    Bakery.deepFrier1.FlyCook(GetDoughItem(item.Image), item.Position);
                }
                else if (Bakery.CurrentLevel.deepFrier2 && Bakery.deepFrier2.IsEmpty)
                {
                    item.Visible = false;
                    numDough--;
                    Bakery.deepFrier2.FlyCook(GetDoughItem(item.Image), item.Position);
                }
            }
            else if (doughName == "pancakeDough")
            {
                if (Bakery.CurrentLevel.fryingPan1 && Bakery.fryPan1.CanCook)
                {
                    item.Visible = false;
                    numDough--;
                    Bakery.fryPan1.FlyCook(GetDoughItem(item.Image), item.Position);
                }
                else if (Bakery.CurrentLevel.fryingPan2 && Bakery.fryPan2.CanCook)
                {
                    item.Visible = false;
                    numDough--;
                    Bakery.fryPan2.FlyCook(GetDoughItem(item.Image), item.Position);
                }
            }
        }

        /// <summary>
        /// Handles at most one right-clicked slot per call, checked from slot 1 to 5; ignored while
        /// the conveyor is moving or the cursor already holds an item.
        /// </summary>
        public void processRightClick()
        {
            if (State == MachineState.MoveConvoy || globalVariables.mouseCursor.HeldItem != null)
                return;

            if (dough1.RightClicked) processFlyCook(ref dough1);
            else if (dough2.RightClicked) processFlyCook(ref dough2);
            else if (dough3.RightClicked) processFlyCook(ref dough3);
            else if (dough4.RightClicked) processFlyCook(ref dough4);
            else if (dough5.RightClicked) processFlyCook(ref dough5);
        }

        /// <summary>
        /// Moves each clicked slot's dough into the cursor's hand, hides the slot and lowers
        /// numDough. Does nothing during MoveConvoy, while slot contents are mid-shift.
        /// </summary>
        public void GetDough()
        {
            if (State == MachineState.MoveConvoy)
                return;
            if (dough1.Clicked)
            {
                dough1.Visible = false;
                globalVariables.mouseCursor.HeldItem = GetDoughItem(dough1.Image);
                numDough--;
                globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
            }
            if (dough2.Clicked)
            {
                dough2.Visible = false;
                globalVariables.mouseCursor.HeldItem = GetDoughItem(dough2.Image);
                numDough--;
                globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
            }
            if (dough3.Clicked)
            {
                dough3.Visible = false;
                globalVariables.mouseCursor.HeldItem = GetDoughItem(dough3.Image);
                numDough--;
                globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
            }
            if (dough4.Clicked)
            {
                dough4.Visible = false;
                globalVariables.mouseCursor.HeldItem = GetDoughItem(dough4.Image);
                numDough--;
                globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
            }
            if (dough5.Clicked)
            {
                dough5.Visible = false;
                globalVariables.mouseCursor.HeldItem = GetDoughItem(dough5.Image);
                numDough--;
                globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
            }
        }

        /// <summary>
        /// Top-left position that centers the slot's own current image on that slot's center;
        /// numbers outside 1 to 5 give Vector2.Zero. Example: center (132, 64) with a 64x48 image
        /// gives (100, 40).
        /// </summary>
        private Vector2 GetFixedPosition(int slotNumber)
        {
            switch (slotNumber)
            {
                case 1:
                    return new Vector2(dough1Pos.X - dough1.Image.Width / 2,
                                       dough1Pos.Y - dough1.Image.Height / 2);
                case 2:
                    return new Vector2(dough2Pos.X - dough2.Image.Width / 2,
                                       dough2Pos.Y - dough2.Image.Height / 2);
                case 3:
                    return new Vector2(dough3Pos.X - dough3.Image.Width / 2,
                                       dough3Pos.Y - dough3.Image.Height / 2);
                case 4:
                    return new Vector2(dough4Pos.X - dough4.Image.Width / 2,
                                       dough4Pos.Y - dough4.Image.Height / 2);
                case 5:
                    return new Vector2(dough5Pos.X - dough5.Image.Width / 2,
                                       dough5Pos.Y - dough5.Image.Height / 2);
            }
            return Vector2.Zero;
        }

        /// <summary>
        /// Same, but centers the given image. It is used for a dough heading to the next slot, so
        /// the target fits the moving dough's size rather than the next slot's image.
        /// </summary>
        private Vector2 GetFixedPosition(int slotNumber, Texture2D image)
        {
            switch (slotNumber)
            {
                case 1:
                    return new Vector2(dough1Pos.X - image.Width / 2,
                                       dough1Pos.Y - image.Height / 2);
                case 2:
                    return new Vector2(dough2Pos.X - image.Width / 2,
                                       dough2Pos.Y - image.Height / 2);
                case 3:
                    return new Vector2(dough3Pos.X - image.Width / 2,
                                       dough3Pos.Y - image.Height / 2);
                case 4:
                    return new Vector2(dough4Pos.X - image.Width / 2,
                                       dough4Pos.Y - image.Height / 2);
                case 5:
                    return new Vector2(dough5Pos.X - image.Width / 2,
                                       dough5Pos.Y - image.Height / 2);
            }
            return Vector2.Zero;
        }

        /// <summary>
        /// Straight-line distance between two points.
        /// </summary>
        private double distance(Vector2 point, Vector2 otherpoint)
        {
            double distance = Math.Sqrt(Math.Pow(otherpoint.X - point.X, 2) + Math.Pow(otherpoint.Y - point.Y, 2));
            if (distance < 0)
                distance *= -1;
            return distance;
        }

        /// <summary>
        /// Scales a moving dough by how far it has come: percentageToTarget is 1 minus the
        /// remaining distance divided by the full origin-to-target distance. Example: origin (0,0),
        /// target (100,0) and location (25,0) give 1 - 75/100 = 0.25; with scales 0.8 and 1.0 the
        /// result is 0.8 + 0.2 × 0.25 = 0.85. The scale difference is used as a magnitude.
        /// </summary>
        private float calculateScale(Vector2 origin, float originalScale, Vector2 target, float targetScale, Vector2 location)
        {
            double distanceToTarget = distance(location, target);
            double distanceToOrigin = distance(origin, target);
            double percentageToTarget = 1 - (distanceToTarget / distanceToOrigin);
            double scaleDifferential = targetScale - originalScale;
            if (scaleDifferential < 0)
                scaleDifferential *= -1;
            double newScale = originalScale + (scaleDifferential * percentageToTarget);
            return (float)newScale;
        }

        /// <summary>
        /// Number of presses whose button animation is still playing and that are not yet in
        /// doughQueue.
        /// </summary>
        private int pendingClicks()
        {
            return new[] { breadButtonClicked, bunButtonClicked, cakeButtonClicked, coneButtonClicked,
                           cookieButtonClicked, donutButtonClicked, pancakeButtonClicked }.Count(c => c);
        }

        /// <summary>
        /// Takes new ingredient presses only while queued plus pending orders stay below three. The
        /// check is made once per call, before any button is tested: with two queued and none
        /// pending, 2 &lt; 3 lets presses through, and afterwards the total of 3 blocks more until
        /// a dough spawns. A button that is already pending cannot be pressed again until Update
        /// has queued it.
        /// </summary>
        public void ProcessClick()
        {
            if (doughQueue.Count + pendingClicks() < 3)
            {
                if (breadButton.Clicked && !breadButtonClicked)
                {
                    breadButtonClicked = true;
                    breadButton.Animating = true;
                    globalVariables.PlaySound("SFX_BS_button-28_Soundjay");
                }
                if (bunButton.Clicked && !bunButtonClicked)
                {
                    bunButtonClicked = true;
                    bunButton.Animating = true;
                    globalVariables.PlaySound("SFX_BS_button-28_Soundjay");
                }
                if (cakeButton.Clicked && !cakeButtonClicked)
                {
                    cakeButtonClicked = true;
                    cakeButton.Animating = true;
                    globalVariables.PlaySound("SFX_BS_button-28_Soundjay");
                }
                if (coneButton.Clicked && !coneButtonClicked)
                {
                    coneButtonClicked = true;
                    coneButton.Animating = true;
                    globalVariables.PlaySound("SFX_BS_button-28_Soundjay");
                }
                if (cookieButton.Clicked && !cookieButtonClicked)
                {
                    cookieButtonClicked = true;
                    cookieButton.Animating = true;
                    globalVariables.PlaySound("SFX_BS_button-28_Soundjay");
                }
                if (donutButton.Clicked && !donutButtonClicked)
                {
                    donutButtonClicked = true;
                    donutButton.Animating = true;
                    globalVariables.PlaySound("SFX_BS_button-28_Soundjay");
                }
                if (pancakeButton.Clicked && !pancakeButtonClicked)
                {
                    pancakeButtonClicked = true;
                    pancakeButton.Animating = true;
                    globalVariables.PlaySound("SFX_BS_button-28_Soundjay");
                }
            }
            // Dough pickups are handled even when the order limit blocks new presses.
            if (dough1.Clicked || dough2.Clicked || dough3.Clicked || dough4.Clicked || dough5.Clicked)
            {
                GetDough();
            }
        }

        /// <summary>
        /// Shifts the belt one slot toward slot 5. The branch is chosen by how many slots, counting
        /// up from slot 1, are filled in a row, and only that run moves; if the player has taken
        /// slot 2, slot 1 advances while slots 3 to 5 stay. Each dough moves toward the next slot
        /// and rescales with calculateScale. When IsCloseTo with closeness 2 holds for all of them,
        /// images are handed forward, slot 1 is hidden and the tank starts. Every later branch
        /// needs slot 1 visible and every completion hides it, so at most one branch runs per call.
        /// </summary>
        private void moveConvoy(GameTime gameTime)
        {
            float closeness = 2f;
            if (dough1.Visible && !dough2.Visible)
            {
                dough1.MoveToward(GetFixedPosition(2, dough1.Image), gameTime);
                dough1.Scale = calculateScale(GetFixedPosition(1), dough1Scale, GetFixedPosition(2, dough1.Image), dough2Scale, dough1.Position);
                if (dough1.IsCloseTo(GetFixedPosition(2, dough1.Image), closeness))
                {
                    dough1.Visible = false;
                    // The moving sprite is hidden and given its rest scale back; its picture now
                    // lives in slot 2.
                    dough1.Position = dough1Pos;
                    dough1.Scale = dough1Scale;
                    dough2.Image = dough1.Image;
                    dough2.HoverImage = dough1.HoverImage;
                    dough2.Position = GetFixedPosition(2);
                    dough2.Scale = dough2Scale;
                    dough2.Visible = true;
                    doughMixAnim.Animating = true;
                    doughMixAnim.ResetAnimationOnPause = false;
                    globalVariables.PlaySound("SFX_BS_dough_master_rises");
                    // Setting TankRises here, rather than Ready, carries the shift straight on
                    // into making the order Make was called for.
                    State = MachineState.TankRises;
                    if (convoySound != null && !convoySound.IsDisposed)
                    {
                        convoySound.Stop();
                    }
                }
            }
            if (dough1.Visible && dough2.Visible && !dough3.Visible)
            {
                dough1.MoveToward(GetFixedPosition(2, dough1.Image), gameTime);
                dough2.MoveToward(GetFixedPosition(3, dough2.Image), gameTime);
                dough1.Scale = calculateScale(GetFixedPosition(1), dough1Scale, GetFixedPosition(2, dough1.Image), dough2Scale, dough1.Position);
                dough2.Scale = calculateScale(GetFixedPosition(2), dough2Scale, GetFixedPosition(3, dough2.Image), dough3Scale, dough2.Position);
                if ((dough1.IsCloseTo(GetFixedPosition(2, dough1.Image), closeness) &&
                    dough2.IsCloseTo(GetFixedPosition(3, dough2.Image), closeness)))
                {
                    // Copies run from the highest slot downward, so each slot reads its
                    // neighbour's image before that neighbour is overwritten.
                    dough3.Image = dough2.Image;
                    dough3.HoverImage = dough2.HoverImage;
                    dough3.Position = GetFixedPosition(3);
                    dough3.Scale = dough3Scale;
                    dough3.Visible = true;
                    dough2.Image = dough1.Image;
                    dough2.HoverImage = dough1.HoverImage;
                    dough2.Position = GetFixedPosition(2);
                    dough2.Scale = dough2Scale;
                    dough2.Visible = true;
                    dough1.Visible = false;
                    dough1.Position = dough1Pos;
                    dough1.Scale = dough1Scale;
                    doughMixAnim.Animating = true;
                    doughMixAnim.ResetAnimationOnPause = false;
                    globalVariables.PlaySound("SFX_BS_dough_master_rises");
                    State = MachineState.TankRises;
                    if (convoySound != null && !convoySound.IsDisposed)
                    {
                        convoySound.Stop();
                    }
                }
            }

            if (dough1.Visible && dough2.Visible && dough3.Visible && !dough4.Visible)
            {
                dough1.MoveToward(GetFixedPosition(2, dough1.Image), gameTime);
                dough2.MoveToward(GetFixedPosition(3, dough2.Image), gameTime);
                dough3.MoveToward(GetFixedPosition(4, dough3.Image), gameTime);
                dough1.Scale = calculateScale(GetFixedPosition(1), dough1Scale, GetFixedPosition(2, dough1.Image), dough2Scale, dough1.Position);
                dough2.Scale = calculateScale(GetFixedPosition(2), dough2Scale, GetFixedPosition(3, dough2.Image), dough3Scale, dough2.Position);
                dough3.Scale = calculateScale(GetFixedPosition(3), dough3Scale, GetFixedPosition(4, dough3.Image), dough4Scale, dough3.Position);
                if ((dough1.IsCloseTo(GetFixedPosition(2, dough1.Image), closeness) && 
                    dough2.IsCloseTo(GetFixedPosition(3, dough2.Image), closeness)) &&
                    dough3.IsCloseTo(GetFixedPosition(4, dough3.Image), closeness))
                {
                    dough4.Image = dough3.Image;
                    dough4.HoverImage = dough3.HoverImage;
                    dough4.Position = GetFixedPosition(4);
                    dough4.Scale = dough4Scale;
                    dough4.Visible = true;
                    dough3.Image = dough2.Image;
                    dough3.HoverImage = dough2.HoverImage;
                    dough3.Position = GetFixedPosition(3);
                    dough3.Scale = dough3Scale;
                    dough3.Visible = true;
                    dough2.Image = dough1.Image;
                    dough2.HoverImage = dough1.HoverImage;
                    dough2.Position = GetFixedPosition(2);
                    dough2.Scale = dough2Scale;
                    dough2.Visible = true;
                    dough1.Visible = false;
                    dough1.Scale = dough1Scale;
                    doughMixAnim.Animating = true;
                    doughMixAnim.ResetAnimationOnPause = false;
                    globalVariables.PlaySound("SFX_BS_dough_master_rises");
                    State = MachineState.TankRises;
                    if (convoySound != null && !convoySound.IsDisposed)
                    {
                        convoySound.Stop();
                    }
                }
            }

            if (dough1.Visible && dough2.Visible && dough3.Visible && dough4.Visible && !dough5.Visible)
            {
                dough1.MoveToward(GetFixedPosition(2, dough1.Image), gameTime);
                dough2.MoveToward(GetFixedPosition(3, dough2.Image), gameTime);
                dough3.MoveToward(GetFixedPosition(4, dough3.Image), gameTime);
                dough4.MoveToward(GetFixedPosition(5, dough4.Image), gameTime);
                dough1.Scale = calculateScale(GetFixedPosition(1), dough1Scale, GetFixedPosition(2, dough1.Image), dough2Scale, dough1.Position);
                dough2.Scale = calculateScale(GetFixedPosition(2), dough2Scale, GetFixedPosition(3, dough2.Image), dough3Scale, dough2.Position);
                dough3.Scale = calculateScale(GetFixedPosition(3), dough3Scale, GetFixedPosition(4, dough3.Image), dough4Scale, dough3.Position);
                dough4.Scale = calculateScale(GetFixedPosition(4), dough4Scale, GetFixedPosition(5, dough4.Image), dough5Scale, dough4.Position);
                if ((dough1.IsCloseTo(GetFixedPosition(2, dough1.Image), closeness) && 
                    dough2.IsCloseTo(GetFixedPosition(3, dough2.Image), closeness) && 
                    dough3.IsCloseTo(GetFixedPosition(4, dough3.Image), closeness)) && 
                    dough4.IsCloseTo(GetFixedPosition(5, dough4.Image), closeness))
                {
                    // Four-dough case: slots 5 down to 2 each take the image of the slot below,
                    // and slot 1 is emptied for the next spawn.
                    dough5.Image = dough4.Image;
                    dough5.HoverImage = dough4.HoverImage;
                    dough5.Position = GetFixedPosition(5);
                    dough5.Scale = dough5Scale;
                    dough5.Visible = true;
                    dough4.Image = dough3.Image;
                    dough4.HoverImage = dough3.HoverImage;
                    dough4.Position = GetFixedPosition(4);
                    dough4.Scale = dough4Scale;
                    dough4.Visible = true;
                    dough3.Image = dough2.Image;
                    dough3.HoverImage = dough2.HoverImage;
                    dough3.Position = GetFixedPosition(3);
                    dough3.Scale = dough3Scale;
                    dough3.Visible = true;
                    dough2.Image = dough1.Image;
                    dough2.HoverImage = dough1.HoverImage;
                    dough2.Position = GetFixedPosition(2);
                    dough2.Scale = dough2Scale;
                    dough2.Visible = true;
                    dough1.Visible = false;
                    dough1.Position = GetFixedPosition(1);
                    dough1.Scale = dough1Scale;
                    doughMixAnim.Animating = true;
                    doughMixAnim.ResetAnimationOnPause = false;
                    globalVariables.PlaySound("SFX_BS_dough_master_rises");
                    State = MachineState.TankRises;
                    if (convoySound != null && !convoySound.IsDisposed)
                    {
                        convoySound.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Maps a dough type to its order list icon; None gives null.
        /// </summary>
        Texture2D getOrderSymbol(DoughType doughType)
        {
            switch (doughType)
            {
                case DoughType.Bread:
                    return globalVariables.TexLib["bky_order_list_bread"];
                case DoughType.Bun:
                    return globalVariables.TexLib["bky_order_list_bun"];
                case DoughType.Cake:
                    return globalVariables.TexLib["bky_order_list_cake"];
                case DoughType.Cone:
                    return globalVariables.TexLib["bky_order_list_cone"];
                case DoughType.Cookie:
                    return globalVariables.TexLib["bky_order_list_cookie"];
                case DoughType.Doughnut:
                    return globalVariables.TexLib["bky_order_list_donut"];
                case DoughType.Pancake:
                    return globalVariables.TexLib["bky_order_list_pancake"];
            }
            return null;
        }
        
        /// <summary>
        /// Renumbers and places the markers every frame from the queue's current order. Marker i
        /// shows number i + 1 beside the button of the i-th queued type, offset by (25, 8), with a
        /// Z 0.2 below the button's. Because markers are matched by index, removing the last one at
        /// spawn is enough: with Bread, Cake, Bun queued, spawning Bread leaves two markers that
        /// become 1 on Cake and 2 on Bun. Needs at least doughQueue.Count markers.
        /// </summary>
        void updateQueueMarkers()
        {
            List<DoughType> doughQueueArray = doughQueue.ToList();
            for (int i = 0; i < doughQueue.Count; i++)
            {
                queueMarkers[i].Z = breadButton.Z - 0.2f;
                queueMarkers[i].Image = globalVariables.TexLib[string.Format("bky_ui_numbers_{0}", (i + 1))];
                if (doughQueueArray[i] == DoughType.Bread)
                    queueMarkers[i].Position = breadButton.Position + new Vector2(25f, 8f);
                if (doughQueueArray[i] == DoughType.Bun)
                    queueMarkers[i].Position = bunButton.Position + new Vector2(25f, 8f);
                if (doughQueueArray[i] == DoughType.Cake)
                    queueMarkers[i].Position = cakeButton.Position + new Vector2(25f, 8f);
                if (doughQueueArray[i] == DoughType.Cone)
                    queueMarkers[i].Position = coneButton.Position + new Vector2(25f, 8f);
                if (doughQueueArray[i] == DoughType.Cookie)
                    queueMarkers[i].Position = cookieButton.Position + new Vector2(25f, 8f);
                if (doughQueueArray[i] == DoughType.Doughnut)
                    queueMarkers[i].Position = donutButton.Position + new Vector2(25f, 8f);
                if (doughQueueArray[i] == DoughType.Pancake)
                    queueMarkers[i].Position = pancakeButton.Position + new Vector2(25f, 8f);
            }
        }

        /// <summary>
        /// Per-frame driver, in a fixed order: mark the machine busy, update the markers and
        /// display, queue any press whose button animation has finished, reposition the markers,
        /// then advance State by one step. Each state waits for an animation frame, the end of an
        /// animation or a timer, so a full cycle spans many calls.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (State != MachineState.Ready)
            {
                ready = false;
            }

            foreach (Sprite q in queueMarkers)
            {
                q.Update(gameTime);
            }

            display.Update(gameTime);

            // A press becomes an order only after its button animation ends, and marker, queue and
            // display grow together so their counts match. Several presses that finish in one
            // frame are queued in the order bread, bun, cake, cone, cookie, donut, pancake.
            if (breadButtonClicked && !breadButton.Animating)
            {
                queueMarkers.Add(new Sprite(globalVariables));
                breadButtonClicked = false;
                doughQueue.Enqueue(DoughType.Bread);
                display.Add(DoughType.Bread);
            }
            if (bunButtonClicked && !bunButton.Animating)
            {
                queueMarkers.Add(new Sprite(globalVariables));
                bunButtonClicked = false;
                doughQueue.Enqueue(DoughType.Bun);
                display.Add(DoughType.Bun);
            }
            if (cakeButtonClicked && !cakeButton.Animating)
            {
                queueMarkers.Add(new Sprite(globalVariables));
                cakeButtonClicked = false;
                doughQueue.Enqueue(DoughType.Cake);
                display.Add(DoughType.Cake);
            }
            if (coneButtonClicked && !coneButton.Animating)
            {
                queueMarkers.Add(new Sprite(globalVariables));
                coneButtonClicked = false;
                doughQueue.Enqueue(DoughType.Cone);
                display.Add(DoughType.Cone);
            }
            if (cookieButtonClicked && !cookieButton.Animating)
            {
                queueMarkers.Add(new Sprite(globalVariables));
                cookieButtonClicked = false;
                doughQueue.Enqueue(DoughType.Cookie);
                display.Add(DoughType.Cookie);
            }
            if (donutButtonClicked && !donutButton.Animating)
            {
                queueMarkers.Add(new Sprite(globalVariables));
                donutButtonClicked = false;
                doughQueue.Enqueue(DoughType.Doughnut);
                display.Add(DoughType.Doughnut);
            }
            if (pancakeButtonClicked && !pancakeButton.Animating)
            {
                queueMarkers.Add(new Sprite(globalVariables));
                pancakeButtonClicked = false;
                doughQueue.Enqueue(DoughType.Pancake);
                display.Add(DoughType.Pancake);
            }
            updateQueueMarkers();

            switch (State)
            {
                // Idle: hides the spurt and poof once they stop, then either starts the front
                // order or, with an empty queue, raises Ready once per busy period.
                case MachineState.Ready:
                    if (!doughSpurtAnim.Animating)
                    {
                        doughSpurtAnim.Visible = false;
                    }
                    if (!flourPoofAnim.Animating)
                    {
                        flourPoofAnim.Visible = false;
                    }
                    // With five doughs on the belt the front order waits here until the player
                    // takes one and numDough falls below five.
                    if (doughQueue.Count > 0)
                    {
                        if (numDough < 5)
                        {
                            Make(doughQueue.Peek());
                        }
                    }
                    else
                    {
                        if (!ready)
                        {
                            ready = true;
                            onReady();
                        }
                    }
                    break;

                case MachineState.Button:
                    if (((((((dough == DoughType.Bread && !breadButton.Animating) || (dough == DoughType.Bun && !bunButton.Animating)) || (dough == DoughType.Cake && !cakeButton.Animating)) || (dough == DoughType.Cone && !coneButton.Animating)) || (dough == DoughType.Cookie && !cookieButton.Animating)) || (dough == DoughType.Doughnut && !donutButton.Animating)) || (dough == DoughType.Pancake && !pancakeButton.Animating))
                    {
                        if (dough1.Visible)
                        {
                            State = MachineState.MoveConvoy;
                        }
                        else
                        {
                            doughMixAnim.Animating = true;
                            doughMixAnim.ResetAnimationOnPause = false;
                            globalVariables.PlaySound("SFX_BS_dough_master_rises");
                            State = MachineState.TankRises;
                        }
                    }
                    break;

                // Keeps the conveyor animating and runs the shift until moveConvoy sets TankRises.
                case MachineState.MoveConvoy:
                    if (!conveyorAnim.Animating)
                        conveyorAnim.Animating = true;
                    moveConvoy(gameTime);
                    break;

                // Stops the conveyor and waits for the mixing animation to reach frame 8, where it
                // is paused for the transfer.
                case MachineState.TankRises:
                    conveyorAnim.Animating = false;
                    if (doughMixAnim.CurrentFrame == 8)
                    {
                        doughMixAnim.Animating = false;
                        globalVariables.PlaySound("SFX_BS_tank_filling");
                        State = MachineState.IngredientTransfer;
                    }
                    break;

                // Counts the one-second transfer down by elapsed game time; at about 16.7 ms per
                // frame that is roughly 60 updates. The countdown is refilled before moving on, so
                // the next cycle starts with the full second.
                case MachineState.IngredientTransfer:
                    r_tankFillTime -= gameTime.ElapsedGameTime;
                    if (r_tankFillTime <= TimeSpan.Zero)
                    {
                        r_tankFillTime = tankFillTime;
                        doughMixAnim.Animating = true;
                        globalVariables.PlaySound("SFX_BS_dough_master_lowers");
                        State = MachineState.TankLowers;
                    }
                    break;

                // The restarted mixing animation must reach frame 21 before mixing begins, and it
                // keeps running through Mixing.
                case MachineState.TankLowers:
                    if (doughMixAnim.CurrentFrame == 21)
                    {
                        globalVariables.PlaySound("SFX_BS_dough_master_mixes");
                        State = MachineState.Mixing;
                    }
                    break;

                // Waits for the mixing animation to stop, then sets ResetAnimationOnPause back to
                // true and starts the spurt.
                case MachineState.Mixing:
                    if (!doughMixAnim.Animating)
                    {
                        doughMixAnim.ResetAnimationOnPause = true;
                        doughSpurtAnim.Visible = true;
                        doughSpurtAnim.Animating = true;
                        State = MachineState.Spurting;
                        globalVariables.PlaySound("SFX_BS_Sound_design_whoosh_airy_thin_and_low_swoosh_Airborne_Sound");
                        globalVariables.PlaySound("SFX_BS_dough_flour_squirt");
                    }
                    break;

                // At spurt frame 16 the flour poof starts with 40 ms frames; the visibility check
                // keeps it from being restarted while it is still shown.
                case MachineState.Spurting:
                    if (doughSpurtAnim.CurrentFrame == 16 && !flourPoofAnim.Visible)
                    {
                        flourPoofAnim.AnimationFrameTimeMs = 40;
                        flourPoofAnim.Visible = true;
                        flourPoofAnim.Animating = true;
                        globalVariables.PlaySound("SFX_BS_dough_smack");
                        State = MachineState.SpawnDough;
                    }
                    break;

                // At poof frame 8 the order is completed once: it is dequeued, the last marker and
                // one display entry are removed, and slot 1 gets the raw texture and hover image
                // for dough. The spawn needs slot 1 empty, which the shift before TankRises
                // provides. The cycle ends and returns to Ready when the poof stops.
                case MachineState.SpawnDough:
                    if (flourPoofAnim.CurrentFrame == 8 && !dough1.Visible && !doughSpawned)
                    {
                        doughQueue.Dequeue();
                        queueMarkers.RemoveAt(queueMarkers.Count - 1);     // remove last number
                        display.Remove();
                        numDough++;
                        dough1.Image = GetDoughTexture();
                        setDoughHoverTexture(ref dough1);
                        dough1.Position = GetFixedPosition(1);
                        dough1.Visible = true;
                        doughSpawned = true;
                    }
                    if (!flourPoofAnim.Animating)
                    {
                        flourPoofAnim.Visible = false;
                        State = MachineState.Ready;
                        doughSpawned = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the highlight image for the current dough type; None leaves the sprite's hover
        /// image unchanged.
        /// </summary>
        private void setDoughHoverTexture(ref Sprite doughSprite)
        {
            switch (dough)
            {
                case DoughType.Bread:
                    doughSprite.HoverImage = globalVariables.TexLib["bky_bread_hl"];
                    break;
                case DoughType.Bun:
                    doughSprite.HoverImage = globalVariables.TexLib["bky_bun_hl"];
                    break;
                case DoughType.Cake:
                    doughSprite.HoverImage = globalVariables.TexLib["bky_cake_hl"];
                    break;
                case DoughType.Cone:
                    doughSprite.HoverImage = globalVariables.TexLib["bky_cone_hl"];
                    break;
                case DoughType.Cookie:
                    doughSprite.HoverImage = globalVariables.TexLib["bky_cookie_hl"];
                    break;
                case DoughType.Doughnut:
                    doughSprite.HoverImage = globalVariables.TexLib["bky_donut_hl"];
                    break;
                case DoughType.Pancake:
                    doughSprite.HoverImage = globalVariables.TexLib["bky_pancake_hl"];
                    break;
            }
        }

        #region Draw
        /// <summary>
        /// Draws only the queue markers, which this class creates itself instead of receiving them
        /// through bindSprites.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (queueMarkers != null)
            {
                foreach (Sprite q in queueMarkers)
                {
                    q.Draw(spriteBatch);
                }
            }
        }
        #endregion
    }
}
