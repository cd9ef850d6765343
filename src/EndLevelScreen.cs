/*
 * Shows the end-of-level results window and animates the money meter filling up. Show records the
 * grade and score, places the cleared and perfect markers along the meter, fades in every sprite
 * in elementList and enters FadeIn. Each Update then moves State through FadeIn, CountMoney
 * (growing the meter fill and the earned label over a time scaled by score / maxScore) and
 * RevealGrade (character expression, sounds, confetti for grade 2) to Visible. ProcessMouseEvents
 * reacts only once Visible and sends retry, menu and continue clicks back to the BakeryScene. Draw
 * paints the meter fill from dimmerArea and all sprites whenever State is not Hidden.
 */
#region using statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System.Collections.Generic;

#endregion

namespace ABakingSuccess {
	/// <summary>
	/// End level screen
	/// </summary>
	public class EndLevelScreen {
		
        #region Variables
        /// <summary>
        /// Selects the branch taken by Update and Draw. Show only acts from Hidden, Hide only from
        /// Visible, and ProcessMouseEvents only in Visible.
        /// </summary>
        public ScreenState State;

		Global globalVariables;

		Sprite uiEndWindow;
		Sprite uiEndWindowContinueButton;
		Sprite uiEndWindowDummyButton;
		Sprite uiEndWindowDummyButton2;
		Sprite uiEndWindowDummyButton3;
		Sprite uiEndWindowRetryButton;
		Sprite uiEndWindowMainMenuButton;
		Sprite uiEndWindowStatusBanner;
		Sprite uiEndWindowLevelStatusLabel;
		Sprite uiEndWindowMoneyEarnedText;
		Sprite uiEndWindowMoneyEarnedLabel;
		Sprite uiEndWindowMoneyMeter;
		Sprite uiEndWindowMoneyMeterPerfect;
		Sprite uiEndWindowMoneyMeterCleared;
		//Particle effects
		ParticleGenerator confettiGenerator;

		Sprite bannerHl;

		Sprite coinExplosionAnim;

		/// <summary>
		/// dimmerTexture is the same image as the meter sprite. Draw crops it to dimmerArea's
		/// width, so the meter appears to fill from left to right.
		/// </summary>
		Texture2D dimmerTexture;
		Rectangle dimmerArea;
		/// <summary>
		/// moneyCountTime is the full count duration, replaced by the score-scaled value when
		/// counting starts. r_moneyCountTime is the part still remaining and counts down each
		/// frame.
		/// </summary>
		TimeSpan moneyCountTime = new TimeSpan(0, 0, 3);
		TimeSpan r_moneyCountTime = new TimeSpan(0, 0, 3);
		/// <summary>
		/// The threshold checks run every frame, so these flags make each bell sound only the first
		/// time its threshold is reached.
		/// </summary>
		bool okSoundPlayed = false, expertSoundPlayed = false;

		/// <summary>
		/// Sprites that fade, update and draw together in loops. The status banner, its highlight
		/// and the coin animation are kept out of this list and updated and drawn one by one. The
		/// meter sprite is also left out and is never drawn; it only supplies geometry and depth.
		/// </summary>
		public List<Sprite> elementList;

		BakeryScene Bakery;

		/// <summary>
		/// Only grades 0, 1 and 2 are handled, mapping to the failed, cleared and perfect banners.
		/// For any other value the banner image stays unchanged and RevealGrade never moves on to
		/// Visible.
		/// </summary>
		int score, maxScore, grade;
		/// <summary>
		/// Full meter width and left edge, saved before dimmerArea.Width is set to zero so the fill
		/// can be rebuilt from them.
		/// </summary>
		int dimmerAreaWidth, dimmerAreaX;

		/// <summary>
		/// Looping meter sound, created only when score &gt; 0, so it can be null when the count
		/// ends.
		/// </summary>
		SoundEffectInstance meterSound;

		public enum ScreenState {
            Hidden,
            FadeIn,
            CountMoney,
            RevealGrade,
            CoinExplosion,
            Visible,
            FadeOut
        }
        #endregion

