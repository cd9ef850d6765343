/*
 * Runs a step-by-step tutorial overlay: callers add TutorialPart steps, call Start, then drive
 * Update, ProcessMouseEvents and Draw each frame. Update moves a state machine from Init to
 * ShowPart, where the current part's window, textbox or arrow is filled and faded in, then to
 * Waiting. It stays in Waiting until a button click, a timer or one of the game-event listeners
 * calls Next. Next fades the part out and enters HidePart, which polls the fade state before
 * loading the following part; after the last part, or on Skip, the tutorial becomes Disabled and
 * stops drawing. All overlay sprites are built once in the constructor and grouped by Tag so a
 * whole window fades together.
 */
using System;
using System.Collections.Generic;
using ABakingSuccess;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ABakingSuccess {
    public class Tutorial {

        /// <summary>
        /// A part runs Init, then ShowPart, then Waiting; Next sends it to HidePart (and from there
        /// back to ShowPart for the following part) or to Disabled when no parts remain.
        /// </summary>
        public enum TutorialState { Disabled, Init, ShowPart, Waiting, HidePart };

        /// <summary>
        /// Public and settable; Skip and Next write Disabled here, and Update's switch on it
        /// decides what each frame does.
        /// </summary>
        public TutorialState State;
        /// <summary>
        /// Copied from the current part's RightClick flag in showCurrent so outside input code can
        /// read it; this class itself checks the part's own flag.
        /// </summary>
        public bool CanRightClick;
        /// <summary>
        /// True while the current part has a clickSprite, meaning the step ends through a click on
        /// a game sprite rather than an overlay button.
        /// </summary>
        public bool WaitsExternalInput;
        /// <summary>
        /// Mirrors the current part's AllowNormalInput, refreshed each time a part is shown.
        /// </summary>
        public bool AllowNormalInput;

        Global globalVariables;
        Scene scene;

        /// <summary>
        /// Countdown to the next arrow bob step; reset to 15 ms each time it runs out.
        /// </summary>
        TimeSpan arrowSineDelay;
        /// <summary>
        /// Phase in radians fed to Math.Sin for the arrow's vertical bob; starts at zero.
        /// </summary>
        float arrowSine;

        /// <summary>
        /// Every overlay sprite, used for bulk update, draw, hiding, mouse routing and tag-based
        /// fades.
        /// </summary>
        List<Sprite> elementList;

        Sprite tutorialStartWindow;
        Sprite tutorialStartWindowPlayButton;
        Sprite tutorialStartWindowSkipButton;
        Sprite tutorialMessageWindow;
        Sprite tutorialMessageWindowOkButton;
        Sprite tutorialMessageWindowHeader;
        Sprite tutorialMessageWindowText;
        Sprite tutorialStartWindowHeader;
        Sprite tutorialStartWindowText;
        Sprite tutorialTextbox2;
        Sprite tutorialTextbox2Text;
        Sprite tutorialTextbox;
        Sprite tutorialTextboxText;
        Sprite tutorialArrow;

        /// <summary>
        /// Steps in play order; partIndex points into it and only moves forward, in Next.
        /// </summary>
        List<TutorialPart> parts;
        TutorialPart currentPart;
        int partIndex;

        public TutorialPart CurrentPart { get { return currentPart; } }

        /// <summary>
        /// Builds all overlay sprites right away, so the texture and font keys used in
        /// createSprites must already be loaded in globalVariables.
        /// </summary>
        public Tutorial(Global globalVariables, Scene scene) {
            elementList = new List<Sprite>();
            this.globalVariables = globalVariables;
            this.scene = scene;
            State = TutorialState.Disabled;
            parts = new List<TutorialPart>();
            arrowSineDelay = new TimeSpan(0, 0, 0, 0, 15);
            createSprites();
        }

        public void Add(TutorialPart part) {
            parts.Add(part);
        }

        /// <summary>
        /// Only flips the state; the first part is picked up on the next Update from
        /// parts[partIndex], so parts must be added before that Update or the tutorial disables
        /// itself.
        /// </summary>
        public void Start() {
            State = TutorialState.Init;
        }

        /// <summary>
        /// Fades every sprite whose Tag matches, so a window, its header, text and buttons appear
        /// as one; the 300 ms matches the fade-out and the arrow fades.
        /// </summary>
        private void fadeInLayer(string tag) {
            foreach (var e in elementList) {
                if (e.Tag == tag) {
                    e.FadeIn(300);
                }
            }
        }

        private void fadeOutLayer(string tag) {
            foreach (var e in elementList) {
                if (e.Tag == tag) {
                    e.FadeOut(300);
                }
            }
        }

        /// <summary>
        /// Creates each overlay sprite with fixed art, position, hit box and Z, tagging it with the
        /// window it belongs to; frames get Z 0.0709997 and their contents 0.0699997.
        /// </summary>
        private void createSprites() {
            tutorialStartWindow = new Sprite(globalVariables);
            tutorialStartWindow.Mode = Sprite.SpriteMode.Image;
            tutorialStartWindow.Image = globalVariables.TexLib["tutorial_bg_01"];
            tutorialStartWindow.Position = new Vector2(317, 255);
            tutorialStartWindow.Z = 0.0709997f;
            tutorialStartWindow.Tag = "StartWindow";

            tutorialStartWindowPlayButton = new Sprite(globalVariables);
            // The play and skip buttons get only a hit box and a hover image with an offset, no
            // base Image.
            tutorialStartWindowPlayButton.HitBoxDimensions = new Vector2(156, 38);
            tutorialStartWindowPlayButton.HoverImage = globalVariables.TexLib["tutorial_btn_play_mo"];
            tutorialStartWindowPlayButton.HoverImageOffset = new Vector2(-6, -6);
            tutorialStartWindowPlayButton.Position = new Vector2(348, 465);
            tutorialStartWindowPlayButton.Z = 0.0699997f;
            tutorialStartWindowPlayButton.Tag = "StartWindow";

            tutorialStartWindowSkipButton = new Sprite(globalVariables);
            tutorialStartWindowSkipButton.HitBoxDimensions = new Vector2(156, 38);
            tutorialStartWindowSkipButton.HoverImage = globalVariables.TexLib["tutorial_btn_skip_mo"];
            tutorialStartWindowSkipButton.HoverImageOffset = new Vector2(-6, -6);
            tutorialStartWindowSkipButton.Position = new Vector2(522, 465);
            tutorialStartWindowSkipButton.Z = 0.0699997f;
            tutorialStartWindowSkipButton.Tag = "StartWindow";

            tutorialMessageWindow = new Sprite(globalVariables);
            tutorialMessageWindow.Image = globalVariables.TexLib["tutorial_bg_02"];
            tutorialMessageWindow.Position = new Vector2(18, 13);
            tutorialMessageWindow.Z = 0.0709997f;
            tutorialMessageWindow.Tag = "MessageWindow";

            tutorialMessageWindowOkButton = new Sprite(globalVariables);
            tutorialMessageWindowOkButton.HitBoxDimensions = new Vector2(116, 38);
            tutorialMessageWindowOkButton.HoverImage = globalVariables.TexLib["tutorial_btn_ok_mo"];
            tutorialMessageWindowOkButton.HoverImageOffset = new Vector2(-5, -6);
            tutorialMessageWindowOkButton.Position = new Vector2(156, 223);
            tutorialMessageWindowOkButton.Z = 0.0699997f;
            tutorialMessageWindowOkButton.Tag = "MessageWindow";

            tutorialMessageWindowHeader = new Sprite(globalVariables);
            tutorialMessageWindowHeader.HitBoxDimensions = new Vector2(52, 38);
            tutorialMessageWindowHeader.Position = new Vector2(186, 42);
            tutorialMessageWindowHeader.Z = 0.0699997f;
            tutorialMessageWindowHeader.Tag = "MessageWindow";
            tutorialMessageWindowHeader.Font = globalVariables.Fonts["Angelina_large_headlines"];

            tutorialMessageWindowText = new Sprite(globalVariables);
            tutorialMessageWindowText.Mode = Sprite.SpriteMode.TextBox;
            tutorialMessageWindowText.TextAlign = Sprite.Align.Center;
            tutorialMessageWindowText.HitBoxDimensions = new Vector2(318, 132);
            tutorialMessageWindowText.Position = new Vector2(57, 82);
            tutorialMessageWindowText.Z = 0.0699997f;
            tutorialMessageWindowText.Tag = "MessageWindow";

            tutorialStartWindowHeader = new Sprite(globalVariables);
            tutorialStartWindowHeader.HitBoxDimensions = new Vector2(52, 38);
            tutorialStartWindowHeader.Position = new Vector2(475, 279);
            tutorialStartWindowHeader.Z = 0.0699997f;
            tutorialStartWindowHeader.Tag = "StartWindow";
            tutorialStartWindowHeader.Font = globalVariables.Fonts["Angelina_large_headlines"];

            tutorialStartWindowText = new Sprite(globalVariables);
            tutorialStartWindowText.Mode = Sprite.SpriteMode.TextBox;
            tutorialStartWindowText.TextAlign = Sprite.Align.Center;
            tutorialStartWindowText.HitBoxDimensions = new Vector2(318, 132);
            tutorialStartWindowText.Position = new Vector2(356, 323);
            tutorialStartWindowText.Z = 0.0699997f;
            tutorialStartWindowText.Tag = "StartWindow";

            tutorialTextbox2 = new Sprite(globalVariables);
            tutorialTextbox2.Image = globalVariables.TexLib["tutorial_bg_04"];
            tutorialTextbox2.Position = new Vector2(703, 119);
            tutorialTextbox2.Z = 0.0709997f;
            tutorialTextbox2.Tag = "Textbox2";

            tutorialTextbox2Text = new Sprite(globalVariables);
            tutorialTextbox2Text.Mode = Sprite.SpriteMode.TextBox;
            tutorialTextbox2Text.TextAlign = Sprite.Align.Center;
            tutorialTextbox2Text.HitBoxDimensions = new Vector2(214, 106);
            tutorialTextbox2Text.Position = new Vector2(731, 141);
            tutorialTextbox2Text.Z = 0.0699997f;
            tutorialTextbox2Text.Tag = "Textbox2";

            tutorialTextbox = new Sprite(globalVariables);
            tutorialTextbox.Image = globalVariables.TexLib["tutorial_bg_03"];
            tutorialTextbox.Position = new Vector2(703, 420);
            tutorialTextbox.Z = 0.0709997f;
            tutorialTextbox.Tag = "Textbox";

            tutorialTextboxText = new Sprite(globalVariables);
            tutorialTextboxText.Mode = Sprite.SpriteMode.TextBox;
            tutorialTextboxText.TextAlign = Sprite.Align.Center;
            tutorialTextboxText.HitBoxDimensions = new Vector2(212, 66);
            tutorialTextboxText.Position = new Vector2(733, 442);
            tutorialTextboxText.Z = 0.0699997f;
            tutorialTextboxText.Tag = "Textbox";

            // The arrow gets no Tag, so fadeInLayer and fadeOutLayer never touch it; showCurrent
            // and hideCurrent fade it on its own.
            tutorialArrow = new Sprite(globalVariables);
            tutorialArrow.Image = globalVariables.TexLib["tutorial_arrow"];
            tutorialArrow.Position = new Vector2(722, 538);
            tutorialArrow.Z = 0.0709997f;

            elementList.Add(tutorialStartWindow);
            elementList.Add(tutorialStartWindowPlayButton);
            elementList.Add(tutorialStartWindowSkipButton);
            elementList.Add(tutorialMessageWindow);
            elementList.Add(tutorialMessageWindowOkButton);
            elementList.Add(tutorialMessageWindowHeader);
            elementList.Add(tutorialMessageWindowText);
            elementList.Add(tutorialStartWindowHeader);
            elementList.Add(tutorialStartWindowText);
            elementList.Add(tutorialTextbox2);
            elementList.Add(tutorialTextbox2Text);
            elementList.Add(tutorialTextbox);
            elementList.Add(tutorialTextboxText);
            elementList.Add(tutorialArrow);

            // Text-box sprites get the body font (headers were given theirs above); every sprite
            // gets the same text colour and starts hidden until its layer fades in.
            foreach (var e in elementList) {
                if (e.Mode == Sprite.SpriteMode.TextBox) {
                    e.Font = globalVariables.Fonts["angelina_20_test_01"];
                }
                e.FontColor = new Color(29, 50, 108);
                e.Visible = false;
            }

            // Needs the message window image set already, since centering subtracts half its Width
            // and Height from the screen centre point.
            centerMessageWindow();
        }

        /// <summary>
        /// Moves the frame sprite for the current part's type and passes its child sprites to
        /// SetPosition with it; types without a frame, such as WaitTimer, are left where they are.
        /// </summary>
        private void positionCurrent(Vector2 position) {
            switch (currentPart.Type) {
                case TutorialPart.PartType.Textbox:
                    tutorialTextbox.SetPosition(position, tutorialTextboxText);
                    break;
                case TutorialPart.PartType.Textbox2:
                    tutorialTextbox2.SetPosition(position, tutorialTextbox2Text);
                    break;
                case TutorialPart.PartType.MessageWindow:
                    tutorialMessageWindow.SetPosition(position, tutorialMessageWindowHeader, tutorialMessageWindowOkButton, tutorialMessageWindowText);
                    break;
                case TutorialPart.PartType.StartWindow:
                    tutorialStartWindow.SetPosition(position, tutorialStartWindowHeader, tutorialStartWindowPlayButton, tutorialStartWindowSkipButton, tutorialStartWindowText);
                    break;
                default:
                    break;
            }
        }

        private void centerStartWindow() {
            tutorialStartWindow.SetPosition(globalVariables.ScreenCenterPoint - new Vector2(tutorialStartWindow.Width / 2, tutorialStartWindow.Height / 2), tutorialStartWindowHeader, tutorialStartWindowPlayButton, tutorialStartWindowSkipButton, tutorialStartWindowText);
        }

        private void centerMessageWindow() {
            tutorialMessageWindow.SetPosition(globalVariables.ScreenCenterPoint - new Vector2(tutorialMessageWindow.Width / 2, tutorialMessageWindow.Height / 2), tutorialMessageWindowHeader, tutorialMessageWindowOkButton, tutorialMessageWindowText);
        }

        /// <summary>
        /// Each Get...Listener hands out a private handler as an EventHandler for game objects to
        /// subscribe to. Each handler calls Next only when the tutorial is Waiting and the current
        /// part waits for that event, so events during fades or meant for other steps are ignored.
        /// </summary>
        public EventHandler GetFryingPanReadyListener() {
            return (EventHandler)onFryingPanReady;
        }

        private void onFryingPanReady(Object sender, System.EventArgs e) {
            if (State == TutorialState.Waiting && currentPart.WaitForFryingPanReady) {
                Next();
            }
        }

        public EventHandler GetBreadCutListener() {
            return (EventHandler)onBreadCut;
        }

        private void onBreadCut(Object sender, System.EventArgs e) {
            if (State == TutorialState.Waiting && currentPart.WaitForBreadCut) {
                Next();
            }
        }

        public EventHandler GetCoffeeReadyListener() {
            return (EventHandler)onCoffeeReady;
        }

        private void onCoffeeReady(Object sender, System.EventArgs e) {
            if (State == TutorialState.Waiting && currentPart.WaitForCoffeeReady) {
                Next();
            }
        }

        public EventHandler GetDeepFrierReadyListener() {
            return (EventHandler)onDeepFrierReady;
        }

        private void onDeepFrierReady(Object sender, System.EventArgs e) {
            if (State == TutorialState.Waiting && currentPart.WaitForDeepFrierReady) {
                Next();
            }
        }

        public EventHandler GetRecipeHoverOffListener() {
            return (EventHandler)onRecipeHoverOff;
        }

        /// <summary>
        /// Handles parts that wait for a hover followed by a hover-off: onRecipeHover only records
        /// the hover, and this handler advances once the pointer leaves after a recorded hover. A
        /// part with only WaitForRecipeHoverOff advances on its first hover-off.
        /// </summary>
        private void onRecipeHoverOff(Object sender, System.EventArgs e) {
            if (State == TutorialState.Waiting) {
                if (currentPart.WaitForRecipeHoverOff) {
                    // Recorded on the part even when the branch below goes on to call Next.
                    currentPart.recipeHoverOff = true;
                }
                if (currentPart.WaitForRecipeHover) {
                    if (currentPart.recipeHover) {
                        Next();
                    }
                }
                else if (currentPart.WaitForRecipeHoverOff) {
                        Next();
                    }

            }
        }

        public EventHandler GetRecipeHoverListener() {
            return (EventHandler)onRecipeHover;
        }

        /// <summary>
        /// Never advances by itself; it only sets the flag that onRecipeHoverOff checks.
        /// </summary>
        private void onRecipeHover(Object sender, System.EventArgs e) {
            if (State == TutorialState.Waiting && currentPart.WaitForRecipeHover) {
                currentPart.recipeHover = true;
            }
        }

        public EventHandler GetRightClickListener() {
            return (EventHandler)onRightClick;
        }

        private void onRightClick(Object sender, System.EventArgs e) {
            if (State == TutorialState.Waiting && currentPart.WaitForRightClick) {
                Next();
            }
        }

        public EventHandler GetOvenReadyListener() {
            return (EventHandler)onOvenReady;
        }

        private void onOvenReady(Object sender, System.EventArgs e) {
            if (State == TutorialState.Waiting && currentPart.WaitForOvenReady) {
                Next();
            }
        }

        public EventHandler GetDoughMachineReadyListener() {
            return (EventHandler)onDoughMachineReady;

        }

        /// <summary>
        /// Bobs the arrow around the part's ArrowLocation. Every 15 ms of game time the phase grows
        /// by 2π/64, so a full swing takes 64 steps, at least 960 ms; the offset is sin(phase) × 4
        /// pixels, so after 16 steps the phase is π/2 and the arrow sits 4 pixels below
        /// ArrowLocation.
        /// </summary>
        private void updatePointerArrow(GameTime gameTime) {
            arrowSineDelay -= gameTime.ElapsedGameTime;
            if (arrowSineDelay <= TimeSpan.Zero) {
                arrowSineDelay = new TimeSpan(0,0,0,0,15);
                arrowSine += MathHelper.TwoPi/64;
                // Wrapping to -2π keeps the float small; since sine repeats every 2π, the next
                // value continues the same curve.
                if (arrowSine >= MathHelper.TwoPi) {
                    arrowSine = -MathHelper.TwoPi;
                }
                float offsetValue = (float)Math.Sin(arrowSine);
                // The position is rebuilt from ArrowLocation on every step, replacing whatever
                // position showCurrent left on the arrow.
                tutorialArrow.Position = currentPart.ArrowLocation + new Vector2(0, offsetValue * 4);
            }

        }

        private void onDoughMachineReady(Object sender, System.EventArgs e) {
            if (State == TutorialState.Waiting && currentPart.WaitForDoughMachineReady) {
                Next();
            }
        }

        public EventHandler GetPuzzleSolvedListener() {
            return (EventHandler)onPuzzleSolved;
        }

        private void onPuzzleSolved(Object sender, System.EventArgs e) {
            if (State == TutorialState.Waiting && currentPart.WaitForPuzzleSolved) {
                Next();
            }
        }

        /// <summary>
        /// Runs from the ShowPart state: copies the part's input flags, fills and positions the
        /// sprites for its type, fades them in and switches to Waiting.
        /// </summary>
        private void showCurrent() {
            if (currentPart.RightClick) {
                CanRightClick = true;
            }
            else {
                CanRightClick = false;
            }
            if (currentPart.AllowNormalInput) {
                AllowNormalInput = true;
            }
            else {
                AllowNormalInput = false;
            }
                // WaitForEvent and ExecuteFunction show nothing; ExecuteFunction runs the part's
                // function here once, and Update's Waiting branch then advances on the next frame.
                switch (currentPart.Type) {

                
                case TutorialPart.PartType.WaitForEvent:
                    State = TutorialState.Waiting;
                    break;
                case TutorialPart.PartType.ExecuteFunction:
                    currentPart.ExecuteFunction();
                    State = TutorialState.Waiting;
                    break;
                case TutorialPart.PartType.StartWindow:
                    tutorialStartWindowHeader.Text = currentPart.Header;
                    tutorialStartWindowText.Text = currentPart.Text;
                    tutorialStartWindowText.VerticalTextAlign = Sprite.VerticalAlign.Center;
                    fadeInLayer("StartWindow");
                    State = TutorialState.Waiting;
                    break;
                case TutorialPart.PartType.MessageWindow:
                    tutorialMessageWindowHeader.Text = currentPart.Header;
                    tutorialMessageWindowText.Text = currentPart.Text;
                    tutorialMessageWindowText.VerticalTextAlign = Sprite.VerticalAlign.Center;
                    fadeInLayer("MessageWindow");
                    State = TutorialState.Waiting;
                    break;
                case TutorialPart.PartType.Textbox:
                    // The arrow position is set first because the box position below is derived
                    // from it.
                    tutorialArrow.Position = currentPart.ArrowLocation;
                    
                    // A hidden arrow still feeds the box position, read after Center() has run.
                    if (currentPart.HideArrow) {
                        tutorialArrow.Center();
                        tutorialArrow.Visible = false;
                    }


                    else {
                        tutorialArrow.Visible = true;
                    }
                    // Centers the box horizontally over the arrow and puts its bottom edge at the
                    // arrow's top. Example: an arrow at (722, 538) that is 40 wide and a 240×100
                    // box give (722 − (120 − 20), 538 − 100) = (622, 438).
                    Vector2 calculatedPosition = tutorialArrow.Position - new Vector2(tutorialTextbox.Width / 2 - tutorialArrow.Width / 2, tutorialTextbox.Height);

                    // Keeps the box between X 0 and 1024: with the example box, a computed X of
                    // 850 would become 1024 − 240 = 784.
                    if (calculatedPosition.X < 0) {
                        calculatedPosition = new Vector2(0, calculatedPosition.Y);
                    }
                    else if (calculatedPosition.X + tutorialTextbox.Width > 1024) {
                        calculatedPosition = new Vector2(1024 - tutorialTextbox.Width, calculatedPosition.Y);
                    }
                    // A part's BoxPosition replaces the computed spot entirely, without clamping.
                    if (currentPart.SpecialBoxPosition) {
                        positionCurrent(currentPart.BoxPosition);
                    } else {
                        positionCurrent(calculatedPosition);
                    }

                    tutorialTextboxText.Text = currentPart.Text;
                    tutorialTextboxText.VerticalTextAlign = Sprite.VerticalAlign.Center;
                    fadeInLayer("Textbox");
                    if (!currentPart.HideArrow) {
                        // The arrow is faded separately because it is not in the Textbox layer.
                        tutorialArrow.FadeIn(300);
                    }
                    State = TutorialState.Waiting;
                    break;
                case TutorialPart.PartType.Textbox2:
                    tutorialArrow.Position = currentPart.ArrowLocation;

                    if (currentPart.HideArrow) {
                        tutorialArrow.Center();
                        tutorialArrow.Visible = false;
                    }
                    else {
                        tutorialArrow.Visible = true;
                    }

                    Vector2 calculatedPosition2 = tutorialArrow.Position - new Vector2(tutorialTextbox2.Width / 2 - tutorialArrow.Width / 2, tutorialTextbox2.Height);

                    if (calculatedPosition2.X < 0) {
                        calculatedPosition2 = new Vector2(0, calculatedPosition2.Y);
                    }
                    else if (calculatedPosition2.X + tutorialTextbox2.Width > 1024) {
                        calculatedPosition2 = new Vector2(1024 - tutorialTextbox2.Width, calculatedPosition2.Y);
                    }

                    // When the box would go above the top edge, it is placed below the arrow
                    // instead: X comes from the same centering formula and Y is the arrow's top
                    // plus its height.
                    if (calculatedPosition2.Y < 0) {
                        calculatedPosition2 = tutorialArrow.Position - new Vector2(tutorialTextbox2.Width / 2 - tutorialArrow.Width / 2, -tutorialArrow.Height);
                    }

                    if (currentPart.SpecialBoxPosition) {
                        positionCurrent(currentPart.BoxPosition);
                    }
                    else {
                        positionCurrent(calculatedPosition2);
                    }
                    
                    tutorialTextbox2Text.Text = currentPart.Text;
                    tutorialTextbox2Text.VerticalTextAlign = Sprite.VerticalAlign.Center;
                    fadeInLayer("Textbox2");
                    if (!currentPart.HideArrow) {
                        tutorialArrow.FadeIn(300);
                    }
                    State = TutorialState.Waiting;
                    break;
                // With no text a timer part shows nothing and just waits; with text, the plain
                // Textbox is centered on the point (512, 384) and shown without the arrow.
                case TutorialPart.PartType.WaitTimer:
                    if (string.IsNullOrEmpty(currentPart.Text)) {
                        State = TutorialState.Waiting;
                    }
                    else {
                        tutorialTextbox.SetPosition(new Vector2(512 - tutorialTextbox.Width / 2, 384 - tutorialTextbox.Height / 2), tutorialTextboxText);
                        tutorialTextboxText.Text = currentPart.Text;
                        fadeInLayer("Textbox");
                        State = TutorialState.Waiting;
                    }
                    break;
            }
            // Set after the switch so every shown part updates it, including event and timer
            // parts.
            if (currentPart.clickSprite != null) {
                WaitsExternalInput = true;
            }
            else {
                WaitsExternalInput = false;
            }
        }

        /// <summary>
        /// Starts the fade-out of the current part's sprites; clearing the clickSprite's Hovering
        /// first keeps a game sprite from staying highlighted after its step ends.
        /// </summary>
        private void hideCurrent() {
            if (currentPart.clickSprite != null) {
                currentPart.clickSprite.Hovering = false;
            }
            switch (currentPart.Type) {
                case TutorialPart.PartType.StartWindow:
                    fadeOutLayer("StartWindow");
                    break;
                case TutorialPart.PartType.MessageWindow:
                    fadeOutLayer("MessageWindow");
                    break;
                case TutorialPart.PartType.Textbox:
                    fadeOutLayer("Textbox");
                    if (!currentPart.HideArrow) {
                        tutorialArrow.FadeOut(300);
                    }
                    break;
                case TutorialPart.PartType.Textbox2:
                    fadeOutLayer("Textbox2");
                    if (!currentPart.HideArrow) {
                        tutorialArrow.FadeOut(300);
                    }
                    break;
                case TutorialPart.PartType.WaitTimer:
                    if (!string.IsNullOrEmpty(currentPart.Text)) {
                        fadeOutLayer("Textbox");
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Tells HidePart when the previous part's fade-out has finished, so the next part is not
        /// shown over it. Types that show nothing report done at once; a WaitTimer with text waits
        /// on the textbox.
        /// </summary>
        private bool isCurrentFadedOut() {
            switch (currentPart.Type) {
                case TutorialPart.PartType.WaitForEvent:
                    return true;
                case TutorialPart.PartType.ExecuteFunction:
                    return true;
                case TutorialPart.PartType.StartWindow:
                    if (tutorialStartWindow.IsFadedOut) {
                        return true;
                    }
                    break;
                case TutorialPart.PartType.MessageWindow:
                    if (tutorialMessageWindow.IsFadedOut) {
                        return true;
                    }
                    break;
                // Textbox parts use the arrow's fade state as the signal, not the textbox's.
                case TutorialPart.PartType.Textbox:
                    if (tutorialArrow.IsFadedOut) {
                        return true;
                    }
                    break;
                case TutorialPart.PartType.Textbox2:
                    if (tutorialArrow.IsFadedOut) {
                        return true;
                    }
                    break;
                case TutorialPart.PartType.WaitTimer:
                    if (!string.IsNullOrEmpty(currentPart.Text)) {
                        if (tutorialTextbox.IsFadedOut) {
                            return true;
                        }
                    }
                    else {
                        return true;
                    }
                    break;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Call once per frame; sprites are updated before the state switch so fades keep running
        /// in every state.
        /// </summary>
        public void Update(GameTime gameTime) {
            foreach (var e in elementList) {
                e.Update(gameTime);
            }
            switch (State) {
                case TutorialState.Disabled:
                    // Disabled forces every overlay sprite hidden each frame, whatever fade was in
                    // progress.
                    foreach (var e in elementList) {
                        if (e.Visible) {
                            e.Visible = false;
                        }
                    }
                    break;
                case TutorialState.Init:
                    // An empty part list disables the tutorial straight away; otherwise the part
                    // at partIndex becomes current.
                    if (parts.Count > 0) {
                        currentPart = parts[partIndex];
                        State = TutorialState.ShowPart;
                    }
                    else {
                        State = TutorialState.Disabled;
                        return;
                    }
                        break;
                case TutorialState.ShowPart:
                    // For each part type handled there, showCurrent leaves the state at Waiting,
                    // so it runs once per part.
                    showCurrent();
                    break;
                case TutorialState.Waiting:
                    updatePointerArrow(gameTime);
                    // A WaitTimer subtracts frame time from the part's r_WaitTime in place and
                    // advances once it reaches zero.
                    if (currentPart.Type == TutorialPart.PartType.WaitTimer) {
                        currentPart.r_WaitTime -= gameTime.ElapsedGameTime;
                        if (currentPart.r_WaitTime <= TimeSpan.Zero) {
                            Next();
                        }
                    }
                    else if (currentPart.Type == TutorialPart.PartType.ExecuteFunction) {
                        // ExecuteFunction parts have no wait condition, so they advance on the
                        // first Waiting frame.
                        Next();
                    }
                        break;
                // partIndex was already advanced by Next, so parts[partIndex] here is the next
                // part.
                case TutorialState.HidePart:
                    if (isCurrentFadedOut()) {
                        currentPart = parts[partIndex];
                        State = TutorialState.ShowPart;
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws every overlay sprite while the tutorial is active; which ones appear depends on
        /// each sprite's own visibility and fade.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch) {
            if (State != TutorialState.Disabled) {
                foreach (var e in elementList) {
                    e.Draw(spriteBatch);
                }
            }
        }

        /// <summary>
        /// Advances to the following part or ends the tutorial. With parts left it fades out the
        /// current one and moves partIndex first, so HidePart loads the new part once the fade is
        /// done. On the last part it sets Disabled directly without hideCurrent, and Update then
        /// hides everything.
        /// </summary>
        private void Next() {
            if (partIndex < parts.Count - 1) {
                hideCurrent();
                partIndex++;
                State = TutorialState.HidePart;
                
            }
            else {
                State = TutorialState.Disabled;
                
            }
        }

        /// <summary>
        /// Call once per frame alongside Update. While Waiting it lets the scene route mouse state
        /// into the overlay sprites and the part's clickSprite, then checks the buttons or
        /// clickSprite for the current part type; in any other state it clears hover on the overlay
        /// so nothing stays highlighted during fades.
        /// </summary>
        public void ProcessMouseEvents() {
            if (State == TutorialState.Waiting) {
                scene.assignMouseEvents(elementList);
                if (currentPart.clickSprite != null) {
                    scene.assignMouseEvents(currentPart.clickSprite);
                }
                // For right-click parts the left-click flag is cleared right after routing, so
                // only RightClicked can end the step.
                if (currentPart.RightClick && currentPart.clickSprite != null) {
                    currentPart.clickSprite.Clicked = false;
                }
            }
            else {
                foreach (var e in elementList) {
                    e.Hovering = false;
                }
            }
            switch (State) {

                case TutorialState.Waiting:
                    switch (currentPart.Type) {
                        
                        case TutorialPart.PartType.StartWindow:
                            if (tutorialStartWindowPlayButton.Clicked) {
                                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                                Next();
                            }
                            // Skip goes straight to Disabled, bypassing Next and every remaining
                            // part.
                            if (tutorialStartWindowSkipButton.Clicked) {
                                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                                State = TutorialState.Disabled;
                            }
                            break;
                        case TutorialPart.PartType.MessageWindow:
                            if (tutorialMessageWindowOkButton.Clicked) {
                                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                                Next();
                            }
                            break;
                        case TutorialPart.PartType.Textbox:
                        case TutorialPart.PartType.Textbox2:
                            // Parts that wait on a recipe hover ignore clicks here, since the
                            // hover listeners end them; otherwise a left click ends a normal part
                            // and a right click ends a right-click part.
                            if (currentPart.clickSprite != null && !currentPart.WaitForRecipeHover) {
                                if (currentPart.clickSprite.Clicked && !currentPart.RightClick) {
                                    Next();
                                }
                                if (currentPart.clickSprite.RightClicked && currentPart.RightClick) {
                                    Next();
                                }
                            }
                            break;

                    }
                    break;
            }
        }
    }
}
