/*
 * Plays a numbered story cutscene as a slideshow. Each slide shows a picture that slowly drifts
 * and zooms while its caption stays up for a time based on its word count, then cross-fades into
 * the next picture. Update drives a state machine: Init builds the slides and fades in from black,
 * Scene animates and counts down, ChangeSlide waits for the outgoing picture to fade out before
 * swapping in the incoming one, and FadeOut fades to black before ChangeScene loads the scene
 * chosen by nextGameState. changeSlide and the mouse handler feed that machine; finishing or
 * skipping goes through ChangeTo after recording in the player profile that the cutscene was
 * shown. The image, caption and button sprites come from the inherited element list and are found
 * by name in bindSprites.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess
{
    /// <summary>
    /// Builds on Scene, whose elementList, sceneName, rnd, debug flag, Update, Draw and input hooks
    /// are used here; the overlay and cross-fade sprites are kept outside that list and handled by
    /// this class.
    /// </summary>
    public class CutsceneScene : Scene
    {
        #region Scene States
        /// <summary>
        /// Stages of the cutscene, advanced by Update; Layout is entered only through Init(true)
        /// and has no case in Update, so no slide logic runs while in it.
        /// </summary>
        private enum SceneState  //Enumerates SceneStates
        {
            Layout,
            Init,
            FadeIn,
            Scene,
            ChangeSlide,
            FadeOut,
            ChangeScene
        }

        /// <summary>
        /// Current stage; set to Init by the constructor and changed by Update, FadeOut,
        /// changeSlide and Init.
        /// </summary>
        private SceneState State;
        #endregion

        #region Classfield declaration

        /// <summary>
        /// Black sprite used to fade in from black at the start and to black at the end; since it
        /// is not in elementList, Update and Draw handle it directly.
        /// </summary>
        Sprite blackOverlay;
        /// <summary>
        /// Destination after the final fade; read in the ChangeScene stage and may be replaced
        /// through ChangeTo.
        /// </summary>
        Game1.GameState nextGameState;

        #region Sprites
        Sprite image;
        Sprite bottomBar;
        Sprite nextArrow;
        Sprite textBox;
        Sprite textArea;
        Sprite skipButton;
        Sprite nextButton;
        /// <summary>
        /// Holds the incoming picture during a slide change; its image is cleared once image has
        /// taken over.
        /// </summary>
        Sprite crossFadeImage;
        #endregion

        #region Cutscene vars
        Cutscene currentCutscene;
        /// <summary>
        /// Starting zoom of a slide, slightly randomised; written by both the Init case and
        /// initCrossfadeImage.
        /// </summary>
        float startScale;
        float scaleIncrement;
        /// <summary>
        /// Milliseconds between zoom steps; it is copied into r_scaleIncrementCooldown, the
        /// remaining countdown, after each step.
        /// </summary>
        float scaleIncrementCooldown;
        float r_scaleIncrementCooldown;
        /// <summary>
        /// Point the picture drifts toward at moveToSpeed; chosen again for every slide by
        /// getMoveToPoint.
        /// </summary>
        Vector2 moveToPos;
        float moveToSpeed;
        /// <summary>
        /// Time left before the current slide advances on its own; set by calculateSlideTime and
        /// counted down in the Scene stage.
        /// </summary>
        TimeSpan changeSlideTimer;
        int cutSceneNumber;
        string nextSceneName;
        #endregion

        #endregion

        /// <summary>
        /// Loads the textures, creates the overlay and cross-fade sprites and leaves the scene in
        /// Init, so the first Update builds the slides for cutSceneNumber.
        /// </summary>
        public CutsceneScene(Global globalVariables, int cutSceneNumber, Game1.GameState nextGameState)
            : base(globalVariables, "CutsceneScene")
        {
            CacheTextures();

            // Binds any named sprites elementList already holds; Init(bool) repeats this after
            // reloading from XML.
            bindSprites();

            blackOverlay = new Sprite(globalVariables);
            blackOverlay.PixelPerfect = false;
            blackOverlay.VariableName = "blackOverlay";
            blackOverlay.Image = globalVariables.TexLib.blackOverlay;
            blackOverlay.Position = Vector2.Zero;
            blackOverlay.Z = 0;
            blackOverlay.Visible = true;
            blackOverlay.Selectable = false;

            this.cutSceneNumber = cutSceneNumber;
            this.nextGameState = nextGameState;

            currentCutscene = new Cutscene();
            // Has no image until changeSlide gives it the next slide's picture.
            crossFadeImage = new Sprite(globalVariables);

            this.State = SceneState.Init;
        }

        /// <summary>
        /// Adds each cutscene texture to the shared texture library only when its key is missing,
        /// so building this scene again neither reloads a texture nor adds a duplicate key; the
        /// slide keys here must match the ones read in initCutscene.
        /// </summary>
        private void CacheTextures()
        {

            if (!globalVariables.TexLib.Contains("cutscenes_BTN_continue_HL"))
                globalVariables.TexLib.Add("cutscenes_BTN_continue_HL", globalVariables.ResMan.LoadTexture("cutscenes_BTN_continue_HL"));
            if (!globalVariables.TexLib.Contains("cutscenes_BTN_skip_HL"))
                globalVariables.TexLib.Add("cutscenes_BTN_skip_HL", globalVariables.ResMan.LoadTexture("cutscenes_BTN_skip_HL"));
            if (!globalVariables.TexLib.Contains("cutscenes_frame"))
                globalVariables.TexLib.Add("cutscenes_frame", globalVariables.ResMan.LoadTexture("cutscenes_frame"));

            //Cutscene 1
            if (!globalVariables.TexLib.Contains("cutscene_01_01"))
                globalVariables.TexLib.Add("cutscene_01_01", globalVariables.ResMan.LoadTexture("cutscene_01_01"));
            if (!globalVariables.TexLib.Contains("cutscene_01_02"))
                globalVariables.TexLib.Add("cutscene_01_02", globalVariables.ResMan.LoadTexture("cutscene_01_02"));
            if (!globalVariables.TexLib.Contains("cutscene_01_03"))
                globalVariables.TexLib.Add("cutscene_01_03", globalVariables.ResMan.LoadTexture("cutscene_01_03"));
            if (!globalVariables.TexLib.Contains("cutscene_01_04"))
                globalVariables.TexLib.Add("cutscene_01_04", globalVariables.ResMan.LoadTexture("cutscene_01_04"));
            if (!globalVariables.TexLib.Contains("cutscene_01_05"))
                globalVariables.TexLib.Add("cutscene_01_05", globalVariables.ResMan.LoadTexture("cutscene_01_05"));
            if (!globalVariables.TexLib.Contains("cutscene_01_06"))
                globalVariables.TexLib.Add("cutscene_01_06", globalVariables.ResMan.LoadTexture("cutscene_01_06"));

            //Cutscene 2
            if (!globalVariables.TexLib.Contains("cutscene_02_01"))
                globalVariables.TexLib.Add("cutscene_02_01", globalVariables.ResMan.LoadTexture("cutscene_02_01"));
            if (!globalVariables.TexLib.Contains("cutscene_02_02"))
                globalVariables.TexLib.Add("cutscene_02_02", globalVariables.ResMan.LoadTexture("cutscene_02_02"));
            if (!globalVariables.TexLib.Contains("cutscene_02_03"))
                globalVariables.TexLib.Add("cutscene_02_03", globalVariables.ResMan.LoadTexture("cutscene_02_03"));
            if (!globalVariables.TexLib.Contains("cutscene_02_04"))
                globalVariables.TexLib.Add("cutscene_02_04", globalVariables.ResMan.LoadTexture("cutscene_02_04"));
            if (!globalVariables.TexLib.Contains("cutscene_02_05"))
                globalVariables.TexLib.Add("cutscene_02_05", globalVariables.ResMan.LoadTexture("cutscene_02_05"));
            if (!globalVariables.TexLib.Contains("cutscene_02_06"))
                globalVariables.TexLib.Add("cutscene_02_06", globalVariables.ResMan.LoadTexture("cutscene_02_06"));
            if (!globalVariables.TexLib.Contains("cutscene_02_07"))
                globalVariables.TexLib.Add("cutscene_02_07", globalVariables.ResMan.LoadTexture("cutscene_02_07"));

            //Cutscene 3
            if (!globalVariables.TexLib.Contains("cutscene_03_01"))
                globalVariables.TexLib.Add("cutscene_03_01", globalVariables.ResMan.LoadTexture("cutscene_03_01"));
            if (!globalVariables.TexLib.Contains("cutscene_03_02"))
                globalVariables.TexLib.Add("cutscene_03_02", globalVariables.ResMan.LoadTexture("cutscene_03_02"));
            if (!globalVariables.TexLib.Contains("cutscene_03_03"))
                globalVariables.TexLib.Add("cutscene_03_03", globalVariables.ResMan.LoadTexture("cutscene_03_03"));
            if (!globalVariables.TexLib.Contains("cutscene_03_04"))
                globalVariables.TexLib.Add("cutscene_03_04", globalVariables.ResMan.LoadTexture("cutscene_03_04"));
            if (!globalVariables.TexLib.Contains("cutscene_03_05"))
                globalVariables.TexLib.Add("cutscene_03_05", globalVariables.ResMan.LoadTexture("cutscene_03_05"));

            //Cutscene 4
            if (!globalVariables.TexLib.Contains("cutscene_04_01"))
                globalVariables.TexLib.Add("cutscene_04_01", globalVariables.ResMan.LoadTexture("cutscene_04_01"));
            if (!globalVariables.TexLib.Contains("cutscene_04_02"))
                globalVariables.TexLib.Add("cutscene_04_02", globalVariables.ResMan.LoadTexture("cutscene_04_02"));
            if (!globalVariables.TexLib.Contains("cutscene_04_03"))
                globalVariables.TexLib.Add("cutscene_04_03", globalVariables.ResMan.LoadTexture("cutscene_04_03"));
        }
        /// <summary>
        /// Rebuilds the element list from the scene's XML and rebinds the named sprites. With
        /// enterLayout false it leaves debug mode and returns to Init, so the next Update restarts
        /// the cutscene from its first slide; with true it goes to Layout.
        /// </summary>
        private void Init(bool enterLayout)
        {
            elementList.Clear();
            loadSpritesFromXML(sceneName);
            bindSprites();

            // Switching debug mode off and on again makes any work the DebugMode setter does on a
            // change run again for the freshly loaded elements.
            if (DebugMode)
            {
                DebugMode = false;
                DebugMode = true;
            }
            if (enterLayout)
                State = SceneState.Layout;
            else
            {
                DebugMode = false;
                State = SceneState.Init;
            }
        }
        public override void Restart()
        {
            // Resets this scene's own stage and sprites before the base restart runs.
            Init(false); // Resets scene
            base.Restart();
        }

        /// <summary>
        /// Starts a 500 ms fade to black and enters FadeOut; Update moves to ChangeScene once the
        /// overlay reports IsFadedIn. The overlay is made invisible and put at Z 0 before FadeIn is
        /// called on it.
        /// </summary>
        public void FadeOut()
        {
            blackOverlay.Visible = false;
            blackOverlay.Z = 0;
            blackOverlay.FadeIn(500);
            State = SceneState.FadeOut;
        }

        /// <summary>
        /// Points each sprite field at the element whose VariableName matches; if several match,
        /// the last wins, and a field with no match keeps its previous value.
        /// </summary>
        private void bindSprites()
        {
            foreach (Sprite element in elementList)
            {
                if (element.VariableName == "image") image = element;
                if (element.VariableName == "bottomBar") bottomBar = element;
                if (element.VariableName == "nextArrow") nextArrow = element;
                if (element.VariableName == "textBox") textBox = element;
                if (element.VariableName == "textArea") textArea = element;
                if (element.VariableName == "skipButton") skipButton = element;
                if (element.VariableName == "nextButton") nextButton = element;
            }
        }

        //Initializes the intro cutscene and adds all the slides, all reading from the Cutscene classfield.
        private void initCutscene()
        {
            // Cleared first so a restart does not append a second copy of the slides.
            currentCutscene.Clear();
            // Each case starts its song and adds the slides in play order; a number outside 1 to 4
            // adds no slides and plays no song.
            switch (cutSceneNumber)
            {
                case 1:
                    globalVariables.PlaySong("menu");
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_01_01"], "Once upon a time there lived a girl called Fay, who loved baking. She lived with her grandparents in a small bakery. Her dream was to let everyone in the world taste her creations.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_01_02"], "Life was peaceful in the small village and Fay grew up doing what she loved. Her grandparents had taught her everything they knew about baking and Fay was soon surpassing them.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_01_03"], "One day Fay found her grandparents having a serious conversation. The family bakery was not doing well. If they couldn't raise sales, they would have to close shop.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_01_04"], "Fay refused to give up and decided to come up with a plan to save the bakery. For many days she wouldn't leave her room and poured through old books and maps.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_01_05"], "Finally her plan was perfected and she began to prepare for a long trip. She renovated an old trailer zeppelin into a fully functioning flying bakery and packed it full of supplies.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_01_06"], "If there weren't enough customers in the village, the bakery would have to go to the customers! Fay's grandparents waved goodbye as she set out on her journey.", Cutscene.ZoomDirection.Random);
                    break;
                case 2:
                    globalVariables.PlaySong("menu");
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_02_01"], "The zeppelin was slowly floating above the Green Forest and Fay's journey was going as planned, but then something happened inside the engine room...", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_02_02"], "A thick smoke was billowing from the zeppelin generator and Fay didn't know what she should do.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_02_03"], "Slowly the zeppelin began to fall. Fay held on for dear life and hoped for the best.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_02_04"], "The crash was heard for a long distance. A lone traveller couldn't believe his eyes when he saw the zeppelin suspended from the trees. He decided to investigate.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_02_05"], "The traveller found Fay inside the zeppelin unscathed, and helped her down. They camped out that night and talked late into the night. The traveller introduced himself as Reid, a travelling mechanic.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_02_06"], "The next day they began to repair the zeppelin. Reid was very adept at fixing things. Fay realized she would never keep the zeppelin afloat without Reid's help.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_02_07"], "Fay came up with an idea - She would handle the bakery and Reid would act as the pilot and mechanic. As payment he would get the zeppelin once the journey was finished.", Cutscene.ZoomDirection.Random);
                    break;
                case 3:
                    globalVariables.PlaySong("menu");
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_03_01"], "Fay was reading letters sent by her grandparents. They wrote that the bakery was doing better now that thanks to Fay, lots of people knew about the bakery and it's great produce.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_03_02"], "Fay and Reid got along well, even though the zeppelin was cramped. In the evenings they would share stories and talk about their families.", Cutscene.ZoomDirection.Random); 
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_03_03"], "Fay's parents had been archaeologists and explorers who charted unknown areas and found lost treasures, but they went missing on one of their expeditions when Fay was very small.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_03_04"], "Reid came from a huge family. He had been traveling for a long time, working odd jobs here and there. Everything he earned, he sent back home to help feed his many sisters and brothers.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_03_05"], "The zeppelin was small and rickety, but slowly it took them further on their journey. Fay looked out the window and realized they had reached the Blue Waters.", Cutscene.ZoomDirection.Random);
                    break;
                case 4:
                    globalVariables.PlaySong("storm");
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_04_01"], "There was a beautiful sunset, but Fay felt uneasy when she saw the dark clouds covering the sky.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_04_02"], "There was nowhere to land and the zeppelin would have to take on the brunt of the storm while floating in the sky. Fay and Reid could only wait for the storm to hit.", Cutscene.ZoomDirection.Random);
                    currentCutscene.AddSlide(globalVariables.TexLib["cutscene_04_03"], "Soon the small zeppelin was at the mercy of the storm. The sky was filled with lightning and the wind was making the walls creak. How would they make it out of this in one piece?!", Cutscene.ZoomDirection.Random);
                    break;
            }
        }

        //Init of the crossfade variable used during slide transitions.
        private void initCrossfadeImage()
        {
            int newTextureWidth = crossFadeImage.Image.Width;
            int newTextureHeight = crossFadeImage.Image.Height;
            // Same scale rule as the Init case; it overwrites startScale.
            float newScale = ((float)1024 / (float)newTextureWidth) - 0.1f;
            startScale = newScale + (0.01f * (float)rnd.Next(0, 10));
            // Centres on the point 512, 384 using the width and height of the picture currently in
            // image, multiplied by the new scale.
            int newPosX = (int)(512 - (image.Image.Width * startScale) / 2);
            int newPosY = (int)(384 - (image.Image.Height * startScale) / 2);
            crossFadeImage.Position = new Vector2(newPosX, newPosY);
            crossFadeImage.Scale = startScale;
        }
        //Calculates the time a slide will stay on screen. This time depends on the length of the current slides text message.
        private void calculateSlideTime()
        {
            // Base of 5000 ms plus twice the time needed to read the caption at 180 words per
            // minute. For 36 words: 36 / 180 = 0.2 minutes, times 60000 times 2 gives 24000, so
            // the slide stays 29000 ms. Split() with no arguments splits on whitespace, so runs of
            // spaces add empty entries to the count.
            int time = 5000;
            int words = currentCutscene.CurrentText.Split().Length;
            int wordsPerMinute = 180;
            float wordsWithReadSlide = (float)words / (float)wordsPerMinute;
            time += (int)(wordsWithReadSlide * 60000 * 2);
            changeSlideTimer = new TimeSpan(0, 0, 0, 0, time);
        }

        //Returns a moving point depending on the direction enum parameter.
        private Vector2 getMoveToPoint(Cutscene.ZoomDirection zoomDirection)
        {
            // Targets lie 500 pixels from the picture's current position. Random offsets each axis
            // by rnd.Next(-500, 500), that is -500 to 499; Down and Up shift Y by -500 and +500,
            // Left and Right shift X by +500 and -500; any other value returns the origin.
            int moveToFactor = 500;
            switch (zoomDirection)
            {
                case Cutscene.ZoomDirection.Random:
                    return new Vector2(image.Position.X + rnd.Next(-moveToFactor, moveToFactor), image.Position.Y + rnd.Next(-moveToFactor, moveToFactor));
                case Cutscene.ZoomDirection.Down:
                    return new Vector2(image.Position.X, image.Position.Y - moveToFactor);
                case Cutscene.ZoomDirection.Up:
                    return new Vector2(image.Position.X, image.Position.Y + moveToFactor);
                case Cutscene.ZoomDirection.Left:
                    return new Vector2(image.Position.X + moveToFactor, image.Position.Y);
                case Cutscene.ZoomDirection.Right:
                    return new Vector2(image.Position.X - moveToFactor, image.Position.Y);
                default:
                    return Vector2.Zero;
            }
        }
        /// <summary>
        /// Updates the two sprites kept outside elementList, then runs the current stage;
        /// base.Update runs last on every call, whatever the stage.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            crossFadeImage.Update(gameTime);
            blackOverlay.Update(gameTime);
            switch (State)
            {
                // Runs once per start or restart: builds the slides, shows the first one and
                // starts the fade in from black.
                case SceneState.Init:
                    initCutscene();

                    image.Image = currentCutscene.CurrentImage;
                    textArea.Text = currentCutscene.CurrentText;

                    calculateSlideTime(); 
    
                    int newTextureWidth = image.Image.Width;
                    int newTextureHeight = image.Image.Height;
                    // Scale is 1024 divided by the texture width, minus 0.1, plus 0 to 0.09 in
                    // steps of 0.01 from rnd.Next(0, 10). For a 1280-wide texture: 0.8 - 0.1 =
                    // 0.7, so the start scale is between 0.70 and 0.79.
                    float newScale = ((float)1024 / (float)newTextureWidth) - 0.1f;
                    startScale = newScale + (0.01f * (float)rnd.Next(0, 10));


                    // With a 1 ms cooldown, a zoom step happens on each Scene update whose elapsed
                    // time is at least 1 ms, so at most one step per frame.
                    scaleIncrement = 0.00008f;
                    scaleIncrementCooldown = 1;
                    r_scaleIncrementCooldown = 1;

                    // Centres the scaled picture on the point 512, 384.
                    int newPosX = (int)(512 - (image.Image.Width * startScale) / 2);
                    int newPosY = (int)(384 - (image.Image.Height * startScale) / 2);
                    image.Position = new Vector2(newPosX, newPosY);
                    image.Scale = startScale;
                    // The drift target is taken relative to the position just set.
                    moveToPos = getMoveToPoint(currentCutscene.CurrentZoomDirection);
                    moveToSpeed = 0.003f;

                    // The overlay starts visible and fades out over 500 ms to reveal the slide;
                    // the FadeIn stage waits on IsFadedOut.
                    blackOverlay.Visible = true;
                    blackOverlay.Z = 0;
                    blackOverlay.FadeOut(500);

                    State = SceneState.FadeIn;
                break;
                case SceneState.FadeIn:
                    // Once the black is gone, the overlay is hidden and set to Z 1, and playback
                    // of the slide begins.
                    if (blackOverlay.IsFadedOut)
                    {
                        blackOverlay.Z = 1;
                        blackOverlay.Visible = false;
                        State = SceneState.Scene;
                    } 
                break;
                case SceneState.FadeOut:
                    if (blackOverlay.IsFadedIn)
                    {
                        State = SceneState.ChangeScene;
                    }               
                break;
                // Each update drifts the picture toward moveToPos, steps the zoom when the
                // cooldown runs out, and advances the slide when the timer expires.
                case SceneState.Scene:
                    image.MoveToward(moveToPos, gameTime, moveToSpeed);

                    r_scaleIncrementCooldown -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (r_scaleIncrementCooldown <= 0)
                    {
                        // The position is moved up and left by half the growth in scaled width,
                        // splitting the growth between both sides. For a 1280-wide picture at
                        // scale 0.7, one step adds 1280 * 0.00008 = 0.1024 pixels, so both
                        // coordinates drop by 0.0512.
                        float scaleNew = image.Scale + scaleIncrement;
                        float scaleDiff = Math.Abs((image.Width * image.Scale) - (image.Width * scaleNew));
                        image.Scale += scaleIncrement;
                        r_scaleIncrementCooldown = scaleIncrementCooldown;
                        image.Position -= new Vector2(scaleDiff/2,scaleDiff/2);
                    }

                    changeSlideTimer -= gameTime.ElapsedGameTime;
                    if (changeSlideTimer <= TimeSpan.Zero)
                    {
                        changeSlide();
                    }

                break;
                case SceneState.ChangeSlide:
                    // Waits for the outgoing picture's 3000 ms fade to end, then image takes the
                    // incoming picture together with the cross-fade sprite's position and scale,
                    // so it continues from where the cross-fade left it; alpha and visibility
                    // changed by the fade are reset.
                    if (image.IsFadedOut)
                    {
                        image.Image = currentCutscene.CurrentImage;
                        // The caption, blanked by changeSlide during the cross-fade, reappears
                        // here with the new slide.
                        textArea.Text = currentCutscene.CurrentText;
                        
                        image.Position = crossFadeImage.Position;
                        image.Scale = crossFadeImage.Scale;
                        image.Alpha = 255;
                        image.Visible = true;
                        crossFadeImage.Image = null;
                        moveToPos = getMoveToPoint(currentCutscene.CurrentZoomDirection);

                        calculateSlideTime();
                        State = SceneState.Scene;
                    }
                break;
                // Loads the scene matching nextGameState on each update spent in this stage; any
                // state other than SurveyEnd, WorldMap or MainMenu loads nothing.
                case SceneState.ChangeScene:
                    if (nextGameState == Game1.GameState.SurveyEnd)
                        globalVariables.game.SceneMan.LoadScene("SurveyEnd");
                    if (nextGameState == Game1.GameState.WorldMap)
                        globalVariables.game.SceneMan.LoadScene("WorldMap");
                    if (nextGameState == Game1.GameState.MainMenu)
                        globalVariables.game.SceneMan.LoadScene("MainMenu");
                    break;
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Starts the fade to black only when one is not already under way, so a second skip or the
        /// timer expiring during the fade neither restarts it nor changes the destination.
        /// </summary>
        public void ChangeTo(Game1.GameState nextState)
        {
            if (State != SceneState.FadeOut && State != SceneState.ChangeScene)
            {
                nextGameState = nextState;
                FadeOut();
            }
        }
    
        /// <summary>
        /// The cross-fade picture and overlay are drawn here; the base draw of the element list is
        /// skipped during Init, before the first slide's image, caption and position are set.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            crossFadeImage.Draw(spriteBatch);
            blackOverlay.Draw(spriteBatch);
            if (State != SceneState.Init)
            {
                base.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Marks the current cutscene number as seen in the player profile and saves it; other
        /// numbers change nothing.
        /// </summary>
        private void saveCutsceneShown()
        {
            switch (cutSceneNumber)
            {
                case 1: globalVariables.PlayerProfile.Cutscene1Shown = true; globalVariables.PlayerProfile.SaveProfile(); break;
                case 2: globalVariables.PlayerProfile.Cutscene2Shown = true; globalVariables.PlayerProfile.SaveProfile(); break;
                case 3: globalVariables.PlayerProfile.Cutscene3Shown = true; globalVariables.PlayerProfile.SaveProfile(); break;
                case 4: globalVariables.PlayerProfile.Cutscene4Shown = true; globalVariables.PlayerProfile.SaveProfile(); break;
            }
        }
        /// <summary>
        /// Moves to the next slide: after the last one it records the cutscene as seen and leaves,
        /// otherwise it starts a 3000 ms cross-fade in which the next picture fades in while the
        /// current one fades out. The button hover flags and the caption are cleared first so
        /// neither carries into the transition.
        /// </summary>
        private void changeSlide()
        {
            nextButton.Hovering = false;
            skipButton.Hovering = false;
            textArea.Text = "";
            currentCutscene.Next();
            if (currentCutscene.Finished)
            {
                saveCutsceneShown();
                ChangeTo(nextGameState);
            }
            else
            {
                // The image must be set before initCrossfadeImage reads its width.
                crossFadeImage.Image = currentCutscene.CurrentImage;
                initCrossfadeImage();
                crossFadeImage.FadeIn(3000);
                image.FadeOut(3000);
                State = SceneState.ChangeSlide;
            }
        }

        /// <summary>
        /// Mouse events reach the elements only in the Scene stage and outside debug mode, so the
        /// buttons respond only while a slide is fully shown, not during fades or a slide change.
        /// </summary>
        protected override void processMouseInput()
        {
            if (!debugMode)
            {
                switch (State) 
                {
                    case SceneState.Scene:
                        assignMouseEvents(elementList);  //Check to see if any sprites are affected
                    break;
                }
            }
            switch (State)
            {
                case SceneState.Scene:
                    // Next cuts the slide timer short; skip records the cutscene as seen and
                    // leaves at once through ChangeTo.
                    if (nextButton.Clicked)
                    {
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                        changeSlide();
                    }
                    if (skipButton.Clicked)
                    {
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                        saveCutsceneShown();
                        ChangeTo(nextGameState);
                    }
                break;
            }
            
            base.processMouseInput();

        }

        protected override void processKeyboardInput()
        {
            base.processKeyboardInput();
        }
    }
}