		public EndLevelScreen(Global globalVariables, BakeryScene Bakery) {
			this.globalVariables = globalVariables;
			elementList = new List<Sprite>();
			this.Bakery = Bakery;

			// Must run first, because dimmerArea below reads the meter sprite's position and size.
			createSprites();

			
			dimmerArea = new Rectangle(uiEndWindowMoneyMeter.X , uiEndWindowMoneyMeter.Y,
				uiEndWindowMoneyMeter.Width, uiEndWindowMoneyMeter.Height);
			dimmerAreaWidth = dimmerArea.Width;
			dimmerAreaX = dimmerArea.X;
			// The fill starts empty. CountMoney widens it up to dimmerAreaWidth * score /
			// maxScore.
			dimmerArea.Width = 0;

            dimmerTexture = globalVariables.TexLib["level_end_screen_upper_scale"];
            
            // Confetti is only started in RevealGrade for grade 2, but it is updated and drawn
            // whenever the screen is showing.
            confettiGenerator = new ParticleGenerator(globalVariables, new TimeSpan(0, 0, 0, 0, 100), 0.5f);

			State = ScreenState.Hidden;
		}

		/// <summary>
		/// Sets up the sprites for this level screen
		/// </summary>
		public void createSprites() {
			// The coin animation starts hidden and idle. Update and Draw handle it outside
			// elementList.
			coinExplosionAnim = new Sprite(globalVariables);
			coinExplosionAnim.Animation = globalVariables.TexLib.GetAnimation("level_end_screen_coins");
			coinExplosionAnim.Visible = false;
			coinExplosionAnim.Animating = false;
			coinExplosionAnim.Position = new Vector2(380, 300);
			coinExplosionAnim.Z = 0.3939998f;

			uiEndWindow = new Sprite(globalVariables);
			uiEndWindow.Image = globalVariables.TexLib["level_end_screen_bg"];
			uiEndWindow.Position = new Vector2(316, 118);
			uiEndWindow.Z = 0.4989998f;

			// The click buttons carry only a hit box and a hover image; the resting art comes from
			// the dummy sprites. Continue sits at 514,496 and its dummy at 507,489, so the -7,-7
			// hover offset lays the hover image exactly over the dummy art.
			uiEndWindowContinueButton = new Sprite(globalVariables);
			uiEndWindowContinueButton.HitBoxDimensions = new Vector2(126, 36);
            uiEndWindowContinueButton.HoverImage = globalVariables.TexLib["level_end_screen_continue_btn_mo"];
			uiEndWindowContinueButton.HoverImageOffset =  new Vector2( -7, -7);
			uiEndWindowContinueButton.Position = new Vector2(514, 496);
			uiEndWindowContinueButton.Z = 0.4969999f;

			uiEndWindowDummyButton = new Sprite(globalVariables);
			uiEndWindowDummyButton.Image = globalVariables.TexLib["level_end_screen_continue_btn"];
			uiEndWindowDummyButton.Position = new Vector2(507, 489);
			uiEndWindowDummyButton.Z = 0.4979999f;

			uiEndWindowDummyButton2 = new Sprite(globalVariables);
			uiEndWindowDummyButton2.Image = globalVariables.TexLib["level_end_screen_retry_btn"];
			uiEndWindowDummyButton2.Position = new Vector2(372, 489);
			uiEndWindowDummyButton2.Z = 0.4979999f;

			uiEndWindowDummyButton3 = new Sprite(globalVariables);
			uiEndWindowDummyButton3.Image = globalVariables.TexLib["level_end_screen_menu_btn"];
			uiEndWindowDummyButton3.Position = new Vector2(373, 534);
			uiEndWindowDummyButton3.Z = 0.4979999f;

			uiEndWindowRetryButton = new Sprite(globalVariables);
			uiEndWindowRetryButton.HitBoxDimensions = new Vector2(126, 36);
			uiEndWindowRetryButton.HoverImage = globalVariables.TexLib["level_end_screen_retry_btn_mo"];
			uiEndWindowRetryButton.HoverImageOffset = new Vector2(-7, -7);
			uiEndWindowRetryButton.Position = new Vector2(379, 496);
			uiEndWindowRetryButton.Z = 0.4969999f;

			// Same pairing as above: the menu dummy sits at 373,534 and this button at 377,541,
			// which gives the -4,-7 offset.
			uiEndWindowMainMenuButton = new Sprite(globalVariables);
			uiEndWindowMainMenuButton.HitBoxDimensions = new Vector2(268, 36);
			uiEndWindowMainMenuButton.HoverImage = globalVariables.TexLib["level_end_screen_menu_btn_mo"];
			uiEndWindowMainMenuButton.HoverImageOffset = new Vector2(-4, -7);
			uiEndWindowMainMenuButton.Position = new Vector2(377, 541);
			uiEndWindowMainMenuButton.Z = 0.4969999f;

			// Hidden until the final count frame fades it in. Show swaps its image by grade.
			uiEndWindowStatusBanner = new Sprite(globalVariables);
			uiEndWindowStatusBanner.Image = globalVariables.TexLib["level_end_screen_cleared"];
			uiEndWindowStatusBanner.Position = new Vector2(352, 336);
			uiEndWindowStatusBanner.Visible = false;
			uiEndWindowStatusBanner.Z = 0.4979998f;

			// Perfect-grade glow, pulsed in Visible and drawn only in that state.
			bannerHl = new Sprite(globalVariables);
			bannerHl.Image = globalVariables.TexLib["level_end_screen_perfect_hl"];
			bannerHl.Position = new Vector2(339, 324);
			bannerHl.Visible = false;
			bannerHl.Z = 0.4969998f;

			uiEndWindowLevelStatusLabel = new Sprite(globalVariables);
			uiEndWindowLevelStatusLabel.Mode = Sprite.SpriteMode.TextBox;
			uiEndWindowLevelStatusLabel.TextAlign = Sprite.Align.Center;
			uiEndWindowLevelStatusLabel.Font = globalVariables.Fonts["Angelina_large_headlines"];
			uiEndWindowLevelStatusLabel.FontColor = new Color((byte)29, (byte)50, (byte)108);
			uiEndWindowLevelStatusLabel.HitBoxDimensions = new Vector2(260, 50);
			uiEndWindowLevelStatusLabel.Position = new Vector2(383, 161);
			uiEndWindowLevelStatusLabel.Z = 0.4979998f;

			uiEndWindowMoneyEarnedText = new Sprite(globalVariables);
			uiEndWindowMoneyEarnedText.Mode = Sprite.SpriteMode.TextBox;
			uiEndWindowMoneyEarnedText.TextAlign = Sprite.Align.Right;
			uiEndWindowMoneyEarnedText.Font = globalVariables.Fonts["angelina_20_test_01"];
			uiEndWindowMoneyEarnedText.FontColor = new Color((byte)29, (byte)50, (byte)108);
			uiEndWindowMoneyEarnedText.HitBoxDimensions = new Vector2(150, 30);
			uiEndWindowMoneyEarnedText.Position = new Vector2(398, 231);
			uiEndWindowMoneyEarnedText.Z = 0.4979998f;
			uiEndWindowMoneyEarnedText.Text = "Money Earned:";

			uiEndWindowMoneyEarnedLabel = new Sprite(globalVariables);
			uiEndWindowMoneyEarnedLabel.Mode = Sprite.SpriteMode.TextBox;
			uiEndWindowMoneyEarnedLabel.TextAlign = Sprite.Align.Left;
			uiEndWindowMoneyEarnedLabel.Font = globalVariables.Fonts["angelina_20_test_01"];
			uiEndWindowMoneyEarnedLabel.FontColor = new Color((byte)29, (byte)50, (byte)108);
			uiEndWindowMoneyEarnedLabel.HitBoxDimensions = new Vector2(88, 30);
			uiEndWindowMoneyEarnedLabel.Position = new Vector2(548, 231);
			uiEndWindowMoneyEarnedLabel.Z = 0.4979998f;

			// Measured in the constructor for dimmerArea and used for the fill's depth. It is
			// never added to elementList.
			uiEndWindowMoneyMeter = new Sprite(globalVariables);
            uiEndWindowMoneyMeter.Image = globalVariables.TexLib["level_end_screen_upper_scale"];
            uiEndWindowMoneyMeter.Position = new Vector2(384, 288);
            uiEndWindowMoneyMeter.Z = 0.4979998f;

			// These marker positions are placeholders. Show moves both markers along the meter
			// according to maxScore.
			uiEndWindowMoneyMeterPerfect = new Sprite(globalVariables);
            uiEndWindowMoneyMeterPerfect.Image = globalVariables.TexLib["level_end_screen_perfect_icon"];
            uiEndWindowMoneyMeterPerfect.Position = new Vector2(564, 240);
            uiEndWindowMoneyMeterPerfect.Z = 0.4969998f;

            uiEndWindowMoneyMeterCleared = new Sprite(globalVariables);
            uiEndWindowMoneyMeterCleared.Image = globalVariables.TexLib["level_end_screen_cleared_icon"];
            uiEndWindowMoneyMeterCleared.Position = new Vector2(494, 240);
            uiEndWindowMoneyMeterCleared.Z = 0.4969998f;

			// Show and Hide fade exactly these sprites. IsFadedIn on uiEndWindow then stands for
			// the whole group.
			elementList.Add(uiEndWindow);
			elementList.Add(uiEndWindowContinueButton);
			elementList.Add(uiEndWindowDummyButton);
			elementList.Add(uiEndWindowDummyButton2);
			elementList.Add(uiEndWindowDummyButton3);
			elementList.Add(uiEndWindowRetryButton);
			elementList.Add(uiEndWindowMainMenuButton);
			elementList.Add(uiEndWindowLevelStatusLabel);
			elementList.Add(uiEndWindowMoneyEarnedText);
			elementList.Add(uiEndWindowMoneyEarnedLabel);
            elementList.Add(uiEndWindowMoneyMeterPerfect);
            elementList.Add(uiEndWindowMoneyMeterCleared);
		}

