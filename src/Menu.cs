/*
 * Builds two overlay menus from Sprite elements: GameMenu, an options panel with restart,
 * main-menu, help, OK and fullscreen buttons plus music and sound volume sliders, and HelpMenu, a
 * paged help screen nested inside it. The owner must call GameMenu.bindSprites after construction,
 * because the constructor only creates the empty list and the help menu; Show, ProcessMouseEvents,
 * Update and Draw then drive it. ProcessMouseEvents reads the scene's mouse position and routes
 * mouse events to the help sprites while help is open, otherwise to the options sprites. It then
 * acts on clicked buttons and dragged sliders. Volumes are stored in the player profile as the
 * fourth power of each slider's mapped position, and state changes go out through the changeTo
 * delegate.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
    public class HelpMenu
    {
        public bool Enabled { get { if (State == HelpMenuStates.Enabled) return true; return false; } }
        public enum HelpMenuStates {Disabled, Enabled};

        Global globalVariables;

        public HelpMenuStates State;

        /// <summary>
        /// Current help page, cycled from 1 to 8 by the arrow buttons and turned into a texture key
        /// by setHelpGraphics.
        /// </summary>
        private int helpIndex = 1;

        Sprite helpBg;
        Sprite helpContent;
        Sprite helpLeftArrow;
        Sprite helpRightArrow;
        Sprite helpDoneButton;

        public List<Sprite> elementList;

        public HelpMenu(Global globalVariables)
        {
            this.globalVariables = globalVariables;

            State = HelpMenuStates.Disabled;

            //Create and set up help menu components
            elementList = new List<Sprite>();
            bindSprites();
        }

        /// <summary>
        /// Creates the five help sprites at fixed screen positions and adds them to elementList,
        /// which Update, Draw and the owning GameMenu use for mouse events. The arrows and Done
        /// button have no base image, only a hit box and a hover texture with a small offset. Their
        /// depth values sit just below those of the options sprites. The constructor already calls
        /// this, so calling it again would append a second set of sprites to elementList.
        /// </summary>
        public void bindSprites()
        {
            helpBg = new Sprite(globalVariables);
            helpBg.Image = globalVariables.TexLib["help_bg"];
            helpBg.Position = new Vector2(144, 117);
            helpBg.Z = 0.08099981f;

            helpContent = new Sprite(globalVariables);
            helpContent.Image = globalVariables.TexLib["help_01"];
            helpContent.Position = new Vector2(214, 209);
            helpContent.Z = 0.0799998f;

            helpLeftArrow = new Sprite(globalVariables);
            helpLeftArrow.HitBoxDimensions = new Vector2(38, 38);
            helpLeftArrow.HoverImage = globalVariables.TexLib["help_arrow_left_btn"];
            helpLeftArrow.HoverImageOffset = new Vector2(-3, -1);
            helpLeftArrow.Position = new Vector2(429, 578);
            helpLeftArrow.Z = 0.0789998f;

            helpRightArrow = new Sprite(globalVariables);
            helpRightArrow.HitBoxDimensions = new Vector2(38, 38);
            helpRightArrow.HoverImage = globalVariables.TexLib["help_arrow_right_btn"];
            helpRightArrow.HoverImageOffset = new Vector2(-2, -1);
            helpRightArrow.Position = new Vector2(557, 578);
            helpRightArrow.Z = 0.0789998f;

            helpDoneButton = new Sprite(globalVariables);
            helpDoneButton.HitBoxDimensions = new Vector2(80, 38);
            helpDoneButton.HoverImage = globalVariables.TexLib["help_done_btn"];
            helpDoneButton.HoverImageOffset = new Vector2(-5, -6);
            helpDoneButton.Position = new Vector2(473, 578);
            helpDoneButton.Z = 0.0789998f;

            elementList.Add(helpBg);
            elementList.Add(helpContent);
            elementList.Add(helpLeftArrow);
            elementList.Add(helpRightArrow);
            elementList.Add(helpDoneButton);
        }

        public void Enable()
        {
            if(State == HelpMenuStates.Disabled)
                State = HelpMenuStates.Enabled;
        }
        
        public void Disable()
        {
            if(State == HelpMenuStates.Enabled)
                State = HelpMenuStates.Disabled;
        }

        /// <summary>
        /// Does nothing unless help is open. The three buttons are checked independently in the
        /// same call. Right wraps from 8 back to 1 and left wraps from 1 to 8, and after either the
        /// page texture is swapped.
        /// </summary>
        public void ProcessClick()
        {
            if (State != HelpMenuStates.Enabled)
                return;

            if (helpDoneButton.Clicked)
            {
                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                State = HelpMenuStates.Disabled;
            }
            if (helpRightArrow.Clicked)
            {
                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                if (helpIndex < 8)
                    helpIndex++;
                else helpIndex = 1;
                setHelpGraphics();
            }
            if (helpLeftArrow.Clicked)
            {
                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                if (helpIndex > 1)
                    helpIndex--;
                else helpIndex = 8;
                setHelpGraphics();
            }

        }

        /// <summary>
        /// Sprites are only updated while help is open.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (State == HelpMenuStates.Enabled)
            {
                foreach (Sprite sprite in elementList)
                    sprite.Update(gameTime);
            }
        }

        private void setHelpGraphics()
        {
            // Prefixes the page number with a zero, so page 3 looks up help_03.
            string imageName = String.Format("help_0{0}", helpIndex);
            helpContent.Image = globalVariables.TexLib[imageName];
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (State == HelpMenuStates.Enabled)
            {
                foreach (Sprite element in elementList)
                {
                    element.Draw(spriteBatch);
                }
            }
        }

        /// <summary>
        /// Only sets the counter. The shown page texture stays as it is until an arrow click runs
        /// setHelpGraphics, and a right click then moves the counter to 1.
        /// </summary>
        public void Reset()
        {
            helpIndex = 0;
        }
    }

    public class GameMenu
    {
        /// <summary>
        /// Callback the menu uses to ask its owner for a game state change. changeTo is called
        /// without a null check, so it must be assigned before the restart or main menu buttons are
        /// clicked.
        /// </summary>
        public delegate void ChangeTo(Game1.GameState nextGameState);

        public bool Active;

        Global globalVariables;
        Scene scene;

        Sprite optionsFadeBg;
        Sprite optionsRestartLevelButton;
        Sprite optionsMainMenuButton;
        Sprite optionsBg;
        Sprite optionsMusicSlider;
        Sprite optionsSFXSlider;
        Sprite optionsFullscreenButton;
        Sprite optionsFullscreenTick;
        Sprite optionsHelpButton;
        Sprite optionsOkButton;

        Sprite optionsMusicSliderBox;
        Sprite optionsSFXSliderBox;

        List<Sprite> elementList;

        Vector2 MousePosition;

        HelpMenu helpMenu;

        /// <summary>
        /// True while the sound slider is being dragged, so that the bell plays once on the first
        /// call after the drag ends.
        /// </summary>
        private bool soundSliderDragged;

        public ChangeTo changeTo;

        public GameMenu(Global globalVariables, Scene scene)
        {
            this.globalVariables = globalVariables;
            this.scene = scene;

            MousePosition = scene.MousePosition;

            elementList = new List<Sprite>();

            //HelpMenu
            helpMenu = new HelpMenu(globalVariables);
        }

        /// <summary>
        /// Must run once before Show, Hide, ProcessMouseEvents, Update or Draw use the sprites,
        /// because until then every sprite field is null. Buttons are hit boxes with hover images.
        /// The two slider boxes have only hit boxes and set the track each ball slides along. Every
        /// sprite starts invisible until Show fades it in.
        /// </summary>
        public void bindSprites()
        {
            optionsFadeBg = new Sprite(globalVariables);
            optionsFadeBg.Image = globalVariables.TexLib["UI_menu_fade_bg"];
            optionsFadeBg.Position = new Vector2(0, 0);
            optionsFadeBg.Z = 0.0919998f;

            optionsRestartLevelButton = new Sprite(globalVariables);
            optionsRestartLevelButton.HitBoxDimensions = new Vector2(130, 38);
            optionsRestartLevelButton.HoverImage = globalVariables.TexLib["options_screen_restart_mo"];
            optionsRestartLevelButton.HoverImageOffset = new Vector2(-6, -5);
            optionsRestartLevelButton.Position = new Vector2(356, 484);
            optionsRestartLevelButton.Z = 0.08999976f;

            optionsMainMenuButton = new Sprite(globalVariables);
            optionsMainMenuButton.HitBoxDimensions = new Vector2(130, 38);
            optionsMainMenuButton.HoverImage = globalVariables.TexLib["options_screen_main_menu_mo"];
            optionsMainMenuButton.HoverImageOffset = new Vector2(-6, -5);
            optionsMainMenuButton.Position = new Vector2(491, 484);
            optionsMainMenuButton.Z = 0.08999976f;

            optionsBg = new Sprite(globalVariables);
            optionsBg.Image = globalVariables.TexLib["options_screen_bg"];
            optionsBg.Position = new Vector2(294, 153);
            optionsBg.Z = 0.09099976f;

            optionsMusicSlider = new Sprite(globalVariables);
            optionsMusicSlider.Image = globalVariables.TexLib["options_screen_setting_ball"];
            optionsMusicSlider.Position = new Vector2(475, 285);
            optionsMusicSlider.Z = 0.08999976f;

            optionsSFXSlider = new Sprite(globalVariables);
            optionsSFXSlider.Image = globalVariables.TexLib["options_screen_setting_ball"];
            optionsSFXSlider.Position = new Vector2(478, 352);
            optionsSFXSlider.Z = 0.08999976f;

            optionsFullscreenButton = new Sprite(globalVariables);
            optionsFullscreenButton.HitBoxDimensions = new Vector2(36, 36);
            optionsFullscreenButton.Position = new Vector2(471, 421);
            optionsFullscreenButton.Z = 0.08999976f;

            optionsFullscreenTick = new Sprite(globalVariables);
            optionsFullscreenTick.Image = globalVariables.TexLib["options_screen_setting_tick"];
            optionsFullscreenTick.Position = new Vector2(474, 417);
            optionsFullscreenTick.Z = 0.08999976f;

            optionsHelpButton = new Sprite(globalVariables);
            optionsHelpButton.HitBoxDimensions = new Vector2(266, 36);
            optionsHelpButton.HoverImage = globalVariables.TexLib["options_screen_help_mo"];
            optionsHelpButton.HoverImageOffset = new Vector2(-6, -7);
            optionsHelpButton.Position = new Vector2(357, 531);
            optionsHelpButton.Z = 0.08999976f;

            optionsOkButton = new Sprite(globalVariables);
            optionsOkButton.HitBoxDimensions = new Vector2(264, 36);
            optionsOkButton.HoverImage = globalVariables.TexLib["options_screen_ok_mo"];
            optionsOkButton.HoverImageOffset = new Vector2(-6, -7);
            optionsOkButton.Position = new Vector2(357, 576);
            optionsOkButton.Z = 0.08999976f;

            optionsMusicSliderBox = new Sprite(globalVariables);
            optionsMusicSliderBox.HitBoxDimensions = new Vector2(294, 24);
            optionsMusicSliderBox.Position = new Vector2(342, 285);
            optionsMusicSliderBox.Z = 0.08999976f;

            optionsSFXSliderBox = new Sprite(globalVariables);
            optionsSFXSliderBox.HitBoxDimensions = new Vector2(294, 24);
            optionsSFXSliderBox.Position = new Vector2(342, 352);
            optionsSFXSliderBox.Z = 0.08999976f;

            //Create and set up UI options screen components
            elementList.Add(optionsBg);
            elementList.Add(optionsFadeBg);
            elementList.Add(optionsFullscreenButton);
            elementList.Add(optionsFullscreenTick);
            elementList.Add(optionsHelpButton);
            elementList.Add(optionsMainMenuButton);
            elementList.Add(optionsMusicSlider);
            elementList.Add(optionsMusicSliderBox);
            elementList.Add(optionsOkButton);
            elementList.Add(optionsRestartLevelButton);
            elementList.Add(optionsSFXSlider);
            elementList.Add(optionsSFXSliderBox);

            foreach (Sprite sprite in elementList)
            {
                sprite.Visible = false;
            }
        }

        /// <summary>
        /// Places each ball from the stored volume, undoing the mapping used while dragging. The
        /// fourth root of the volume is spread from 0.12 at the left end to 1 at the right, across
        /// the box width minus the ball width. A volume of 1 puts the ball at the right end; a
        /// volume of 0 gives a negative offset, which is clamped to the left end.
        /// </summary>
        private void updateSliderPositions()
        {
            float percentage = (float)Math.Pow(globalVariables.PlayerProfile.MusicVolume, .25);
            float newX = optionsMusicSliderBox.X + ((percentage - .12f) * (optionsMusicSliderBox.Width - optionsMusicSlider.Width) / .88f);
            if (newX < optionsMusicSliderBox.X)
                newX = optionsMusicSliderBox.X;
            optionsMusicSlider.Position = new Vector2((int)newX, optionsMusicSlider.Position.Y);

            percentage = (float)Math.Pow(globalVariables.PlayerProfile.SoundVolume, .25);
            newX = optionsSFXSliderBox.X + ((percentage - .12f) * (optionsSFXSliderBox.Width - optionsSFXSlider.Width) / .88f);
            if (newX < optionsSFXSliderBox.X)
                newX = optionsSFXSliderBox.X;
            optionsSFXSlider.Position = new Vector2((int)newX, optionsSFXSlider.Position.Y);
                
        }

        /// <summary>
        /// Repositions the sliders first so they match the profile's current volumes, then marks
        /// the menu active and fades every element in with an argument of 300.
        /// </summary>
        public void Show()
        {
            updateSliderPositions();
            Active = true;
            foreach (Sprite sprite in elementList)
            {
                sprite.FadeIn(300);
            }
        }

        /// <summary>
        /// Also closes help, so it is not still open the next time the options menu is shown.
        /// </summary>
        public void Hide()
        {
            helpMenu.Disable();
            Active = false;
            foreach (Sprite sprite in elementList)
            {
                sprite.FadeOut(300);
            }
        }

        public void ProcessMouseEvents()
        {
            MousePosition = scene.MousePosition;

            //This function needs to be called on non-MenuScenes to call scene.assignMouseEvents manually.
            if (Active)
            {
                //ProcessMouseEvents for options menu: restart level, main menu, volume sliders, settings, back, help
                if (helpMenu.Enabled)
                {
                    // While help is open only its sprites receive mouse events. Hover is cleared
                    // on the options sprites so none stays highlighted underneath.
                    scene.assignMouseEvents(helpMenu.elementList);
                    foreach (Sprite sprite in elementList)
                        sprite.Hovering = false;
                    helpMenu.ProcessClick();
                }
                else
                {
                    scene.assignMouseEvents(elementList);
                }
            }

            // These button checks run whether or not the menu is active.
            if (optionsHelpButton.Clicked)
            {
                helpMenu.Enable();
                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
            }
            if (optionsMainMenuButton.Clicked)
            {
                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                changeTo(Game1.GameState.MainMenu);
            }
            if (optionsRestartLevelButton.Clicked)
            {
                //restart level
                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                // The level to restart is chosen from the scene's runtime type; for any other
                // scene type the click only plays the sound.
                if (scene.GetType() == typeof(MechanicScene))
                {
                    changeTo(Game1.GameState.Mechanic);
                }
                if (scene.GetType() == typeof(StorageScene))
                {
                    changeTo(Game1.GameState.Storage);
                }
            }
            if (optionsOkButton.Clicked)
            {
                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                // The profile is saved only here, not while sliders move or when fullscreen is
                // toggled.
                Hide();
                globalVariables.PlayerProfile.SaveProfile();
            }
            if (optionsFullscreenButton.Clicked)
            {
                // When windowed mode is disabled, the button only plays a different sound and the
                // display mode is not changed. Otherwise the profile records IsFullScreen as it
                // reads after the toggle.
                if (globalVariables.game.DisableWindowed)
                    globalVariables.PlaySound("SFX_BS_button-11_SoundJay");
                else
                {
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    globalVariables.game.graphics.ToggleFullScreen();
                    globalVariables.PlayerProfile.Fullscreen = globalVariables.game.graphics.IsFullScreen;
                }
            }

            //Process Slider draggables
            if (optionsMusicSlider.Dragging)
            {
                // The track runs from the box's left edge to its right edge minus the ball width,
                // so the ball never overhangs the box.
                int sliderMinX = optionsMusicSliderBox.X;
                int sliderMaxX = optionsMusicSliderBox.X + optionsMusicSliderBox.Width - optionsMusicSlider.Width;
                // DragOffset keeps the grab point under the cursor. Only X follows the mouse, and
                // Y stays on the track.
                Vector2 newPos = MousePosition - optionsMusicSlider.DragOffset;
                newPos = new Vector2(newPos.X, optionsMusicSlider.Y);

                if (newPos.X < sliderMinX)
                    newPos = new Vector2(sliderMinX, newPos.Y);
                if (newPos.X > sliderMaxX)
                    newPos = new Vector2(sliderMaxX, newPos.Y);

                optionsMusicSlider.Position = newPos;

                // Maps the track position to 0.12 through 1, then raises it to the fourth power
                // for the volume. Halfway along gives 0.12 + 0.5 * 0.88 = 0.56 and a volume of
                // about 0.098. The exact left end is forced to 0 so the volume can reach zero,
                // whereas 0.12^4 would still be about 0.0002.
                float mixVol = .12f + (Math.Abs(sliderMinX - newPos.X) / (Math.Abs(sliderMinX - sliderMaxX)) * .88f);
                if (mixVol == .12f)
                    mixVol = 0;

                float vol = (float)Math.Pow(mixVol, 4);

                globalVariables.PlayerProfile.MusicVolume = vol;
            }

            if (optionsSFXSlider.Dragging)
            {
                soundSliderDragged = true;

                int sliderMinX = optionsSFXSliderBox.X;
                int sliderMaxX = optionsSFXSliderBox.X + optionsSFXSliderBox.Width - optionsSFXSlider.Width;
                Vector2 newPos = MousePosition - optionsSFXSlider.DragOffset;
                newPos = new Vector2(newPos.X, optionsSFXSlider.Y);

                if (newPos.X < sliderMinX)
                    newPos = new Vector2(sliderMinX, newPos.Y);
                if (newPos.X > sliderMaxX)
                    newPos = new Vector2(sliderMaxX, newPos.Y);

                optionsSFXSlider.Position = newPos;

                // Same mapping as the music slider, with the result stored as the sound volume.
                float mixVol = .12f + (Math.Abs(sliderMinX - newPos.X) / (Math.Abs(sliderMinX - sliderMaxX)) * .88f);
                if (mixVol == .12f)
                    mixVol = 0;

                float vol = (float)Math.Pow(mixVol, 4);

                globalVariables.PlayerProfile.SoundVolume = vol;
            }
            else
            {
                // On the first call after a sound drag ends, the bell plays once and the flag is
                // cleared.
                if (soundSliderDragged)
                {
                    soundSliderDragged = false;
                    globalVariables.PlaySound("SFX_BS_cleared_bell");
                }
            }
        }

        /// <summary>
        /// Updates every options sprite, then sets the tick's image from the graphics device's
        /// actual fullscreen state rather than the profile, clearing it when windowed. Last it
        /// updates the help menu, which does nothing unless help is open.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            foreach (Sprite sprite in elementList)
            {
                sprite.Update(gameTime);
            }

            //Update Options Menu Checkbox to match the fullscreen state
            if (globalVariables.game.graphics.IsFullScreen)
                optionsFullscreenTick.Image = globalVariables.TexLib["options_screen_setting_tick"];
            else
                optionsFullscreenTick.Image = null;

            helpMenu.Update(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Sprite sprite in elementList)
            {
                sprite.Draw(spriteBatch);
            }

            // The help menu draws nothing unless it is open.
            helpMenu.Draw(spriteBatch);
        }

        /// <summary>
        /// Hides the elements at once without fading, unlike Hide, and leaves the help menu's state
        /// as it is.
        /// </summary>
        public void Reset()
        {
            Active = false;
            foreach (Sprite sprite in elementList)
                sprite.Visible = false;
        }
    }
}
