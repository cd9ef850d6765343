/*
 * Shows a sequence of pop-up windows, each with a header, an image and a text, one after another,
 * and moves on when the OK button is clicked. A small state machine drives it: Start moves from
 * Disabled to Init, and Update picks the part while showCurrent fades the window in.
 * ProcessMouseEvents then waits for the OK click, and Next fades the window out; once it has
 * faded, the following part is shown. The five sprites are built once and reused for every part,
 * with only their text and image changing. Parts must be added with Add before the Init state is
 * processed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess
{
    public class Introductor
    {
        private Global globalVariables;

        /// <summary>
        /// Read by callers; Disabled means nothing is drawn and the window takes no clicks.
        /// </summary>
        public IntroductorState State;
        //SPRITES
        private Sprite newItemWindow, newItemWindowOkButton, newItemWindowHeader, newItemWindowText, newItemWindowImage;
        /// <summary>
        /// The five window sprites, which are updated, drawn, faded and hit-tested together.
        /// </summary>
        private List<Sprite> elementList;
        private List<IntroPart> parts;
        private IntroPart currentPart;
        /// <summary>
        /// Index into parts of the part being shown; it is advanced only in Next.
        /// </summary>
        private int partIndex;
        private Scene scene;

        public enum IntroductorState
        {
            Disabled,
            Init,
            ShowPart,
            Waiting,
            HidePart
        }
        public Introductor(Global globalVariables, Scene scene)
        {
            this.globalVariables = globalVariables;
            this.scene = scene;
            elementList = new List<Sprite>();
            parts = new List<IntroPart>();
            createSprites();
            State = IntroductorState.Disabled;
        }
        private void createSprites()
        {
            newItemWindow = new Sprite(globalVariables);
            newItemWindow.Image = globalVariables.TexLib["new_item_bg"];
            newItemWindow.Position = new Vector2(316, 190);
            newItemWindow.Z = 0.1f;

            newItemWindowOkButton = new Sprite(globalVariables);
            // The OK button is given only a hit box and a hover image, with no base image of its
            // own.
            newItemWindowOkButton.HitBoxDimensions = new Vector2(264, 38);
            newItemWindowOkButton.HoverImage = globalVariables.TexLib["new_item_ok_btn_hl"];
            newItemWindowOkButton.HoverImageOffset = new Vector2(-5, -6);
            newItemWindowOkButton.Position = new Vector2(378, 548);
            newItemWindowOkButton.Z = 0.098f;
            newItemWindowHeader = new Sprite(globalVariables);
            newItemWindowHeader.Mode = Sprite.SpriteMode.TextBox;
            newItemWindowHeader.TextAlign = Sprite.Align.Center;
            newItemWindowHeader.Font = globalVariables.Fonts["Angelina_large_headlines"];
            newItemWindowHeader.FontColor = new Color(29, 50, 108);
            newItemWindowHeader.HitBoxDimensions = new Vector2(352, 50);
            newItemWindowHeader.Position = new Vector2(338, 241);
            newItemWindowHeader.Z = 0.098f;

            newItemWindowText = new Sprite(globalVariables);
            newItemWindowText.Mode = Sprite.SpriteMode.TextBox;
            newItemWindowText.TextAlign = Sprite.Align.Center;
            newItemWindowText.Font = globalVariables.Fonts["angelina_20_test_01"];
            newItemWindowText.FontColor = new Color(29, 50, 108);
            newItemWindowText.HitBoxDimensions = new Vector2(312, 110);
            newItemWindowText.Position = new Vector2(358, 431);
            newItemWindowText.Z = 0.098f;

            newItemWindowImage = new Sprite(globalVariables);
            newItemWindowImage.Image = globalVariables.TexLib["new_item_batter"];
            newItemWindowImage.Position = new Vector2(443, 299);
            newItemWindowImage.Z = 0.098f;

            elementList.Add(newItemWindow);
            elementList.Add(newItemWindowOkButton);
            elementList.Add(newItemWindowHeader);
            elementList.Add(newItemWindowText);
            elementList.Add(newItemWindowImage);

            // Everything starts hidden; FadeIn in showCurrent brings the sprites back.
            foreach (Sprite e in elementList)
            {
                if (e.Visible) { e.Visible = false; }
            }
        }
        public void Start()
        {
            State = IntroductorState.Init;
        }
        public void Add(IntroPart part)
        {
            parts.Add(part);
        }
        /// <summary>
        /// Fades all sprites over 300, the same length showCurrent uses. The HidePart case in
        /// Update waits on the background window's IsFadedOut before swapping content.
        /// </summary>
        private void hideCurrent()
        {
            foreach (Sprite e in elementList)
            {
                e.FadeOut(300);
            }
        }
        private void showCurrent()
        {
            newItemWindowHeader.Text = currentPart.Header;
            newItemWindowText.Text = currentPart.Text;
            newItemWindowImage.Image = currentPart.Image;
            newItemWindowText.VerticalTextAlign = Sprite.VerticalAlign.Center;

            // Center() positions the image first, then only its X is kept and Y is recomputed so
            // the image sits midway in the gap between the header's bottom and the text's top. For
            // example, with the header at Y 241 and a Height of 50, its bottom is 291. The text at
            // 431 gives a gap of 140 and a centerY of 361, so an image 100 high goes to Y 311.
            newItemWindowImage.Center();
            float deltaY = Math.Abs( (newItemWindowHeader.Position.Y + newItemWindowHeader.Height) -  newItemWindowText.Position.Y);
            float centerY = newItemWindowHeader.Position.Y + newItemWindowHeader.Height + (deltaY / 2f);
            newItemWindowImage.Position = new Vector2(newItemWindowImage.Position.X, (centerY - (newItemWindowImage.Height / 2)));

            foreach (Sprite e in elementList)
            {
                e.FadeIn(300);
            }
            // Set here so showCurrent runs once per part; otherwise the ShowPart case would refill
            // the window and restart the fade every frame.
            State = IntroductorState.Waiting;
        }
        /// <summary>
        /// On the last part the window is not faded but disabled, and the Disabled case hides every
        /// sprite on the next Update.
        /// </summary>
        private void Next()
        {
            if (partIndex < parts.Count - 1)
            {
                hideCurrent();
                partIndex++;
                State = IntroductorState.HidePart;
            }
            else
            {
                State = IntroductorState.Disabled;
            }
        }
        public void Update(GameTime gameTime)
        {
            // Sprites are updated before the state check so fades advance and IsFadedOut reflects
            // this frame.
            foreach (Sprite e in elementList)
            {
                e.Update(gameTime);
            }
            switch (State)
            {
                case IntroductorState.Disabled:
                    // Forced every frame while disabled, so a sprite made visible by a fade cannot
                    // stay on screen.
                    foreach (Sprite e in elementList)
                    {
                        if (e.Visible) { e.Visible = false; }
                    }
                    break;
                case IntroductorState.Init:
                    // With no parts added, Start leads straight back to Disabled.
                    if (parts.Count > 0)
                    {
                        currentPart = parts[partIndex];
                        State = IntroductorState.ShowPart;
                    }
                    else
                    {
                        State = IntroductorState.Disabled;
                    }
                    break;
                case IntroductorState.ShowPart:
                    showCurrent();
                    break;
                case IntroductorState.HidePart:
                    // Only the background window's fade is checked, since all sprites fade
                    // together with the same duration.
                    if (newItemWindow.IsFadedOut)
                    {
                        currentPart = parts[partIndex];
                        State = IntroductorState.ShowPart;
                    }
                    break;
                case IntroductorState.Waiting:
                    break;
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            if (State != IntroductorState.Disabled)
            {
                foreach (Sprite e in elementList)
                {
                    e.Draw(spriteBatch);
                }
            }
        }
        public void ProcessMouseEvents()
        {
            // Mouse events reach the sprites only while waiting for the OK click. During fades the
            // hover flags are cleared, so the highlight does not linger and clicks are not taken.
            if (State == IntroductorState.Waiting)
            {
                scene.assignMouseEvents(elementList);
            }
            else
            {
                foreach (Sprite e in elementList)
                {
                    e.Hovering = false;
                }
            }
            switch (State)
            {
                case IntroductorState.Waiting:
                    if (newItemWindowOkButton.Clicked)
                    {
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                        Next();
                    }
                    break;
            }
        }
    }
}