		/// <summary>
		/// Shows this level end screen, sets the needed data
		/// </summary>
		/// <param name="grade">The player's grade in this level</param>
		/// <param name="score">The player's score in this level</param>
		/// <param name="maxScore">The maximum achievable score for this level</param>
		/// <param name="customersServed">Amount of customers served</param>
		/// <param name="totalCustomers">Amount of customers in the level</param>
		public void Show(int grade, int score, int maxScore, int customersServed, int totalCustomers) {
			// Stored before the Hidden check, so a repeated Show while the window is up changes
			// the values Update uses without restarting the sequence.
			this.score = score;
			this.maxScore = maxScore;
			this.grade = grade;

			if ( State != ScreenState.Hidden )
				return;

			// Cleared needs 65% and perfect 95% of maxScore, rounded. For maxScore 100 this gives
			// 65 and 95. CountMoney recomputes the same thresholds.
			int clearedScore = (int)Math.Round(maxScore * 0.65f, MidpointRounding.AwayFromZero);
			int perfectScore = (int)Math.Round(maxScore * 0.95f, MidpointRounding.AwayFromZero);
			// Dividing the rounded thresholds by maxScore places each marker at the score actually
			// required, not at the raw 65% or 95%.
			float clearedScorePct = (float)clearedScore / (float)maxScore;
			float perfectScorePct = (float)perfectScore / (float)maxScore;
			
			// Centres each icon on its threshold: meter left + full width * fraction - half the
			// icon width (integer division). For example, with a meter at X 384 that is 200 wide
			// and a fraction of 0.65, the icon's centre lands at 514.
			float clearedX = dimmerArea.X + dimmerAreaWidth * clearedScorePct - uiEndWindowMoneyMeterCleared.Width / 2;
			float perfectX = dimmerArea.X + dimmerAreaWidth * perfectScorePct - uiEndWindowMoneyMeterPerfect.Width / 2;

			uiEndWindowMoneyMeterCleared.Position = new Vector2(clearedX, uiEndWindowMoneyMeterCleared.Y);
			uiEndWindowMoneyMeterPerfect.Position = new Vector2(perfectX, uiEndWindowMoneyMeterPerfect.Y);

			// The label starts at zero and CountMoney raises it toward the score.
			uiEndWindowMoneyEarnedLabel.Text = string.Format("0 / {0}", maxScore);

			uiEndWindowLevelStatusLabel.Text = "Status report";

			switch ( grade ) {
				case 0:
					uiEndWindowStatusBanner.Image = globalVariables.TexLib["level_end_screen_failed"];
					break;
				case 1:
                    uiEndWindowStatusBanner.Image = globalVariables.TexLib["level_end_screen_cleared"];
					break;
				case 2:
                    uiEndWindowStatusBanner.Image = globalVariables.TexLib["level_end_screen_perfect"];
					break;
			}

			// Each sprite in the list fades in over 300 ms. Update waits for uiEndWindow's fade
			// before counting.
			foreach ( Sprite s in elementList ) {
				s.FadeIn(300);
			}

			State = ScreenState.FadeIn;

		}

