/*
 * Manages one serving plate in the bakery scene: the item on it, left clicks that place, combine,
 * swap or pick up items with the mouse cursor, and right clicks that serve a matching customer or
 * send dough to a free cooker. A valid combination whose topping has a known animation plays in
 * stages: ProcessClick stores the result and enters Animating, Update copies each animation frame
 * onto the top layer of a drawn copy, and the result is committed when the anim sprite stops.
 * While Animating, left clicks are ignored. bindSprites must run before Draw, Update or either
 * click handler, since all of them read the bound sprites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
    class Plate
    {
        /// <summary>
        /// Ready accepts left clicks; Animating lasts from a combination with an animation until
        /// Update sees the anim sprite stop.
        /// </summary>
        enum PlateState 
        {
            Ready, Animating
        }

        /// <summary>
        /// hotspot is the main click area and sets where the item is drawn; hotspotAdd is a second
        /// click area that updateHotspotAdd moves and resizes each frame; anim supplies the frames
        /// laid over the item while a combination plays.
        /// </summary>
        Sprite hotspot, hotspotAdd, anim;
        /// <summary>
        /// item is what the plate holds; newItem holds a combined result until its animation ends;
        /// animItem is the copy drawn during the animation, with its top layer replaced by the
        /// current frame.
        /// </summary>
        Item item, newItem, animItem;
        SoundEffectInstance pickUpSound;
		Global globalVariables; // to get the necessary resources (mouse cursor, sounds, combinations)
        /// <summary>
        /// Plate position, from 1 to 4; it picks the drawn item scale and the coordinates used for
        /// hotspotAdd.
        /// </summary>
        private int slot;
        private float itemScale;
        /// <summary>
        /// Layer of animItem that Update overwrites with each animation frame.
        /// </summary>
        private int animLayer;
        private PlateState State;
        private BakeryScene Bakery;
        #region Accessors
        /// <summary>
        /// False while a combination animation plays, which is the same condition ProcessClick uses
        /// to ignore clicks.
        /// </summary>
        public bool CanClick
        {
            get
            {
                if (State == PlateState.Ready)
                    return true;
                return false;
            }
        }

        public bool HasItem
        {
            get
            {
                if (item == null)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// True only when clicks are accepted and the item's name contains "cake", "coffee" or
        /// "cocoa", the same cases in which updateHotspotAdd gives hotspotAdd a usable size.
        /// </summary>
        public bool UseHotspotAdd
        {
            get
            {
                if (CanClick && (hasCake() || hasDrink()))
                    return true;
                return false;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sprites are not bound here, so bindSprites has to be called before the plate is drawn,
        /// updated or clicked.
        /// </summary>
        public Plate(Global globalVariables, int slot, BakeryScene Bakery)
        {
            this.globalVariables = globalVariables;
            item = null;
            newItem = null;
            this.slot = slot;
            // Needs slot to be set first, because the scale is chosen from it.
            setItemScale();
            State = PlateState.Ready;
            this.Bakery = Bakery;
        }

        /// <summary>
        /// Draws the item centred on the hotspot, with a depth slightly below the hotspot's Z. For
        /// a hotspot 86 wide and 48 high, the item is centred 43 right and 24 down from its
        /// position.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // During an animation only the copy is drawn and the early return hides item, which
            // still holds the plate's item from before the combination.
            if (State == PlateState.Animating && animItem != null)
            {
                animItem.Draw(spriteBatch, hotspot.Position + new Vector2(hotspot.Width / 2, hotspot.Height / 2), hotspot.Z - 0.03f, itemScale);
                return;
            }

            if (item != null)
                item.Draw(spriteBatch, hotspot.Position + new Vector2(hotspot.Width / 2, hotspot.Height / 2), hotspot.Z - 0.03f, itemScale);
        }

        /// <summary>
        /// Just sets the scale of the item on the plate (just visually)
        /// </summary>
        private void setItemScale()
        {
            // Slots 1 and 2 draw at full size and slots 3 and 4 at 0.9; any other slot leaves
            // itemScale at its default of 0.
            switch (slot)
            {
                case 1: // the biggest ones.
                case 2:
                    {
                        itemScale = 1;
                        break;
                    }
                case 3:
                case 4:
                    {
                        itemScale = 0.9f;
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears both the plate item and any pending combined result, but leaves State and
        /// animItem unchanged.
        /// </summary>
        public void Reset()
        {
            item = null;
            newItem = null;
        }

        public void bindSprites(Sprite hotspot, Sprite anim, Sprite hotspotAdd)
        {
            this.hotspot = hotspot;
            this.hotspotAdd = hotspotAdd;
            this.anim = anim;
        }

        /// <summary>
        /// The animation always replaces the item's top layer, which is the topping just added by
        /// the combination.
        /// </summary>
        private int getAnimLayer(Item animItem)
        {
            return animItem.TopLayerIndex;
        }

        /// <summary>
        /// Four animations are played in reverse and all others play once; the mode is chosen from
        /// the name of the animation that ProcessClick has just assigned.
        /// </summary>
        private void setAnimMode(string animName)
        {
            switch (animName)
            {
                case ("bky_anim_bun_blue_glaze"):
                case ("bky_anim_bun_cream_glaze"):
                case ("bky_anim_bun_pink_glaze"):
                case ("bky_anim_cake_jam"):
                    {
                        anim.AnimationMode = Sprite.AnimationModes.Backward;
                        break;
                    }
                default:
                    {
                        anim.AnimationMode = Sprite.AnimationModes.PlayOnce;
                        break;
                    }
            }
		}

        /// <summary>
        /// Finds the combined item's top-layer texture name and maps each "bky_con_" name to the
        /// animation that has the same suffix under "bky_anim_". The cream drink maps to
        /// "bky_drink_cream" instead. Any other name returns null, and ProcessClick then applies
        /// the combination at once with no animation.
        /// </summary>
        private List<Texture2D> getRelevantAnim(Item item)
        {
			string Result = globalVariables.TexLib.GetTextureName(item.Images[item.TopLayerIndex]);
			switch (Result) {
				case ("bky_con_bun_blue_glaze"):
					return globalVariables.TexLib.GetAnimation("bky_anim_bun_blue_glaze");
				case ("bky_con_bun_cream_glaze"):
					return globalVariables.TexLib.GetAnimation("bky_anim_bun_cream_glaze");
				case ("bky_con_bun_pink_glaze"):
					return globalVariables.TexLib.GetAnimation("bky_anim_bun_pink_glaze");
				case ("bky_con_cake_berries"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cake_berries");
				case ("bky_con_cake_blue_icing"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cake_blue_icing");
				case ("bky_con_cake_choco"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cake_choco");
				case ("bky_con_cake_cream"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cake_cream");
				case ("bky_con_cake_cream_icing"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cake_cream_icing");
				case ("bky_con_cake_jam"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cake_jam");
				case ("bky_con_cake_lemon"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cake_lemon");
				case ("bky_con_cake_pink_icing"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cake_pink_icing");
				case ("bky_con_cone_choco"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cone_choco");
				case ("bky_con_cone_cream"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cone_cream");
				case ("bky_con_cone_lemon"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cone_lemon");
				case ("bky_con_cone_jam"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cone_jam");
				case ("bky_con_cookie_blue_icing"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cookie_blue_icing");
				case ("bky_con_cookie_choco"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cookie_choco");
				case ("bky_con_cookie_cream_icing"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cookie_cream_icing");
				case ("bky_con_cookie_jam"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cookie_jam");
				case ("bky_con_cookie_lemon"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cookie_lemon");
				case ("bky_con_cookie_pink_icing"):
					return globalVariables.TexLib.GetAnimation("bky_anim_cookie_pink_icing");
				case ("bky_con_donut_blue"):
					return globalVariables.TexLib.GetAnimation("bky_anim_donut_blue");
				case ("bky_con_donut_cream"):
					return globalVariables.TexLib.GetAnimation("bky_anim_donut_cream");
				case ("bky_con_donut_pink"):
					return globalVariables.TexLib.GetAnimation("bky_anim_donut_pink");
				case ("bky_con_drink_cream"):
					return globalVariables.TexLib.GetAnimation("bky_drink_cream");
				case ("bky_con_ftoast_butter"):
					return globalVariables.TexLib.GetAnimation("bky_anim_ftoast_butter");
				case ("bky_con_ftoast_cream"):
					return globalVariables.TexLib.GetAnimation("bky_anim_ftoast_cream");
				case ("bky_con_ftoast_jam"):
					return globalVariables.TexLib.GetAnimation("bky_anim_ftoast_jam");
				case ("bky_con_ftoast_berries"):
					return globalVariables.TexLib.GetAnimation("bky_anim_ftoast_berries");
				case ("bky_con_pancake_syrup"):
					return globalVariables.TexLib.GetAnimation("bky_anim_pancake_syrup");
				case ("bky_con_pancake_berries"):
					return globalVariables.TexLib.GetAnimation("bky_anim_pancake_berries");
				case ("bky_con_pancake_cream"):
					return globalVariables.TexLib.GetAnimation("bky_anim_pancake_cream");
            }
            return null;
        }

        /// <summary>
        /// Uses the same top-layer texture name as getRelevantAnim and plays one sound for each
        /// topping group; names that match no case play nothing.
        /// </summary>
        private void playRelevantSound(Item item)
        {
			string Result = globalVariables.TexLib.GetTextureName(item.Images[item.TopLayerIndex]);
			switch (Result) {
				//"granules"
				case ("bky_bg_bun_sugar"):
				case ("bky_anim_donut_sugar"):
				case ("bky_anim_ftoast_sugar"):
				case ("bky_bg_bun_cinnamon"):
				case ("bky_anim_donut_cinnamon"):
				case ("bky_anim_ftoast_cinnamon"):
				case ("bky_bg_bun_choco_sprinkle"):
				case ("bky_bg_bun_rainbow_sprinkle"):
				case ("bky_anim_cake_choco_sprinkle"):
				case ("bky_anim_cake_rainbow_sprinkle"):
				case ("bky_anim_cookie_choco_sprinkle"):
				case ("bky_anim_cookie_rainbow_sprinkle"):
				case ("bky_anim_donut_choco_sprinkle"):
				case ("bky_anim_donut_rainbow_sprinkle"): {
						globalVariables.PlaySound("SFX_BS_granules");
						break;
					}
				//"glaze"
				case ("bky_con_bun_blue_glaze"):
				case ("bky_con_bun_cream_glaze"):
				case ("bky_con_bun_pink_glaze"):
				case ("bky_con_cake_blue_icing"):
				case ("bky_con_cake_cream_icing"):
				case ("bky_con_cake_pink_icing"):
				case ("bky_con_cookie_blue_icing"):
				case ("bky_con_cookie_cream_icing"):
				case ("bky_con_cookie_pink_icing"):
				case ("bky_con_donut_blue"):
				case ("bky_con_donut_cream"):
				case ("bky_con_donut_pink"): {
						globalVariables.PlaySound("SFX_BS_glaze");
						break;
					}
				//"cream"
				case ("bky_con_cake_cream"):
				case ("bky_con_cone_cream"):
				case ("bky_con_ftoast_cream"):
				case ("bky_con_pancake_cream"): {
						globalVariables.PlaySound("SFX_BS_whipcream_short");
						break;
					}
				case ("bky_con_drink_cream"): {
						globalVariables.PlaySound("SFX_BS_whipcream_short");
						break;
					}
				//"ganache"
				case ("bky_con_cake_choco"):
				case ("bky_con_cookie_choco"):
				case ("bky_con_cookie_lemon"):
				case ("bky_con_cake_lemon"):
				case ("bky_con_cone_lemon"):
				case ("bky_con_cone_choco"): {
						globalVariables.PlaySound("SFX_BS_Ganache");
						break;
					}
				//"butter"
				case ("bky_con_ftoast_butter"): {
						globalVariables.PlaySound("SFX_BS_spread_jam_butt");
						break;
					}
				//"jam"
				case ("bky_con_ftoast_jam"):
				case ("bky_con_cookie_jam"):
				case ("bky_con_cake_jam"):
				case ("bky_con_cone_jam"): {
						globalVariables.PlaySound("SFX_BS_spread_jam_butt");
						break;
					}
				//"berries"
				case ("bky_con_cake_berries"):
				case ("bky_con_pancake_berries"):
				case ("bky_con_ftoast_berries"): {
						globalVariables.PlaySound("SFX_BS_Dropping_berries_NB");
						break;
					}
				//"syrup"
				case ("bky_con_pancake_syrup"): {
						globalVariables.PlaySound("SFX_BS_Syrup_NB");
						break;
					}
			}
		}

        /// <summary>
        /// The order of steps matters: the mode is set before Animating starts playback, and
        /// combined is copied so that frames overwrite only the drawn copy and never the result.
        /// The first frame is applied right away so that a Draw before the next Update shows the
        /// animation rather than the finished topping.
        /// </summary>
        private void prepAnim(Item combined)
        {
            setAnimMode(anim.AnimationName);
            anim.Animating = true;
            animItem = new Item(combined);
            animLayer = getAnimLayer(animItem);
            animItem.SetImage(animLayer, anim.GetAnimationFrameImage());
            newItem = combined;
        }

        /// <summary>
        /// Lists every item name that may sit on an empty plate. Any other name is refused both by
        /// direct placement and by Swap.
        /// </summary>
        bool canPlace(string itemName)
        {
			switch(itemName) {
				case ("breadDough"):
				case ("bunDough"):
				case ("cakeDough"):
				case ("coneDough"):
				case ("cookieDough"):
				case ("donutDough"):
				case ("pancakeDough"):
				case ("cocoa"):
				case ("cocoaWcream"):
				case ("coffee"):
				case ("coffeeWcream"):
				case ("bread"):
				case ("breadSlice"):
				case ("breadSliceButter"):
				case ("breadSliceJam"):
				case ("bun"):
				case ("bunCinnamon"):
				case ("bunSugar"):
				case ("bunCinnamonSugar"):
				case ("bunBlueGlaze"):
				case ("bunBlueGlazeChocoSprinkle"):
				case ("bunBlueGlazeRainbowSprinkle"):
				case ("bunCreamGlaze"):
				case ("bunCreamGlazeChocoSprinkle"):
				case ("bunCreamGlazeRainbowSprinkle"):
				case ("bunPinkGlaze"):
				case ("bunPinkGlazeChocoSprinkle"):
				case ("bunPinkGlazeRainbowSprinkle"):
				case ("cone"):
				case ("coneCream"):
				case ("coneChoco"):
				case ("coneLemon"):
				case ("coneJam"):
				case ("donut"):
				case ("donutCinnamon"):
				case ("donutCinnamonSugar"):
				case ("donutSugar"):
				case ("donutBlue"):
				case ("donutBlueRain"):
				case ("donutBlueChoco"):
				case ("donutCream"):
				case ("donutCreamRain"):
				case ("donutCreamChoco"):
				case ("donutPink"):
				case ("donutPinkRain"):
				case ("donutPinkChoco"):
				case ("pancake"):
				case ("pancakePancake"):
				case ("pancakePancakeWcream"):
				case ("pancakePancakeWcreamBer"):
				case ("pancakePancakeSyrup"):
				case ("pancakePancakeButter"):
				case ("pancakePancakeSyrupButter"):
				case ("pancakeSyrup"):
				case ("pancakeButter"):
				case ("pancakeSyrupButter"):
				case ("pancakeWcream"):
				case ("pancakeWcreamBer"):
				case ("cake"):
				case ("cakeBlue"):
				case ("cakeBlueChoco"):
				case ("cakeBlueRainbow"):
				case ("cakeCream"):
				case ("cakeCreamRainbow"):
				case ("cakeCreamChoco"):
				case ("cakePink"):
				case ("cakePinkChoco"):
				case ("cakePinkRainbow"):
				case ("cakeWCream"):
				case ("cakeWcreamCake"):
				case ("cakeWcreamCakeBlue"):
				case ("cakeWcreamCakeBlueSchoco"):
				case ("cakeWcreamCakeBlueRain"):
				case ("cakeWcreamCakeCream"):
				case ("cakeWcreamCakeCreamSchoco"):
				case ("cakeWcreamCakeCreamRain"):
				case ("cakeWcreamCakePink"):
				case ("cakeWcreamCakePinkSchoco"):
				case ("cakeWcreamCakePinkRain"):
				case ("cakeWCreamBerry"):
				case ("cakeWCreamBerryCake"):
				case ("cakeWCreamBerryCakeWcr"):
				case ("cakeWCreamBerryCakeWcrB"):
				case ("cakeLemon"):
				case ("cakeLemonCake"):
				case ("cakeLemonCakeWcream"):
				case ("cakeLemonCakeWcreamBer"):
				case ("cakeLemonCakeCream"):
				case ("cakeLemonCakeCreamRain"):
				case ("cakeLemonCakeCreamScho"):
				case ("cakeLemonCakePink"):
				case ("cakeLemonCakePinkRain"):
				case ("cakeLemonCakePinkSchoco"):
				case ("cakeLemonCakeBlue"):
				case ("cakeLemonCakeBlueRain"):
				case ("cakeLemonCakeBlueSchoco"):
				case ("cakeChoco"):
				case ("cakeChocoCake"):
				case ("cakeChocoCakeWcream"):
				case ("cakeChocoCakeWcreamBer"):
				case ("cakeChocoCakeCream"):
				case ("cakeChocoCakeCreamRain"):
				case ("cakeChocoCakeCreamSchoco"):
				case ("cakeChocoCakeBlue"):
				case ("cakeChocoCakeBlueRain"):
				case ("cakeChocoCakeBlueSchoco"):
				case ("cakeChocoCakePink"):
				case ("cakeChocoCakePinkRain"):
				case ("cakeChocoCakePinkSchoco"):
				case ("cakeJam"):
				case ("cakeJamCake"):
				case ("cakeJamCakeWcream"):
				case ("cakeJamCakeWcreamBerrie"):
				case ("cakeJamCakeCream"):
				case ("cakeJamCakeCreamRain"):
				case ("cakeJamCakeCreamSchoco"):
				case ("cakeJamCakePink"):
				case ("cakeJamCakePinkRain"):
				case ("cakeJamCakePinkSchoco"):
				case ("cakeJamCakeBlue"):
				case ("cakeJamCakeBlueRain"):
				case ("cakeJamCakeBlueSchoco"):
				case ("frenchToast"):
				case ("frenchToastJam"):
				case ("frenchToastWcream"):
				case ("frenchToastWcreamBer"):
				case ("frenchToastButter"):
				case ("frenchToastCinnamon"):
				case ("frenchToastSugar"):
				case ("frenchToastSugarCinnamon"):
				case ("frenchToastSugarCinnamonWcream"):
				case ("cookie"):
				case ("cookieBlue"):
				case ("cookieBlueChoco"):
				case ("cookieBlueRainbow"):
				case ("cookieCream"):
				case ("cookieCreamChoco"):
				case ("cookieCreamRainbow"):
				case ("cookiePink"):
				case ("cookiePinkChoco"):
				case ("cookiePinkRainbow"):
				case ("cookieJam"):
				case ("cookieJamCookie"):
				case ("cookieJamCookieBlue"):
				case ("cookieJamCookieBlueSchoco"):
				case ("cookieJamCookieBlueRain"):
				case ("cookieJamCookieCream"):
				case ("cookieJamCookieCreamSchoco"):
				case ("cookieJamCookieCreamRain"):
				case ("cookieJamCookiePink"):
				case ("cookieJamCookiePinkSchoco"):
				case ("cookieJamCookiePinkRain"):
				case ("cookieLemon"):
				case ("cookieLemonCookie"):
				case ("cookieLemonCookieCream"):
				case ("cookieLemonCookieCreamRain"):
				case ("cookieLemonCookieCreamSchoco"):
				case ("cookieLemonCookiePink"):
				case ("cookieLemonCookiePinkRain"):
				case ("cookieLemonCookiePinkSchoco"):
				case ("cookieLemonCookieBlue"):
				case ("cookieLemonCookieBlueRain"):
				case ("cookieLemonCookieBlueSchoco"):
				case ("cookieGanache"):
				case ("cookieGanacheCookie"):
				case ("cookieGanacheCookieCream"):
				case ("cookieGanacheCookieCreamRain"):
				case ("cookieGanacheCookieCreamSchoco"):
				case ("cookieGanacheCookiePink"):
				case ("cookieGanacheCookiePinkRain"):
				case ("cookieGanacheCookiePinkSchoco"):
				case ("cookieGanacheCookieBlue"):
				case ("cookieGanacheCookieBlueRain"):
				case ("cookieGanacheCookieBlueSchoco"):
					{
						return true;
					}
				default: 
					{
						return false;
					}

			}
        }

        /// <summary>
        /// Handles a left click on the plate. With a held item and a full plate it tries a
        /// combination and swaps items when there is none. With a held item and an empty plate it
        /// places the item if allowed. With an empty hand it picks up the plate item.
        /// </summary>
        public void ProcessClick()
        {
            if (State != PlateState.Ready)
                return;

			if (globalVariables.mouseCursor.HeldItem != null) // the mouse is holding an item
            {
                if (item != null) // the plate has an item
                {
                    // The held item is passed first and the plate item second; a null result means
                    // the two cannot combine.
                    Item combined = globalVariables.Combine(globalVariables.mouseCursor.HeldItem, item);

                    if (combined != null) // check for valid combination
                    {
                        // A sound and animation are chosen only when the held item has exactly one
                        // image layer; a multi-layer held item combines at once and makes no
                        // sound.
                        if (globalVariables.mouseCursor.HeldItem.Images.Count == 1)
                        {
                            playRelevantSound(combined);
                            anim.Animation = getRelevantAnim(combined);
                        }
                        else anim.Animation = null;

                        // Clears the held item only after its Images were read above, so the
                        // choice of animation still sees it.
                        globalVariables.mouseCursor.ClearHeldItem();
                        if (anim.Animation != null)
                        {
                            // The plate keeps its old item until Update commits newItem at the end
                            // of the animation.
                            prepAnim(combined);
                            State = PlateState.Animating;
                        }
                        else item = combined;
                    }
                    else
                    {
                        // Swap exchanges the items only if the held item's name passes canPlace;
                        // the pick-up sound plays either way.
                        Swap(ref globalVariables.mouseCursor.HeldItem, ref item);
                        globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                    }
                }
                else if (item == null && canPlace(globalVariables.mouseCursor.HeldItem.Name))
                {
                    // Reached only when the plate is empty and the held name is on the canPlace
                    // list; otherwise the click does nothing.
                    item = globalVariables.mouseCursor.HeldItem;
                    globalVariables.mouseCursor.ClearHeldItem();
                }
            }
            else // the item should be picked up and moved away from the plate.
            {
                // When the plate is empty, HeldItem stays null, item is already null, and the
                // pick-up sound still plays.
                if (item != null)
                    globalVariables.mouseCursor.HeldItem = item;
                item = null;
				globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
            }
        }


		 
		/// <summary>
		/// Acts only when either hotspot was right-clicked on an occupied plate. It first serves a
		/// customer whose order name exactly equals the item name; if none matches, dough is sent
		/// to the first free cooker of the right type. If nothing is free, the item stays on the
		/// plate.
		/// </summary>
		public void ProcessRightClick()
        { 
			if (hotspot.RightClicked || hotspotAdd.RightClicked) 
			{
				if (this.item != null) 
				{
					// Candidates are gathered in left, middle, right order, which matters for
					// breaking ties below.
					List<Customer> serveFrom = 
					new List<Customer>();
					if (Bakery.customerLeft.CanServe && Bakery.customerLeft.OrderItem.Name == this.item.Name) 
					{
						serveFrom.Add(Bakery.customerLeft);
					}
					if (Bakery.customerMid.CanServe && Bakery.customerMid.OrderItem.Name == this.item.Name) 
					{
						serveFrom.Add(Bakery.customerMid);
					}
					if (Bakery.customerRight.CanServe && Bakery.customerRight.OrderItem.Name == this.item.Name) 
					{
						serveFrom.Add(Bakery.customerRight);
					}
							
					if (serveFrom.Count > 0) 
						{
                            // rand ends as the index of the candidate with the lowest Patience.
                            // Because the test is strictly less-than, the first one wins a tie:
                            // with Patience 5, 3 and 3, index 1, the middle customer, is served.
                            int rand = 0;
                            if (serveFrom.Count > 1)
                            {
                                for (int i = 0; i < serveFrom.Count; i++)
                                {
                                    if (serveFrom[i].Patience < serveFrom[rand].Patience)
                                        rand = i;
                                }
                            }
                            // The start position puts the item image's top-left so that the image
                            // is centred on the hotspot. The plate is emptied right after the
                            // hand-off.
                            serveFrom[rand].FlyServe(this.item, hotspot.Position + new Vector2(hotspot.Width / 2 - this.item.Image.Width / 2, hotspot.Height / 2 - this.item.Image.Height /2));
							this.item = null; 
						} 
						else // not serving any customer, so try to cook the item using relevant oven.
						{
						// Same centred top-left as used for serving, shared by every cooker branch
						// below.
						Vector2 PlatePos = hotspot.Position + new Vector2(hotspot.Width / 2 - this.item.Image.Width / 2, 
							hotspot.Height / 2 - this.item.Image.Height /2);
						// These four doughs go to oven1 whenever it is empty, without checking the
						// level; oven2 is used only when oven1 is busy and the current level has
						// it enabled.
						if (this.item.Name == "cookieDough" || this.item.Name == "cakeDough" ||
						this.item.Name == "breadDough" || this.item.Name == "bunDough") 
						{
						// cookie, cake, bread, bun
							if (this.Bakery.oven1.IsEmpty) 
							{
								this.Bakery.oven1.FlyCook(item, PlatePos);
								this.item = null;
							}
						else 
							{
							if (this.Bakery.oven2.IsEmpty && this.Bakery.CurrentLevel.oven2) 
								{
									this.Bakery.oven2.FlyCook(item, PlatePos);
									this.item = null;
								}
							}
						}
						else if (this.item.Name == "donutDough" || this.item.Name == "coneDough") 
							{
							// cone, donut
							if (this.Bakery.CurrentLevel.deepFrier1 && this.Bakery.deepFrier1.IsEmpty) 
									{
										this.Bakery.deepFrier1.FlyCook(item, PlatePos);
										this.item = null;
									}
							else 
									{
									if (this.Bakery.CurrentLevel.deepFrier2 && this.Bakery.deepFrier2.IsEmpty) 
										{
											this.Bakery.deepFrier2.FlyCook(item, PlatePos);
											this.item = null;
										}
									}
								}
						else if (this.item.Name == "pancakeDough") 
						{
							// Pans are checked with CanCook rather than IsEmpty, and each pan must
							// be enabled by the current level.
							if(this.Bakery.CurrentLevel.fryingPan1 && this.Bakery.fryPan1.CanCook) 
									{
										this.Bakery.fryPan1.FlyCook(item, PlatePos);
										this.item = null;
									}
							else 
									{
										if (this.Bakery.CurrentLevel.fryingPan2 && this.Bakery.fryPan2.CanCook) 
										{
											this.Bakery.fryPan2.FlyCook(item, PlatePos);
											this.item = null;
										}
									}
						}
					}
				}
			}
		}

        /// <summary>
        /// Plain case-sensitive substring test, so "cakeDough", and "pancake" names (which contain
        /// "cake"), count as cakes too.
        /// </summary>
        private bool hasCake()
        {
            if (item != null && item.Name.Contains("cake"))
                return true;
            return false;
        }

        /// <summary>
        /// True for any name containing "coffee" or "cocoa", including the cream variants.
        /// </summary>
        private bool hasDrink()
        {
            if (item != null)
                if (item.Name.Contains("coffee") || item.Name.Contains("cocoa"))
                    return true;
            return false;

        }
        /// <summary>
        /// Runs every frame and gives hotspotAdd a cake-sized or drink-sized area at fixed screen
        /// coordinates for this slot. Cake is tested first, so a name matching both uses the cake
        /// area. In every other case the hitbox shrinks to 1 by 1 at its last position. Slots
        /// outside 1 to 4 leave hotspotAdd unchanged.
        /// </summary>
        private void updateHotspotAdd()
        {
            switch (slot)
            {
                
                case 1:
                    {
                        if (hasCake())
                        {
                            hotspotAdd.Position = new Vector2(521, 586);
                            hotspotAdd.HitBoxDimensions = new Vector2(86, 48);
                        }
                        else if (hasDrink())
                        {
                            hotspotAdd.Position = new Vector2(547, 585);
                            hotspotAdd.HitBoxDimensions = new Vector2(32, 52);
                        }
                        else hotspotAdd.HitBoxDimensions = new Vector2(1, 1);
                        break;
                    }
                case 2:
                    {
                        if (hasCake())
                        {
                            hotspotAdd.Position = new Vector2(403, 586);
                            hotspotAdd.HitBoxDimensions = new Vector2(86, 48);
                        }
                        else if (hasDrink())
                        {
                            hotspotAdd.Position = new Vector2(429, 585);
                            hotspotAdd.HitBoxDimensions = new Vector2(32, 52);
                        }
                        else hotspotAdd.HitBoxDimensions = new Vector2(1, 1);
                        break;
                    }
                case 3:
                    {
                        if (hasCake())
                        {
                            hotspotAdd.Position = new Vector2(519, 539);
                            hotspotAdd.HitBoxDimensions = new Vector2(78, 48);
                        }
                        else if (hasDrink())
                        {
                            hotspotAdd.Position = new Vector2(541, 537);
                            hotspotAdd.HitBoxDimensions = new Vector2(32, 48);
                        }
                        else hotspotAdd.HitBoxDimensions = new Vector2(1, 1);
                        break;
                    }
                case 4:
                    {
                        if (hasCake())
                        {
                            hotspotAdd.Position = new Vector2(414, 539);
                            hotspotAdd.HitBoxDimensions = new Vector2(78, 48);
                        }
                        else if (hasDrink())
                        {
                            hotspotAdd.Position = new Vector2(436, 537);
                            hotspotAdd.HitBoxDimensions = new Vector2(32, 48);
                        }
                        else hotspotAdd.HitBoxDimensions = new Vector2(1, 1);
                        break;
                    }
            }
        }

        /// <summary>
        /// The extra hotspot is updated even during an animation. The Animating state ends only
        /// through this method, so the plate stays locked for clicks if Update stops being called.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            updateHotspotAdd();
            if (State == PlateState.Animating)
            {
                // When the anim sprite stops, it is hidden, the stored result replaces the plate
                // item, and the temporary fields are cleared before Ready is restored.
                if (!anim.Animating)
                {
                    anim.Visible = false;
                    item = newItem;
                    newItem = null;
                    animItem = null;
                    State = PlateState.Ready;
                }
                else
                { 
                    // Copies the current frame onto the same layer that prepAnim replaced, so the
                    // drawn copy follows the animation frame by frame.
                    animItem.SetImage(animLayer, anim.GetAnimationFrameImage());
                }
            }

        }

        /// <summary>
        /// Both arguments are passed by reference, so the caller's variables themselves change.
        /// Nothing happens when the first item is null or its name fails canPlace. anotherItem may
        /// be null, in which case the first variable ends up null.
        /// </summary>
        public void Swap(ref Item item, ref Item anotherItem) 
        {
            if (item == null)
                return;
            string newItem = item.Name;
            Item swap = null;
            
            if (canPlace(newItem))
            {
                swap = item;
                item = anotherItem;
                anotherItem = swap;
            }

        }
        #endregion
    }
}
