/*
 * Builds and runs a modal panel of ten achievement badges, a hover description line and a done
 * button, and fades it in and out with a four-step state machine. The constructor creates every
 * sprite once and collects them in elementList, the single list used for updating, drawing, hiding
 * and mouse hit testing. Show starts the fades and enters FadeIn. Update then moves FadeIn to Show
 * and FadeOut to Hidden by watching only the window sprite, so Update must keep running for either
 * transition to finish. ProcessMouseEvents closes the panel on a done click and sets the
 * description text from whichever hotspot the pointer is over.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
        /// <summary>
        /// Owns all of its sprites; the Scene passed in is used only to route mouse events to them.
        /// </summary>
        public class Achievements
        {
            private Global globalVariables;

            /// <summary>
            /// Visible parts of the panel: the background window, one badge icon per achievement,
            /// the done button and the centred text line that shows the hovered badge's
            /// description.
            /// </summary>
            private Sprite achievementsWindow, bakerIcon, patissierIcon,
                        enduringIcon, travellerIcon, adventurerIcon, explorerIcon,
                        challengerIcon, everlastingIcon, victoriousIcon, globetrotterIcon, 
                        doneButton, textbox;
            
            /// <summary>
            /// Invisible hit areas, one 112 by 130 box per badge, laid out on the same two rows as
            /// the icons; they carry no image and exist only so their Hovering flags can pick the
            /// description text.
            /// </summary>
            private Sprite bakerHotspot, patissierHotspot,
                        enduringHotspot, travellerHotspot, adventurerHotspot, explorerHotspot,
                        challengerHotspot, everlastingHotspot, victoriousHotspot, globetrotterHotspot;

            /// <summary>
            /// Holds every sprite in creation order; Update, Draw, the Hidden case and
            /// assignMouseEvents all work through this list, so a sprite not added here is never
            /// updated, drawn or hit tested by this class.
            /// </summary>
            private List<Sprite> elementList;

            private Scene scene;

            public enum AchievementsState
            {
                Hidden,
                FadeIn,
                Show,
                FadeOut
            }

            /// <summary>
            /// True in FadeIn, Show and FadeOut alike, so mouse events keep reaching the panel
            /// while it is still fading out.
            /// </summary>
            public bool Active
            {
                get
                {
                    if (State == AchievementsState.Hidden)
                        return false;
                    return true;
                }
            }

            /// <summary>
            /// Public and writable, so outside code can set it directly; inside this class only
            /// Show, Hide and Update change it.
            /// </summary>
            public AchievementsState State;
            /// <summary>
            /// elementList has to exist before createSprites runs, because createSprites appends to
            /// it; the panel then starts Hidden, and the first Update turns every sprite invisible.
            /// </summary>
            public Achievements(Global globalVariables, Scene scene)
            {
                this.globalVariables = globalVariables;
                this.scene = scene;

                elementList = new List<Sprite>();

                createSprites();
                State = AchievementsState.Hidden;
            }

            /// <summary>
            /// Each call creates fresh sprites and appends all 23 to elementList, so calling it
            /// again after construction leaves the earlier set in the list alongside the new one.
            /// </summary>
            public void createSprites()
            {
                achievementsWindow = new Sprite(globalVariables);
                achievementsWindow.Image = globalVariables.TexLib["ach_bg"];
                achievementsWindow.Position = new Vector2(58, 116);
                // Z works out to 0.1009998, above the icons, button and textbox at 0.0999998 and
                // the hotspots at 0.0989998, so the three layers are about 0.001 apart.
                achievementsWindow.Z = 1 * .1f + 0.0009998f;

                bakerIcon = new Sprite(globalVariables);
                bakerIcon.Image = globalVariables.TexLib["ach_prize_baker"];
                bakerIcon.Position = new Vector2(132, 280);
                bakerIcon.Z = 1 * .1f - 0.0000002f;

                patissierIcon = new Sprite(globalVariables);
                patissierIcon.Image = globalVariables.TexLib["ach_prize_patissier"];
                patissierIcon.Position = new Vector2(296, 274);
                patissierIcon.Z = 1 * .1f - 0.0000002f;

                enduringIcon = new Sprite(globalVariables);
                enduringIcon.Image = globalVariables.TexLib["ach_prize_enduring"];
                enduringIcon.Position = new Vector2(466, 270);
                enduringIcon.Z = 1 * .1f - 0.0000002f;

                travellerIcon = new Sprite(globalVariables);
                travellerIcon.Image = globalVariables.TexLib["ach_prize_traveler"];
                travellerIcon.Position = new Vector2(638, 262);
                travellerIcon.Z = 1 * .1f - 0.0000002f;

                adventurerIcon = new Sprite(globalVariables);
                adventurerIcon.Image = globalVariables.TexLib["ach_prize_adventurer"];
                adventurerIcon.Position = new Vector2(800, 266);
                adventurerIcon.Z = 1 * .1f - 0.0000002f;

                explorerIcon = new Sprite(globalVariables);
                explorerIcon.Image = globalVariables.TexLib["ach_prize_explorer"];
                explorerIcon.Position = new Vector2(142, 412);           
                explorerIcon.Z = 1 * .1f - 0.0000002f;

                challengerIcon = new Sprite(globalVariables);
                challengerIcon.Image = globalVariables.TexLib["ach_prize_challenger"];
                challengerIcon.Position = new Vector2(304, 413);
                challengerIcon.Z = 1 * .1f - 0.0000002f;

                everlastingIcon = new Sprite(globalVariables);
                everlastingIcon.Image = globalVariables.TexLib["ach_prize_everlasting"];
                everlastingIcon.Position = new Vector2(466, 414);
                everlastingIcon.Z = 1 * .1f - 0.0000002f;

                victoriousIcon = new Sprite(globalVariables);
                victoriousIcon.Image = globalVariables.TexLib["ach_prize_victorious"];
                victoriousIcon.Position = new Vector2(652, 413);
                victoriousIcon.Z = 1 * .1f - 0.0000002f;

                globetrotterIcon = new Sprite(globalVariables);
                globetrotterIcon.Image = globalVariables.TexLib["ach_prize_globetrotter"];
                globetrotterIcon.Position = new Vector2(801, 412);
                globetrotterIcon.Z = 1*.1f - 0.0000002f;

                // The done button has no base Image, only a HoverImage with a (-6, -6) offset; its
                // 118 by 38 hit box at (454, 578) is the area behind the Clicked check in
                // ProcessMouseEvents.
                doneButton = new Sprite(globalVariables);
                doneButton.HitBoxDimensions = new Vector2(118, 38);
                doneButton.HoverImage = globalVariables.TexLib["ach_done_btn"];
                doneButton.HoverImageOffset = new Vector2(-6, -6);
                doneButton.Position = new Vector2(454, 578);
                doneButton.Z = 1 * .1f - 0.0000002f;

                // The text line is 758 pixels wide starting at x 138, so centred text sits around
                // x 517, below both badge rows.
                textbox = new Sprite(globalVariables);
                textbox.Mode = Sprite.SpriteMode.TextBox;
                textbox.TextAlign = Sprite.Align.Center;
                textbox.Font = globalVariables.Fonts["angelina_20_test_01"];
                textbox.FontColor = new Color(29, 50, 108, 255);
                textbox.HitBoxDimensions = new Vector2(758, 24);
                textbox.Position = new Vector2(138, 536);
                textbox.Z = 1 * .1f - 0.0000002f;

                // Hotspot columns are about 165 pixels apart (x 130, 295, 462, 627, 792), with the
                // top row at y 226 or 227 and the bottom row at y 375, forming a regular grid
                // rather than following each icon's own position.
                bakerHotspot = new Sprite(globalVariables);
                bakerHotspot.HitBoxDimensions = new Vector2(112, 130);
                bakerHotspot.Position = new Vector2(130, 227);
                bakerHotspot.Z = 1 * .1f - 0.0010002f;

                patissierHotspot = new Sprite(globalVariables);
                patissierHotspot.HitBoxDimensions = new Vector2(112, 130);
                patissierHotspot.Position = new Vector2(295, 227);
                patissierHotspot.Z = 1 * .1f - 0.0010002f;

                enduringHotspot = new Sprite(globalVariables);
                enduringHotspot.HitBoxDimensions = new Vector2(112, 130);
                enduringHotspot.Position = new Vector2(462, 227);
                enduringHotspot.Z = 1 * .1f - 0.0010002f;

                travellerHotspot = new Sprite(globalVariables);
                travellerHotspot.HitBoxDimensions = new Vector2(112, 130);
                travellerHotspot.Position = new Vector2(627, 226);
                travellerHotspot.Z = 1 * .1f - 0.0010002f;

                adventurerHotspot = new Sprite(globalVariables);
                adventurerHotspot.HitBoxDimensions = new Vector2(112, 130);
                adventurerHotspot.Position = new Vector2(792, 226);
                adventurerHotspot.Z = 1 * .1f - 0.0010002f;

                explorerHotspot = new Sprite(globalVariables);
                explorerHotspot.HitBoxDimensions = new Vector2(112, 130);
                explorerHotspot.Position = new Vector2(130, 375);
                explorerHotspot.Z = 1 * .1f - 0.0010002f;

                challengerHotspot = new Sprite(globalVariables);
                challengerHotspot.HitBoxDimensions = new Vector2(112, 130);
                challengerHotspot.Position = new Vector2(295, 375);
                challengerHotspot.Z = 1 * .1f - 0.0010002f;

                everlastingHotspot = new Sprite(globalVariables);
                everlastingHotspot.HitBoxDimensions = new Vector2(112, 130);
                everlastingHotspot.Position = new Vector2(462, 375);
                everlastingHotspot.Z = 1 * .1f - 0.0010002f;

                victoriousHotspot = new Sprite(globalVariables);
                victoriousHotspot.HitBoxDimensions = new Vector2(112, 130);
                victoriousHotspot.Position = new Vector2(627, 375);
                victoriousHotspot.Z = 1 * .1f - 0.0010002f;

                globetrotterHotspot = new Sprite(globalVariables);
                globetrotterHotspot.HitBoxDimensions = new Vector2(112, 130);
                globetrotterHotspot.Position = new Vector2(792, 375);
                globetrotterHotspot.Z = 1 * .1f - 0.0010002f;

                // Draw and assignMouseEvents walk the list in this order: window first, then
                // icons, button, textbox and finally the hotspots.
                elementList.Add(achievementsWindow);
                elementList.Add(bakerIcon);
                elementList.Add(patissierIcon);
                elementList.Add(enduringIcon);
                elementList.Add(travellerIcon);
                elementList.Add(adventurerIcon);
                elementList.Add(explorerIcon);
                elementList.Add(challengerIcon);
                elementList.Add(everlastingIcon);
                elementList.Add(victoriousIcon);
                elementList.Add(globetrotterIcon);
                elementList.Add(doneButton);
                elementList.Add(textbox);
                elementList.Add(bakerHotspot);
                elementList.Add(patissierHotspot);
                elementList.Add(enduringHotspot);
                elementList.Add(travellerHotspot);
                elementList.Add(adventurerHotspot);
                elementList.Add(explorerHotspot);
                elementList.Add(challengerHotspot);
                elementList.Add(everlastingHotspot);
                elementList.Add(victoriousHotspot);
                elementList.Add(globetrotterHotspot);
            }

            /// <summary>
            /// Any state other than Show restarts the fades, including a panel still in FadeIn or
            /// FadeOut; the hotspots have no image to fade, so they are switched visible at once.
            /// </summary>
            public void Show()
            {
                if (State != AchievementsState.Show)
                {
                    achievementsWindow.FadeIn(300);
                    doneButton.FadeIn(300);
                    textbox.FadeIn(300);

                    bakerIcon.FadeIn(300);
                    patissierIcon.FadeIn(300);
                    enduringIcon.FadeIn(300);
                    travellerIcon.FadeIn(300);
                    adventurerIcon.FadeIn(300);
                    explorerIcon.FadeIn(300);
                    challengerIcon.FadeIn(300);
                    everlastingIcon.FadeIn(300);
                    victoriousIcon.FadeIn(300);
                    globetrotterIcon.FadeIn(300);

                    bakerHotspot.Visible = true;
                    patissierHotspot.Visible = true;
                    enduringHotspot.Visible = true;
                    travellerHotspot.Visible = true;
                    adventurerHotspot.Visible = true;
                    explorerHotspot.Visible = true;
                    challengerHotspot.Visible = true;
                    everlastingHotspot.Visible = true;
                    victoriousHotspot.Visible = true;
                    globetrotterHotspot.Visible = true;
                    

                    // FadeIn lasts until Update sees achievementsWindow.IsFadedIn; the fades on
                    // the other sprites are not checked.
                    State = AchievementsState.FadeIn;
                }
            }

            /// <summary>
            /// Only the window, button and textbox fade; the icons and hotspots stay as they are
            /// until the window has faded out and the Hidden case in Update turns every sprite
            /// invisible.
            /// </summary>
            public void Hide()
            {
                if (State != AchievementsState.Hidden)
                {
                    achievementsWindow.FadeOut(300);
                    doneButton.FadeOut(300);
                    textbox.FadeOut(300);

                    State = AchievementsState.FadeOut;
                }
            }

            /// <summary>
            /// Mouse events are assigned only while Active, but the flags checked below are read on
            /// every call regardless of state.
            /// </summary>
            public void ProcessMouseEvents()
            {
                if (Active)
                    scene.assignMouseEvents(elementList);

                // A click plays the button sound, drops the button's hover flag and starts the
                // fade-out; the hotspot checks below still run on this same call.
                if (doneButton.Clicked)
                {
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    doneButton.Hovering = false;
                    Hide();
                }

                // Hotspots are tested in a fixed order, and the first hovered one sets the text
                // and returns, so if two ever overlapped the earlier one would win.
                if (bakerHotspot.Hovering)
                {
                    textbox.Text = "Serve 25 customers.";
                    return;
                }

                if (patissierHotspot.Hovering)
                {
                    textbox.Text = "Serve 2500 customers.";
                    return;
                }

                if (enduringHotspot.Hovering)
                {
                    textbox.Text = "Complete the Endless Mode.";
                    return;
                }

                if (travellerHotspot.Hovering)
                {
                    textbox.Text = "Complete the Story Mode.";
                    return;
                }

                if (adventurerHotspot.Hovering)
                {
                    textbox.Text = "Complete the Expert Story Mode.";
                    return;
                }

                if (explorerHotspot.Hovering)
                {
                    textbox.Text = "Complete the Story Mode with Perfect grades.";
                    return;
                }

                if (challengerHotspot.Hovering)
                {
                    textbox.Text = "Complete the Challenge Mode.";
                    return;
                }

                if (everlastingHotspot.Hovering)
                {
                    textbox.Text = "Get over 10000 points in Endless Mode";
                    return;
                }

                if (victoriousHotspot.Hovering)
                {
                    textbox.Text = "Complete the Challenge Mode with Perfect grades.";
                    return;
                }

                if (globetrotterHotspot.Hovering)
                {
                    textbox.Text = "Complete the Expert Story Mode with Perfect grades.";
                    return;
                }

                // Reached only when no hotspot is hovered, so the line is blanked whenever the
                // pointer leaves every badge.
                textbox.Text = "";
            }

            /// <summary>
            /// Every sprite is updated on each call whatever the state, which is what lets their
            /// fades advance; the switch then changes the panel's state based on the window's fade
            /// alone.
            /// </summary>
            public void Update(GameTime gameTime)
            {
                foreach (Sprite s in elementList)
                    s.Update(gameTime);

                switch (State)
                {
                    // Show has no case, so once shown the panel stays in Show until Hide is
                    // called.
                    case AchievementsState.FadeIn:
                        if (achievementsWindow.IsFadedIn)
                            State = AchievementsState.Show;
                        break;

                    // Runs on every Update while Hidden, not just once, so any sprite made visible
                    // while the state is still Hidden is switched off again on the next call.
                    case AchievementsState.Hidden:
                        foreach (Sprite s in elementList)
                            s.Visible = false;

                        break;

                    case AchievementsState.FadeOut:
                        if (achievementsWindow.IsFadedOut)
                            State = AchievementsState.Hidden;
                        break;
                }
            }

            /// <summary>
            /// Draws every sprite in elementList order on every call, whatever the panel's state.
            /// </summary>
            public void Draw(SpriteBatch spriteBatch)
            {
                foreach (Sprite s in elementList)
                    s.Draw(spriteBatch);
            }

            public void Reset()
            {

            }
        }
    }