        /// <summary>
        /// Hides this level end screen
        /// </summary>
        public void Hide() {
			// Only a fully revealed window can be hidden. In FadeOut, Update just keeps the banner
			// highlight hidden.
			if ( State != ScreenState.Visible )
                return;

			foreach (Sprite s in elementList) {
				s.FadeOut(300);
			}

			State = ScreenState.FadeOut;
        }

		/// <summary>
		/// Processes mouse events
		/// </summary>
		public void ProcessMouseEvents() {
			// Clicks are ignored while the window fades in, counts or reveals the grade.
			if ( State != ScreenState.Visible )
				return;

			if ( uiEndWindowRetryButton.Clicked ) {
				globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
				Bakery.Restart();
			}

			if ( uiEndWindowMainMenuButton.Clicked ) {
				globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
				// The end window is hidden before the scene is switched. While testing a level,
				// the player returns to the level editor instead of the main menu.
				Bakery.hideEndWindow();
				if ( globalVariables.TestingLevel )
					Bakery.ChangeTo(Game1.GameState.LevelEditor);
				else
					Bakery.ChangeTo(Game1.GameState.MainMenu);
			}

			if ( uiEndWindowContinueButton.Clicked ) {
				// Outside testing, continue is refused for an Open level whose stored grade is 0:
				// a different sound plays and no state changes.
				if ( !globalVariables.TestingLevel && Bakery.CurrentLevelInfo.State == LevelInfo.LevelState.Open && Bakery.CurrentLevelInfo.grade == 0 ) {
					globalVariables.PlaySound("SFX_BS_button-11_SoundJay");
					return;
				}
				globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
				if ( globalVariables.TestingLevel )
					Bakery.ChangeTo(Game1.GameState.LevelEditor);
				else
					Bakery.ChangeTo(Game1.GameState.WorldMap);
			}
		}

