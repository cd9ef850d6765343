/*
 * Runs an item editor scene. It loads the shared item collection from XML, draws the current item
 * layered at the screen center, and lets the user browse items, create and copy them, rename them,
 * swap and nudge their image layers, add them to the collection and save it back to XML. Update
 * rewrites the label texts every frame and advances a small state machine: Init to FadeIn to
 * Scene, with Rename as a side state and FadeOut then ChangeScene as the exit. processMouseInput
 * and processKeyboardInput change the shared selection state: currentItem, itemIndex and
 * currentImageIndex. Control fields are looked up by VariableName from elementList in bindSprites,
 * so they must be rebound after every layout reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess
{
    /// <summary>
    /// The selection is held in three fields. currentItem may be an item that is not in
    /// globalVariables.Items yet, such as a new item or a copy. itemIndex is a position in Items
    /// used for navigation and deletion. currentImageIndex picks one of currentItem's image layers
    /// for editing.
    /// </summary>
    public class ItemEditorScene : Scene
    {
        /// <summary>
        /// Layout is reached only through Init(true) in debug mode, and Update has no case for it,
        /// so no item logic runs there. Init is the starting state, and the first Update in it
        /// loads the items. Rename routes keyboard text into the item name. FadeOut and ChangeScene
        /// end the scene.
        /// </summary>
        private enum SceneState { Layout, Init, FadeIn, Scene, Rename, FadeOut, ChangeScene };

        /// <summary>
        /// Read by Update, by both input handlers and by Draw. Draw skips the base layout drawing
        /// while this is Init.
        /// </summary>
        private SceneState State;
        private Sprite blackOverlay;
        /// <summary>
        /// Stored by ChangeTo and acted on only after the fade-out finishes and State reaches
        /// ChangeScene.
        /// </summary>
        private Game1.GameState nextGameState;
        /// <summary>
        /// Blink period in milliseconds for the rename cursor. The countdown below is reloaded from
        /// this value after each toggle.
        /// </summary>
        private int cursorBlinkIntervalMs = 500;
        /// <summary>
        /// Counts down by each frame's elapsed milliseconds while in Rename. With 16 ms frames, 500
        /// reaches zero or less after 32 frames (512 ms), and then the cursor toggles.
        /// </summary>
        private int remainingCursorBlinkIntervalMs = 500;

        /// <summary>
        /// Null until the Init state runs in Update. When GetIndex on Items returns -1 for it, the
        /// Scene state shows the layer-editing buttons instead of the delete and copy-to-new
        /// buttons.
        /// </summary>
        private Item currentItem;
        /// <summary>
        /// Indexes both currentItem.Images and its offsets. It is marked with " *" in the image
        /// list and is the layer affected by the mouse wheel, the arrow keys, Tab, and the copy and
        /// delete image buttons.
        /// </summary>
        private int currentImageIndex;

        //Controls

        private Sprite sprite0;
        /// <summary>
        /// Each control field is assigned in bindSprites by matching its VariableName. A field
        /// whose name is missing from the loaded layout keeps its previous value.
        /// </summary>
        private Sprite toolTip;
        private Sprite statusLabel;
        private Sprite currentItemName;
        private Sprite currentItemImages;
        /// <summary>
        /// During Rename it is moved to the right end of the item-name label and blinks. At other
        /// times it is hidden.
        /// </summary>
        private Sprite renameCursor;
        private Sprite saveAllToXMLButton;
        private Sprite label1;
        private Sprite currentItemIndexLabel;
        private Sprite renameButton;
        private Sprite copyToNewButton;
        private Sprite newItemButton;
        private Sprite addImageButton;
        private Sprite selectImageButton;
        private Sprite label2;
        private Sprite copyToItemsButton;
        private Sprite previousItemButton;
        private Sprite nextItemButton;
        /// <summary>
        /// Made visible when an item is added to Items through the button, and hidden again after
        /// saving to XML. The Scene state sets its text to "*" every frame.
        /// </summary>
        private Sprite saveMarker;
        private Sprite deleteItemButton;
        private Sprite autoRenameButton;
        private Sprite deleteSelectedImageButton;
        private Sprite copySelectedImageButton;
        private Sprite sortItemsButton;

		/// <summary>
		/// Set once in the constructor and copied into the toolTip sprite on every Update.
		/// </summary>
		private string toolTipText; 
		/// <summary>
		/// Update shows it behind a "Status: " prefix, so handlers set only the message part.
		/// </summary>
		private string statusLabelText;
        /// <summary>
        /// Position in Items used by previous/next, PageUp/PageDown and delete. Restart and the
        /// sort button reset it to 0. The Init state and F8 select Items[0] but leave this value as
        /// it is.
        /// </summary>
        private int itemIndex;
		
		private string textInput;//Text entered by the user

        #region constructors
        /// <summary>
        /// The scene name passed to the base constructor is also the layout name that Init passes
        /// to loadSpritesFromXML.
        /// </summary>
        public ItemEditorScene(Global globalVariables) : base(globalVariables, "ItemEditorScene")
        {
            // Textures are cached before the sprites are bound and the overlay is built, so the
            // library lookups that follow can find them.
            CacheTextures();
                     
            toolTipText = "F2 = Copy current to new || F3 = New Item || F4 = Add new image to Item || F5 = Save Current to Items || F7 = Save Items to XML || F8 = Load Items from XML || Tab = Switch current image";

            bindSprites();
            
            // The fade overlay is built in code and not loaded from the layout. Because of this,
            // Init's elementList reload never replaces it, and Update and Draw handle it on their
            // own.
            blackOverlay = new Sprite(globalVariables);
            blackOverlay.VariableName = "blackOverlay";
            blackOverlay.Image = globalVariables.TexLib.GetTexture("black_1024x768");
            blackOverlay.Position = Vector2.Zero;
            blackOverlay.Z = 0;
            // Stays hidden until the Init state in Update makes it visible and starts the opening
            // fade.
            blackOverlay.Visible = false;
            blackOverlay.Selectable = false;

            // Starting in Init makes the first Update load the items from XML and begin the
            // fade-in.
            State = SceneState.Init;
        }
        #endregion
        #region resource methods
        /// <summary>
        /// Adds each named texture to the library only if its key is missing, so building this
        /// scene again does not reload textures that are already cached. Each key is the same
        /// string as the resource name, and that is the string fetchTag later switches on when
        /// autoRename reads the name back through GetTextureName.
        /// </summary>
        private void CacheTextures()
        {
            globalVariables.TexLib.ClearBase();
            if (!globalVariables.TexLib.Contains("bky_bg_in_bread_baked"))
            { globalVariables.TexLib.Add("bky_bg_in_bread_baked", globalVariables.ResMan.LoadTexture("bky_bg_in_bread_baked")); }
            if (!globalVariables.TexLib.Contains("bky_bg_in_bread_raw"))
            { globalVariables.TexLib.Add("bky_bg_in_bread_raw", globalVariables.ResMan.LoadTexture("bky_bg_in_bread_raw")); }
            if (!globalVariables.TexLib.Contains("bky_bg_in_bun_baked"))
            { globalVariables.TexLib.Add("bky_bg_in_bun_baked", globalVariables.ResMan.LoadTexture("bky_bg_in_bun_baked")); }
            if (!globalVariables.TexLib.Contains("bky_bg_in_bun_raw"))
            { globalVariables.TexLib.Add("bky_bg_in_bun_raw", globalVariables.ResMan.LoadTexture("bky_bg_in_bun_raw")); }
            if (!globalVariables.TexLib.Contains("bky_bg_in_cake_baked"))
            { globalVariables.TexLib.Add("bky_bg_in_cake_baked", globalVariables.ResMan.LoadTexture("bky_bg_in_cake_baked")); }
            if (!globalVariables.TexLib.Contains("bky_bg_in_cake_raw"))
            { globalVariables.TexLib.Add("bky_bg_in_cake_raw", globalVariables.ResMan.LoadTexture("bky_bg_in_cake_raw")); }
            if (!globalVariables.TexLib.Contains("bky_bg_in_cookie_baked"))
            { globalVariables.TexLib.Add("bky_bg_in_cookie_baked", globalVariables.ResMan.LoadTexture("bky_bg_in_cookie_baked")); }
            if (!globalVariables.TexLib.Contains("bky_bg_in_cookie_raw"))
            { globalVariables.TexLib.Add("bky_bg_in_cookie_raw", globalVariables.ResMan.LoadTexture("bky_bg_in_cookie_raw")); }
            if (!globalVariables.TexLib.Contains("bky_bg_on_board_bread"))
            { globalVariables.TexLib.Add("bky_bg_on_board_bread", globalVariables.ResMan.LoadTexture("bky_bg_on_board_bread")); }
            if (!globalVariables.TexLib.Contains("bky_bg_on_board_bread_01"))
            { globalVariables.TexLib.Add("bky_bg_on_board_bread_01", globalVariables.ResMan.LoadTexture("bky_bg_on_board_bread_01")); }
            if (!globalVariables.TexLib.Contains("bky_bg_on_board_bread_02"))
            { globalVariables.TexLib.Add("bky_bg_on_board_bread_02", globalVariables.ResMan.LoadTexture("bky_bg_on_board_bread_02")); }
            if (!globalVariables.TexLib.Contains("bky_bg_on_board_bread_03"))
            { globalVariables.TexLib.Add("bky_bg_on_board_bread_03", globalVariables.ResMan.LoadTexture("bky_bg_on_board_bread_03")); }
            if (!globalVariables.TexLib.Contains("bky_bg_on_board_bread_04"))
            { globalVariables.TexLib.Add("bky_bg_on_board_bread_04", globalVariables.ResMan.LoadTexture("bky_bg_on_board_bread_04")); }
            if (!globalVariables.TexLib.Contains("bky_bg_bun_choco_sprinkle"))
            { globalVariables.TexLib.Add("bky_bg_bun_choco_sprinkle", globalVariables.ResMan.LoadTexture("bky_bg_bun_choco_sprinkle")); }
            if (!globalVariables.TexLib.Contains("bky_bg_bun_cinnamon"))
            { globalVariables.TexLib.Add("bky_bg_bun_cinnamon", globalVariables.ResMan.LoadTexture("bky_bg_bun_cinnamon")); }
            if (!globalVariables.TexLib.Contains("bky_bg_bun_rainbow_sprinkle"))
            { globalVariables.TexLib.Add("bky_bg_bun_rainbow_sprinkle", globalVariables.ResMan.LoadTexture("bky_bg_bun_rainbow_sprinkle")); }
            if (!globalVariables.TexLib.Contains("bky_bg_bun_sugar"))
            { globalVariables.TexLib.Add("bky_bg_bun_sugar", globalVariables.ResMan.LoadTexture("bky_bg_bun_sugar")); }
            // Among the anim textures, only the sprinkle ones have tags in fetchTag.
            if (!globalVariables.TexLib.Contains("bky_anim_cake_choco_sprinkle"))
            { globalVariables.TexLib.Add("bky_anim_cake_choco_sprinkle", globalVariables.ResMan.LoadTexture("bky_anim_cake_choco_sprinkle")); }
            if (!globalVariables.TexLib.Contains("bky_anim_cake_rainbow_sprinkle"))
            { globalVariables.TexLib.Add("bky_anim_cake_rainbow_sprinkle", globalVariables.ResMan.LoadTexture("bky_anim_cake_rainbow_sprinkle")); }
            if (!globalVariables.TexLib.Contains("bky_anim_cookie_choco_sprinkle"))
            { globalVariables.TexLib.Add("bky_anim_cookie_choco_sprinkle", globalVariables.ResMan.LoadTexture("bky_anim_cookie_choco_sprinkle")); }
            if (!globalVariables.TexLib.Contains("bky_anim_cookie_rainbow_sprinkle"))
            { globalVariables.TexLib.Add("bky_anim_cookie_rainbow_sprinkle", globalVariables.ResMan.LoadTexture("bky_anim_cookie_rainbow_sprinkle")); }
            if (!globalVariables.TexLib.Contains("bky_anim_donut_choco_sprinkle"))
            { globalVariables.TexLib.Add("bky_anim_donut_choco_sprinkle", globalVariables.ResMan.LoadTexture("bky_anim_donut_choco_sprinkle")); }
            if (!globalVariables.TexLib.Contains("bky_anim_donut_cinnamon"))
            { globalVariables.TexLib.Add("bky_anim_donut_cinnamon", globalVariables.ResMan.LoadTexture("bky_anim_donut_cinnamon")); }
            if (!globalVariables.TexLib.Contains("bky_anim_donut_rainbow_sprinkle"))
            { globalVariables.TexLib.Add("bky_anim_donut_rainbow_sprinkle", globalVariables.ResMan.LoadTexture("bky_anim_donut_rainbow_sprinkle")); }
            if (!globalVariables.TexLib.Contains("bky_anim_donut_sugar"))
            { globalVariables.TexLib.Add("bky_anim_donut_sugar", globalVariables.ResMan.LoadTexture("bky_anim_donut_sugar")); }
            if (!globalVariables.TexLib.Contains("bky_anim_ftoast_cinnamon"))
            { globalVariables.TexLib.Add("bky_anim_ftoast_cinnamon", globalVariables.ResMan.LoadTexture("bky_anim_ftoast_cinnamon")); }
            if (!globalVariables.TexLib.Contains("bky_anim_ftoast_strawberries"))
            { globalVariables.TexLib.Add("bky_anim_ftoast_strawberries", globalVariables.ResMan.LoadTexture("bky_anim_ftoast_strawberries")); }
            if (!globalVariables.TexLib.Contains("bky_anim_ftoast_sugar"))
            { globalVariables.TexLib.Add("bky_anim_ftoast_sugar", globalVariables.ResMan.LoadTexture("bky_anim_ftoast_sugar")); }
            if (!globalVariables.TexLib.Contains("bky_anim_pancake_butter"))
            { globalVariables.TexLib.Add("bky_anim_pancake_butter", globalVariables.ResMan.LoadTexture("bky_anim_pancake_butter")); }
            if (!globalVariables.TexLib.Contains("bky_bg_bread_baked"))
            { globalVariables.TexLib.Add("bky_bg_bread_baked", globalVariables.ResMan.LoadTexture("bky_bg_bread_baked")); }
            if (!globalVariables.TexLib.Contains("bky_bg_bread_raw"))
            { globalVariables.TexLib.Add("bky_bg_bread_raw", globalVariables.ResMan.LoadTexture("bky_bg_bread_raw")); }
            if (!globalVariables.TexLib.Contains("bky_bg_bread_slice"))
            { globalVariables.TexLib.Add("bky_bg_bread_slice", globalVariables.ResMan.LoadTexture("bky_bg_bread_slice")); }
            if (!globalVariables.TexLib.Contains("bky_bg_bun_baked"))
            { globalVariables.TexLib.Add("bky_bg_bun_baked", globalVariables.ResMan.LoadTexture("bky_bg_bun_baked")); }
            if (!globalVariables.TexLib.Contains("bky_bg_bun_raw"))
            { globalVariables.TexLib.Add("bky_bg_bun_raw", globalVariables.ResMan.LoadTexture("bky_bg_bun_raw")); }
            if (!globalVariables.TexLib.Contains("bky_bg_cake_baked"))
            { globalVariables.TexLib.Add("bky_bg_cake_baked", globalVariables.ResMan.LoadTexture("bky_bg_cake_baked")); }
            if (!globalVariables.TexLib.Contains("bky_bg_cake_baked_b"))
            { globalVariables.TexLib.Add("bky_bg_cake_baked_b", globalVariables.ResMan.LoadTexture("bky_bg_cake_baked_b")); }
            if (!globalVariables.TexLib.Contains("bky_bg_cake_raw"))
            { globalVariables.TexLib.Add("bky_bg_cake_raw", globalVariables.ResMan.LoadTexture("bky_bg_cake_raw")); }
            if (!globalVariables.TexLib.Contains("bky_bg_cone_baked"))
            { globalVariables.TexLib.Add("bky_bg_cone_baked", globalVariables.ResMan.LoadTexture("bky_bg_cone_baked")); }
            if (!globalVariables.TexLib.Contains("bky_bg_cone_raw"))
            { globalVariables.TexLib.Add("bky_bg_cone_raw", globalVariables.ResMan.LoadTexture("bky_bg_cone_raw")); }
            if (!globalVariables.TexLib.Contains("bky_bg_cookie_baked"))
            { globalVariables.TexLib.Add("bky_bg_cookie_baked", globalVariables.ResMan.LoadTexture("bky_bg_cookie_baked")); }
            if (!globalVariables.TexLib.Contains("bky_bg_cookie_baked_b"))
            { globalVariables.TexLib.Add("bky_bg_cookie_baked_b", globalVariables.ResMan.LoadTexture("bky_bg_cookie_baked_b")); }
            if (!globalVariables.TexLib.Contains("bky_bg_cookie_raw"))
            { globalVariables.TexLib.Add("bky_bg_cookie_raw", globalVariables.ResMan.LoadTexture("bky_bg_cookie_raw")); }
            if (!globalVariables.TexLib.Contains("bky_bg_donut_baked"))
            { globalVariables.TexLib.Add("bky_bg_donut_baked", globalVariables.ResMan.LoadTexture("bky_bg_donut_baked")); }
            if (!globalVariables.TexLib.Contains("bky_bg_donut_raw"))
            { globalVariables.TexLib.Add("bky_bg_donut_raw", globalVariables.ResMan.LoadTexture("bky_bg_donut_raw")); }
            if (!globalVariables.TexLib.Contains("bky_bg_drink_cocoa"))
            { globalVariables.TexLib.Add("bky_bg_drink_cocoa", globalVariables.ResMan.LoadTexture("bky_bg_drink_cocoa")); }
            if (!globalVariables.TexLib.Contains("bky_bg_drink_coffee"))
            { globalVariables.TexLib.Add("bky_bg_drink_coffee", globalVariables.ResMan.LoadTexture("bky_bg_drink_coffee")); }
            if (!globalVariables.TexLib.Contains("bky_bg_drink_tea"))
            { globalVariables.TexLib.Add("bky_bg_drink_tea", globalVariables.ResMan.LoadTexture("bky_bg_drink_tea")); }
            if (!globalVariables.TexLib.Contains("bky_bg_french_toast"))
            { globalVariables.TexLib.Add("bky_bg_french_toast", globalVariables.ResMan.LoadTexture("bky_bg_french_toast")); }
            if (!globalVariables.TexLib.Contains("bky_bg_fr_toast_fried"))
            { globalVariables.TexLib.Add("bky_bg_fr_toast_fried", globalVariables.ResMan.LoadTexture("bky_bg_fr_toast_fried")); }
            if (!globalVariables.TexLib.Contains("bky_bg_fr_toast_fried_cursor"))
            { globalVariables.TexLib.Add("bky_bg_fr_toast_fried_cursor", globalVariables.ResMan.LoadTexture("bky_bg_fr_toast_fried_cursor")); }
            if (!globalVariables.TexLib.Contains("bky_bg_fr_toast_raw"))
            { globalVariables.TexLib.Add("bky_bg_fr_toast_raw", globalVariables.ResMan.LoadTexture("bky_bg_fr_toast_raw")); }
            if (!globalVariables.TexLib.Contains("bky_bg_fr_toast_raw_cursor"))
            { globalVariables.TexLib.Add("bky_bg_fr_toast_raw_cursor", globalVariables.ResMan.LoadTexture("bky_bg_fr_toast_raw_cursor")); }
            if (!globalVariables.TexLib.Contains("bky_bg_pancake_baked"))
            { globalVariables.TexLib.Add("bky_bg_pancake_baked", globalVariables.ResMan.LoadTexture("bky_bg_pancake_baked")); }
            if (!globalVariables.TexLib.Contains("bky_bg_pancake_baked_b"))
            { globalVariables.TexLib.Add("bky_bg_pancake_baked_b", globalVariables.ResMan.LoadTexture("bky_bg_pancake_baked_b")); }
            if (!globalVariables.TexLib.Contains("bky_bg_pancake_raw"))
            { globalVariables.TexLib.Add("bky_bg_pancake_raw", globalVariables.ResMan.LoadTexture("bky_bg_pancake_raw")); }
            // Most of these con textures map to flavour or colour tags in fetchTag. Several map to
            // the same tag, for example the cake, cone and cookie chocolate textures all give
            // "choco".
            if (!globalVariables.TexLib.Contains("bky_con_bun_blue_glaze"))
            { globalVariables.TexLib.Add("bky_con_bun_blue_glaze", globalVariables.ResMan.LoadTexture("bky_con_bun_blue_glaze")); }
            if (!globalVariables.TexLib.Contains("bky_con_bun_cream_glaze"))
            { globalVariables.TexLib.Add("bky_con_bun_cream_glaze", globalVariables.ResMan.LoadTexture("bky_con_bun_cream_glaze")); }
            if (!globalVariables.TexLib.Contains("bky_con_bun_pink_glaze"))
            { globalVariables.TexLib.Add("bky_con_bun_pink_glaze", globalVariables.ResMan.LoadTexture("bky_con_bun_pink_glaze")); }
            if (!globalVariables.TexLib.Contains("bky_con_cake_berries"))
            { globalVariables.TexLib.Add("bky_con_cake_berries", globalVariables.ResMan.LoadTexture("bky_con_cake_berries")); }
            if (!globalVariables.TexLib.Contains("bky_con_cake_blue_icing"))
            { globalVariables.TexLib.Add("bky_con_cake_blue_icing", globalVariables.ResMan.LoadTexture("bky_con_cake_blue_icing")); }
            if (!globalVariables.TexLib.Contains("bky_con_cake_choco"))
            { globalVariables.TexLib.Add("bky_con_cake_choco", globalVariables.ResMan.LoadTexture("bky_con_cake_choco")); }
            if (!globalVariables.TexLib.Contains("bky_con_cake_cream"))
            { globalVariables.TexLib.Add("bky_con_cake_cream", globalVariables.ResMan.LoadTexture("bky_con_cake_cream")); }
            if (!globalVariables.TexLib.Contains("bky_con_cake_cream_icing"))
            { globalVariables.TexLib.Add("bky_con_cake_cream_icing", globalVariables.ResMan.LoadTexture("bky_con_cake_cream_icing")); }
            if (!globalVariables.TexLib.Contains("bky_con_cake_jam"))
            { globalVariables.TexLib.Add("bky_con_cake_jam", globalVariables.ResMan.LoadTexture("bky_con_cake_jam")); }
            if (!globalVariables.TexLib.Contains("bky_con_cake_lemon"))
            { globalVariables.TexLib.Add("bky_con_cake_lemon", globalVariables.ResMan.LoadTexture("bky_con_cake_lemon")); }
            if (!globalVariables.TexLib.Contains("bky_con_cake_pink_icing"))
            { globalVariables.TexLib.Add("bky_con_cake_pink_icing", globalVariables.ResMan.LoadTexture("bky_con_cake_pink_icing")); }
            if (!globalVariables.TexLib.Contains("bky_con_cone_choco"))
            { globalVariables.TexLib.Add("bky_con_cone_choco", globalVariables.ResMan.LoadTexture("bky_con_cone_choco")); }
            if (!globalVariables.TexLib.Contains("bky_con_cone_cream"))
            { globalVariables.TexLib.Add("bky_con_cone_cream", globalVariables.ResMan.LoadTexture("bky_con_cone_cream")); }
            if (!globalVariables.TexLib.Contains("bky_con_cone_lemon"))
            { globalVariables.TexLib.Add("bky_con_cone_lemon", globalVariables.ResMan.LoadTexture("bky_con_cone_lemon")); }
            if (!globalVariables.TexLib.Contains("bky_con_cone_jam"))
            { globalVariables.TexLib.Add("bky_con_cone_jam", globalVariables.ResMan.LoadTexture("bky_con_cone_jam")); }
            if (!globalVariables.TexLib.Contains("bky_con_cookie_blue_icing"))
            { globalVariables.TexLib.Add("bky_con_cookie_blue_icing", globalVariables.ResMan.LoadTexture("bky_con_cookie_blue_icing")); }
            if (!globalVariables.TexLib.Contains("bky_con_cookie_choco"))
            { globalVariables.TexLib.Add("bky_con_cookie_choco", globalVariables.ResMan.LoadTexture("bky_con_cookie_choco")); }
            if (!globalVariables.TexLib.Contains("bky_con_cookie_cream_icing"))
            { globalVariables.TexLib.Add("bky_con_cookie_cream_icing", globalVariables.ResMan.LoadTexture("bky_con_cookie_cream_icing")); }
            if (!globalVariables.TexLib.Contains("bky_con_cookie_jam"))
            { globalVariables.TexLib.Add("bky_con_cookie_jam", globalVariables.ResMan.LoadTexture("bky_con_cookie_jam")); }
            if (!globalVariables.TexLib.Contains("bky_con_cookie_lemon"))
            { globalVariables.TexLib.Add("bky_con_cookie_lemon", globalVariables.ResMan.LoadTexture("bky_con_cookie_lemon")); }
            if (!globalVariables.TexLib.Contains("bky_con_cookie_pink_icing"))
            { globalVariables.TexLib.Add("bky_con_cookie_pink_icing", globalVariables.ResMan.LoadTexture("bky_con_cookie_pink_icing")); }
            if (!globalVariables.TexLib.Contains("bky_con_donut_blue"))
            { globalVariables.TexLib.Add("bky_con_donut_blue", globalVariables.ResMan.LoadTexture("bky_con_donut_blue")); }
            if (!globalVariables.TexLib.Contains("bky_con_donut_cream"))
            { globalVariables.TexLib.Add("bky_con_donut_cream", globalVariables.ResMan.LoadTexture("bky_con_donut_cream")); }
            if (!globalVariables.TexLib.Contains("bky_con_donut_pink"))
            { globalVariables.TexLib.Add("bky_con_donut_pink", globalVariables.ResMan.LoadTexture("bky_con_donut_pink")); }
            if (!globalVariables.TexLib.Contains("bky_con_drink_cream"))
            { globalVariables.TexLib.Add("bky_con_drink_cream", globalVariables.ResMan.LoadTexture("bky_con_drink_cream")); }
            if (!globalVariables.TexLib.Contains("bky_con_ftoast_berries"))
            { globalVariables.TexLib.Add("bky_con_ftoast_berries", globalVariables.ResMan.LoadTexture("bky_con_ftoast_berries")); }
            if (!globalVariables.TexLib.Contains("bky_con_ftoast_butter"))
            { globalVariables.TexLib.Add("bky_con_ftoast_butter", globalVariables.ResMan.LoadTexture("bky_con_ftoast_butter")); }
            if (!globalVariables.TexLib.Contains("bky_con_ftoast_cream"))
            { globalVariables.TexLib.Add("bky_con_ftoast_cream", globalVariables.ResMan.LoadTexture("bky_con_ftoast_cream")); }
            if (!globalVariables.TexLib.Contains("bky_con_ftoast_jam"))
            { globalVariables.TexLib.Add("bky_con_ftoast_jam", globalVariables.ResMan.LoadTexture("bky_con_ftoast_jam")); }
            if (!globalVariables.TexLib.Contains("bky_con_pancake_berries"))
            { globalVariables.TexLib.Add("bky_con_pancake_berries", globalVariables.ResMan.LoadTexture("bky_con_pancake_berries")); }
            if (!globalVariables.TexLib.Contains("bky_con_pancake_cream"))
            { globalVariables.TexLib.Add("bky_con_pancake_cream", globalVariables.ResMan.LoadTexture("bky_con_pancake_cream")); }
            if (!globalVariables.TexLib.Contains("bky_con_pancake_syrup"))
            { globalVariables.TexLib.Add("bky_con_pancake_syrup", globalVariables.ResMan.LoadTexture("bky_con_pancake_syrup")); }
            if (!globalVariables.TexLib.Contains("bky_con_batter"))
            { globalVariables.TexLib.Add("bky_con_batter", globalVariables.ResMan.LoadTexture("bky_con_batter")); }
            if (!globalVariables.TexLib.Contains("bky_con_blue_glaze"))
            { globalVariables.TexLib.Add("bky_con_blue_glaze", globalVariables.ResMan.LoadTexture("bky_con_blue_glaze")); }
            if (!globalVariables.TexLib.Contains("bky_con_butter"))
            { globalVariables.TexLib.Add("bky_con_butter", globalVariables.ResMan.LoadTexture("bky_con_butter")); }
            if (!globalVariables.TexLib.Contains("bky_con_choco_ganache"))
            { globalVariables.TexLib.Add("bky_con_choco_ganache", globalVariables.ResMan.LoadTexture("bky_con_choco_ganache")); }
            if (!globalVariables.TexLib.Contains("bky_con_choco_sprinkle"))
            { globalVariables.TexLib.Add("bky_con_choco_sprinkle", globalVariables.ResMan.LoadTexture("bky_con_choco_sprinkle")); }
            if (!globalVariables.TexLib.Contains("bky_con_cinnamon"))
            { globalVariables.TexLib.Add("bky_con_cinnamon", globalVariables.ResMan.LoadTexture("bky_con_cinnamon")); }
            if (!globalVariables.TexLib.Contains("bky_con_cream_glaze"))
            { globalVariables.TexLib.Add("bky_con_cream_glaze", globalVariables.ResMan.LoadTexture("bky_con_cream_glaze")); }
            if (!globalVariables.TexLib.Contains("bky_con_jam"))
            { globalVariables.TexLib.Add("bky_con_jam", globalVariables.ResMan.LoadTexture("bky_con_jam")); }
            if (!globalVariables.TexLib.Contains("bky_con_lemon_curd"))
            { globalVariables.TexLib.Add("bky_con_lemon_curd", globalVariables.ResMan.LoadTexture("bky_con_lemon_curd")); }
            if (!globalVariables.TexLib.Contains("bky_con_maple_syrup"))
            { globalVariables.TexLib.Add("bky_con_maple_syrup", globalVariables.ResMan.LoadTexture("bky_con_maple_syrup")); }
            if (!globalVariables.TexLib.Contains("bky_con_pink_glaze"))
            { globalVariables.TexLib.Add("bky_con_pink_glaze", globalVariables.ResMan.LoadTexture("bky_con_pink_glaze")); }
            if (!globalVariables.TexLib.Contains("bky_con_rainbow_sprinkle"))
            { globalVariables.TexLib.Add("bky_con_rainbow_sprinkle", globalVariables.ResMan.LoadTexture("bky_con_rainbow_sprinkle")); }
            if (!globalVariables.TexLib.Contains("bky_con_strawberries"))
            { globalVariables.TexLib.Add("bky_con_strawberries", globalVariables.ResMan.LoadTexture("bky_con_strawberries")); }
            if (!globalVariables.TexLib.Contains("bky_con_sugar"))
            { globalVariables.TexLib.Add("bky_con_sugar", globalVariables.ResMan.LoadTexture("bky_con_sugar")); }
            if (!globalVariables.TexLib.Contains("bky_con_whipped_cream"))
            { globalVariables.TexLib.Add("bky_con_whipped_cream", globalVariables.ResMan.LoadTexture("bky_con_whipped_cream")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_blue_glaze"))
            { globalVariables.TexLib.Add("bky_cursor_blue_glaze", globalVariables.ResMan.LoadTexture("bky_cursor_blue_glaze")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_butter"))
            { globalVariables.TexLib.Add("bky_cursor_butter", globalVariables.ResMan.LoadTexture("bky_cursor_butter")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_choco_ganache"))
            { globalVariables.TexLib.Add("bky_cursor_choco_ganache", globalVariables.ResMan.LoadTexture("bky_cursor_choco_ganache")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_choco_sprinkle"))
            { globalVariables.TexLib.Add("bky_cursor_choco_sprinkle", globalVariables.ResMan.LoadTexture("bky_cursor_choco_sprinkle")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_cinnamon"))
            { globalVariables.TexLib.Add("bky_cursor_cinnamon", globalVariables.ResMan.LoadTexture("bky_cursor_cinnamon")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_cookie_treat"))
            { globalVariables.TexLib.Add("bky_cursor_cookie_treat", globalVariables.ResMan.LoadTexture("bky_cursor_cookie_treat")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_cream_glaze"))
            { globalVariables.TexLib.Add("bky_cursor_cream_glaze", globalVariables.ResMan.LoadTexture("bky_cursor_cream_glaze")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_jam"))
            { globalVariables.TexLib.Add("bky_cursor_jam", globalVariables.ResMan.LoadTexture("bky_cursor_jam")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_knife"))
            { globalVariables.TexLib.Add("bky_cursor_knife", globalVariables.ResMan.LoadTexture("bky_cursor_knife")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_lemon"))
            { globalVariables.TexLib.Add("bky_cursor_lemon", globalVariables.ResMan.LoadTexture("bky_cursor_lemon")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_maple_syrup"))
            { globalVariables.TexLib.Add("bky_cursor_maple_syrup", globalVariables.ResMan.LoadTexture("bky_cursor_maple_syrup")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_pink_glaze"))
            { globalVariables.TexLib.Add("bky_cursor_pink_glaze", globalVariables.ResMan.LoadTexture("bky_cursor_pink_glaze")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_rainbow_sprinkle"))
            { globalVariables.TexLib.Add("bky_cursor_rainbow_sprinkle", globalVariables.ResMan.LoadTexture("bky_cursor_rainbow_sprinkle")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_strawberry"))
            { globalVariables.TexLib.Add("bky_cursor_strawberry", globalVariables.ResMan.LoadTexture("bky_cursor_strawberry")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_sugar"))
            { globalVariables.TexLib.Add("bky_cursor_sugar", globalVariables.ResMan.LoadTexture("bky_cursor_sugar")); }
            if (!globalVariables.TexLib.Contains("bky_cursor_whipped_cream"))
            { globalVariables.TexLib.Add("bky_cursor_whipped_cream", globalVariables.ResMan.LoadTexture("bky_cursor_whipped_cream")); }
        } //CacheTextures
        #endregion
        #region state methods
        /// <summary>
        /// Initialize the scene. Sets the variables used in this class to the correct objects in the scene.
        /// </summary>
        private void Init(bool enterLayout)
        {
            // Clearing elementList and reloading it from the layout file replaces every control
            // sprite object. bindSprites must run right after this, or the fields would still
            // point at the discarded sprites.
            elementList.Clear();
			loadSpritesFromXML(sceneName);
			
			bindSprites();

			// If debug mode was on, it is switched off and on again so that whatever the DebugMode
			// assignment does is applied again to the newly loaded sprites.
			if(DebugMode)
			{
				DebugMode = false;
				DebugMode = true;
			}
			
			// With enterLayout the scene stays in Layout, where Update runs no item logic.
			// Otherwise debug mode is cleared and State returns to Init, so the next Update
			// reloads the items and fades in again.
			if (enterLayout) { State = SceneState.Layout; }
            else { DebugMode = false; State = SceneState.Init; }
        }
        //Init
        public override void Restart()
        {
            // Reset to 0 to match the Init state in Update, which selects Items[0].
            itemIndex = 0;
            Init(false);
            base.Restart();
        }
        /// <summary>
        /// Called by main to tell the scene to goto the state for pre-FadeOut processing.
        /// </summary>
        public void FadeOut()
        {
            // The overlay fades in over 500 ms to cover the scene. Update's FadeOut case waits for
            // IsFadedIn and then moves to ChangeScene.
            blackOverlay.Visible = false;
			blackOverlay.Z = 0;
            blackOverlay.FadeIn(500);
            State = SceneState.FadeOut;
        }//FadeOut
        /// <summary>
        /// Every check is a separate if and not an else-if, so each sprite is compared with all
        /// names. If two sprites share a name, the later one in elementList wins. A name with no
        /// match leaves its field unchanged.
        /// </summary>
        private void bindSprites()
        {
            foreach (Sprite sprite in elementList)
            {
                if (sprite.VariableName == "sprite0") { sprite0 = sprite; }
                if (sprite.VariableName == "toolTip") { toolTip = sprite; }
                if (sprite.VariableName == "statusLabel") { statusLabel = sprite; }
                if (sprite.VariableName == "currentItemName") { currentItemName = sprite; }
                if (sprite.VariableName == "currentItemImages") { currentItemImages = sprite; }
                if (sprite.VariableName == "renameCursor") { renameCursor = sprite; }
                if (sprite.VariableName == "saveAllToXMLButton") { saveAllToXMLButton = sprite; }
                if (sprite.VariableName == "label1") { label1 = sprite; }
                if (sprite.VariableName == "currentItemIndexLabel") { currentItemIndexLabel = sprite; }
                if (sprite.VariableName == "renameButton") { renameButton = sprite; }
                if (sprite.VariableName == "copyToNewButton") { copyToNewButton = sprite; }
                if (sprite.VariableName == "newItemButton") { newItemButton = sprite; }
                if (sprite.VariableName == "addImageButton") { addImageButton = sprite; }
                if (sprite.VariableName == "selectImageButton") { selectImageButton = sprite; }
                if (sprite.VariableName == "label2") { label2 = sprite; }
                if (sprite.VariableName == "copyToItemsButton") { copyToItemsButton = sprite; }
                if (sprite.VariableName == "previousItemButton") { previousItemButton = sprite; }
                if (sprite.VariableName == "nextItemButton") { nextItemButton = sprite; }
                if (sprite.VariableName == "saveMarker") { saveMarker = sprite; }
                if (sprite.VariableName == "deleteItemButton") { deleteItemButton = sprite; }
                if (sprite.VariableName == "autoRenameButton") { autoRenameButton = sprite; }
                if (sprite.VariableName == "deleteSelectedImageButton") { deleteSelectedImageButton = sprite; }
                if (sprite.VariableName == "copySelectedImageButton") { copySelectedImageButton = sprite; }
                if (sprite.VariableName == "sortItemsButton") { sortItemsButton = sprite; }
            }
        }
        public override void Update(GameTime gameTime)
        {
            // The overlay is updated here directly because it is not one of the layout sprites
            // handled by the base update.
            blackOverlay.Update(gameTime);
            	
			// These label texts are rewritten on every frame in every state, so a status message
			// set by an input handler appears on the next frame.
			toolTip.Text = toolTipText;
			statusLabel.Text = "Status: " + statusLabelText;
            // Skipped on the very first Update, before the Init case below has selected an item.
            if (currentItem != null)
            {
                currentItemName.Text = "Current Item Name: " + currentItem.Name;
                // The image list is rebuilt from scratch every frame, one line per layer, with the
                // texture name and the Vector2 offset. For two layers with currentImageIndex 1,
                // only the second line gets " *" after its offset.
                currentItemImages.Text = "Current Item Images: " + Environment.NewLine;
                for (int i = 0; i < currentItem.Images.Count; i++)
                {
                    Texture2D textureImage = currentItem.Images[i];
                    string offsetString = currentItem.GetOffset(i).ToString();
                    if (i == currentImageIndex) { offsetString += " *"; }
                    currentItemImages.Text += string.Format("Texture Name: {0} Offset: {1}{2}", globalVariables.TexLib.GetTextureName(textureImage), offsetString, Environment.NewLine);
                }
            }

            switch (State)
            {
                case SceneState.Init:
                    // Loads Items from XML and selects Items[0], so the collection needs at least
                    // one item at this point. itemIndex is not changed here.
                    globalVariables.LoadItemsFromXML();
                    currentImageIndex = 0;
                    currentItem = globalVariables.Items[0];
                    statusLabelText = "Items loaded from XML";
                    renameCursor.Visible = false;
                    renameButton.Text = "Rename";
                    blackOverlay.Visible = true;
                    blackOverlay.Z = 0;
                    // The overlay starts fully visible and fades out over 500 ms to reveal the
                    // scene.
                    blackOverlay.FadeOut(500);
                    State = SceneState.FadeIn;
                    break;
                case SceneState.FadeIn:
                    // After the fade is complete the overlay is hidden and moved to Z 1, and
                    // editing begins in the Scene state.
                    if (blackOverlay.IsFadedOut)
                    {
                        blackOverlay.Z = 1;
                        blackOverlay.Visible = false;
                        State = SceneState.Scene;
                    }
                    break;
                case SceneState.Scene:
                    saveMarker.Text = "*";
                    // A result of -1 means currentItem is a new item or a copy that is not in
                    // Items yet. Only such items show the layer-editing buttons and the
                    // add-to-Items button. Items already in the collection offer only copy-to-new
                    // and delete. Outside debug mode, clicks are assigned only to visible sprites,
                    // so these visibility flags also decide which buttons work.
                    if (globalVariables.Items.GetIndex(currentItem) != -1)
                    {
                        //item is already in Items
                        addImageButton.Visible = false;
                        copySelectedImageButton.Visible = false;
                        deleteSelectedImageButton.Visible = false;
                        renameButton.Visible = false;
                        copyToNewButton.Visible = true;
                        copyToItemsButton.Visible = false;
                        deleteItemButton.Visible = true;
                        autoRenameButton.Visible = false;
                        // The label shows the item's real position from GetIndex, not itemIndex.
                        currentItemIndexLabel.Text = globalVariables.Items.GetIndex(currentItem).ToString();
                    }
                    else 
                    {
                        //item is not in Items
                        addImageButton.Visible = true;
                        copySelectedImageButton.Visible = true;
                        deleteSelectedImageButton.Visible = true;
                        autoRenameButton.Visible = true;
                        renameButton.Visible = true;
                        deleteItemButton.Visible = false;
                        copyToNewButton.Visible = false;
                        copyToItemsButton.Visible = true;
                        currentItemIndexLabel.Text = "(new)";
                    }
                    break;
                case SceneState.Rename:
                    // The name is replaced every frame by the value GetTextInput returns, given
                    // the current name.
                    currentItem.Name = GetTextInput(currentItem.Name);
                    // X is the label's X plus the measured width of its whole text, including the
                    // "Current Item Name: " prefix, so the cursor sits just past the last
                    // character. Y stays where the layout placed the cursor.
                    renameCursor.Position = new Vector2(currentItemName.X + (currentItemName.Font.MeasureString(currentItemName.Text).X),renameCursor.Y);
                    // Milliseconds is the milliseconds part of the elapsed TimeSpan, so one very
                    // long frame counts only that part.
                    remainingCursorBlinkIntervalMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (remainingCursorBlinkIntervalMs <= 0)
                    {
                        // Flips visibility whenever the countdown reaches zero or less, then
                        // reloads the countdown.
                        if (renameCursor.Visible == false) { renameCursor.Visible = true; }
                        else { renameCursor.Visible = false; }
                        remainingCursorBlinkIntervalMs = cursorBlinkIntervalMs;
                    }
                    break;
                case SceneState.FadeOut:
                    // Waits until the overlay covering the scene has finished fading in before
                    // switching scenes.
                    if (blackOverlay.IsFadedIn)
                    {
                        State = SceneState.ChangeScene;
                    }
                    break;
                case SceneState.ChangeScene:
                    // Only MainMenu is handled. For any other stored state the scene stays in
                    // ChangeScene and does nothing.
                    if(nextGameState == Game1.GameState.MainMenu)
                    {
                        globalVariables.game.SceneMan.LoadScene("MainMenu");
                    }
                    break;
            }
            // The base update runs last, after the labels and the state logic for this frame.
            base.Update(gameTime);
        }
        //State.Update
        #endregion
        #region methods
        private string fetchTag(string textureName)
        {
            // Maps a texture key to a short tag used by autoRename. Several keys share one tag,
            // for example both baked cake variants give "cake". Any key without a case gives
            // "noTag", so the result is never empty.
            switch (textureName)
            {
                case "bky_bg_bread_baked":
                    return "bread";
                case "bky_bg_bread_raw":
                    return "breadDough";
                case "bky_bg_bread_slice":
                    return "breadSlice";
                case "bky_bg_bun_baked":
                    return "bun";
                case "bky_bg_bun_raw":
                    return "bunDough";
                case "bky_bg_cake_baked":
                case "bky_bg_cake_baked_b":
                    return "cake";
                case "bky_bg_cake_raw":
                    return "cakeDough";
                case "bky_bg_cone_baked":
                    return "cone";
                case "bky_bg_cone_raw":
                    return "coneDough";
                case "bky_bg_cookie_baked":
                case "bky_bg_cookie_baked_b":
                    return "cookie";
                case "bky_bg_cookie_raw":
                    return "cookieDough";
                case "bky_bg_donut_baked":
                    return "donut";
                case "bky_bg_donut_raw":
                    return "donutDough";
                case "bky_bg_drink_cocoa":
                    return "cocoa";
                case "bky_bg_drink_coffee":
                    return "coffee";
                case "bky_bg_drink_tea":
                    return "tea";
                case "bky_bg_pancake_baked":
                    return "pancake";
                case "bky_bg_pancake_raw":
                    return "pancakeDough";
                case "bky_con_bun_blue_glaze":
                case "bky_con_cake_blue_icing":
                case "bky_con_cookie_blue_icing":
                case "bky_con_donut_blue":
                    return "blue";
                case "bky_con_bun_cream_glaze":
                case "bky_con_cake_cream_icing":
                case "bky_con_cookie_cream_icing":
                case "bky_con_donut_cream":
                     return "cream";
                case "bky_con_pink_glaze":
                case "bky_con_cake_pink_icing":
                case "bky_con_cookie_pink_icing":
                case "bky_con_donut_pink":
                    return "pink";
                case "bky_con_cake_berries":
                    return "ber";
                case "bky_con_cake_choco":
                case "bky_con_cone_choco":
                case "bky_con_cookie_choco":
                    return "choco";
                case "bky_con_cake_cream":
                case "bky_con_cone_cream":
                case "bky_con_drink_cream":
                case "bky_con_ftoast_cream":
                    return "wcream";
                case "bky_con_cake_jam":
                case "bky_con_cookie_jam":
                case "bky_con_ftoast_jam":
                    return "jam";
                case "bky_con_cake_lemon":
                case "bky_con_cone_lemon":
                case "bky_con_cookie_lemon":
                    return "lemon";
                case "bky_bg_bun_choco_sprinkle":
                case "bky_anim_cake_choco_sprinkle":
                case "bky_anim_cookie_choco_sprinkle":
                case "bky_anim_donut_choco_sprinkle":
                    return "schoco";
                case "bky_bg_bun_rainbow_sprinkle":
                case "bky_anim_cake_rainbow_sprinkle":
                case "bky_anim_cookie_rainbow_sprinkle":
				case "bky_anim_donut_rainbow_sprinkle":
					return "rain";
                default: 
                    return "noTag";
            }
        }
        private void autoRename()
        {
            // Joins the tags of all layers in layer order into one camel-case name. The first tag
            // is used as it is, and each later tag gets an uppercase first letter. For example,
            // layers bky_bg_cake_baked, bky_con_cake_choco and bky_anim_cake_rainbow_sprinkle give
            // "cake" + "Choco" + "Rain" = "cakeChocoRain". An item with no images gets an empty
            // name.
            string newName = "";
            for (int i = 0; i < currentItem.Images.Count; i++)
            {
                string textureName = globalVariables.TexLib.GetTextureName(currentItem.Images[i]);
                if (i == 0) { newName += fetchTag(textureName); }
                else
                {
                    string tag = fetchTag(textureName);
                    // Every tag fetchTag returns is non-empty, so tag[0] always exists.
                    newName += char.ToUpper(tag[0]) + tag.Substring(1);
                }
            }
            currentItem.Name = newName;
        }
        public void ChangeTo(Game1.GameState nextState)
        {
            // Calls made while already fading out or changing scene are ignored, so the stored
            // target cannot be replaced mid-fade and the fade is not restarted.
            if (State != SceneState.FadeOut && State != SceneState.ChangeScene)
            {
                nextGameState = nextState;
                FadeOut();
            }
        }
        /// <summary>
        /// The button handlers below are separate ifs checked in a fixed order against the same
        /// currentItem. In debug mode no left-clicks are assigned to the layout sprites here.
        /// </summary>
        protected override void processMouseInput()
        {
            //Comapre to rectangles in 'elementList' to check for left-click
            if(!debugMode){ assignLeftClickToVisible(elementList); }
            //Compare to the rectangles here if it's seen that the 'left-clicked' may be repeated.
            //Or for any more fine-tuning applications. Then use .KeyCheckLeft(Rectangle) in the if statement.
            switch (State)
            {
                case SceneState.Scene:
                    // Sorting changes item positions, so the selection goes back to the first item
                    // and its base layer instead of keeping indices that no longer match.
                    if (sortItemsButton.Clicked)
                    {
                        globalVariables.Items.Sort();
                        currentImageIndex = 0;
                        itemIndex = 0;
                        currentItem = globalVariables.Items[0];
                    }
                    if(copySelectedImageButton.Clicked)
                    {
                        // Duplicates the selected layer, including its offset, as a new layer,
                        // then selects the index TopLayerIndex reports.
                        currentItem.AddImage(currentItem.Images[currentImageIndex], currentItem.ImageOffsets[currentImageIndex]);
                        currentImageIndex = currentItem.TopLayerIndex;
                    }
                    if (deleteSelectedImageButton.Clicked)
                    {
                        // With a selection above 0, the selection first moves down one and then
                        // the layer that was selected is removed. For example, selection 2 becomes
                        // 1 and layer 2 is deleted. At selection 0 the base layer is removed only
                        // when TopLayerIndex is not 0, so an item whose top layer index is 0 keeps
                        // its only image.
                        if (currentImageIndex > 0)
                        {
                            currentImageIndex--;
                            currentItem.DeleteImage(currentImageIndex + 1);
                        }
                        else if (currentItem.TopLayerIndex != 0) { currentItem.DeleteImage(currentImageIndex); }
                    }
                    if (autoRenameButton.Clicked)
                    {
                        autoRename();
                    }
                    if (deleteItemButton.Clicked)
                    {
                        // itemIndex is stepped back before the removal so it then points at the
                        // item before the removed one. With Items A, B, C and itemIndex 2,
                        // removing C shows B. Removing the first item keeps index 0, which then
                        // holds the former second item. Remove uses currentItem and not itemIndex,
                        // so the two must refer to the same item.
                        if (itemIndex > 0)
                        {
                            itemIndex--;
                        }
                        globalVariables.Items.Remove(currentItem);
                        statusLabelText = string.Format("Removed Item {0} from Items", currentItem.Name);
                        currentItem = globalVariables.Items[itemIndex];
                    }
                    if (previousItemButton.Clicked)
                    {
                        currentImageIndex = 0;
                        // Going back from the first item wraps to LastIndex, and moving forward
                        // from LastIndex wraps to 0. Both reset the layer selection to the base
                        // layer.
                        if (itemIndex <= 0)
                        {
                            itemIndex = globalVariables.Items.LastIndex;
                            currentItem = globalVariables.Items[itemIndex];
                        }
                        else
                        {
                            itemIndex--;
                            currentItem = globalVariables.Items[itemIndex];
                        }
                    }
                    if (nextItemButton.Clicked)
                    {
                        currentImageIndex = 0;
                        if (itemIndex >= globalVariables.Items.LastIndex)
                        {
                            itemIndex = 0;
                            currentItem = globalVariables.Items[itemIndex];
                        }
                        else
                        {
                            itemIndex++;
                            currentItem = globalVariables.Items[itemIndex];
                        }
                    }
                    // Enters Rename. From then on, the Rename case in Update feeds keyboard text
                    // into the name until Done or Enter.
                    if (renameButton.Clicked && currentItem != null)
                    {
                        renameButton.Text = "Done";
                        renameCursor.Visible = true;
                        State = SceneState.Rename;
                    }
                    if (copyToNewButton.Clicked && currentItem != null)
                    {
                        currentImageIndex = 0;
                        // The Item constructor builds a new instance that is not in Items, so the
                        // Scene state switches to the new-item buttons. itemIndex keeps its old
                        // value.
                        currentItem = new Item(currentItem);
                        statusLabelText = "Status: Item Copied to New";
                    }
                    if (addImageButton.Clicked)
                    {
                        // Looks up the library entry for currentItem.Image and adds it as a new
                        // layer, then selects that top layer so the mouse wheel can change its
                        // texture.
                        currentItem.AddImage(globalVariables.TexLib[globalVariables.TexLib.GetIndex(currentItem.Image)]);
                        currentImageIndex = currentItem.TopLayerIndex;
                    }
                    if (copyToItemsButton.Clicked)
                    {
                        try
                        {
                            // Items are keyed by Name. Any exception from Add is shown as the
                            // status text, and the selection and save marker stay unchanged.
                            globalVariables.Items.Add(currentItem.Name, currentItem);
                            statusLabelText = string.Format("Item '{0}' added to Items",currentItem.Name);
                            // itemIndex is synced to the new item's position so navigation
                            // continues from it.
                            itemIndex = globalVariables.Items.GetIndex(currentItem);
                            saveMarker.Visible = true;
                        }
                        catch (Exception e)
                        {
                            statusLabelText = e.Message;
                        }
                    }
                    if (saveAllToXMLButton.Clicked)
                    {
                        // Writes the whole collection, and the save marker is hidden because the
                        // collection now matches the file.
                        globalVariables.SaveItemsToXML();
                        saveMarker.Visible = false;
                        statusLabelText = "Items saved to XML";
                    }
                    if (selectImageButton.Clicked)
                    {
                        // Cycles the selected layer and wraps from the last layer back to 0, the
                        // same as Tab.
                        if (currentImageIndex >= currentItem.Images.Count - 1)
                        {
                            currentImageIndex = 0;
                        }
                        else { currentImageIndex++; }
                    }
                    if (newItemButton.Clicked)
                    {
                        // The placeholder name and TexLib[0] as the only image give a starting
                        // point that the wheel and the layer buttons then change.
                        currentItem = new Item("ItemName", globalVariables.TexLib[0]);
                        currentImageIndex = 0;
                        statusLabelText = "New Empty Item Created";
                    }
                    if (MouseWheelDown())
                    {
                        // Wheel down gives the selected layer the next texture in the library and
                        // wraps from LastIndex to 0. Wheel up goes back and wraps from 0 to
                        // LastIndex. For example, with LastIndex 9, a layer at index 9 moves to 0.
                        // Both directions cycle through every library entry.
                        int currentImageTextureIndex = globalVariables.TexLib.GetIndex(currentItem.Images[currentImageIndex]);
                        if (currentImageTextureIndex >= globalVariables.TexLib.LastIndex) { currentImageTextureIndex = 0; }
                        else currentImageTextureIndex++;
                        currentItem.SetImage(currentImageIndex,globalVariables.TexLib[currentImageTextureIndex]);
                        // SetCenterPoint is called again only when the base layer's texture
                        // changes.
                        if (currentImageIndex == 0) { currentItem.SetCenterPoint(); }
                    }
                    if (MouseWheelUp())
                    {
                        int currentImageTextureIndex = globalVariables.TexLib.GetIndex(currentItem.Images[currentImageIndex]);
                        if (currentImageTextureIndex <= 0) { currentImageTextureIndex = globalVariables.TexLib.LastIndex; }
                        else currentImageTextureIndex--;
                        currentItem.SetImage(currentImageIndex,globalVariables.TexLib[currentImageTextureIndex]);
                        if (currentImageIndex == 0) { currentItem.SetCenterPoint(); }
                    }
                    break;
                case SceneState.Rename:
                    // Either the Done button or Enter ends the rename and returns to Scene,
                    // keeping whatever name GetTextInput produced.
                    if (renameButton.Clicked ||KeyPressed(Keys.Enter))
                    {
                        renameCursor.Visible = false;
                        renameButton.Text = "Rename";
                        State = SceneState.Scene;
                    }
                    break;
            }
            // The base handler runs after the scene's own checks for this frame.
            base.processMouseInput();
        }
        private void drawPixel(SpriteBatch spriteBatch, Vector2 pos, int offsetX, int offsetY, Color color)
        {
            // Draws the 1x1 white texture tinted with the given colour at pos plus the pixel
            // offset, at layer depth 0.1.
            spriteBatch.Draw(globalVariables.TexLib["white1x1"],pos + new Vector2(offsetX,offsetY),null,color,0,Vector2.Zero,1f,SpriteEffects.None,0.1f);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
			// A five-pixel red plus is drawn at the viewport center, which is the same point the
			// item is drawn at, so layer offsets can be lined up against it.
			Vector2 center = new Vector2(gpu.Viewport.Width/2, gpu.Viewport.Height/2);
			drawPixel(spriteBatch, center, 0, 0, Color.Red);
			drawPixel(spriteBatch, center, -1, 0, Color.Red);
			drawPixel(spriteBatch, center, 1, 0, Color.Red);
			drawPixel(spriteBatch, center, 0, -1, Color.Red);
			drawPixel(spriteBatch, center, 0, 1, Color.Red);
            if (currentItem != null)
            {
                currentItem.Draw(spriteBatch, center, 0.9f, 2);
            }
            blackOverlay.Draw(spriteBatch);
            // The overlay is drawn before the layout sprites, and the layout is skipped while in
            // Init, so the controls appear only after the items have been loaded.
            if (State != SceneState.Init) { base.Draw(spriteBatch); }
        }//Draw
        #endregion
        #region keyboard
		protected override void processKeyboardInput()
		{
			// In debug mode only F1 is handled here. It switches between Layout and a normal
			// restart, and Escape still works.
			if(DebugMode)
			{
				if(KeyPressed(Keys.F1))
				{	
					if(State != SceneState.Layout)
					{
						Init(true);
						statusText = "Status: Init/Layout";
					}
					else
					{
						Init(false);
						statusText = "Status: Scene Restarted";
					}
				}
				
			}
			else
			{
				// Outside debug mode, F1 reloads the layout and restarts the scene from the Init
				// state.
				if(KeyPressed(Keys.F1))
				{
					Init(false);
					statusText = "Status: Scene Restarted";
				}
				// F2 does the same as the copy-to-new button: the new copy is not in Items until
				// it is added.
				if (KeyPressed(Keys.F2))
				{
					if (currentItem != null)
					{
						currentImageIndex = 0;
						currentItem = new Item(currentItem);
						statusLabelText = "Status: Item Copied to New";
					}
				}
				// Same as the new-item button, but the status text is left unchanged.
				if (KeyPressed(Keys.F3))
				{
					currentItem = new Item("ItemName", globalVariables.TexLib[0]);
					currentImageIndex = 0;
				}
				// Same as the add-image button. It works even for items already in Items, because
				// keys do not depend on button visibility.
				if (KeyPressed(Keys.F4))
				{
					currentItem.AddImage(globalVariables.TexLib[globalVariables.TexLib.GetIndex(currentItem.Image)]);
					currentImageIndex = currentItem.TopLayerIndex;
				}
				// Unlike the add-to-Items button, F5 does not update itemIndex or show the save
				// marker.
				if (KeyPressed(Keys.F5))
				{
                    try
                    {
                        globalVariables.Items.Add(currentItem.Name, currentItem);
                        statusLabelText = String.Format("Item '{0}' added to Items",currentItem.Name);
                    }
                    catch (Exception e)
                    {
                        statusLabelText = e.Message;
                    }
				}
				if (KeyPressed(Keys.F7))
				{
					globalVariables.SaveItemsToXML();
					statusLabelText = "Items saved to XML";
				}
				// Reloads Items and selects Items[0] without resetting itemIndex.
				if (KeyPressed(Keys.F8))
				{
					globalVariables.LoadItemsFromXML();
					currentImageIndex = 0;
					currentItem = globalVariables.Items[0];
					statusLabelText = "Items loaded from XML";
				}
                if (KeyPressed(Keys.F9))
                {
                    // Writes one line per item to absLog.txt on the desktop, each a C# statement
                    // that adds that item by name to orderMenu. For an item named cakeChoco the
                    // line is orderMenu.Add(globalVariables.Items["cakeChoco"]);.
                    String filename = "absLog.txt";
                    String filePath =Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), filename);
                    StreamWriter sw;
                    //Need to 'clear' or 'make new' the file
				    if (!File.Exists(filePath))
				    {
					    sw = new StreamWriter(filePath);
				    }
				    else
				    {
						//adding the FileStream handle will throw an error because the file can't be
						//opened multiple times and its already opened with AppendText
					    FileStream filestream = File.Open(filePath, FileMode.Create);
					    // Opening with FileMode.Create empties an existing file. Closing it before
					    // AppendText means the new writer starts on an empty file.
					    filestream.Close();
					    sw = File.AppendText(filePath);
				    }

                    foreach (Item item in globalVariables.Items)
                    {	
                        string line = string.Format("orderMenu.Add(globalVariables.Items[\"{0}\"]);",item.Name);
				        sw.WriteLine(line);
			        }
                    sw.Close();

                    statusText = "Status: Generated Item menu help code";
                }
				// PageUp moves forward through Items and wraps from LastIndex to 0. PageDown moves
				// back and wraps from 0 to LastIndex. Unlike the buttons, these do not reset the
				// layer selection.
				if (KeyPressed(Keys.PageUp))
				{
			
					if (itemIndex >= globalVariables.Items.LastIndex)
					{
						itemIndex = 0;
						currentItem = globalVariables.Items[itemIndex];
					}
					else
					{
						itemIndex++;
						currentItem = globalVariables.Items[itemIndex];
					}
				}
				if (KeyPressed(Keys.PageDown))
				{
			
					if (itemIndex <= 0)
					{
						itemIndex = globalVariables.Items.LastIndex;
						currentItem = globalVariables.Items[itemIndex];
					}
					else
					{
						itemIndex--;
						currentItem = globalVariables.Items[itemIndex];
					}
				}
				// Behaves like the delete button. It is ignored during Rename so that the Delete
				// key does not remove the item while a name is being typed.
				if (KeyPressed(Keys.Delete) && State != SceneState.Rename)
				{
					if (itemIndex > 0)
					{
						itemIndex--;
					}
                    globalVariables.Items.Remove(currentItem);
					statusLabelText = string.Format("Removed Item {0} from Items", currentItem.Name);
					currentItem = globalVariables.Items[itemIndex];
				}
				// While Space is held, the item is given to the mouse cursor every frame.
				// Otherwise it is cleared every frame, so releasing Space, or entering Rename,
				// drops it.
				if (KeyDown(Keys.Space) && State != SceneState.Rename)
				{
                    globalVariables.mouseCursor.HeldItem = currentItem;
				}
				else globalVariables.mouseCursor.ClearHeldItem();
				// Each arrow press moves the selected layer's offset by one unit. Up lowers Y and
				// Down raises it, so an offset of (3,5) becomes (3,4) after Up.
				if (KeyPressed(Keys.Left))
				{
					Vector2 offset = currentItem.GetOffset(currentImageIndex);
					offset.X--;
					currentItem.SetOffset(currentImageIndex,offset);
				}
				if (KeyPressed(Keys.Right))
				{
					Vector2 offset = currentItem.GetOffset(currentImageIndex);
					offset.X++;
					currentItem.SetOffset(currentImageIndex,offset);
				}
				if (KeyPressed(Keys.Up))
				{
					Vector2 offset = currentItem.GetOffset(currentImageIndex);
					offset.Y--;
					currentItem.SetOffset(currentImageIndex,offset);
				}
				if (KeyPressed(Keys.Down))
				{
					Vector2 offset = currentItem.GetOffset(currentImageIndex);
					offset.Y++;
					currentItem.SetOffset(currentImageIndex,offset);
				}
				// Cycles the selected layer and wraps from the last layer back to 0.
				if (KeyPressed(Keys.Tab))
				{
					if (currentImageIndex >= currentItem.Images.Count - 1)
					{
						currentImageIndex = 0;
					}
					else { currentImageIndex++; }
				}
			}
			// Escape works in both modes. It leaves debug mode and asks ChangeTo for the fade back
			// to the main menu.
			if (KeyPressed(Keys.Escape))
			{
				DebugMode = false;
				ChangeTo(Game1.GameState.MainMenu);
			}
			base.processKeyboardInput();
		}//processKeyboardInput
        #endregion keyboard
    }//ItemEditorScene
}//ABakingSuccess
