/*
 * Models one on-screen element that can be a texture, a frame animation or a text box/bare hit
 * box, and that also acts as its own in-game layout editor. Update must run once per frame before
 * Draw: it shifts the input snapshots, rebuilds HitBox, applies dragging and debug editing,
 * advances frames, recomputes scaled dimensions and the unscaled centerPoint, steps fades, then
 * clears Clicked. In debug mode, Tab cycles a selected sprite's DebugState, and each state sends
 * edge-detected key presses to its own handler. Draw chooses its path from whether image or
 * animation frames are set. Setters resolve textures and fonts through the shared Global, so it
 * must be assigned before they receive non-null values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace ABakingSuccess
{
    /// <summary>
    /// There are two public ways to build a sprite. The Global constructor chains to the private
    /// parameterless one, then wires up the GPU, debug font and default font. The copy constructor
    /// shares textures, frame list and pixel data by reference with the source sprite.
    /// </summary>
    public class Sprite
    {
        /// <summary>
        /// Update drives these states. The Alpha setter switches a fade back to ready once the
        /// opacity reaches the fade's end value, and the Visible setter forces ready.
        /// </summary>
        public enum FadeState
        {
            ready,
            fadingOut,
            FadingIn,
        }

        /// <summary>
        /// Update advances these states with Tab in a fixed cycle. No Tab branch enters
        /// textAreaEdit or storageMode, and no Tab branch leaves storageMode, so those two are only
        /// reached by assigning debugState directly.
        /// </summary>
        public enum DebugState
        {
            normal,
            hoverEdit,
            textEdit,
            textAreaEdit,
            animEdit,
            namingMode,
            tagEdit,
            scaleRotate,
            storageMode,
        }

        /// <summary>
        /// The Image and Animation setters switch Mode to Image or Animation when given a non-null
        /// value. TextBox is only reached through the ALT+Up cycle in the editors or by direct
        /// assignment. In TextBox mode, Width and Height come from HitBoxDimensions.
        /// </summary>
        public enum SpriteMode
        {
            Image,
            Animation,
            TextBox,
        }

        /// <summary>
        /// Update treats PlayOnce and PlayOnceNoReset identically. The only difference is in the
        /// AnimationMode setter, which rewinds to frame 0 for PlayOnce. Bounce stops after
        /// returning to frame 0, while BounceLoop keeps going.
        /// </summary>
        public enum AnimationModes
        {
            PlayOnce,
            PlayOnceNoReset,
            Bounce,
            Backward,
            Looping,
            BounceLoop
        }

        /// <summary>
        /// This is applied per line when text boxes are drawn. Right adds no offset, so lines start
        /// at the sprite's left edge. Center adds half the spare width, and Left adds all of it, so
        /// each line ends at Width.
        /// </summary>
        public enum Align
        {
            Right,
            Center,
            Left,
        }

        /// <summary>
        /// This is only used for text-box drawing. It shifts the whole block of lines inside
        /// Height.
        /// </summary>
        public enum VerticalAlign
        {
            Top,
            Center,
            Bottom,
        }

        /// <summary>
        /// This is reset to normal at the end of every Update in which the sprite is not selected.
        /// </summary>
        public DebugState debugState;
        /// <summary>
        /// This class never sets Dragging to true. When it is true while debugMode and selected are
        /// both set, Update moves the position so that the mouse stays DragOffset away from the
        /// top-left corner.
        /// </summary>
        public bool Dragging;
        public Vector2 DragOffset;
        /// <summary>
        /// This holds the current fade direction. It is set by FadeIn and FadeOut and returned to
        /// ready by Update, by the Alpha setter and by the Visible setter.
        /// </summary>
        public FadeState fadeState;
        /// <summary>
        /// The Font setter keeps these two in sync with the font library. The text editor's
        /// Left/Right keys step FontIndex before looking up the font again.
        /// </summary>
        public int FontIndex;
        public string FontName;
        public string HoverTextureName;
        /// <summary>
        /// Only the Alpha setter updates these flags. The Visible setter writes the alpha field
        /// directly, so the flags keep their old values after a visibility toggle.
        /// </summary>
        public bool IsFadedIn;
        public bool IsFadedOut;
        public SpriteMode Mode;
        public string TextureName;
        public Align TextAlign;
        public VerticalAlign VerticalTextAlign;
        /// <summary>
        /// -1 means no hover texture. The HoverImage setter and the hover editor's wrap-around both
        /// treat -1 like 0 when stepping backwards.
        /// </summary>
        public int HoverTextureIndex = -1;
        /// <summary>
        /// This is read when Image is assigned. The pixel copy used for hit testing is only taken
        /// if PixelPerfect is true at that moment, so turning it on later requires reassigning the
        /// image.
        /// </summary>
        public bool PixelPerfect = true;
        /// <summary>
        /// When true, setting Animating to true rewinds to the start of the current mode. When
        /// false, playback resumes from the frame where it stopped.
        /// </summary>
        public bool ResetAnimationOnPause = true;
        public string Tag = "DefaultTag";
        /// <summary>
        /// -1 means no texture. The Image setter replaces this with the library's index for the
        /// assigned texture, and the editors step it with wrap-around.
        /// </summary>
        public int TextureIndex = -1;
        /// <summary>
        /// Text is drawn centred over an image or hit box, or word-wrapped inside the box when Mode
        /// is TextBox.
        /// </summary>
        public string Text = "";
        /// <summary>
        /// The Animation setter fills these two from the library. The editors step AnimationIndex
        /// with wrap-around, with -1 meaning none.
        /// </summary>
        public string AnimationName;
        /// <summary>
        /// When true, Update blends towards nextFrame during each frame's time slice, and Draw
        /// layers nextFrame over the current frame at nextFrameAlpha.
        /// </summary>
        public bool CrossFadeAnimationFrames;
        public int AnimationIndex = -1;

        /// <summary>
        /// This is the opacity shared by the image, the current frame and FontColor. It is written
        /// directly by Visible and by the copy constructor, and through Alpha elsewhere.
        /// </summary>
        private byte alpha;
        private bool debugMode;
        /// <summary>
        /// This is half the unscaled size, recomputed in Update. Draw uses it as the rotation
        /// origin, and Center(Sprite) uses it as the centre of the other sprite.
        /// </summary>
        private Vector2 centerPoint;
        /// <summary>
        /// This is the scaled on-screen size, refreshed by the Image and Animation setters and on
        /// every Update. Width and Height report it except for text boxes and sprites with no
        /// graphics.
        /// </summary>
        private Vector2 dimensions;
        private SpriteFont font;
        /// <summary>
        /// These hold the text colour without alpha. FontColor adds the sprite's own alpha, so text
        /// fades along with the sprite.
        /// </summary>
        private byte fontColorR;
        private byte fontColorG;
        private byte fontColorB;
        /// <summary>
        /// This is the shared context providing the GPU, the texture library, the font library, the
        /// debug font and the random generator. Most setters and editor handlers dereference it.
        /// </summary>
        private Global globalVariables;
        private GraphicsDevice gpu;
        private Texture2D hoverImage;
        private bool hovering;
        private Texture2D image;
        /// <summary>
        /// This is a row-major copy of the image or of the first animation frame. The pixel-perfect
        /// hover tests index into it as y * width + x.
        /// </summary>
        private Color[] pixelData;
        /// <summary>
        /// This is a 1x1 white texture, stretched and tinted to draw debug outlines and label
        /// backgrounds. It stays null until a GPU is available.
        /// </summary>
        private Texture2D pixelTexture;
        /// <summary>
        /// The rotation in radians, applied around centerPoint in Draw and undone in the pixel
        /// hover test. EulerAngle wraps it, but RotationAngle stores it raw.
        /// </summary>
        private float rotationAngle;
        /// <summary>
        /// These are the fade countdown and its starting length. Update derives alpha from their
        /// ratio.
        /// </summary>
        private int remainingFadeTimeMs;
        private bool selected;
        private int totalFadeTimeMs;
        private string variableName;
        /// <summary>
        /// This is the draw depth behind Z, clamped to 0..1. Draw places hover images, text and
        /// text boxes slightly below it.
        /// </summary>
        private float layer = 1f;
        private Vector2 position = Vector2.Zero;

        protected SpriteFont debugFont;
        protected bool visible;
        /// <summary>
        /// The current and previous snapshots are shifted at the start of each Update. All editor
        /// key handling looks for a key that was up in the previous snapshot and down in the
        /// current one, so each press acts once.
        /// </summary>
        protected MouseState mouseState;
        protected MouseState previousMouseState;
        protected KeyboardState currentKeyboardState;
        protected KeyboardState previousKeyboardState;

        /// <summary>
        /// This is the playback flag. The Animating setter also rewinds and picks nextFrame when
        /// playback starts.
        /// </summary>
        private bool animating;
        private List<Texture2D> animationFrames;
        private AnimationModes animationMode;
        private int animationFrameTimeMs;
        /// <summary>
        /// In the bounce modes, false means frames are advancing and true means they are returning
        /// towards frame 0.
        /// </summary>
        private bool bounceFlip;
        private int currentFrame;
        /// <summary>
        /// Both alphas are reset to 255/0 at every frame change. Only nextFrameAlpha is read by
        /// Draw, to blend in nextFrame.
        /// </summary>
        private byte currentFrameAlpha;
        private byte nextFrameAlpha;
        /// <summary>
        /// This is the neighbouring frame that a crossfade blends towards. Update sets it to null
        /// when PlayOnce or Bounce finishes.
        /// </summary>
        private Texture2D nextFrame;
        /// <summary>
        /// This counts down from animationFrameTimeMs. When it drops below zero, Update moves to
        /// the next frame and adds one frame time back.
        /// </summary>
        private int remainingAnimationFrameTimeMs;
        /// <summary>
        /// This is kept consistent with the per-frame time. Setting either AnimationDuration or
        /// AnimationFrameTimeMs recomputes the other when frames exist.
        /// </summary>
        private TimeSpan animationDuration;

        /// <summary>
        /// This clamps to 0..255 before storing, and tracks the faded flags. For example, Alpha =
        /// 300 stores 255, sets IsFadedIn and ends a fade-in. Alpha = -5 stores 0, sets IsFadedOut
        /// and ends a fade-out.
        /// </summary>
        public int Alpha
        {
            get
            {
                return alpha;
            }
            set
            {
                // The clamp must come before the byte cast. Without it, a value such as 300 would
                // be truncated to 44 instead of 255.
                int newAlpha = value;
                if (newAlpha > 255)
                {
                    newAlpha = 255;
                }
                else if (newAlpha < 0)
                {
                    newAlpha = 0;
                }

                alpha = (byte)newAlpha;

                // Full opacity only ends a fade that is going in. A fade-out that has been pushed
                // back up to 255 keeps running.
                if (newAlpha == 255)
                {
                    IsFadedIn = true;
                    if (fadeState == FadeState.FadingIn)
                    {
                        fadeState = FadeState.ready;
                    }
                }
                else
                {
                    IsFadedIn = false;
                }

                if (newAlpha == 0)
                {
                    IsFadedOut = true;
                    if (fadeState == FadeState.fadingOut)
                    {
                        fadeState = FadeState.ready;
                    }
                }
                else
                {
                    IsFadedOut = false;
                }
            }
        }

        /// <summary>
        /// Clicked and RightClicked are cleared at the end of every Update, so whatever sets them
        /// must do so between two Updates. A Clicked value seen in debug mode selects the sprite.
        /// </summary>
        public bool Clicked { get; set; }

        public bool RightClicked { get; set; }

        public virtual bool DebugMode
        {
            get { return debugMode; }
            set { debugMode = value; }
        }

        /// <summary>
        /// The getter reports rotationAngle in degrees rounded to one decimal. The setter wraps any
        /// degree value into [0, 360) before converting it. For example, -15 % 360 is -15, which
        /// becomes 345 degrees, about 6.021 radians.
        /// </summary>
        public float EulerAngle
        {
            get
            {
                return (float)Math.Round(rotationAngle * 180f / Math.PI, 1);
            }
            set
            {
                float angle = value;
                // The C# % operator keeps the sign of the dividend, so negative results need the
                // +360 that follows.
                angle %= 360f;
                if (angle < 0f)
                {
                    angle += 360f;
                }
                rotationAngle = (float)(angle * Math.PI / 180d);
            }
        }

        /// <summary>
        /// A non-null font also refreshes FontIndex and FontName from the font library, which needs
        /// GlobalVariables to be set. Assigning null clears the font but leaves the index and name
        /// as they were.
        /// </summary>
        public SpriteFont Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
                if (value != null)
                {
                    FontIndex = globalVariables.Fonts.GetIndex(value);
                    FontName = globalVariables.Fonts.GetName(value);
                }
            }
        }

        /// <summary>
        /// Reading this combines the stored RGB with the sprite's alpha. Writing it keeps only R, G
        /// and B, and ignores the incoming A.
        /// </summary>
        public Color FontColor
        {
            get
            {
                return new Color(fontColorR, fontColorG, fontColorB, alpha);
            }
            set
            {
                fontColorR = value.R;
                fontColorG = value.G;
                fontColorB = value.B;
            }
        }

        public Global GlobalVariables
        {
            get { return globalVariables; }
            set { globalVariables = value; }
        }

        public GraphicsDevice GPU
        {
            get { return gpu; }
            set { gpu = value; }
        }

        /// <summary>
        /// Text boxes and sprites with neither an image nor frames report the hit box height.
        /// Everything else reports the scaled height in dimensions, which Update refreshes.
        /// </summary>
        public int Height
        {
            get
            {
                if (Mode == SpriteMode.TextBox || (image == null && Animation == null))
                {
                    return (int)HitBoxDimensions.Y;
                }
                return (int)dimensions.Y;
            }
        }

        /// <summary>
        /// Update rebuilds this every frame from position + HitBoxOffset and HitBoxDimensions, so
        /// assigning it directly only lasts until the next Update.
        /// </summary>
        public Rectangle HitBox { get; set; }

        public Vector2 HitBoxDimensions { get; set; }

        public Vector2 HitBoxOffset { get; set; }

        /// <summary>
        /// A non-null hover texture records its library index and name. Null resets them to null
        /// and -1, which is how the editors and Dispose clear it.
        /// </summary>
        public Texture2D HoverImage
        {
            get
            {
                return hoverImage;
            }
            set
            {
                hoverImage = value;
                if (value != null)
                {
                    HoverTextureIndex = globalVariables.TexLib.GetIndex(hoverImage);
                    HoverTextureName = globalVariables.TexLib.GetTextureName(hoverImage);
                }
                else
                {
                    HoverTextureName = null;
                    HoverTextureIndex = -1;
                }
            }
        }

        /// <summary>
        /// This is an offset in unscaled pixels. Draw rotates it with the sprite and multiplies it
        /// by Scale, except for sprites without graphics, which add it unchanged.
        /// </summary>
        public Vector2 HoverImageOffset { get; set; }

        public bool Hovering
        {
            get { return hovering; }
            set { hovering = value; }
        }

        /// <summary>
        /// Assigning a texture takes the pixel copy, zeroes the hit box, records the library name
        /// and index, sets the scaled size and switches Mode to Image. Assigning null gives a 50x50
        /// hit box at the current position and leaves Mode unchanged.
        /// </summary>
        public Texture2D Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
                if (value != null)
                {
                    if (PixelPerfect)
                    {
                        // The buffer is sized to the full texture so that GetData can fill it in
                        // row-major order, as expected by the y * width + x lookups in
                        // IsMouseHovering.
                        int pixelCount = image.Width * image.Height;
                        pixelData = null;
                        pixelData = new Color[pixelCount];
                        image.GetData<Color>(pixelData);
                    }

                    // A zero-size hit box keeps the pink debug hit box outline hidden for textured
                    // sprites, because DrawDebug only draws it when both sides are positive.
                    HitBox = Rectangle.Empty;
                    HitBoxDimensions = Vector2.Zero;
                    HitBoxOffset = Vector2.Zero;
                    TextureIndex = globalVariables.TexLib.GetIndex(image);
                    TextureName = globalVariables.TexLib.GetTextureName(image);
                    dimensions = new Vector2(Image.Width * Scale, Image.Height * Scale);
                    Mode = SpriteMode.Image;
                }
                else
                {
                    // With no texture, the sprite falls back to a clickable 50x50 box. This
                    // matches the size given by the private constructor.
                    HitBoxDimensions = new Vector2(50, 50);
                    HitBoxOffset = Vector2.Zero;
                    HitBox = new Rectangle(X + (int)HitBoxOffset.X, Y + (int)HitBoxOffset.Y, (int)HitBoxDimensions.X, (int)HitBoxDimensions.Y);
                    TextureName = null;
                    TextureIndex = -1;
                }
            }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// This multiplies the drawn size of images and frames. Update rescales dimensions from it
        /// each frame, and it is also used to map mouse positions back to source pixels.
        /// </summary>
        public float Scale { get; set; }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public bool Selectable { get; set; }

        /// <summary>
        /// This is the raw radians, with no wrapping. EulerAngle provides the degree view.
        /// </summary>
        public float RotationAngle
        {
            get { return rotationAngle; }
            set { rotationAngle = value; }
        }

        public string VariableName
        {
            get { return variableName; }
            set { variableName = value; }
        }

        /// <summary>
        /// Toggling visibility also snaps alpha to 255 or 0 and cancels any fade. Because it writes
        /// the alpha field directly, IsFadedIn and IsFadedOut are not updated here.
        /// </summary>
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
                if (value)
                {
                    alpha = 255;
                }
                else
                {
                    alpha = 0;
                }
                fadeState = FadeState.ready;
            }
        }

        /// <summary>
        /// This mirrors Height: a hit box width for text boxes and sprites without graphics,
        /// otherwise the scaled width.
        /// </summary>
        public int Width
        {
            get
            {
                if (Mode == SpriteMode.TextBox || (image == null && Animation == null))
                {
                    return (int)HitBoxDimensions.X;
                }
                return (int)dimensions.X;
            }
        }

        /// <summary>
        /// This truncates the float position, and the setter writes whole pixels. For example, with
        /// position.X = 10.7, X reads 10, and X += 1 sets position.X to 11, dropping the fraction.
        /// </summary>
        public int X
        {
            get { return (int)position.X; }
            set { position.X = value; }
        }

        public int Y
        {
            get { return (int)position.Y; }
            set { position.Y = value; }
        }

        /// <summary>
        /// Values outside 0..1 are pinned to the range. For example, Z at 0.02 with Z -= 0.05
        /// becomes 0, not -0.03.
        /// </summary>
        public float Z
        {
            get
            {
                return layer;
            }
            set
            {
                if (value < 0f)
                {
                    value = 0f;
                }
                if (value > 1f)
                {
                    value = 1f;
                }
                layer = value;
            }
        }

        /// <summary>
        /// Setting true dereferences animationFrames, so an animation must be assigned first.
        /// Setting false only clears the flag, which pauses on the current frame.
        /// </summary>
        public bool Animating
        {
            get
            {
                return animating;
            }
            set
            {
                animating = value;
                if (value)
                {
                    // With ResetAnimationOnPause, Backward jumps to the last frame. Every other
                    // mode goes back to frame 0, clears bounceFlip and resets the crossfade
                    // alphas.
                    if (ResetAnimationOnPause)
                    {
                        if (AnimationMode == AnimationModes.Backward)
                        {
                            currentFrame = LastFrameIndex;
                        }
                        else
                        {
                            bounceFlip = false;
                            currentFrame = 0;
                            currentFrameAlpha = 255;
                            nextFrameAlpha = 0;
                        }
                    }

                    // This chooses the crossfade target. With 4 frames, frame 3 targets frame 2,
                    // and frame 0 targets frame 1. With a single frame, neither branch runs, so
                    // nextFrame is left as it was.
                    if (currentFrame == LastFrameIndex && currentFrame > 0)
                    {
                        nextFrame = animationFrames[currentFrame - 1];
                    }
                    else if (animationFrames.Count > 1)
                    {
                        nextFrame = animationFrames[currentFrame + 1];
                    }
                }
            }
        }

        /// <summary>
        /// Frame 0 defines the size and the pixel data used for hit testing, whether or not
        /// PixelPerfect is set. The list must hold at least one frame. Frame time resets to 50 ms,
        /// which also recomputes the duration.
        /// </summary>
        public List<Texture2D> Animation
        {
            get
            {
                return animationFrames;
            }
            set
            {
                animationFrames = value;
                if (value != null)
                {
                    // This first, unscaled size is overwritten at the end of the block by the
                    // scaled size of the same frame.
                    dimensions = new Vector2(animationFrames[0].Width, animationFrames[0].Height);
                    int pixelCount = animationFrames[0].Width * animationFrames[0].Height;
                    pixelData = new Color[pixelCount];
                    animationFrames[0].GetData<Color>(pixelData);
                    currentFrame = 0;
                    AnimationFrameTimeMs = 50;
                    Mode = SpriteMode.Animation;
                    AnimationName = globalVariables.TexLib.GetAnimationName(animationFrames);
                    AnimationIndex = globalVariables.TexLib.GetAnimationIndex(AnimationName);
                    HitBox = Rectangle.Empty;
                    HitBoxDimensions = Vector2.Zero;
                    HitBoxOffset = Vector2.Zero;
                    dimensions = new Vector2(Animation[0].Width * Scale, Animation[0].Height * Scale);
                }
                else if (image == null)
                {
                    // Clearing the animation only falls back to the 50x50 hit box when there is
                    // also no image. A sprite that still has an image keeps the image's zero hit
                    // box.
                    HitBoxDimensions = new Vector2(50, 50);
                    HitBoxOffset = Vector2.Zero;
                    HitBox = new Rectangle(X + (int)HitBoxOffset.X, Y + (int)HitBoxOffset.Y, (int)HitBoxDimensions.X, (int)HitBoxDimensions.Y);
                    AnimationName = null;
                    AnimationIndex = -1;
                }
            }
        }

        /// <summary>
        /// This spreads the duration evenly over the frames using integer milliseconds. For
        /// example, 1000 ms over 8 frames gives 125 ms each, and 1000 ms over 3 frames gives 333
        /// ms. The countdown restarts either way.
        /// </summary>
        public TimeSpan AnimationDuration
        {
            get
            {
                return animationDuration;
            }
            set
            {
                animationDuration = value;
                if (animationFrames != null)
                {
                    // TotalMilliseconds includes whole seconds, so a 2.5 s duration over 10 frames
                    // gives 250 ms per frame.
                    animationFrameTimeMs = (int)(value.TotalMilliseconds / animationFrames.Count);
                }
                remainingAnimationFrameTimeMs = animationFrameTimeMs;
            }
        }

        /// <summary>
        /// This is the inverse of AnimationDuration. For example, 40 ms with 12 frames gives a
        /// duration of 480 ms. Any change also restarts the countdown for the current frame.
        /// </summary>
        public int AnimationFrameTimeMs
        {
            get
            {
                return animationFrameTimeMs;
            }
            set
            {
                animationFrameTimeMs = value;
                remainingAnimationFrameTimeMs = value;
                if (animationFrames != null)
                {
                    animationDuration = new TimeSpan(0, 0, 0, 0, value * animationFrames.Count);
                }
            }
        }

        /// <summary>
        /// PlayOnce rewinds to frame 0 and Backward jumps to the last frame. All other modes keep
        /// the current frame, so switching to Looping mid-play continues from where playback
        /// stands.
        /// </summary>
        public AnimationModes AnimationMode
        {
            get
            {
                return animationMode;
            }
            set
            {
                animationMode = value;
                if (value == AnimationModes.PlayOnce)
                {
                    currentFrame = 0;
                }
                if (value == AnimationModes.Backward)
                {
                    currentFrame = LastFrameIndex;
                }
            }
        }

        public int CurrentFrame
        {
            get { return currentFrame; }
        }

        public bool IsAnimation
        {
            get
            {
                if (Mode == SpriteMode.Animation)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// This returns 0 both for no frames and for a single frame, so callers cannot tell those
        /// two cases apart with it.
        /// </summary>
        public int LastFrameIndex
        {
            get
            {
                if (animationFrames != null && animationFrames.Count > 0)
                {
                    return animationFrames.Count - 1;
                }
                return 0;
            }
        }

        //clone constructor
        public Sprite(Sprite cloneSprite)
        {
            // The textures, the frame list and the pixel data array are reference types, so the
            // copy shares them with the source. Position, rotation, Z, Text, Tag, VariableName,
            // TextureIndex, AnimationIndex, font colour and the current frame are not copied, so
            // they keep their field-initialiser or default values.
            image = cloneSprite.image;
            animationFrames = cloneSprite.animationFrames;
            alpha = cloneSprite.alpha;

            // A copy starts with no fade running, whatever the source was doing.
            IsFadedIn = true;
            IsFadedOut = false;
            fadeState = FadeState.ready;

            animationDuration = cloneSprite.animationDuration;
            animationFrameTimeMs = cloneSprite.animationFrameTimeMs;
            remainingAnimationFrameTimeMs = cloneSprite.remainingAnimationFrameTimeMs;
            // This goes through the setter after the frames are copied, so a Backward clone starts
            // on its last frame and a PlayOnce clone starts on frame 0.
            AnimationMode = cloneSprite.AnimationMode;

            globalVariables = cloneSprite.globalVariables;
            // This must come after globalVariables is copied, because a non-null hover image makes
            // the setter query the texture library.
            HoverImage = cloneSprite.HoverImage;
            HoverImageOffset = cloneSprite.HoverImageOffset;

            hovering = cloneSprite.hovering;

            // Input is captured now so that the first Update compares against real key states.
            // Otherwise keys already held would look like new presses.
            mouseState = Mouse.GetState();
            previousMouseState = mouseState;
            currentKeyboardState = Keyboard.GetState();
            previousKeyboardState = currentKeyboardState;

            dimensions = cloneSprite.dimensions;
            pixelData = cloneSprite.pixelData;
            pixelTexture = cloneSprite.pixelTexture;
            gpu = cloneSprite.gpu;
            debugMode = cloneSprite.debugMode;
            debugState = cloneSprite.debugState;
            debugFont = cloneSprite.debugFont;
            // The Visible setter replaces the alpha copied above with 255 for a visible source or
            // 0 for an invisible one, and resets the fade state.
            Visible = cloneSprite.Visible;

            Scale = cloneSprite.Scale;
            Selectable = cloneSprite.Selectable;

            TextureName = cloneSprite.TextureName;
            HoverTextureName = cloneSprite.HoverTextureName;
            AnimationName = cloneSprite.AnimationName;
            Mode = cloneSprite.Mode;
            HitBoxDimensions = cloneSprite.HitBoxDimensions;
            HitBoxOffset = cloneSprite.HitBoxOffset;
            HitBox = cloneSprite.HitBox;
            // The font setter needs globalVariables, which is why this is assigned last. With a
            // null source font, FontIndex stays 0 and FontName stays null.
            Font = cloneSprite.Font;
        }

        /// <summary>
        /// This is the shared base for the Global constructor. globalVariables is still null here,
        /// so only setters that skip library lookups for null or unset values are used.
        /// </summary>
        private Sprite()
        {
            //Initializes everything!

            image = null;
            animationFrames = null;

            alpha = 255;

            IsFadedIn = true;
            IsFadedOut = false;
            fadeState = FadeState.ready;

            animationDuration = TimeSpan.Zero;
            animationFrameTimeMs = 0;
            remainingAnimationFrameTimeMs = 0;
            // With no frames yet, the AnimationMode setter only sets currentFrame to 0.
            // LastFrameIndex would also safely return 0 here.
            AnimationMode = AnimationModes.PlayOnce;

            HoverImage = null;
            HoverImageOffset = Vector2.Zero;

            hovering = false;

            // These snapshots seed edge detection for the first Update, the same way the copy
            // constructor does.
            mouseState = Mouse.GetState();
            previousMouseState = mouseState;
            currentKeyboardState = Keyboard.GetState();
            previousKeyboardState = currentKeyboardState;

            dimensions = Vector2.Zero;
            pixelData = null;
            pixelTexture = null;
            gpu = null;
            debugMode = false;
            debugState = DebugState.normal;
            debugFont = null;
            // This also sets alpha to 255 again and the fade state to ready, through the setter.
            Visible = true;

            Scale = 1f;
            Selectable = true;
            globalVariables = null;

            TextureName = null;
            HoverTextureName = null;
            AnimationName = null;

            Dragging = false;
            DragOffset = Vector2.Zero;

            //default to being an image type
            Mode = SpriteMode.Image;
            // The sprite starts as a 50x50 clickable box at (0, 0), since position is initialised
            // to Vector2.Zero.
            HitBoxDimensions = new Vector2(50, 50);
            HitBoxOffset = Vector2.Zero;
            HitBox = new Rectangle(X + (int)HitBoxOffset.X, Y + (int)HitBoxOffset.Y, (int)HitBoxDimensions.X, (int)HitBoxDimensions.Y);
        }

        /// <summary>
        /// The chained constructor runs first. globalVariables is then assigned before GPU, the
        /// pixel texture and the default font, because each of those reads from it or needs it.
        /// </summary>
        public Sprite(Global globalVariables)
            : this()
        {
            this.globalVariables = globalVariables;
            GPU = globalVariables.GPU;
            // CreateRectangle returns null without a GPU, so GPU has to be set on the line above
            // first.
            pixelTexture = CreateRectangle(1, 1);
            debugFont = globalVariables.debugFont;
            // FontIndex is still 0 here, so this picks the first font in the library and lets the
            // setter record its index and name.
            Font = globalVariables.Fonts.GetItem(FontIndex);

            // Right means no horizontal offset, so the lines of a new text box start at its left
            // edge.
            TextAlign = Align.Right;
            VerticalTextAlign = VerticalAlign.Top;
        }

        //Sets up the sprite for fadeout
        public void FadeOut()
        {
            // The fade-out lasts one second by default.
            FadeOut(1000);
        }

        /// <summary>
        /// This starts from full opacity and lets Update lower alpha linearly. For example, with
        /// durationMs 1000 and 250 ms elapsed, alpha is 255 * 750 / 1000 = 191. A duration of 0 or
        /// less ends the fade on the next Update.
        /// </summary>
        public void FadeOut(int durationMs)
        {
            Alpha = 255;
            Visible = true;
            totalFadeTimeMs = durationMs;
            remainingFadeTimeMs = durationMs;
            // The state is assigned last because the Visible setter just above resets fadeState to
            // ready.
            fadeState = FadeState.fadingOut;
        }

        public void FadeIn()
        {
            FadeIn(1000);
        }

        /// <summary>
        /// Visible is set before Alpha, because the Visible setter forces alpha to 255. Reversing
        /// the two lines would make the fade start fully opaque.
        /// </summary>
        public void FadeIn(int durationMs)
        {
            Visible = true;
            Alpha = 0;
            totalFadeTimeMs = durationMs;
            remainingFadeTimeMs = durationMs;
            fadeState = FadeState.FadingIn;
        }

        /// <summary>
        /// This centres the sprite in the viewport using integer division. For example, in an
        /// 800x600 viewport, a 101x50 sprite goes to (400 - 50, 300 - 25) = (350, 275). The GPU
        /// must be set.
        /// </summary>
        public void Center()
        {
            Position = new Vector2((gpu.Viewport.Width / 2) - (Width / 2), (gpu.Viewport.Height / 2) - (Height / 2));
        }

        /// <summary>
        /// This places this sprite's centre on the other sprite's unscaled centerPoint, which that
        /// sprite's Update computes. For example, a 64x32 image at (100,100) has a centre of
        /// (32,16). A 20x10 sprite then goes to (100+32-10, 100+16-5) = (122,111).
        /// </summary>
        public void Center(Sprite center)
        {
            position = center.position + center.centerPoint - new Vector2(Width / 2, Height / 2);
        }

        /// <summary>
        /// This moves the group as a rigid block. For example, with this sprite at (10,10) and
        /// another at (30,5), the offset is (-20,5). Moving this sprite to (100,100) puts the other
        /// at (120,95). Fields are written directly, so the HitBoxes catch up on their next Update.
        /// </summary>
        public void SetPosition(Vector2 position, params Sprite[] otherSprites)
        {
            List<Vector2> offsets = new List<Vector2>();

            //measure offset between position and the position of the other sprites
            foreach (Sprite sprite in otherSprites)
            {
                offsets.Add(this.position - sprite.position);
            }

            //set our position
            this.position = position;

            //use offsets to set the position of the other sprites
            for (int i=0; i < offsets.Count; i++)
            {
                otherSprites[i].position = this.position - offsets[i];
            }
        }

        //Rotates point given a specified rotation origin and Theta angle across origin in radians
        private Vector2 _rotatePoint(Vector2 PointToRotate, Vector2 OriginOfRotation, float ThetaInRads)
        {

            //Vector equal to subtraction of P minus O
            Vector2 P_minus_O = (PointToRotate - OriginOfRotation);

            //Calc vector to calculate new X and Y position
            Vector2 Calc_Vector = new Vector2()
            {
                X = (float)((P_minus_O.X * System.Math.Cos(ThetaInRads)) - (P_minus_O.Y * System.Math.Sin(ThetaInRads))),
                Y = (float)((P_minus_O.X * System.Math.Sin(ThetaInRads)) + (P_minus_O.Y * System.Math.Cos(ThetaInRads)))
            };

            //return resulted vector from adding origin and calculated vector
            return (OriginOfRotation + Calc_Vector);
        }

        //Keeps track of if mouse is currently hovering over the sprite
        public bool IsMouseHovering()
        {
            // This tests the mouse snapshot taken by the last Update against the unrotated, scaled
            // bounds of the image or frame 0. It uses strict inequalities, so the edge pixel at X
            // counts as outside. With PixelPerfect, it maps the mouse into source pixels, undoes
            // the rotation around the image centre, and tests that texel's alpha.
            if (image != null || Animation != null)
            {
                // Only non-unit scales need the mouse offset divided back down to texture pixels.
                // The else branch below repeats the test without the division.
                if (Scale != 1f)
                {
                    int centerX;
                    int centerY;

                    if (Animation != null)
                    {
                        // Animations are always measured and sampled by frame 0, whichever frame
                        // is currently shown.
                        centerX = Animation[0].Width;
                        centerY = Animation[0].Height;
                    }
                    else
                    {
                        centerX = image.Width;
                        centerY = image.Height;
                    }

                    // For example, with X=100, a 64-pixel-wide image and Scale 1.5, mouse X values
                    // from 101 to 195 pass, because the right bound is 100 + 96.
                    if (mouseState.X > X && mouseState.X < X + (int)(centerX * Scale) &&
                        mouseState.Y > Y && mouseState.Y < Y + (int)(centerY * Scale))
                    {
                        if (!PixelPerfect)
                        {
                            return true;
                        }
                        else
                        {
                            //pixel perfect picking
                            int xPos = mouseState.X - X;
                            int yPos = mouseState.Y - Y;

                            // This converts the mouse offset back to source pixels. For example,
                            // at Scale 2 a mouse 40 pixels from the left edge maps to source
                            // column 20, and at Scale 0.5 it maps to column 80.
                            xPos = (int)(xPos / Scale);
                            yPos = (int)(yPos / Scale);
                            // this data is from the UNsclaed version of the image, resolves to use the approximate position of the mouse within the unscaled image by taking scale in to account
                            //EX) if we are scaling the image up by size x2, that means that we pass the mouse by half the amound (divide by two) as the mouse x2 position would appear to already 
                            //be x2 bigger then the unscaled image. the reverse of this if we were scaling the image down half!!!

                            Vector2 point = _rotatePoint(new Vector2(xPos, yPos), new Vector2(centerX / 2, centerY / 2), -rotationAngle);
                            // Rotating by -rotationAngle around the unscaled centre cancels the
                            // rotation applied in Draw, so the lookup lands on the texel that is
                            // drawn under the cursor.
                            xPos = (int)point.X;
                            yPos = (int)point.Y;

                            // This is a row-major index. For example, on a 64-wide texture, pixel
                            // (10,3) is at 3 * 64 + 10 = 202. The range check that follows keeps
                            // the index inside the array.
                            int position = yPos * centerX + xPos;

                            if (position >= 0 && position < pixelData.Length)
                            {
                                Color sampledColor = pixelData[position];
                                // Only fully transparent texels count as a miss. Any alpha above
                                // zero counts as a hover.
                                if (sampledColor.A == 0)
                                {
                                    return false;
                                }
                                else
                                {
                                    return true;
                                }
                            }

                            return false;
                        }
                    }
                }
                else
                {
                    // At Scale 1 the mouse offset already is the texture pixel, so there is no
                    // division step.
                    int centerX;
                    int centerY;

                    if (Animation != null)
                    {
                        centerX = Animation[0].Width;
                        centerY = Animation[0].Height;
                    }
                    else
                    {
                        centerX = image.Width;
                        centerY = image.Height;
                    }

                    if (mouseState.X > X && mouseState.X < X + centerX &&
                        mouseState.Y > Y && mouseState.Y < Y + centerY)
                    {
                        if (!PixelPerfect)
                        {
                            return true;
                        }
                        else
                        {
                            //pixel perfect picking
                            int xPos = mouseState.X - X;
                            int yPos = mouseState.Y - Y;

                            // The rotation is undone around the image centre, the same way as in
                            // the scaled branch.
                            Vector2 point = _rotatePoint(new Vector2(xPos, yPos), new Vector2(centerX / 2, centerY / 2), -rotationAngle);
                            xPos = (int)point.X;
                            yPos = (int)point.Y;

                            int position = yPos * centerX + xPos;

                            if (position >= 0 && position < pixelData.Length)
                            {
                                Color sampledColor = pixelData[position];
                                if (sampledColor.A == 0)
                                {
                                    return false;
                                }
                                else
                                {
                                    return true;
                                }
                            }

                            return false;
                        }
                    }
                }
            }
            else if (image == null && Animation == null)
            {
                //if no image or animation, default to hitbox mode
                //hitboxes don't support rotation currently!
                if (mouseState.X > X + HitBoxOffset.X && mouseState.X < X + HitBox.Width &&
                mouseState.Y > Y + HitBoxOffset.Y && mouseState.Y < Y + HitBox.Height)
                {
                    return true;
                }
            }

            // Any path that did not return true, including a mouse outside the bounds, reports no
            // hover.
            return false;
        }

        //Keeps track of if mouse is currently hovering over the sprite
        public bool IsMouseHovering(MouseState mouseState)
        {
            // This runs the same bounds tests against a caller-supplied mouse state instead of the
            // stored one. Its pixel lookup uses the unrotated offset, with no call to
            // _rotatePoint.
            if (image != null || Animation != null)
            {
                if (Scale != 1f)
                {
                    int centerX;
                    int centerY;

                    if (Animation != null)
                    {
                        centerX = Animation[0].Width;
                        centerY = Animation[0].Height;
                    }
                    else
                    {
                        centerX = image.Width;
                        centerY = image.Height;
                    }

                    if (mouseState.X > X && mouseState.X < X + (int)(centerX * Scale) &&
                        mouseState.Y > Y && mouseState.Y < Y + (int)(centerY * Scale))
                    {
                        //pixel perfect picking
                        int xPos = mouseState.X - X;
                        int yPos = mouseState.Y - Y;

                        xPos = (int)(xPos / Scale);
                        yPos = (int)(yPos / Scale);
                        // this data is from the UNsclaed version of the image, resolves to use the approximate position of the mouse within the unscaled image by taking scale in to account
                        //EX) if we are scaling the image up by size x2, that means that we pass the mouse by half the amound (divide by two) as the mouse x2 position would appear to already 
                        //be x2 bigger then the unscaled image. the reverse of this if we were scaling the image down half!!!
                        int position = yPos * centerX + xPos;
                        // Without PixelPerfect, being inside the scaled bounds is enough. The
                        // index computed above is not used in that case.
                        if (!PixelPerfect)
                        {
                            return true;
                        }
                        // Offsets that fall outside the pixel buffer count as a miss instead of
                        // throwing.
                        if (position < 0 || position >= pixelData.Length)
                        {
                            return false;
                        }
                        Color sampledColor = pixelData[position];
                        if (sampledColor.A == 0)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    int centerX;
                    int centerY;

                    if (Animation != null)
                    {
                        centerX = Animation[0].Width;
                        centerY = Animation[0].Height;
                    }
                    else
                    {
                        centerX = image.Width;
                        centerY = image.Height;
                    }

                    if (mouseState.X > X && mouseState.X < X + centerX &&
                        mouseState.Y > Y && mouseState.Y < Y + centerY)
                    {
                        //pixel perfect picking
                        int xPos = mouseState.X - X;
                        int yPos = mouseState.Y - Y;

                        // At Scale 1, the offset from the top-left corner indexes the buffer
                        // directly.
                        int position = yPos * centerX + xPos;
                        if (!PixelPerfect)
                        {
                            return true;
                        }
                        if (position < 0 || position >= pixelData.Length)
                        {
                            return false;
                        }
                        Color sampledColor = pixelData[position];
                        if (sampledColor.A == 0)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }
            else if (image == null && Animation == null)
            {
                //if no image or animation, default to hitbox mode
                //hitboxes don't support rotation currently!
                if (mouseState.X > X + HitBoxOffset.X && mouseState.X < X + HitBox.Width &&
                mouseState.Y > Y + HitBoxOffset.Y && mouseState.Y < Y + HitBox.Height)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This builds a width x height texture filled with opaque white, so that draws can tint it
        /// any colour. It returns null while no GPU is set.
        /// </summary>
        private Texture2D CreateRectangle(int width, int height)
        {
            if (gpu != null)
            {
                Texture2D rectangleTexture = new Texture2D(GPU, width, height);
                // make rectangle (or square) drawable

                Color[] colorData = new Color[width * height];
                for (int pixel = 0; pixel < colorData.Length; pixel++)
                {
                    colorData[pixel] = new Color(255, 255, 255, 255);
                }
                rectangleTexture.SetData(colorData);
                return rectangleTexture;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This draws the outline as four filled strips, lineWidth thick. For example, rect
        /// (10,20,100,50) with width 1 gives top (10,20,100,1), bottom (10,69,100,1), left
        /// (10,20,1,50) and right (109,20,1,50). The depth sits 0.01 below the sprite, or at 0.01
        /// when the sprite's depth is 0.
        /// </summary>
        private void DrawDebugRectangle(Rectangle rect, SpriteBatch spriteBatch, Color color, int lineWidth)
        {
            float debugLayer;
            if (layer == 0f)
            {
                debugLayer = 0.01f;
            }
            else
            {
                debugLayer = layer - 0.01f;
            }

            spriteBatch.Draw(pixelTexture, new Rectangle(rect.X, rect.Y, rect.Width, lineWidth), null, color, 0f, Vector2.Zero, SpriteEffects.None, debugLayer);
            spriteBatch.Draw(pixelTexture, new Rectangle(rect.X, rect.Y + rect.Height - lineWidth, rect.Width, lineWidth), null, color, 0f, Vector2.Zero, SpriteEffects.None, debugLayer);
            spriteBatch.Draw(pixelTexture, new Rectangle(rect.X, rect.Y, lineWidth, rect.Height), null, color, 0f, Vector2.Zero, SpriteEffects.None, debugLayer);
            spriteBatch.Draw(pixelTexture, new Rectangle(rect.X + rect.Width - lineWidth, rect.Y, lineWidth, rect.Height), null, color, 0f, Vector2.Zero, SpriteEffects.None, debugLayer);
        }

        /// <summary>
        /// Backward only jumps to the last frame, leaving playback, timer and alphas alone. Every
        /// other mode stops playback, returns to frame 0, restarts the frame timer and resets the
        /// crossfade alphas. The frame list must not be null.
        /// </summary>
        public void ResetAnimation()
        {
            if (AnimationMode == AnimationModes.Backward)
            {
                currentFrame = animationFrames.Count - 1;
            }
            else
            {
                Animating = false;
                currentFrame = 0;
                // Only Bounce clears bounceFlip here. A BounceLoop that is reset keeps its
                // direction.
                if (animationMode == AnimationModes.Bounce)
                {
                    bounceFlip = false;
                }
                remainingAnimationFrameTimeMs = animationFrameTimeMs;
                currentFrameAlpha = 255;
                nextFrameAlpha = 0;
            }
        }

        /// <summary>
        /// This returns the currently shown frame, or null when there are no frames or the index is
        /// out of range.
        /// </summary>
        public Texture2D GetAnimationFrameImage()
        {
            if (animationFrames != null && currentFrame >= 0 && currentFrame < animationFrames.Count)
            {
                return animationFrames[currentFrame];
            }
            else
                return null;
        }

        /// <summary>
        /// This dereferences the frame list, so it needs an animation to be assigned.
        /// </summary>
        public int GetNumberOfFrames()
        {
            if (animationFrames.Count > 0)
            {
                return animationFrames.Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Negative values are ignored, and values past the end are clamped. For example, with 4
        /// frames, 9 shows frame 3. nextFrame and the frame timer are not touched.
        /// </summary>
        public void SetAnimationFrame(int frameNumber)
        {
            if (frameNumber >= 0)
            {
                if (frameNumber > animationFrames.Count - 1)
                {
                    currentFrame = animationFrames.Count - 1;
                }
                else
                {
                    currentFrame = frameNumber;
                }
            }
        }

        //Mostly used to get the state of the mouse
        public virtual void Update(GameTime gameTime)
        {
            // The previous snapshot must take the old current value before the new state is read.
            // Every edge test in the handlers compares these two. Overrides need to call this base
            // Update once per frame so the comparison spans exactly one frame.
            previousMouseState = mouseState;
            mouseState = Mouse.GetState();
            previousKeyboardState = currentKeyboardState;
            currentKeyboardState = Keyboard.GetState();

            // This is built from the position before this frame's drag and key moves, so those
            // moves show up in HitBox on the next Update.
            HitBox = new Rectangle(X + (int)HitBoxOffset.X, Y + (int)HitBoxOffset.Y, (int)HitBoxDimensions.X, (int)HitBoxDimensions.Y);

            if (debugMode && selected && Dragging)
            {
                // The top-left corner follows the mouse, kept DragOffset away from the cursor.
                position = new Vector2(mouseState.X, mouseState.Y) - DragOffset;
            }

            if (debugMode)
            {
                // This method only ever sets selected to true. Deselection has to come through the
                // Selected property.
                if (Clicked && Selectable)
                {
                    selected = true;
                }

                if (selected)
                {
                    // Tab advances the editor state once per press. For example, an Image sprite
                    // goes normal, hoverEdit, textEdit, namingMode, tagEdit, scaleRotate, then
                    // normal. An Animation goes normal, animEdit, hoverEdit and on through the
                    // same chain. A TextBox goes normal, textEdit, namingMode and so on.
                    if (previousKeyboardState.IsKeyUp(Keys.Tab) && currentKeyboardState.IsKeyDown(Keys.Tab))
                    {
                        if (debugState == DebugState.normal)
                        {
                            if (Mode == SpriteMode.Image)
                            {
                                debugState = DebugState.hoverEdit;
                            }
                            else if (Mode == SpriteMode.TextBox)
                            {
                                debugState = DebugState.textEdit;
                            }
                            else if (IsAnimation)
                            {
                                debugState = DebugState.animEdit;
                            }
                        }
                        else if (debugState == DebugState.textEdit)
                        {
                            debugState = DebugState.namingMode;
                        }
                        else if (debugState == DebugState.textAreaEdit)
                        {
                            debugState = DebugState.namingMode;
                        }
                        else if (debugState == DebugState.animEdit)
                        {
                            debugState = DebugState.hoverEdit;
                        }
                        else if (debugState == DebugState.hoverEdit)
                        {
                            debugState = DebugState.textEdit;
                        }
                        else if (debugState == DebugState.namingMode)
                        {
                            debugState = DebugState.tagEdit;
                        }
                        else if (debugState == DebugState.tagEdit)
                        {
                            debugState = DebugState.scaleRotate;
                        }
                        else if (debugState == DebugState.scaleRotate)
                        {
                            debugState = DebugState.normal;
                        }
                    }

                    // Dispatch runs on every Update while the sprite is selected in debug mode,
                    // including the frame in which Tab changed the state. No handler reacts to Tab
                    // itself.
                    switch (debugState)
                    {
                        case DebugState.normal:
                            normalDebugModeInput();
                            break;
                        case DebugState.hoverEdit:
                            hoverEditDebugModeInput();
                            break;
                        case DebugState.animEdit:
                            animEditDebugModeInput();
                            break;
                        case DebugState.namingMode:
                            namingDebugModeInput();
                            break;
                        case DebugState.scaleRotate:
                            scaleRotateDebugModeInput();
                            break;
                        case DebugState.textEdit:
                            textEditDebugModeInput();
                            break;
                        case DebugState.textAreaEdit:
                            textAreaEditDebugModeInput();
                            break;
                        case DebugState.tagEdit:
                            tagEditDebugModeInput();
                            break;
                        case DebugState.storageMode:
                            storageModeInput();
                            break;
                        default:
                            break;
                    }

                }
            }

            // Only the branch matching AnimationMode runs, since Bounce and BounceLoop share one.
            // Nothing advances while Animating is false or there are no frames.
            if (Animating && animationFrames != null)
            {
                if (AnimationMode == AnimationModes.PlayOnce || AnimationMode == AnimationModes.PlayOnceNoReset)
                {
                    // Milliseconds is only the millisecond component of ElapsedGameTime, from 0 to
                    // 999. Whole seconds are not subtracted.
                    remainingAnimationFrameTimeMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (CrossFadeAnimationFrames && currentFrame != LastFrameIndex)
                    {
                        // This crossfades based on how much of the slice remains. For example,
                        // with a 100 ms frame and 25 ms left, the ratio is 0.25, giving
                        // currentFrameAlpha 63 and nextFrameAlpha 191.
                        float remainingFadeTimeRatio = (float)remainingAnimationFrameTimeMs / (float)animationFrameTimeMs;
                        currentFrameAlpha = (byte)((remainingFadeTimeRatio) * 255);
                        nextFrameAlpha = (byte)(255 - ((remainingFadeTimeRatio) * 255));
                    }
                    // The overshoot carries over. For example, at -7 ms with 100 ms frames, the
                    // next frame gets 93 ms, so timing does not drift.
                    if (remainingAnimationFrameTimeMs < 0)
                    {
                        remainingAnimationFrameTimeMs += animationFrameTimeMs;

                        currentFrameAlpha = 255;
                        nextFrameAlpha = 0;

                        // Playback stops on arriving at the last frame, which then stays on
                        // screen. For example, 4 frames play 0, 1, 2, 3 and stop, with no
                        // crossfade target left.
                        if ((++currentFrame == animationFrames.Count - 1))
                        {
                            //reached end of animation
                            Animating = false;
                            nextFrame = null;
                        }
                        else
                        {
                            nextFrame = animationFrames[currentFrame + 1];
                        }
                    }
                }

                // Looping wraps after the last frame. For example, with 3 frames, the step from 1
                // to 2 sets nextFrame to frame 0, and the step past 2 returns to frame 0 with
                // frame 1 as the next target.
                if (AnimationMode == AnimationModes.Looping)
                {
                    remainingAnimationFrameTimeMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (CrossFadeAnimationFrames)
                    {
                        float remainingFadeTimeRatio = (float)remainingAnimationFrameTimeMs / (float)animationFrameTimeMs;
                        currentFrameAlpha = (byte)((remainingFadeTimeRatio) * 255);
                        nextFrameAlpha = (byte)(255 - ((remainingFadeTimeRatio) * 255));
                    }
                    if (remainingAnimationFrameTimeMs < 0)
                    {
                        remainingAnimationFrameTimeMs += animationFrameTimeMs;

                        currentFrameAlpha = 255;
                        nextFrameAlpha = 0;

                        if ((++currentFrame == animationFrames.Count))
                        {
                            //loop the animation
                            currentFrame = 0;
                            nextFrame = animationFrames.Count > 1 ? animationFrames[1] : animationFrames[0];
                        }
                        else if (currentFrame == animationFrames.Count - 1)
                        {
                            nextFrame = animationFrames[0];
                        }
                        else
                        {
                            nextFrame = animationFrames[currentFrame + 1];
                        }
                    }
                }

                // Backward counts down without any crossfade and stops when it reaches frame 0.
                // nextFrame is not updated in this mode.
                if (AnimationMode == AnimationModes.Backward)
                {
                    remainingAnimationFrameTimeMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (remainingAnimationFrameTimeMs < 0)
                    {
                        remainingAnimationFrameTimeMs += animationFrameTimeMs;

                        if (currentFrame != 0)
                        {
                            if (--currentFrame == 0)
                            {
                                //reached end of animation
                                Animating = false;
                            }
                        }
                    }
                }

                // The frames run forward until the last frame, flip, then run back. For example, 3
                // frames play 0, 1, 2, 1, 0. Bounce stops at 0 with no next frame, while
                // BounceLoop flips forward again with frame 1 as the target.
                if (AnimationMode == AnimationModes.Bounce || animationMode == AnimationModes.BounceLoop)
                {
                    remainingAnimationFrameTimeMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (CrossFadeAnimationFrames)
                    {
                        float remainingFadeTimeRatio = (float)remainingAnimationFrameTimeMs / (float)animationFrameTimeMs;
                        nextFrameAlpha = (byte)(255 - ((remainingFadeTimeRatio) * 255));
                    }
                    if (remainingAnimationFrameTimeMs < 0)
                    {
                        remainingAnimationFrameTimeMs += animationFrameTimeMs;

                        currentFrameAlpha = 255;
                        nextFrameAlpha = 0;

                        if (bounceFlip == false)
                        {
                            if ((++currentFrame == animationFrames.Count - 1))
                            {
                                bounceFlip = true;
                                nextFrame = animationFrames[currentFrame - 1];
                            }
                            else
                            {
                                nextFrame = animationFrames[currentFrame + 1];
                            }
                        }
                        else if (bounceFlip == true)
                        {
                            if ((--currentFrame) == 0)
                            {
                                bounceFlip = false;
                                if (AnimationMode == AnimationModes.Bounce)
                                {
                                    nextFrame = null;
                                    Animating = false;
                                }
                                else
                                {
                                    nextFrame = animationFrames[currentFrame + 1];
                                }
                            }
                            else
                            {
                                nextFrame = animationFrames[currentFrame - 1];
                            }

                        }

                    }

                }
            }

            // Sizes are recomputed every frame so that Scale changes made by the editors take
            // effect. Animations are sized by frame 0, and sprites without graphics are sized by
            // the hit box.
            if (image != null && Animation == null)
            {
                dimensions = new Vector2(Image.Width * Scale, Image.Height * Scale);
            }
            else if (Animation != null)
            {
                dimensions = new Vector2(Animation[0].Width * Scale, Animation[0].Height * Scale);
            }
            else
            {
                dimensions = HitBoxDimensions;
            }

            // Dividing by Scale gives the unscaled half-size that Draw uses as its origin. For
            // example, a 64x32 image at Scale 2 has dimensions 128x64 and centerPoint (32,16).
            centerPoint = new Vector2(dimensions.X / Scale / 2, dimensions.Y / Scale / 2);

            //fade check
            if (fadeState == FadeState.fadingOut)
            {
                // The fade countdown uses the full elapsed time, truncated to whole milliseconds.
                remainingFadeTimeMs -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;

                // A fade-out also ends early if alpha already reached 0 by another route.
                if (remainingFadeTimeMs <= 0 || IsFadedOut)
                {
                    Alpha = 0;
                    fadeState = FadeState.ready;
                }
                else
                {
                    if (Visible == false)
                    {
                        Visible = true;
                    }

                    // Integer arithmetic gives the alpha. For example, 255 * 300 / 1000 = 76 when
                    // 300 ms of a 1000 ms fade-out remain.
                    Alpha = 255 * remainingFadeTimeMs / totalFadeTimeMs;
                }
            }

            if (fadeState == FadeState.FadingIn)
            {
                remainingFadeTimeMs -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;

                if (remainingFadeTimeMs <= 0 || IsFadedIn)
                {
                    Alpha = 255;
                    fadeState = FadeState.ready;
                }
                else
                {
                    if (Visible == false)
                    {
                        Visible = true;
                    }

                    // This is the fade-out curve mirrored. For example, with 750 ms of 1000 left,
                    // alpha is 255 - 191 = 64.
                    Alpha = 255 - ((255 * remainingFadeTimeMs / totalFadeTimeMs));
                }
            }

            // Clicks are consumed within a single Update, so a click set before this Update is
            // seen only once.
            Clicked = false;
            RightClicked = false;

            // Losing the selection sends the editor back to normal, so the next selection starts
            // at the first state.
            if (selected == false)
            {
                debugState = DebugState.normal;
            }
        }

        /// <summary>
        /// This is a layout editor like normal mode, with extra numpad rotation and scaling. Arrows
        /// move the sprite 1 pixel, or 10 with Shift. PageUp and PageDown shift Z by 0.001, or 0.05
        /// with Shift. Ctrl resizes the hit box, and Alt picks textures or cycles the mode.
        /// </summary>
        private void storageModeInput()
        {
            int shiftAmount = 10;
            float pagingAmount = 0.05f;

            if (previousKeyboardState.IsKeyUp(Keys.Left) && currentKeyboardState.IsKeyDown(Keys.Left)
                && DebugMode && Selected)
            {
                // Ctrl+Left shrinks the hit box by 2 pixels and moves X 1 pixel right, so both
                // edges move inward. For example, width 50 at X 100 becomes 48 at X 101.
                if (currentKeyboardState.IsKeyDown(Keys.LeftControl))
                {
                    if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X - (2 * shiftAmount), HitBoxDimensions.Y);
                        X += shiftAmount;
                    }
                    else
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X - 2, HitBoxDimensions.Y);
                        X += 1;
                    }
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftAlt) && globalVariables != null)
                {
                    if (Mode == SpriteMode.Image)
                    {
                        // Stepping back from 0, or from no texture (-1), wraps to the library's
                        // last texture.
                        if (TextureIndex == -1 || TextureIndex == 0)
                        {
                            TextureIndex = globalVariables.TexLib.LastIndex;
                        }
                        else
                        {
                            TextureIndex--;
                        }

                        // The Image setter overwrites TextureIndex with the library's own index
                        // for the texture returned here.
                        Image = globalVariables.TexLib.GetTexture(TextureIndex);
                    }
                    else if (Mode == SpriteMode.Animation)
                    {
                        if (AnimationIndex == -1 || AnimationIndex == 0)
                        {
                            AnimationIndex = globalVariables.TexLib.LastAnimationIndex;
                        }
                        else
                        {
                            AnimationIndex--;
                        }

                        Animation = globalVariables.TexLib.GetAnimation(AnimationIndex);
                    }
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    X -= shiftAmount;
                }
                else
                {
                    X -= 1;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Right) && currentKeyboardState.IsKeyDown(Keys.Right)
                && DebugMode && Selected)
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftControl))
                {
                    if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X + (2 * shiftAmount), HitBoxDimensions.Y);
                        X -= shiftAmount;
                    }
                    else
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X + 2, HitBoxDimensions.Y);
                        X -= 1;
                    }
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftAlt) && globalVariables != null)
                {
                    if (Mode == SpriteMode.Image)
                    {
                        // Stepping forward past the last texture wraps to 0.
                        if (TextureIndex == globalVariables.TexLib.LastIndex)
                        {
                            TextureIndex = 0;
                        }
                        else
                        {
                            TextureIndex++;
                        }

                        Image = globalVariables.TexLib.GetTexture(TextureIndex);
                    }
                    else if (Mode == SpriteMode.Animation)
                    {
                        if (AnimationIndex == globalVariables.TexLib.LastAnimationIndex)
                        {
                            AnimationIndex = 0;
                        }
                        else
                        {
                            AnimationIndex++;
                        }

                        Animation = globalVariables.TexLib.GetAnimation(AnimationIndex);
                    }
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    X += shiftAmount;
                }
                else
                {
                    X += 1;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Up) && currentKeyboardState.IsKeyDown(Keys.Up)
                && DebugMode && Selected)
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftControl))
                {
                    if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X, HitBoxDimensions.Y + (2 * shiftAmount));
                        Y -= shiftAmount;
                    }
                    else
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X, HitBoxDimensions.Y + 2);
                        Y -= 1;
                    }
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftAlt) && globalVariables != null)
                {

                    if (Mode == SpriteMode.Image)
                    {
                        // ALT+Up cycles Image, Animation, TextBox and back to Image, then clears
                        // both graphics. The null setters leave Mode alone, so the new mode stands
                        // with a fresh 50x50 hit box.
                        Mode = SpriteMode.Animation;
                    }
                    else if (Mode == SpriteMode.Animation)
                    {
                        Mode = SpriteMode.TextBox;
                    }
                    else
                    {
                        Mode = SpriteMode.Image;
                    }

                    Image = null;
                    Animation = null;
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    Y -= shiftAmount;
                }
                else
                {
                    Y -= 1;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Down) && currentKeyboardState.IsKeyDown(Keys.Down)
                && DebugMode && Selected)
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftControl))
                {
                    if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                    {
                        // Ctrl+Shift+Down shrinks the height by 20 pixels and moves Y down by 10,
                        // keeping the box centred vertically.
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X, HitBoxDimensions.Y - (2 * shiftAmount));
                        Y += shiftAmount;
                    }
                    else
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X, HitBoxDimensions.Y - 2);
                        Y += 1;
                    }
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    Y += shiftAmount;
                }
                else
                {
                    Y += 1;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.PageUp) && currentKeyboardState.IsKeyDown(Keys.PageUp)
                && DebugMode && Selected)
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    // Z is clamped to 0..1, so repeated presses stop at the ends.
                    Z -= pagingAmount;
                }
                else
                {
                    Z -= 0.001f;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.PageDown) && currentKeyboardState.IsKeyDown(Keys.PageDown)
                && DebugMode && Selected)
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    Z += pagingAmount;
                }
                else
                {
                    Z += 0.001f;
                }
            }

            // The numpad keys need no DebugMode or Selected checks here, because this handler is
            // only reached from the selected debug branch of Update.
            if (previousKeyboardState.IsKeyUp(Keys.NumPad4) && currentKeyboardState.IsKeyDown(Keys.NumPad4))
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                {
                    // This reads the rounded degree value, subtracts, and lets the setter wrap.
                    // For example, 10 with Shift becomes -5, which is stored as 355.
                    EulerAngle -= 15;
                }
                else
                {
                    EulerAngle -= 1;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.NumPad6) && currentKeyboardState.IsKeyDown(Keys.NumPad6))
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                {
                    EulerAngle += 15;
                }
                else
                {
                    EulerAngle += 1;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.NumPad8) && currentKeyboardState.IsKeyDown(Keys.NumPad8))
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                {
                    // Scale has no clamp here. Each press adds 0.01, or 0.1 with Shift.
                    Scale += 0.1f;
                }
                else
                {
                    Scale += 0.01f;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.NumPad2) && currentKeyboardState.IsKeyDown(Keys.NumPad2))
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                {
                    Scale -= 0.1f;
                }
                else
                {
                    Scale -= 0.01f;
                }

            }

            // The 0 key restores an unscaled, unrotated sprite.
            if (previousKeyboardState.IsKeyUp(Keys.D0) && currentKeyboardState.IsKeyDown(Keys.D0))
            {
                Scale = 1f;
                rotationAngle = 0;
            }
        }

        private void tagEditDebugModeInput()
        {
            // Edits are built on a copy and written back once at the end, so every key newly
            // pressed in this frame is applied in the order GetPressedKeys reports them.
            string newText = Tag;

            Keys[] keys = currentKeyboardState.GetPressedKeys();
            foreach (Keys key in keys)
            {
                // Keys held from the previous frame are skipped, so holding a key types only one
                // character.
                if (previousKeyboardState.IsKeyUp(key))
                {
                    switch (key)
                    {
                        case Keys.A:
                        case Keys.B:
                        case Keys.C:
                        case Keys.D:
                        case Keys.E:
                        case Keys.F:
                        case Keys.G:
                        case Keys.H:
                        case Keys.I:
                        case Keys.J:
                        case Keys.K:
                        case Keys.L:
                        case Keys.M:
                        case Keys.N:
                        case Keys.O:
                        case Keys.P:
                        case Keys.Q:
                        case Keys.R:
                        case Keys.S:
                        case Keys.T:
                        case Keys.U:
                        case Keys.V:
                        case Keys.W:
                        case Keys.X:
                        case Keys.Y:
                        case Keys.Z:
                            {
                                // Letter key names are single letters, so ToString gives
                                // "A"..."Z". Shift gives upper case, and no Shift gives lower
                                // case.
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = newText + key.ToString().ToUpper();

                                }
                                else
                                {
                                    newText = newText + key.ToString().ToLower();
                                }
                                break;
                            }
                        case Keys.Back:
                            {
                                // Shift+Backspace clears the whole tag. Plain Backspace removes
                                // one character when there is one.
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = "";
                                }
                                else
                                {
                                    if (newText.Length > 0)
                                    {
                                        newText = newText.Remove(newText.Length - 1, 1);
                                    }
                                }
                                break;
                            }
                        case Keys.OemMinus:
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = newText + "_";
                                }
                                else
                                {
                                    newText = newText + "-";
                                }
                                break;
                            }
                        // Digit keys always add the plain digit. Shift has no effect on them here.
                        case Keys.D0:
                            {
                                newText = newText + "0";
                                break;
                            }
                        case Keys.D1:
                            {
                                newText = newText + "1";
                                break;
                            }
                        case Keys.D2:
                            {
                                newText = newText + "2";
                                break;
                            }
                        case Keys.D3:
                            {
                                newText = newText + "3";
                                break;
                            }
                        case Keys.D4:
                            {
                                newText = newText + "4";
                                break;
                            }
                        case Keys.D5:
                            {
                                newText = newText + "5";
                                break;
                            }
                        case Keys.D6:
                            {
                                newText = newText + "6";
                                break;
                            }
                        case Keys.D7:
                            {
                                newText = newText + "7";
                                break;
                            }
                        case Keys.D8:
                            {
                                newText = newText + "8";
                                break;
                            }

                        case Keys.D9:
                            {
                                newText = newText + "9";
                                break;
                            }

                        case Keys.OemBackslash:
                            {
                                // RightAlt takes priority over Shift for this key. RightAlt gives
                                // "|", Shift gives ">", and neither gives "<".
                                if (currentKeyboardState.IsKeyDown(Keys.RightAlt))
                                {
                                    newText = newText + "|";
                                }
                                else if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = newText + ">";
                                }
                                else
                                {
                                    newText = newText + "<";
                                }
                                break;
                            }
                    }
                }
            }

            Tag = newText;
        }

        /// <summary>
        /// This handler has the same typing rules as the tag editor, extended with space, Enter and
        /// punctuation. It also handles font cycling on Left/Right, preset colours on Up, random
        /// colours on Down, and horizontal alignment on PageUp.
        /// </summary>
        private void textEditDebugModeInput()
        {
            string newText = Text;

            Keys[] keys = currentKeyboardState.GetPressedKeys();
            foreach (Keys key in keys)
            {
                if (previousKeyboardState.IsKeyUp(key))
                {
                    switch (key)
                    {
                        case Keys.A:
                        case Keys.B:
                        case Keys.C:
                        case Keys.D:
                        case Keys.E:
                        case Keys.F:
                        case Keys.G:
                        case Keys.H:
                        case Keys.I:
                        case Keys.J:
                        case Keys.K:
                        case Keys.L:
                        case Keys.M:
                        case Keys.N:
                        case Keys.O:
                        case Keys.P:
                        case Keys.Q:
                        case Keys.R:
                        case Keys.S:
                        case Keys.T:
                        case Keys.U:
                        case Keys.V:
                        case Keys.W:
                        case Keys.X:
                        case Keys.Y:
                        case Keys.Z:
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = newText + key.ToString().ToUpper();

                                }
                                else
                                {
                                    newText = newText + key.ToString().ToLower();
                                }
                                break;
                            }
                        case Keys.Space:
                            {
                                newText = newText + " ";
                                break;
                            }
                        case Keys.Back:
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = "";
                                }
                                else
                                {
                                    if (newText.Length > 0)
                                    {
                                        // When the text ends in Environment.NewLine, the whole
                                        // sequence is removed in one press, undoing an Enter.
                                        // Otherwise only the last character is removed.
                                        if (newText.Length > 1 && newText.Substring(newText.Length - 2, 2) == Environment.NewLine)
                                        {
                                            newText = newText.Remove(newText.Length - 2, 2);
                                        }
                                        else
                                        {
                                            newText = newText.Remove(newText.Length - 1, 1);
                                        }
                                    }
                                }
                                break;
                            }
                        case Keys.OemMinus:
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = newText + "_";
                                }
                                else
                                {
                                    newText = newText + "-";
                                }
                                break;
                            }
                        case Keys.OemPeriod:
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = newText + ":";
                                }
                                else
                                {
                                    newText = newText + ".";
                                }
                                break;
                            }
                        case Keys.OemComma:
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = newText + ";";
                                }
                                else
                                {
                                    newText = newText + ",";
                                }
                                break;
                            }
                        case Keys.OemPlus:
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = newText + "?";
                                }
                                else
                                {
                                    newText = newText + "+";
                                }
                                break;
                            }
                        case Keys.D0:
                            {
                                newText = newText + "0";
                                break;
                            }
                        case Keys.D1:
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = newText + "!";
                                }
                                else
                                {
                                    newText = newText + "1";
                                }
                                break;
                            }
                        case Keys.D2:
                            {
                                newText = newText + "2";
                                break;
                            }
                        case Keys.D3:
                            {
                                newText = newText + "3";
                                break;
                            }
                        case Keys.D4:
                            {
                                newText = newText + "4";
                                break;
                            }
                        case Keys.D5:
                            {
                                newText = newText + "5";
                                break;
                            }
                        case Keys.D6:
                            {
                                newText = newText + "6";
                                break;
                            }
                        case Keys.D7:
                            {
                                newText = newText + "7";
                                break;
                            }
                        case Keys.D8:
                            {
                                newText = newText + "8";
                                break;
                            }

                        case Keys.D9:
                            {
                                newText = newText + "9";
                                break;
                            }

                        case Keys.OemBackslash:
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.RightAlt))
                                {
                                    newText = newText + "|";
                                }
                                else if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = newText + ">";
                                }
                                else
                                {
                                    newText = newText + "<";
                                }
                                break;
                            }
                        case Keys.Enter:
                            {
                                // Enter inserts Environment.NewLine, which textToLines later
                                // recognises as a forced line break.
                                newText = newText + Environment.NewLine;
                                break;
                            }
                    }
                }
            }

            Text = newText;

            if (previousKeyboardState.IsKeyUp(Keys.Left) && currentKeyboardState.IsKeyDown(Keys.Left))
            {
                // This steps backwards through the fonts with wrap-around. For example, with
                // LastIndex 3, Left at 0 gives 3. The Font setter then records the library's index
                // and name for the font it returns.
                FontIndex--;
                if (FontIndex < 0)
                {
                    FontIndex = globalVariables.Fonts.LastIndex;
                }
                Font = globalVariables.Fonts.GetItem(FontIndex);
            }

            if (previousKeyboardState.IsKeyUp(Keys.Right) && currentKeyboardState.IsKeyDown(Keys.Right))
            {
                FontIndex++;
                if (FontIndex > globalVariables.Fonts.LastIndex)
                {
                    FontIndex = 0;
                }
                Font = globalVariables.Fonts.GetItem(FontIndex);
            }

            if (previousKeyboardState.IsKeyUp(Keys.Up) && currentKeyboardState.IsKeyDown(Keys.Up))
            {
                // Up cycles through preset colours: white, black, then three fixed RGB triples,
                // then back to white. Any colour outside the list, such as a random one, goes to
                // white.
                if (fontColorR == 255 && fontColorG == 255 && fontColorB == 255)
                {
                    fontColorR = 0;
                    fontColorG = 0;
                    fontColorB = 0;
                }
                else if (fontColorR == 0 && fontColorG == 0 && fontColorB == 0)
                {
                    fontColorR = 29;
                    fontColorG = 50;
                    fontColorB = 108;
                }
                else if (fontColorR == 29 && fontColorG == 50 && fontColorB == 108)
                {
                    fontColorR = 34;
                    fontColorG = 51;
                    fontColorB = 79;
                }
                else if (fontColorR == 34 && fontColorG == 51 && fontColorB == 79)
                {
                    fontColorR = 23;
                    fontColorG = 112;
                    fontColorB = 73;
                }
                else
                {
                    fontColorR = 255;
                    fontColorG = 255;
                    fontColorB = 255;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Down) && currentKeyboardState.IsKeyDown(Keys.Down))
            {
                // Next(0, 256) returns values from 0 to 255, so each byte cast is exact.
                fontColorR = (byte)globalVariables.rnd.Next(0, 256);
                fontColorG = (byte)globalVariables.rnd.Next(0, 256);
                fontColorB = (byte)globalVariables.rnd.Next(0, 256);
            }

            //switch text alignment
            if (previousKeyboardState.IsKeyUp(Keys.PageUp) && currentKeyboardState.IsKeyDown(Keys.PageUp))
            {
                // PageUp cycles the alignment Right, Center, Left, then back to Right.
                if (TextAlign == Align.Right)
                {
                    TextAlign = Align.Center;
                }
                else if (TextAlign == Align.Center)
                {
                    TextAlign = Align.Left;
                }
                else
                {
                    TextAlign = Align.Right;
                }
            }
        }

        private void textAreaEditDebugModeInput()
        {
        }

        /// <summary>
        /// Left and Right rotate by 1 degree, or 15 with Shift. Up and Down scale by 0.01, or 0.1
        /// with Shift. 0 restores Scale 1 with no rotation. Each rotation goes through EulerAngle,
        /// so it wraps into [0, 360).
        /// </summary>
        private void scaleRotateDebugModeInput()
        {
            if (previousKeyboardState.IsKeyUp(Keys.Left) && currentKeyboardState.IsKeyDown(Keys.Left))
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                {
                    EulerAngle -= 15;
                }
                else
                {
                    EulerAngle -= 1;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Right) && currentKeyboardState.IsKeyDown(Keys.Right))
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                {
                    EulerAngle += 15;
                }
                else
                {
                    EulerAngle += 1;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Up) && currentKeyboardState.IsKeyDown(Keys.Up))
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                {
                    Scale += 0.1f;
                }
                else
                {
                    Scale += 0.01f;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Down) && currentKeyboardState.IsKeyDown(Keys.Down))
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                {
                    Scale -= 0.1f;
                }
                else
                {
                    Scale -= 0.01f;
                }

            }

            if (previousKeyboardState.IsKeyUp(Keys.D0) && currentKeyboardState.IsKeyDown(Keys.D0))
            {
                Scale = 1f;
                rotationAngle = 0;
            }
        }

        /// <summary>
        /// Every change goes through AnimationFrameTimeMs, so the duration is recomputed and the
        /// current frame's countdown restarts.
        /// </summary>
        private void animEditDebugModeInput()
        {
            if (previousKeyboardState.IsKeyUp(Keys.Left) && currentKeyboardState.IsKeyDown(Keys.Left))
            {
                // Left only acts while the frame time is positive. Shift lowers it by 10 but never
                // below 0. For example, 7 with Shift becomes 0.
                if (AnimationFrameTimeMs > 0)
                {
                    if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                    {
                        if (AnimationFrameTimeMs > 10)
                        {
                            AnimationFrameTimeMs -= 10;
                        }
                        else
                        {
                            AnimationFrameTimeMs = 0;
                        }
                    }
                    else
                    {
                        AnimationFrameTimeMs -= 1;
                    }
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Right) && currentKeyboardState.IsKeyDown(Keys.Right))
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                {
                    AnimationFrameTimeMs += 10;
                }
                else
                {
                    AnimationFrameTimeMs += 1;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Up) && currentKeyboardState.IsKeyDown(Keys.Up))
            {
                // The reset runs before the mode change, so it follows the old mode's rules. The
                // new mode's setter then positions the frame for PlayOnce or Backward.
                ResetAnimation();
                switch (AnimationMode)
                {
                    case AnimationModes.Backward:
                        AnimationMode = AnimationModes.Bounce;
                        break;
                    case AnimationModes.Bounce:
                        AnimationMode = AnimationModes.Looping;
                        break;
                    case AnimationModes.Looping:
                        AnimationMode = AnimationModes.BounceLoop;
                        break;
                    case AnimationModes.BounceLoop:
                        AnimationMode = AnimationModes.PlayOnce;
                        break;
                    case AnimationModes.PlayOnce:
                        AnimationMode = AnimationModes.PlayOnceNoReset;
                        break;
                    case AnimationModes.PlayOnceNoReset:
                        AnimationMode = AnimationModes.Backward;
                        break;
                    default:
                        break;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Down) && currentKeyboardState.IsKeyDown(Keys.Down))
            {
                if (CrossFadeAnimationFrames == false)
                {
                    CrossFadeAnimationFrames = true;
                }
                else
                {
                    CrossFadeAnimationFrames = false;
                }
            }

            // Enter while stopped resets and starts playback. Enter while playing resets, which
            // stops every mode except Backward, where it only jumps back to the last frame and
            // keeps playing.
            if (previousKeyboardState.IsKeyUp(Keys.Enter) && currentKeyboardState.IsKeyDown(Keys.Enter)
                && DebugMode && Selected && Animation != null)
            {
                if (Animating)
                {
                    ResetAnimation();
                }
                else
                {
                    ResetAnimation();
                    Animating = true;
                }
            }
        }

        /// <summary>
        /// This edits VariableName with the same key rules as the tag editor: letters, digits,
        /// minus or underscore, Backspace, and the OemBackslash characters.
        /// </summary>
        private void namingDebugModeInput()
        {
            string newText = VariableName;

            Keys[] keys = currentKeyboardState.GetPressedKeys();
            foreach (Keys key in keys)
            {
                if (previousKeyboardState.IsKeyUp(key))
                {
                    switch (key)
                    {
                        case Keys.A:
                        case Keys.B:
                        case Keys.C:
                        case Keys.D:
                        case Keys.E:
                        case Keys.F:
                        case Keys.G:
                        case Keys.H:
                        case Keys.I:
                        case Keys.J:
                        case Keys.K:
                        case Keys.L:
                        case Keys.M:
                        case Keys.N:
                        case Keys.O:
                        case Keys.P:
                        case Keys.Q:
                        case Keys.R:
                        case Keys.S:
                        case Keys.T:
                        case Keys.U:
                        case Keys.V:
                        case Keys.W:
                        case Keys.X:
                        case Keys.Y:
                        case Keys.Z:
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = newText + key.ToString().ToUpper();

                                }
                                else
                                {
                                    newText = newText + key.ToString().ToLower();
                                }
                                break;
                            }
                        case Keys.Back:
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = "";
                                }
                                else
                                {
                                    if (newText.Length > 0)
                                    {
                                        newText = newText.Remove(newText.Length - 1, 1);
                                    }
                                }
                                break;
                            }
                        case Keys.OemMinus:
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = newText + "_";
                                }
                                else
                                {
                                    newText = newText + "-";
                                }
                                break;
                            }
                        case Keys.D0:
                            {
                                newText = newText + "0";
                                break;
                            }
                        case Keys.D1:
                            {
                                newText = newText + "1";
                                break;
                            }
                        case Keys.D2:
                            {
                                newText = newText + "2";
                                break;
                            }
                        case Keys.D3:
                            {
                                newText = newText + "3";
                                break;
                            }
                        case Keys.D4:
                            {
                                newText = newText + "4";
                                break;
                            }
                        case Keys.D5:
                            {
                                newText = newText + "5";
                                break;
                            }
                        case Keys.D6:
                            {
                                newText = newText + "6";
                                break;
                            }
                        case Keys.D7:
                            {
                                newText = newText + "7";
                                break;
                            }
                        case Keys.D8:
                            {
                                newText = newText + "8";
                                break;
                            }

                        case Keys.D9:
                            {
                                newText = newText + "9";
                                break;
                            }

                        case Keys.OemBackslash:
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.RightAlt))
                                {
                                    newText = newText + "|";
                                }
                                else if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    newText = newText + ">";
                                }
                                else
                                {
                                    newText = newText + "<";
                                }
                                break;
                            }
                    }
                }
            }

            VariableName = newText;
        }

        private void hoverEditDebugModeInput()
        {
            int shiftAmount = 10;
            // Backspace removes the hover texture. The setter already resets the name and index
            // when given null.
            if (previousKeyboardState.IsKeyUp(Keys.Back) && currentKeyboardState.IsKeyDown(Keys.Back))
            {
                HoverImage = null;
                HoverTextureIndex = -1;
            }

            if (previousKeyboardState.IsKeyUp(Keys.D0) && currentKeyboardState.IsKeyDown(Keys.D0))
            {
                HoverImageOffset = Vector2.Zero;
            }

            // The wheel steps the hover texture backwards for an upward scroll and forwards for a
            // downward scroll, wrapping at both ends the same way as the Alt+arrow keys below.
            if (MouseWheelUp())
            {
                if (HoverTextureIndex == -1 || HoverTextureIndex == 0)
                {
                    HoverTextureIndex = globalVariables.TexLib.LastIndex;
                }
                else
                {
                    HoverTextureIndex--;
                }

                HoverImage = globalVariables.TexLib.GetTexture(HoverTextureIndex);
            }

            if (MouseWheelDown())
            {
                if (HoverTextureIndex == globalVariables.TexLib.LastIndex)
                {
                    HoverTextureIndex = 0;
                }
                else
                {
                    HoverTextureIndex++;
                }

                HoverImage = globalVariables.TexLib.GetTexture(HoverTextureIndex);
            }

            if (previousKeyboardState.IsKeyUp(Keys.Left) && currentKeyboardState.IsKeyDown(Keys.Left))
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftAlt))
                {
                    if (HoverTextureIndex == -1 || HoverTextureIndex == 0)
                    {
                        HoverTextureIndex = globalVariables.TexLib.LastIndex;
                    }
                    else
                    {
                        HoverTextureIndex--;
                    }

                    HoverImage = globalVariables.TexLib.GetTexture(HoverTextureIndex);
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    // Shift moves the hover offset 10 pixels instead of 1. The offset is in
                    // unscaled pixels and is scaled when drawn.
                    HoverImageOffset = new Vector2(HoverImageOffset.X - shiftAmount, HoverImageOffset.Y);
                }
                else
                {
                    HoverImageOffset = new Vector2(HoverImageOffset.X - 1, HoverImageOffset.Y);
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Right) && currentKeyboardState.IsKeyDown(Keys.Right))
            {

                if (currentKeyboardState.IsKeyDown(Keys.LeftAlt))
                {
                    if (HoverTextureIndex == globalVariables.TexLib.LastIndex)
                    {
                        HoverTextureIndex = 0;
                    }
                    else
                    {
                        HoverTextureIndex++;
                    }

                    HoverImage = globalVariables.TexLib.GetTexture(HoverTextureIndex);
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    HoverImageOffset = new Vector2(HoverImageOffset.X + shiftAmount, HoverImageOffset.Y);
                }
                else
                {
                    HoverImageOffset = new Vector2(HoverImageOffset.X + 1, HoverImageOffset.Y);
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Up) && currentKeyboardState.IsKeyDown(Keys.Up))
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    HoverImageOffset = new Vector2(HoverImageOffset.X, HoverImageOffset.Y - shiftAmount);
                }
                else
                {
                    HoverImageOffset = new Vector2(HoverImageOffset.X, HoverImageOffset.Y - 1);
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Down) && currentKeyboardState.IsKeyDown(Keys.Down))
            {

                if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    HoverImageOffset = new Vector2(HoverImageOffset.X, HoverImageOffset.Y + shiftAmount);
                }
                else
                {
                    HoverImageOffset = new Vector2(HoverImageOffset.X, HoverImageOffset.Y + 1);
                }
            }
        }

        /// <summary>
        /// This is the default editor. The wheel or Alt+arrows pick textures or animations, and
        /// arrows move the sprite. Ctrl+arrows resize the hit box, and PageUp/PageDown set depth. V
        /// or NumPad0 toggle visibility, C centres, Enter plays, 0 moves the sprite to the origin,
        /// and Backspace removes the image.
        /// </summary>
        private void normalDebugModeInput()
        {
            int shiftAmount = 10;
            float pagingAmount = 0.05f;

            // Scrolling only changes the texture in Image or Animation mode. A text box ignores
            // the wheel.
            if (MouseWheelUp())
            {
                if (Mode == SpriteMode.Image)
                {
                    if (TextureIndex == -1 || TextureIndex == 0)
                    {
                        TextureIndex = globalVariables.TexLib.LastIndex;
                    }
                    else
                    {
                        TextureIndex--;
                    }

                    Image = globalVariables.TexLib.GetTexture(TextureIndex);
                }
                else if (Mode == SpriteMode.Animation)
                {
                    if (AnimationIndex == -1 || AnimationIndex == 0)
                    {
                        AnimationIndex = globalVariables.TexLib.LastAnimationIndex;
                    }
                    else
                    {
                        AnimationIndex--;
                    }

                    Animation = globalVariables.TexLib.GetAnimation(AnimationIndex);
                }
            }

            if (MouseWheelDown())
            {
                if (Mode == SpriteMode.Image)
                {
                    if (TextureIndex == globalVariables.TexLib.LastIndex)
                    {
                        TextureIndex = 0;
                    }
                    else
                    {
                        TextureIndex++;
                    }

                    Image = globalVariables.TexLib.GetTexture(TextureIndex);
                }
                else if (Mode == SpriteMode.Animation)
                {
                    if (AnimationIndex == globalVariables.TexLib.LastAnimationIndex)
                    {
                        AnimationIndex = 0;
                    }
                    else
                    {
                        AnimationIndex++;
                    }

                    Animation = globalVariables.TexLib.GetAnimation(AnimationIndex);
                }

            }

            if (previousKeyboardState.IsKeyUp(Keys.Left) && currentKeyboardState.IsKeyDown(Keys.Left)
                && DebugMode && Selected)
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftControl))
                {
                    if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X - (2 * shiftAmount), HitBoxDimensions.Y);
                        X += shiftAmount;
                    }
                    else
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X - 2, HitBoxDimensions.Y);
                        X += 1;
                    }
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftAlt) && globalVariables != null)
                {
                    if (Mode == SpriteMode.Image)
                    {
                        if (TextureIndex == -1 || TextureIndex == 0)
                        {
                            TextureIndex = globalVariables.TexLib.LastIndex;
                        }
                        else
                        {
                            TextureIndex--;
                        }

                        Image = globalVariables.TexLib.GetTexture(TextureIndex);
                    }
                    else if (Mode == SpriteMode.Animation)
                    {
                        if (AnimationIndex == -1 || AnimationIndex == 0)
                        {
                            AnimationIndex = globalVariables.TexLib.LastAnimationIndex;
                        }
                        else
                        {
                            AnimationIndex--;
                        }

                        Animation = globalVariables.TexLib.GetAnimation(AnimationIndex);
                    }
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    X -= shiftAmount;
                }
                else
                {
                    X -= 1;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Right) && currentKeyboardState.IsKeyDown(Keys.Right)
                && DebugMode && Selected)
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftControl))
                {
                    if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X + (2 * shiftAmount), HitBoxDimensions.Y);
                        X -= shiftAmount;
                    }
                    else
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X + 2, HitBoxDimensions.Y);
                        X -= 1;
                    }
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftAlt) && globalVariables != null)
                {
                    if (Mode == SpriteMode.Image)
                    {
                        if (TextureIndex == globalVariables.TexLib.LastIndex)
                        {
                            TextureIndex = 0;
                        }
                        else
                        {
                            TextureIndex++;
                        }

                        Image = globalVariables.TexLib.GetTexture(TextureIndex);
                    }
                    else if (Mode == SpriteMode.Animation)
                    {
                        if (AnimationIndex == globalVariables.TexLib.LastAnimationIndex)
                        {
                            AnimationIndex = 0;
                        }
                        else
                        {
                            AnimationIndex++;
                        }

                        Animation = globalVariables.TexLib.GetAnimation(AnimationIndex);
                    }
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    X += shiftAmount;
                }
                else
                {
                    X += 1;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Up) && currentKeyboardState.IsKeyDown(Keys.Up)
                && DebugMode && Selected)
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftControl))
                {
                    if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X, HitBoxDimensions.Y + (2 * shiftAmount));
                        Y -= shiftAmount;
                    }
                    else
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X, HitBoxDimensions.Y + 2);
                        Y -= 1;
                    }
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftAlt) && globalVariables != null)
                {

                    if (Mode == SpriteMode.Image)
                    {
                        Mode = SpriteMode.Animation;
                    }
                    else if (Mode == SpriteMode.Animation)
                    {
                        Mode = SpriteMode.TextBox;
                    }
                    else
                    {
                        Mode = SpriteMode.Image;
                    }

                    Image = null;
                    Animation = null;
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    Y -= shiftAmount;
                }
                else
                {
                    Y -= 1;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.Down) && currentKeyboardState.IsKeyDown(Keys.Down)
                && DebugMode && Selected)
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftControl))
                {
                    if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X, HitBoxDimensions.Y - (2 * shiftAmount));
                        Y += shiftAmount;
                    }
                    else
                    {
                        HitBoxDimensions = new Vector2(HitBoxDimensions.X, HitBoxDimensions.Y - 2);
                        Y += 1;
                    }
                }
                else if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    Y += shiftAmount;
                }
                else
                {
                    Y += 1;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.PageUp) && currentKeyboardState.IsKeyDown(Keys.PageUp)
                && DebugMode && Selected)
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    Z -= pagingAmount;
                }
                else
                {
                    Z -= 0.001f;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.PageDown) && currentKeyboardState.IsKeyDown(Keys.PageDown)
                && DebugMode && Selected)
            {
                if (currentKeyboardState.IsKeyDown(Keys.LeftShift))
                {
                    Z += pagingAmount;
                }
                else
                {
                    Z += 0.001f;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.V) && currentKeyboardState.IsKeyDown(Keys.V)
                && DebugMode && Selected)
            {
                // Toggling Visible also snaps alpha to 0 or 255 and cancels any fade.
                if (Visible)
                    Visible = false;
                else
                    Visible = true;
            }

            if (previousKeyboardState.IsKeyUp(Keys.C) && currentKeyboardState.IsKeyDown(Keys.C)
                && DebugMode && Selected)
            {
                // This centres the sprite in the viewport through Center(), which needs the GPU.
                Center();
            }

            if (previousKeyboardState.IsKeyUp(Keys.NumPad0) && currentKeyboardState.IsKeyDown(Keys.NumPad0)
                && DebugMode && Selected)
            {
                if (Visible)
                    Visible = false;
                else
                    Visible = true;
            }

            if (previousKeyboardState.IsKeyUp(Keys.Enter) && currentKeyboardState.IsKeyDown(Keys.Enter)
                && DebugMode && Selected && Animation != null)
            {
                if (Animating)
                {
                    ResetAnimation();
                }
                else
                {
                    ResetAnimation();
                    Animating = true;
                }
            }

            if (previousKeyboardState.IsKeyUp(Keys.D0) && currentKeyboardState.IsKeyDown(Keys.D0)
                && DebugMode && Selected)
            {
                // In this mode, 0 moves the sprite to the top-left corner of the screen. Storage
                // mode uses the same key to reset scale and rotation instead.
                Position = Vector2.Zero;
            }

            if (previousKeyboardState.IsKeyUp(Keys.Back) && currentKeyboardState.IsKeyDown(Keys.Back)
                        && DebugMode && Selected)
            {
                // Removing the image falls back to a 50x50 hit box at the current position. Mode
                // stays Image, so the wheel can pick a new texture.
                Image = null;
            }
        }

        /// <summary>
        /// This splits a word that is too wide into pieces narrower than Width. For example, at 10
        /// pixels per character and Width 30, "abcdefg" gives "ab", "cd", "ef", "g". If even the
        /// first character reaches Width, it returns an empty list.
        /// </summary>
        private List<string> breakWord(string word)
        {
            string newString = "";
            List<string> lines = new List<string>();

            if (Font.MeasureString(word[0].ToString()).X >= Width)
            {
                return lines;
            }

            for (int i = 0; i < word.Length; i++)
            {
                string testLine;
                testLine = newString;
                testLine = testLine + word[i];
                // When adding this character would reach Width, the current piece is closed and i
                // is stepped back, so the same character starts the next piece.
                if (Font.MeasureString(testLine).X >= Width && newString != "")
                {
                    //test line is too wide: close the current line and retry this character
                    lines.Add(newString);
                    newString = "";
                    i--;
                }
                else
                {
                    newString = newString + word[i];
                }

                // The final piece is added only once the last character has actually been placed.
                // A retry on the last character steps i back, so this check is skipped until the
                // retry succeeds.
                if (i == word.Length - 1)
                {
                    lines.Add(newString);
                }
            }

            return lines;
        }

        /// <summary>
        /// This returns true when the line plus the word measures strictly less than Width. A
        /// trailing space left in the line counts towards that width.
        /// </summary>
        private bool fitsLine(string word, string line)
        {
            string testLine = line + word;

            if (Font.MeasureString(testLine).X >= Width)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This wraps Text greedily on spaces, keeping a trailing space after each word. For
        /// example, with Width 100, 40-pixel words and 5-pixel spaces, "aa bb cc" gives "aa bb "
        /// and "cc ", because "aa bb cc" would measure 130. Words wider than a line go through
        /// breakWord, with the last piece left open.
        /// </summary>
        private List<string> textToLines(string text)
        {
            var lines = new List<string>();

            int width = this.Width;

            var wordArray = Text.Split(' ').ToList();

            string line = "";

            for (int i = 0; i < wordArray.Count; i++)
            {
                if (wordArray[i].Contains(Environment.NewLine))
                {
                    // A word that is exactly the newline sequence, typed between spaces, closes
                    // the current line.
                    if (wordArray[i] == Environment.NewLine)
                    {
                        lines.Add(line);
                        line = "";
                    }
                    else
                    {
                        // This splits a word such as "end\r\nnext" at each embedded line break.
                        // Each break closes a line, and an empty segment comes from a leading,
                        // trailing or doubled break.
                        var splitLine = Regex.Split(wordArray[i], Environment.NewLine).ToList();
                        foreach (var segment in splitLine)
                        {
                            if (segment == "")
                            {
                                lines.Add(line);
                                line = "";
                            }
                            else if (fitsLine(segment, line))
                            {
                                line = line + segment + " ";

                                // A fitting segment is closed immediately, unless it is the last
                                // piece of this word and more words follow. That keeps "next" open
                                // so the following words can join its line.
                                if (splitLine[splitLine.Count - 1] != segment || i == wordArray.Count - 1)
                                {
                                    lines.Add(line);
                                    line = "";
                                }
                            }
                            else
                            {
                                if (line != "")
                                {
                                    lines.Add(line);
                                    line = "";
                                }

                                // After the flush, the segment is retried on an empty line. Only
                                // if it still does not fit is it broken into pieces, and the last
                                // piece stays open.
                                if (fitsLine(segment, line))
                                {
                                    line = line + segment + " ";
                                    lines.Add(line);
                                    line = "";
                                }
                                else
                                {
                                    List<string> breakLines;
                                    breakLines = breakWord(segment);

                                    for (int j = 0; j < breakLines.Count; j++)
                                    {
                                        if (j != breakLines.Count - 1)
                                        {
                                            line += breakLines[j];
                                            lines.Add(line);
                                            line = "";
                                        }
                                        else
                                        {
                                            line += breakLines[j];
                                        }
                                    }
                                }
                            }


                        }
                    }
                }
                else if (fitsLine(wordArray[i], line))
                {
                    // The word fits, so it joins the open line with its trailing space.
                    line = line + wordArray[i] + " ";
                }
                else
                {
                    if (line != "")
                    {
                        lines.Add(line);
                        line = "";
                    }

                    if (fitsLine(wordArray[i], line))
                    {
                        line = line + wordArray[i] + " ";
                    }
                    else
                    {
                        List<string> breakLines;
                        breakLines = breakWord(wordArray[i]);

                        for (int j = 0; j < breakLines.Count; j++)
                        {
                            if (j != breakLines.Count - 1)
                            {
                                line += breakLines[j];
                                lines.Add(line);
                                line = "";
                            }
                            else
                            {
                                line += breakLines[j];
                            }
                        }
                    }
                }

                // The last word always flushes the open line. Empty Text splits into one empty
                // word, so a positive Width still yields one line, which Draw indexes as lines[0].
                if (i == wordArray.Count - 1)
                {
                    lines.Add(line);
                }
            }

            return lines;
        }

        private string formatTextToDimensions(string text)
        {
            int numberOfLinesFit = Height / Font.LineSpacing;
            int lineCount = 0;

            int maxWidth = Width;
            string[] strArray = Text.Split(' ');
            string drawString = "";
            string textBuffer = "";

            for (int i = 0; i < strArray.Length; i++)
            {
                int buffer = strArray[i].Length + 1;
                textBuffer += strArray[i] + " ";

                if (Font.MeasureString(textBuffer).X >= maxWidth && lineCount < numberOfLinesFit)
                {
                    textBuffer = textBuffer.Substring(0, textBuffer.Length - buffer);
                    textBuffer += Environment.NewLine;
                    drawString += textBuffer;
                    textBuffer = "";
                    lineCount++;
                    //offset in i so we can get the overflow string 
                    i--;
                }

                if (i == strArray.Length - 1)
                {
                    drawString += textBuffer;
                }
            }

            return drawString;
        }

        /// <summary>
        /// When frames are set, the animation path is used. Otherwise an image is drawn with its
        /// hover image and centred text. When there are neither frames nor an image, the hover
        /// image is drawn plus either a wrapped text box or centred text. Images and frames are
        /// drawn at position + centerPoint * Scale with origin centerPoint, so rotation pivots on
        /// the middle while position stays the top-left corner.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            //Check if it's an image first
            if (animationFrames == null)
            {
                if (image != null)
                {
                    if (Visible)
                    {
                        // The hover image only appears while fully opaque. Its offset is rotated
                        // with the sprite and then scaled. For example, offset (10,0) at 90
                        // degrees and Scale 2 lands at (0,20) from the image's drawn centre.
                        if (Hovering && HoverImage != null && alpha == 255) //only show hover image if we are also fully opaque
                        {
                            Vector2 newOffset = _rotatePoint(HoverImageOffset, Vector2.Zero, rotationAngle);
                            spriteBatch.Draw(HoverImage, position + centerPoint * Scale + newOffset * Scale, null, new Color(255, 255, 255, (int)alpha), rotationAngle, centerPoint, Scale, SpriteEffects.None, Z - 0.0001f);
                        }

                        // For example, a 64x32 image at (100,50) with Scale 2 has centerPoint
                        // (32,16). It is drawn at (164,82) around that origin, so it covers
                        // (100,50) to (228,114).
                        spriteBatch.Draw(
                            image,
                            position + centerPoint * Scale,
                            null,
                            new Color(255, 255, 255, (int)alpha),
                            rotationAngle,
                            centerPoint,
                            Scale,
                            SpriteEffects.None,
                            Z
                        );
                    }

                    // Debug overlays need both the white pixel texture and a debug font, and are
                    // only drawn while DebugMode is on.
                    if (pixelTexture != null && DebugMode && debugFont != null)
                    {
                        DrawDebug(spriteBatch);
                    }

                    if (string.IsNullOrEmpty(Text) == false)
                    {
                        // This is half the text size, truncated, and is used as the text's own
                        // rotation origin. The text rotates with the sprite but keeps scale 1,
                        // whatever the sprite's Scale is.
                        Vector2 centering = new Vector2(Font.MeasureString(Text).X / 2, Font.MeasureString(Text).Y / 2);
                        centering.X = (int)centering.X;
                        centering.Y = (int)centering.Y;

                        // This puts the text's centre on the sprite's drawn centre. Adding
                        // centering and subtracting half the size differ only by the truncated
                        // fraction, which the rounding below removes.
                        Vector2 textPosition = new Vector2(position.X + centerPoint.X * Scale + centering.X - Font.MeasureString(Text).X / 2, position.Y + centerPoint.Y * Scale + centering.Y - Font.MeasureString(Text).Y / 2);

                        // The font registered under this name is nudged 2 pixels down. The indexer
                        // lookup runs whenever an image sprite has text.
                        if (Font == globalVariables.Fonts["angelina_20_test_01"])
                        {
                            textPosition = textPosition + new Vector2(0, 2);
                        }

                        // Whole-pixel positions keep glyphs from being sampled between pixels.
                        textPosition.X = (int)(textPosition.X);
                        textPosition.Y = (int)(textPosition.Y);

                        spriteBatch.DrawString(Font, Text, textPosition, FontColor, rotationAngle, centering, 1, SpriteEffects.None, Z - 0.002f);
                    }
                }
            }
            else
            {
                // Animations draw the current frame at the sprite's alpha. With crossfading, the
                // next frame is layered just in front at nextFrameAlpha, and the hover image is
                // skipped. No text is drawn for animations.
                if (currentFrame >= 0)
                {
                    if (Visible)
                    {
                        if (CrossFadeAnimationFrames)
                        {
                            spriteBatch.Draw(animationFrames[currentFrame], position + centerPoint * Scale, null,
                                new Color(255, 255, 255, (int)alpha), rotationAngle, centerPoint, Scale, SpriteEffects.None, Z);

                            if (nextFrame != null)
                                spriteBatch.Draw(nextFrame, position + centerPoint * Scale, null,
                                    new Color(255, 255, 255, (int)nextFrameAlpha), rotationAngle, centerPoint, Scale, SpriteEffects.None, Z - 0.0001f);

                        }
                        else
                        {
                            if (Hovering && HoverImage != null && alpha == 255) //only show hover image if we are also fully opaque
                            {
                                Vector2 newOffset = _rotatePoint(HoverImageOffset, Vector2.Zero, rotationAngle);
                                spriteBatch.Draw(HoverImage, position + centerPoint * Scale + newOffset * Scale, null, new Color(255, 255, 255, (int)alpha), rotationAngle, centerPoint, Scale, SpriteEffects.None, Z - 0.0001f);
                            }
                            spriteBatch.Draw(animationFrames[currentFrame], position + centerPoint * Scale, null,
                                new Color(255, 255, 255, (int)alpha), rotationAngle, centerPoint, Scale, SpriteEffects.None, Z);
                        }
                    }

                    if (pixelTexture != null && DebugMode && debugFont != null)
                    {
                        DrawDebug(spriteBatch);
                    }
                }
            }
            
            //we don't have an image! we must be a text box or hitbox.
            if(animationFrames == null && image == null)
            {
                // Without graphics, the hover image is drawn unrotated at position plus its raw
                // offset, slightly in front of the text.
                if (Hovering && HoverImage != null)
                {
                    spriteBatch.Draw(HoverImage, position + HoverImageOffset, null, new Color(255, 255, 255, (int)alpha), 0, Vector2.Zero, Scale, SpriteEffects.None, Z - 0.02f);
                }

                // For text boxes, the first wrapped line's height sets how many lines fit. For
                // example, Height 100 with 24-pixel lines fits 4, and a text that wraps to 3 lines
                // draws 3.
                if (Mode == SpriteMode.TextBox && Visible)
                {
                    var lines = textToLines(Text);
                    float lineHeight = Font.MeasureString(lines[0]).Y;

                    int numberOfLinesFit = (int)(Height / lineHeight);
                    if (lines.Count < numberOfLinesFit)
                    {
                        numberOfLinesFit = lines.Count;
                    }

                    float offsetHeightHack = 0;
                    float textBoxMaxHeight = 0;
                    for (int i = 0; i < numberOfLinesFit; i++)
                    {
                        // Every iteration measures lines[0], so the block height is
                        // numberOfLinesFit times the first line's height.
                        Vector2 lineDimensions = Font.MeasureString(lines[0]);
                        textBoxMaxHeight = textBoxMaxHeight + lineDimensions.Y;
                    }

                    int textBoxMaxHeightAsInt = (int)textBoxMaxHeight;

                    // For example, with Height 100 and a 72-pixel block, Center starts at 50 - 36
                    // = 14 and Bottom starts at 28.
                    switch (VerticalTextAlign)
                    {
                        case VerticalAlign.Top:
                            offsetHeightHack = 0;
                            break;
                        case VerticalAlign.Center:
                            offsetHeightHack = (Height / 2) - (textBoxMaxHeightAsInt / 2);
                            break;
                        case VerticalAlign.Bottom:
                            offsetHeightHack = Height - textBoxMaxHeightAsInt;
                            break;
                        default:
                            break;
                    }

                    for (int i = 0; i < numberOfLinesFit; i++)
                    {
                        Vector2 lineDimensions = Font.MeasureString(lines[i]);
                        float offsetHack = 0;
                        // For example, with Width 200 and a 120-pixel line, Right gives offset 0,
                        // Center gives 100 - 60 = 40, and Left gives 80.
                        switch (TextAlign)
                        {
                            case Align.Right:
                                offsetHack = 0;
                                break;
                            case Align.Center:
                                offsetHack = (Width / 2) - (lineDimensions.X / 2);
                                break;
                            case Align.Left:
                                offsetHack = Width - lineDimensions.X;
                                break;
                            default:
                                break;
                        }



                        // Lines step down by the first line's height and are drawn unrotated at
                        // scale 1. The horizontal offset is truncated to whole pixels.
                        spriteBatch.DrawString(Font, lines[i], position + new Vector2((int)offsetHack, i * lineHeight) + new Vector2(0, offsetHeightHack),
                      FontColor, 0f,
                      Vector2.Zero, 1, SpriteEffects.None, Z - 0.02f);
                    }

                }
                else if (string.IsNullOrEmpty(Text) == false)
                {
                    // A hit box sprite with text centres it on centerPoint, the same way as over
                    // an image.
                    Vector2 centering = new Vector2(Font.MeasureString(Text).X / 2, Font.MeasureString(Text).Y / 2);
                    centering.X = (int)centering.X;
                    centering.Y = (int)centering.Y;

                    Vector2 textPosition = new Vector2(position.X + centerPoint.X * Scale + centering.X - Font.MeasureString(Text).X / 2, position.Y + centerPoint.Y * Scale + centering.Y - Font.MeasureString(Text).Y / 2);
                    textPosition.X = (int)(textPosition.X);
                    textPosition.Y = (int)(textPosition.Y);

                    spriteBatch.DrawString(Font, Text, textPosition, FontColor, rotationAngle, centering, 1, SpriteEffects.None, Z - 0.002f);
                }

                if (pixelTexture != null && DebugMode && debugFont != null)
                {
                    DrawDebug(spriteBatch);
                }
            }
        }

        /// <summary>
        /// A selected sprite gets a help and status label for its current editor state, in a colour
        /// that also tints the outline. An unselected sprite gets a translucent red outline only.
        /// The outline follows the scaled image or frame 0, or the hit box otherwise. A pink hit
        /// box is added when it has area and the sprite is not a text box.
        /// </summary>
        private void DrawDebug(SpriteBatch spriteBatch)
        {
            Color outlineColor;

            outlineColor = Color.Blue;
            if (Selected)
            {
                if (debugState == DebugState.normal)
                {
                    // These help lines are shared by the Animation and Image labels. The TextBox
                    // label leaves them out.
                    string hoverText = "Arrows(+shift) to move pos." + Environment.NewLine +
                                    "ALT + Left/Right to pick texture/animation." + Environment.NewLine +
                                    "ALT + Up to cycle between sprite modes" + Environment.NewLine;

                    if (Mode == SpriteMode.Animation)
                    {
                        outlineColor = Color.BlueViolet;

                        string message = "Animation " + Environment.NewLine +
                            hoverText + Environment.NewLine +
                        "X:" + X + " " + Environment.NewLine +
                        "Y:" + Y + " " + Environment.NewLine +
                        "Z:" + Z + " " + Environment.NewLine +
                        "W:" + Width + " " + Environment.NewLine +
                        "H:" + Height + " " + Environment.NewLine +
                        "Visible: " + Visible + " " + Environment.NewLine +
                        "AnimationName: " + AnimationName;                        

                        drawDebugLabel(spriteBatch, message, outlineColor);
                        
                    }
                    else if (Mode == SpriteMode.TextBox)
                    {
                        outlineColor = Color.CadetBlue;

                        string message = "TextBox " + Environment.NewLine + Environment.NewLine +
                            "X:" + X + " " + Environment.NewLine +
                            "Y:" + Y + " " + Environment.NewLine +
                            "Z:" + Z + " " + Environment.NewLine +
                            "W:" + Width + " " + Environment.NewLine +
                            "H:" + Height + " " + Environment.NewLine +
                            "Visible: " + Visible + " " + Environment.NewLine +
                            "VariableName: " + VariableName;                        

                        drawDebugLabel(spriteBatch, message, outlineColor);

                    }
                    else
                    {
                        outlineColor = Color.Blue;

                        string message = "Sprite " + Environment.NewLine +
                            hoverText + Environment.NewLine +
                        "X:" + X + " " + Environment.NewLine +
                        "Y:" + Y + " " + Environment.NewLine +
                        "Z:" + Z + " " + Environment.NewLine +
                        "W:" + Width + " " + Environment.NewLine +
                        "H:" + Height + " " + Environment.NewLine +
                        "Visible: " + Visible + " " + Environment.NewLine +
                        "TextureName: " + TextureName + Environment.NewLine +
                        "VariableName: " + VariableName + Environment.NewLine +
                        "Tag: " + Tag;
                        
                        drawDebugLabel(spriteBatch, message, outlineColor);
                    }
                }
                else if (debugState == DebugState.animEdit)
                {
                    // modes - Bounce, Looping, PlayOnce

                    string duration = animationDuration.Seconds + " s, " + animationDuration.Milliseconds + " ms";
                    string message = "Animation edit mode." + Environment.NewLine +
                    "Left/Right to adjust speed" + Environment.NewLine +
                    "Up to cycle animation modes" + Environment.NewLine +
                    "Down to toggle CrossFadeAnimationFrames" + Environment.NewLine +
                    "Enter to play animation" + Environment.NewLine + Environment.NewLine +
                    "AnimationName: " + AnimationName + " " + Environment.NewLine +
                    "FMS: " + AnimationFrameTimeMs + " " + Environment.NewLine +
                    "Duration: " + duration + " " + Environment.NewLine +
                    "AnimationMode: " + AnimationMode.ToString() + Environment.NewLine +
                    "CrossFadeAnimationFrames: " + CrossFadeAnimationFrames.ToString();

                    outlineColor = Color.Orange;

                    drawDebugLabel(spriteBatch, message, outlineColor);
                    
                }
                else if (debugState == DebugState.hoverEdit)
                {
                    outlineColor = Color.Yellow;

                    string message = "Hover edit mode." + Environment.NewLine +
                    "Arrows(+shift) to move pos." + Environment.NewLine +
                        "ALT + Left/Right to pick texture." + Environment.NewLine +
                        "0 to set zero offset" + Environment.NewLine +
                        "Backspace to null hover image" + Environment.NewLine + Environment.NewLine +
                        "HoverTextureName: " + HoverTextureName;

                    drawDebugLabel(spriteBatch, message, outlineColor);
                    
                }
                else if (debugState == DebugState.namingMode)
                {
                    outlineColor = Color.Green;

                    string message = "Naming mode." + Environment.NewLine +
                        "Type to adjust name." + Environment.NewLine + Environment.NewLine +
                        "VariableName: " + VariableName;

                    drawDebugLabel(spriteBatch, message, outlineColor);
                    
                }
                else if (debugState == DebugState.tagEdit)
                {
                    outlineColor = Color.LightGreen;

                    string message = "Tag edit mode." + Environment.NewLine +
                        "Type to adjust Tag." + Environment.NewLine + Environment.NewLine +
                        "Tag: " + Tag;

                    drawDebugLabel(spriteBatch, message, outlineColor);
                    
                }
                else if (debugState == DebugState.scaleRotate)
                {
                    outlineColor = Color.SaddleBrown;

                    string message = "Scale/Rotate mode." + Environment.NewLine +
                        "Arrow keys to adjust" + Environment.NewLine +
                        "scale and rotation." + Environment.NewLine +
                        "0 to reset." + Environment.NewLine +
                        Environment.NewLine +
                        "Scale: " + Scale + " " + Environment.NewLine +
                        "EulerAngle: " + EulerAngle;

                    drawDebugLabel(spriteBatch, message, outlineColor);
                    
                }
                else if (debugState == DebugState.textEdit)
                {
                    outlineColor = Color.Tomato;

                    string message = "Text edit mode." + Environment.NewLine + Environment.NewLine +
                        "Type to change text." + Environment.NewLine +
                        "Left/Right to change font." + Environment.NewLine +
                        "PageUp to cycle text align" + Environment.NewLine +
                        "Up to cycle font colors" + Environment.NewLine + Environment.NewLine +
                        "FontName: " + FontName + Environment.NewLine +
                        "Align: " + (TextAlign).ToString() + Environment.NewLine +
                        "FontColor: R(" + fontColorR + ")G(" + fontColorG + ")B(" + fontColorB + ")";

                    drawDebugLabel(spriteBatch, message, outlineColor);
                    
                }
                else if (debugState == DebugState.textAreaEdit)
                {
                    outlineColor = Color.Khaki;

                    string message = "Text area edit mode." + Environment.NewLine + Environment.NewLine +
                        "Left to toggle centered text." + Environment.NewLine +
                        "Right to toggle area background color." + Environment.NewLine +
                        "FontName: " + FontName;
                    drawDebugLabel(spriteBatch, message, outlineColor);
                    
                }
                else //debugState.storageMode
                {
                    outlineColor = Color.Khaki;

                    string message = "Storage Item Mode." + Environment.NewLine + Environment.NewLine +
                        "Arrows to Move." + Environment.NewLine +
                        "PageUp/PageDown to adjust layer." + Environment.NewLine +
                        "Numpad 4, 6 to Rotate" + Environment.NewLine +
                        "Numpad 8, 2 to Scale" + Environment.NewLine +
                        Environment.NewLine +
                        "Z: " + Z + Environment.NewLine +
                        "Rotation: " + EulerAngle + Environment.NewLine +
                        "Scale: " + Scale;
                    drawDebugLabel(spriteBatch, message, outlineColor);
                }
            }
            else
            {
                // This uses the alpha-overriding Color constructor, giving red at alpha 70 out of
                // 255.
                outlineColor = new Color(Color.Red, 70);
            }

            //debug rectangle around sprite
            if (image != null)
            {
                // The outline ignores rotation. It is drawn axis-aligned at X, Y with the scaled
                // size.
                DrawDebugRectangle(new Rectangle(X, Y, (int)(image.Width * Scale), (int)(image.Height * Scale)), spriteBatch, outlineColor, 1);
            }
            else if (Animation != null)
            {
                DrawDebugRectangle(new Rectangle(X, Y, (int)(Animation[0].Width * Scale), (int)(Animation[0].Height * Scale)), spriteBatch, outlineColor, 1);
            }
            else //example: textbox
            {
                DrawDebugRectangle(HitBox, spriteBatch, outlineColor, 1);
            }
            
            //show hitbox
            if (HitBox.Width > 0 && HitBox.Height > 0 && Mode != SpriteMode.TextBox)
            {
                // Image setters zero the hit box, so this outline only shows once the hit box has
                // been given a size, for example with Ctrl+arrows.
                DrawDebugRectangle(HitBox, spriteBatch, Color.Pink, 1);
            }
        }

        /// <summary>
        /// This places the label above the sprite when there is room, pushing it left to stay
        /// inside the viewport. Otherwise it tries the right side, then below, then the left, and
        /// finally overlaps the sprite's corner. For example, in an 800-wide viewport, a 200x100
        /// label for a sprite at (700,300) goes to (600,200).
        /// </summary>
        private void drawDebugLabel(SpriteBatch spriteBatch, string text, Color textColor)
        {
            // This adds 10 pixels of padding on each axis, leaving a 5-pixel margin around the
            // text.
            int width = (int)debugFont.MeasureString(text).X + 10;
            int height = (int)debugFont.MeasureString(text).Y + 10;

            Vector2 position = Vector2.Zero;

            if (Y > height)
            {
                if(X + width > gpu.Viewport.Width)
                {
                    position = new Vector2(gpu.Viewport.Width - width, Y - height);
                }
                else
                {
                    position = new Vector2(X, Y - height);
                }
            }
            else
            {
                if (X + Width + width < gpu.Viewport.Width)
                {
                    position = new Vector2(X + Width, Y);
                }
                else if (Y + Height + height < gpu.Viewport.Height)
                {
                    if (X + width > gpu.Viewport.Width)
                    {
                        position = new Vector2(gpu.Viewport.Width - width, Y + Height);
                    }
                    else
                    {
                        position = new Vector2(X, Y + Height);
                    }
                }
                else if(X - width > 0)
                {
                    position = new Vector2(X - width, Y);
                }
                else
                {
                    position = new Vector2(X, Y);
                }
            }

            Rectangle boxOne = new Rectangle((int)position.X, (int)position.Y, width, height);
            Color colorOne = new Color(Color.White, 128);
            // A half-transparent white panel is drawn at a fixed depth of 0.05, with the text
            // above it at 0.04.
            spriteBatch.Draw(pixelTexture, boxOne, null, colorOne, 0, Vector2.Zero, SpriteEffects.None, 0.05f);

            position += new Vector2(5, 5);
            // This is a 1-pixel black shadow offset down and right, drawn under the coloured text.
            spriteBatch.DrawString(debugFont, text, position + new Vector2(1, 1),
                Color.Black, 0f,
                Vector2.Zero, 1, SpriteEffects.None, 0.04f);
            spriteBatch.DrawString(debugFont, text, position,
                textColor, 0f,
                Vector2.Zero, 1, SpriteEffects.None, 0.04f);
        }
        public void MoveToward(Vector2 point, GameTime gameTime, int speed)
        {
            // This converts an integer speed in pixels per second to pixels per millisecond. For
            // example, 90 becomes 0.09, matching the default overload.
            float speedFloat = (float)speed / 1000f;
            MoveToward(point, gameTime, speedFloat);
        }

        public void MoveToward(Vector2 point, GameTime gameTime)
        {
            // The default speed is 0.09 pixels per millisecond, which is 90 pixels per second.
            MoveToward(point, gameTime, .09f);
        }

        public void MoveToward(Vector2 point, GameTime gameTime, float speed)
        {
            // Returning when already at the target avoids normalising a zero-length direction.
            if (position == point)
            {
                return;
            }

            Vector2 distanceToTravelVector = point - Position;
            Vector2 direction = point - position;
            direction.Normalize();

            double milliseconds = gameTime.ElapsedGameTime.TotalMilliseconds;
            // The step is the direction times elapsed milliseconds times speed. For example,
            // moving from (0,0) towards (30,40) at 0.09 over 16 ms uses direction (0.6,0.8) and
            // steps (0.864,1.152).
            double newPositionX = direction.X * milliseconds * speed;
            double newPositionY = direction.Y * milliseconds * speed;

            Vector2 traverseVector = new Vector2((float)newPositionX, (float)newPositionY);
            float distance = traverseVector.Length();
            // If this frame's step is longer than the remaining distance, the sprite snaps onto
            // the target instead of passing it.
            if (distance > distanceToTravelVector.Length())
            {
                position = point;
                return;
            }

            position.X += (float)newPositionX;
            position.Y += (float)newPositionY;
        }

        /// <summary>
        /// The test is per axis against a square, not a circle. For example, (10,10) against (13,7)
        /// with threshold 3 is close, even though the straight-line distance is about 4.24. Inside
        /// this method, position is the parameter and Position is the sprite.
        /// </summary>
        public bool IsCloseTo(Vector2 position, float threshold)
        {
            float differenceX = Position.X - position.X;
            if (differenceX < 0)
            {
                differenceX *= -1;
            }
            float differenceY = Position.Y - position.Y;
            if (differenceY < 0)
            {
                differenceY *= -1;
            }
            if (differenceX <= threshold && differenceY <= threshold)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any increase of the scroll value since the previous Update counts as one step up,
        /// however far the wheel moved in that frame.
        /// </summary>
        protected bool MouseWheelUp()
        {
            if (previousMouseState.ScrollWheelValue < mouseState.ScrollWheelValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any decrease since the previous Update counts as one step down.
        /// </summary>
        protected bool MouseWheelDown()
        {
            if (previousMouseState.ScrollWheelValue > mouseState.ScrollWheelValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Textures whose names the library's base set contains are left alone. Other image and
        /// hover textures are disposed. Both are then cleared through their setters, which reset
        /// names and indices and give the sprite a 50x50 hit box. Animation frames are not touched.
        /// </summary>
        public void Dispose()
        {
            if (Image != null && !globalVariables.TexLib.BaseContains(TextureName))
            {
                Image.Dispose();
            }
            Image = null;

            if (HoverImage != null && !globalVariables.TexLib.BaseContains(HoverTextureName))
            {
                HoverImage.Dispose();
            }
            HoverImage = null;
        }
    }
}