		/// <summary>
		/// The update function for this level screen
		/// </summary>
		/// <param name="gameTime">Needed for other update functions</param>
		public void Update(GameTime gameTime) {
			switch ( State ) {
				case ScreenState.Hidden:
					break;
				case ScreenState.FadeIn:
					if ( uiEndWindow.IsFadedIn ) {
						// Scales the 3 s count by score / maxScore, so the meter fills at a
						// constant rate per point. For example, score 50 of 100 counts for 1.5 s.
						// A score of 0 gives zero time, so CountMoney finishes on its first frame
						// and the loop sound never starts.
						float pct = (float)score / (float)maxScore;
						long newTime = moneyCountTime.Ticks;
						newTime = (long)(newTime * pct);
						moneyCountTime = new TimeSpan(newTime);

						r_moneyCountTime = moneyCountTime;
						if ( score > 0 )
							meterSound = globalVariables.LoopSound("SFX_BS_level_end_meter");
						State = ScreenState.CountMoney;
					}
					break;
				case ScreenState.CountMoney:
					float scorePct = (float)score / (float)maxScore;
					int clearedScore = (int)Math.Round(maxScore * 0.65f, MidpointRounding.AwayFromZero);
					int perfectScore = (int)Math.Round(maxScore * 0.95f, MidpointRounding.AwayFromZero);

					// Once the remaining time reaches zero or below, the exact final values are
					// shown. Otherwise the interpolated values are shown.
					r_moneyCountTime -= gameTime.ElapsedGameTime;
					if ( r_moneyCountTime <= TimeSpan.Zero ) {
						// Final frame: exact label, exact fill width, icons set from the real
						// score, then the banner fades in and State moves to RevealGrade.
						uiEndWindowMoneyEarnedLabel.Text = string.Format("{0} / {1}", score, maxScore);
						dimmerArea.Width = (int)(dimmerAreaWidth * scorePct);

						if ( score >= clearedScore ) {
                            uiEndWindowMoneyMeterCleared.Image = globalVariables.TexLib["level_end_screen_cleared_icon_hl"];
							if ( !okSoundPlayed ) {
								okSoundPlayed = true;
								globalVariables.PlaySound("SFX_BS_cleared_bell");
							}
						}
						else
                            uiEndWindowMoneyMeterCleared.Image = globalVariables.TexLib["level_end_screen_cleared_icon"];

						if ( score >= perfectScore ) {
                            uiEndWindowMoneyMeterPerfect.Image = globalVariables.TexLib["level_end_screen_perfect_icon_hl"];
							if ( !expertSoundPlayed ) {
								expertSoundPlayed = true;
								globalVariables.PlaySound("SFX_BS_perfect_bell");
							}
						}
						else
                            uiEndWindowMoneyMeterPerfect.Image = globalVariables.TexLib["level_end_screen_perfect_icon"];

						uiEndWindowStatusBanner.FadeIn(300);

						// The null check covers a score of 0, where no loop was started.
						if ( meterSound != null && !meterSound.IsDisposed && meterSound.State == SoundState.Playing ) {
							meterSound.Stop();
						}

						State = ScreenState.RevealGrade;
					}
					else {
						// Only reached while time remains, and the scaled total is at least as
						// large, so the division is by a nonzero value. r is the fraction still
						// remaining, so progress runs from 0 to 1. For example, score 80 of 100 at
						// the halfway point gives a fill of 0.5 * 0.8 of the full width and the
						// label 40 / 100.
						float r = (float)((double)r_moneyCountTime.TotalMilliseconds / (double)moneyCountTime.TotalMilliseconds);
						float progress = (1.0f - r);
						dimmerArea.Width = (int)(dimmerAreaWidth * progress * scorePct);

						int labelTimedScore = (int)(score * progress);

						uiEndWindowMoneyEarnedLabel.Text = string.Format("{0} / {1}", labelTimedScore, maxScore);

						// The icons light up as the running label passes each threshold. This can
						// happen before the final frame, and the bell plays then.
						if ( labelTimedScore >= clearedScore ) {
                            uiEndWindowMoneyMeterCleared.Image = globalVariables.TexLib["level_end_screen_cleared_icon_hl"];
							if ( !okSoundPlayed ) {
								okSoundPlayed = true;
								globalVariables.PlaySound("SFX_BS_cleared_bell");
							}
						}
						else
                            uiEndWindowMoneyMeterCleared.Image = globalVariables.TexLib["level_end_screen_cleared_icon"];

						if ( labelTimedScore >= perfectScore ) {
                            uiEndWindowMoneyMeterPerfect.Image = globalVariables.TexLib["level_end_screen_perfect_icon_hl"];
							if ( !expertSoundPlayed ) {
								expertSoundPlayed = true;
								globalVariables.PlaySound("SFX_BS_perfect_bell");
							}
						}
						else
                            uiEndWindowMoneyMeterPerfect.Image = globalVariables.TexLib["level_end_screen_perfect_icon"];
					}
					break;
				case ScreenState.RevealGrade:
					// Waits for the banner fade started at the end of counting, then sets the
					// expression and sounds for the grade. Confetti is added for perfect.
					if ( uiEndWindowStatusBanner.IsFadedIn ) {
						switch ( grade ) {
							case 0:
								Bakery.SetFayExpression(BakeryScene.FayExpression.Sad);
								globalVariables.PlaySound("SFX_BS_level_end_failed");
								State = ScreenState.Visible;
								break;
							case 1:
								Bakery.SetFayExpression(BakeryScene.FayExpression.Neutral);
								globalVariables.PlaySound("SFX_BS_level_end_ok");
								State = ScreenState.Visible;
								break;
							case 2:
								Bakery.SetFayExpression(BakeryScene.FayExpression.Happy);
								globalVariables.PlaySound("SFX_BS_level_end_perfect");
								globalVariables.PlaySound("SFX_BS_applauds");
								confettiGenerator.Start();
								State = ScreenState.Visible;
								break;
						}
					}
					break;
				case ScreenState.CoinExplosion:
					if ( !coinExplosionAnim.Animating ) {
						State = ScreenState.Visible;
					}
					break;
				case ScreenState.Visible:
					if ( grade == 2 && uiEndWindowStatusBanner.IsFadedIn ) {
						// Alternates 1 s fade-ins and fade-outs: it starts a fade-in when the
						// highlight is hidden or fully faded out, and a fade-out when it is fully
						// faded in.
						if ( !bannerHl.Visible || bannerHl.IsFadedOut ) {
							bannerHl.FadeIn(1000);
						} else if ( bannerHl.IsFadedIn ) {
							bannerHl.FadeOut(1000);
						}
					}
					break;
				case ScreenState.FadeOut:
					bannerHl.Visible = false;
					break;
            }

            // These run in every state so that fades and animations started above keep advancing.
            uiEndWindowStatusBanner.Update(gameTime);
			coinExplosionAnim.Update(gameTime);
			bannerHl.Update(gameTime);
            foreach (Sprite s in elementList) {
                s.Update(gameTime);
			}

			confettiGenerator.Update(gameTime);
		}

		/// <summary>
		/// Just draws sprites
		/// </summary>
		/// <param name="spriteBatch">The spritebatch to draw the sprites to</param>
		public void Draw(SpriteBatch spriteBatch) {
			switch ( State ) {
				case ScreenState.CountMoney:
				case ScreenState.RevealGrade:
				case ScreenState.CoinExplosion:
				case ScreenState.Visible:
					// The source rectangle matches the destination width, so the texture is
					// cropped rather than stretched. The fill is drawn at a depth just past the
					// meter sprite's Z.
					Rectangle sourceRect = new Rectangle(0, 0, dimmerArea.Width, dimmerArea.Height);
					spriteBatch.Draw(dimmerTexture, dimmerArea, sourceRect, Color.White, 0, Vector2.Zero, SpriteEffects.None, uiEndWindowMoneyMeter.Z+0.001f);
					break;
			}

            if ( State != ScreenState.Hidden ) {
                confettiGenerator.Draw(spriteBatch);
                // The highlight is drawn only after the reveal. It is left out during counting and
                // FadeOut.
                if(State == ScreenState.Visible) {
					bannerHl.Draw(spriteBatch);
				}
                uiEndWindowStatusBanner.Draw(spriteBatch);
				coinExplosionAnim.Draw(spriteBatch);
                foreach ( Sprite s in elementList ) {
                    s.Draw(spriteBatch);
                }
            }
		}

        /// <summary>
        /// Resets the screen
        /// </summary>
        public void Reset() {

        }


    }
}
