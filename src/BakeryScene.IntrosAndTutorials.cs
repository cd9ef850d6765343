/*
 * Builds the content shown at the start of a bakery level: intro cards announcing newly available
 * items and customers, and scripted tutorials. createIntros and createTutorials both take the
 * index of CurrentLevel in globalVariables.Levels and branch on that integer, so one index decides
 * both the cards and which tutorial builder runs. Intro cards are IntroPart objects appended to
 * introductor. Tutorial steps are TutorialPart objects appended to tutorial in the order they are
 * created. The tutorial builders read scene sprites such as breadButton, dough1 and ovenHotspotLow
 * when they run, so those fields need to hold the scene's sprites by then.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;


namespace ABakingSuccess
{
    public partial class BakeryScene : Scene
    {
        /// <summary>
        /// Appends zero or more IntroPart cards to introductor for the current level. Every branch
        /// compares the same integer, so at most one branch runs per call. An index with no branch
        /// adds nothing: 41, anything above 42, or a negative value. Within a branch, cards are
        /// appended in source order; for example, index 9 adds the cooking pot card, then Heat
        /// Master, then Donuts. Nothing here clears introductor first, so a second call would
        /// append the same cards again.
        /// </summary>
        void createIntros()
        {
             // The position in globalVariables.Levels drives every branch, not the level object
             // itself. Reordering that collection changes which cards a given level shows.
             int level = globalVariables.Levels.GetIndex(CurrentLevel);
            if (level == 0)
            {
                // Each card follows the same recipe: construct it from globalVariables, set
                // Header, fetch a texture by string key from TexLib, set Text, then add it. The
                // texture lookup happens here, when the card is built.
                IntroPart intro1 = new IntroPart(globalVariables);
                intro1.Header = "You can make Bread!";
                intro1.Image = globalVariables.TexLib["new_item_bread"];
                intro1.Text = "A scrumptious and fluffy wheat bread that goes well with savory or sweet condiments. Bake it in the oven.";
                introductor.Add(intro1);
               
            }
             // Index 1 is the only other level besides 0 that both gets an intro card here and a
             // tutorial from createTutorials.
             if (level == 1)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You can make Cloud Buns!";
                 intro1.Image = globalVariables.TexLib["new_item_bun"];
                 intro1.Text = "The flagship of the Cloud bakery - a lovely bun that is baked in the oven and topped with the condiments of your choice.";
                 introductor.Add(intro1);
             }
             // Index 2 can yield one or two cards; the second depends on the player profile.
             if (level == 2)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Pink Glaze!";
                 intro1.Image = globalVariables.TexLib["new_item_pink_glaze"];
                 intro1.Text = "A delicious strawberry flavoured glaze that will make your baked goods pretty and tasty.";
                 introductor.Add(intro1);
                 // The cookie card depends on the saved cookie count. With Cookies at 0 or below,
                 // only the Pink Glaze card is added. With Cookies at 3, both are added, glaze
                 // first and cookies second.
                 if (globalVariables.PlayerProfile.Cookies > 0)
                 {
                     // intro1 now points to a fresh instance. The glaze card already in
                     // introductor keeps its own object, so setting fields below does not alter
                     // it.
                     intro1 = new IntroPart(globalVariables);
                     intro1.Header = "You got Cookies!";
                     intro1.Image = globalVariables.TexLib["new_item_cookies"];
                     intro1.Text = "Fay prepared bonus cookies that will make your customers happier, but remember to use them sparingly!";
                     introductor.Add(intro1);
                 }
                 
             }
             if (level == 3)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Rainbow Sprinkles!";
                 intro1.Image = globalVariables.TexLib["new_item_rainbow_sprinkles"];
                 intro1.Text = "Tiny rainbow sprinkles are the perfect topping for your baked goods.";
                 introductor.Add(intro1);

             }
             // Customer-arrival cards use the same construction as item cards; only the header,
             // texture key and text differ.
             if (level == 4)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "The Guardian has arrived!";
                 intro1.Image = globalVariables.TexLib["new_item_guardian"];
                 intro1.Text = String.Format("The Guardian is an easygoing man who likes the simple things in life. He prefers anything with bread in it. He waits calmly for his order.", Environment.NewLine);
                 introductor.Add(intro1);
             }
             // Index 5 yields two cards in order: the drink machine first, then coffee.
             if (level == 5)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Drink Master!";
                 intro1.Image = globalVariables.TexLib["new_item_drink_machine"];
                 intro1.Text = "A fast drink machine that brews wonderful hot drinks.";
                 introductor.Add(intro1);
                 // A new IntroPart is required for the second card, because the first instance is
                 // already held by introductor.
                 intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You can make Coffee!";
                 intro1.Image = globalVariables.TexLib["new_item_coffee"];
                 intro1.Text = "Ground from fresh beans and brewed to perfection.";
                 introductor.Add(intro1);
             }
             if (level == 6)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got another Oven!";
                 intro1.Image = globalVariables.TexLib["new_item_oven"];
                 intro1.Text = "A high quality oven that is perfect for baking.";
                 introductor.Add(intro1);
             }
             if (level == 7)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "The Lady has arrived!";
                 intro1.Image = globalVariables.TexLib["new_item_lady"];
                 intro1.Text = String.Format("The Lady likes to keep herself busy and has no time to waste. She prefers Cloud buns and loads of toppings. Her patience is low, so serve her quickly!", Environment.NewLine);
                 introductor.Add(intro1);
             }
             // Indexes 8, 16 and 27 all use the "new_item_plates" texture and the same body text.
             // Only the header changes, to "yet another" at 27.
             if (level == 8)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got another Plate!";
                 intro1.Image = globalVariables.TexLib["new_item_plates"];
                 intro1.Text = "Used for prepping and storing dishes. Can't have too many of these!";
                 introductor.Add(intro1);

             }
             // Index 9 is the largest branch, adding three cards in order: cooking pot, stove and
             // donut. It is also one of the indexes that createTutorials handles.
             if (level == 9)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got a Cooking Pot!";
                 intro1.Image = globalVariables.TexLib["new_item_cooking-pot"];
                 intro1.Text = "A metal cooking pot that is wonderful for frying baked goods.";
                 introductor.Add(intro1);
                 intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Heat Master!";
                 intro1.Image = globalVariables.TexLib["new_item_stove"];
                 intro1.Text = "A very powerful stove that will turn on/off automatically.";
                 introductor.Add(intro1);
                 intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You can make Donuts!";
                 intro1.Image = globalVariables.TexLib["new_item_donut"];
                 intro1.Text = "A delicious donut that is fried in a cooking pot and then served with the condiments of your choice.";
                 introductor.Add(intro1);
             }
             if (level == 10)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got a Cutting Board!";
                 intro1.Image = globalVariables.TexLib["new_item_cutting_board"];
                 intro1.Text = "An oak cutting board that is perfect for slicing bread.";
                 introductor.Add(intro1);
             }
             if (level == 11)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "The Dude has arrived!";
                 intro1.Image = globalVariables.TexLib["new_item_dude"];
                 intro1.Text = String.Format("The Dude is known for his great attitude and even greater appetite. He prefers to order all kinds of donuts. He waits calmly for his order.", Environment.NewLine);
                 introductor.Add(intro1);
             }
             if (level == 12)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You can make Cookies!";
                 intro1.Image = globalVariables.TexLib["new_item_cookie"];
                 intro1.Text = "A crumbling and buttery cookie that is baked in the oven and then topped with condiments.";
                 introductor.Add(intro1);
             }
             // Index 13 announces Butter; its text refers to slices of bread and to frying on a
             // pan.
             if (level == 13)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Butter!";
                 intro1.Image = globalVariables.TexLib["new_item_butter"];
                 intro1.Text = "Can be used on top of slices of bread, and for frying on a pan.";
                 introductor.Add(intro1);
             }
             // Index 14 adds two cards in order, the frying pan first and then batter.
             if (level == 14)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got a Frying Pan!";
                 intro1.Image = globalVariables.TexLib["new_item_frying_pan"];
                 intro1.Text = "A high quality cast iron frying pan that is perfect for frying baked goods.";
                 introductor.Add(intro1);
                 intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Batter!";
                 intro1.Image = globalVariables.TexLib["new_item_batter"];
                 intro1.Text = "A thick and spiced batter that will make your Cloud Toast crispy and delicious.";
                 introductor.Add(intro1);
             }
             if (level == 15)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "The Traveller has arrived!";
                 intro1.Image = globalVariables.TexLib["new_item_traveller"];
                 intro1.Text = String.Format("The Traveller has seen a lot on her travels, but never a flying bakery! She prefers to order all kinds of cookies. She doesn't mind a little wait.", Environment.NewLine);
                 introductor.Add(intro1);
             }
             // Same texture and text as index 8, so players see an identical card body a second
             // time.
             if (level == 16)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got another Plate!";
                 intro1.Image = globalVariables.TexLib["new_item_plates"];
                 intro1.Text = "Used for prepping and storing dishes. Can't have too many of these!";
                 introductor.Add(intro1);
             }
             if (level == 17)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Jam!";
                 intro1.Image = globalVariables.TexLib["new_item_jam"];
                 intro1.Text = "A scrumptious berry jam that can be used as a filling or topping for your baked goods.";
                 introductor.Add(intro1);
             }
             if (level == 18)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Cream Glaze!";
                 intro1.Image = globalVariables.TexLib["new_item_cream_glaze"];
                 intro1.Text = "A delicious cream and vanilla flavoured glaze that will make your baked goods pretty and tasty.";
                 introductor.Add(intro1);
             }
             if (level == 19)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Whip Cream!";
                 intro1.Image = globalVariables.TexLib["new_item_whip_cream"];
                 intro1.Text = "A fluffy and tasty filling or topping for your baked goods and drinks.";
                 introductor.Add(intro1);
             }
             if (level == 20)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You can make Pancakes!";
                 intro1.Image = globalVariables.TexLib["new_item_pancake"];
                 intro1.Text = "A special pancake recipe with a firm batter. Fry it on a frying pan and top with sweet condiments.";
                 introductor.Add(intro1);
             }
             if (level == 21)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Syrup!";
                 intro1.Image = globalVariables.TexLib["new_item_syrup"];
                 intro1.Text = "A classic topping for pancakes.";
                 introductor.Add(intro1);
             }
             if (level == 22)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "The Caravaner has arrived!";
                 intro1.Image = globalVariables.TexLib["new_item_caravaner"];
                 intro1.Text = String.Format("The Caravaner is always on the move, but loves the finer things in life. She prefers to order pancakes. Her patience is low, so serve her quickly!", Environment.NewLine);
                 introductor.Add(intro1);
             }
             // Reuses the "new_item_frying_pan" texture from index 14 with a different header and
             // text.
             if (level == 23)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got another Frying Pan!";
                 intro1.Image = globalVariables.TexLib["new_item_frying_pan"];
                 intro1.Text = "Two is better than one, right?";
                 introductor.Add(intro1);
             }
             if (level == 24)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You can now make Cloud Cones!";
                 intro1.Image = globalVariables.TexLib["new_item_cone"];
                 intro1.Text = "Another Cloud invention - A sweet cone, fried to perfection in a cooking pot and then filled with a sweet filling.";
                 introductor.Add(intro1);
             }
             if (level == 25)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "The Musician has arrived!";
                 intro1.Image = globalVariables.TexLib["new_item_musician"];
                 intro1.Text = String.Format("The Musician never goes anywhere without his instruments. He prefers to order Cloud cones and loads of filling. He doesn't mind a little wait.", Environment.NewLine);
                 introductor.Add(intro1);
             }
             // Reuses the "new_item_cooking-pot" texture introduced at index 9.
             if (level == 26)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got another Cooking Pot!";
                 intro1.Image = globalVariables.TexLib["new_item_cooking-pot"];
                 intro1.Text = "Bake twice the donuts!";
                 introductor.Add(intro1);
             }
             if (level == 27)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got yet another Plate!";
                 intro1.Image = globalVariables.TexLib["new_item_plates"];
                 intro1.Text = "Used for prepping and storing dishes. Can't have too many of these!";
                 introductor.Add(intro1);
             }
             if (level == 28)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Lemon Curd!";
                 intro1.Image = globalVariables.TexLib["new_item_lemon_curd"];
                 intro1.Text = "A fresh and zingy filling or topping for your baked goods.";
                 introductor.Add(intro1);
             }
             if (level == 29)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You can now make Tea!";
                 intro1.Image = globalVariables.TexLib["new_item_tea"];
                 intro1.Text = "Brewed from the most fragrant and flavorful of local herbs.";
                 introductor.Add(intro1);
             }
             if (level == 30)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You can now make Cloud Cakes!";
                 intro1.Image = globalVariables.TexLib["new_item_cake"];
                 intro1.Text = "The Cloud Bakery special - a scrumptious cake that is baked in the oven and then combined with all kinds of sweet condiments.";
                 introductor.Add(intro1);
             }
             if (level == 31)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Chocolate Sprinkle!";
                 intro1.Image = globalVariables.TexLib["new_item_chocolate_sprinkles"];
                 intro1.Text = "Tiny chocolate sprinkles are the perfect topping for your baked goods.";
                 introductor.Add(intro1);
             }
             if (level == 32)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "The Trekker has arrived!";
                 intro1.Image = globalVariables.TexLib["new_item_trekker"];
                 intro1.Text = String.Format("The Trekker never stops, unless it's time for dinner! She prefers to order Cloud cakes with plenty of toppings. She waits calmly for her order.", Environment.NewLine);
                 introductor.Add(intro1);
             }
             if (level == 33)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Cinnamon!";
                 intro1.Image = globalVariables.TexLib["new_item_cinnamon"];
                 intro1.Text = "Sprinkle cinnamon on top of baked goods to make them taste wondeful.";
                 introductor.Add(intro1);
             }
             if (level == 34)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Blue Glaze!";
                 intro1.Image = globalVariables.TexLib["new_item_blue_glaze"];
                 intro1.Text = "A delicious blueberry flavoured glaze that will make your baked goods pretty and tasty.";
                 introductor.Add(intro1);
             }
             if (level == 35)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "The Hunter has arrived!";
                 intro1.Image = globalVariables.TexLib["new_item_hunter"];
                 intro1.Text = String.Format("The Hunter spends most of his time in the snowy plains. He prefers to order double layered cookies. He waits calmly for his order.", Environment.NewLine);
                 introductor.Add(intro1);
             }
             if (level == 36)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Chocolate Ganache!";
                 intro1.Image = globalVariables.TexLib["new_item_chocolate-ganache"];
                 intro1.Text = "A wonderful dark chocolate ganache that makes the perfect filling or topping for your baked goods.";
                 introductor.Add(intro1);
             }
             if (level == 37)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Sugar!";
                 intro1.Image = globalVariables.TexLib["new_item_sugar"];
                 intro1.Text = "Sprinkle sugar on top of baked goods to make them even sweeter.";
                 introductor.Add(intro1);
             }
             if (level == 38)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You got Strawberries!";
                 intro1.Image = globalVariables.TexLib["new_item_strawberries"];
                 intro1.Text = "The perfect topping for your baked goods.";
                 introductor.Add(intro1);
             }
             if (level == 39)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "You can now make Hot Chocolate!";
                 intro1.Image = globalVariables.TexLib["new_item_cocoa"];
                 intro1.Text = "Fight the chills with this chocolate-flavored brew.";
                 introductor.Add(intro1);
             }
             // Index 40 is followed by 42. No branch matches 41, so that level shows no intro
             // card.
             if (level == 40)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "The Climber has arrived!";
                 intro1.Image = globalVariables.TexLib["new_item_climber"];
                 intro1.Text = String.Format("The Climber spends her time trying to reach the highest peaks. She prefers to order double layered cakes. She doesn't mind a little wait.", Environment.NewLine);
                 introductor.Add(intro1);
             }
             // The highest index handled here. Any level at a later position in
             // globalVariables.Levels gets no cards.
             if (level == 42)
             {
                 IntroPart intro1 = new IntroPart(globalVariables);
                 intro1.Header = "The Herder has arrived!";
                 intro1.Image = globalVariables.TexLib["new_item_herder"];
                 intro1.Text = String.Format("The Herder doesn't like to leave his herd alone for a long time. He prefers to order double pancakes. His patience is low, so serve him quickly!", Environment.NewLine);
                 introductor.Add(intro1);
             }
        }
        /// <summary>
        /// Runs at most one tutorial builder, chosen by the same level index createIntros uses.
        /// Only indexes 0, 1, 2, 5, 9, 10, 14 and 17 build a tutorial; every other index leaves
        /// tutorial untouched.
        /// </summary>
        void createTutorials()
        {
            int level = globalVariables.Levels.GetIndex(CurrentLevel);
            if (level == 0)
            {
                // Index 0 also receives the Bread intro card from createIntros, because both
                // methods read the same index.
                createFirstTutorial();
            }
            if (level == 1)
            {
                createTutorial2();
            }
            if (level == 2)
            {
                createTutorial3();
            }
            // Indexes 5, 9 and 14 are also indexes where createIntros announces new equipment.
            if (level == 5)
            {
                createTutorial4();
            }
            if (level == 9)
            {
                createTutorial5();
            }
            if (level == 10)
            {
                createTutorial6();
            }
            if (level == 14)
            {
                createTutorial7();
            }
            if (level == 17)
            {
                createTutorial8();
            }
        }

        /// <summary>
        /// Builds the first-level walkthrough as an ordered list of TutorialPart steps on tutorial.
        /// The list mixes a start window, click prompts bound to scene sprites, message windows, a
        /// step that runs spawnTutorialCustomer, and timed pauses. In each Textbox step here the
        /// arrow target and clickSprite are the same sprite, except for the serving step.
        /// </summary>
        void createFirstTutorial()
        {
            TutorialPart part1 = new TutorialPart(globalVariables, TutorialPart.PartType.StartWindow);
            part1.Header = "Welcome to your bakery!";
            // Each {0} becomes Environment.NewLine. "{0} {0}" therefore yields a line break, a
            // space and another line break between the two sentences.
            part1.Text = String.Format("This tutorial will teach you everything you will need to know in order to run your bakery. {0} {0} You will learn how to bake bread and how to serve customers, while keeping them happy.", Environment.NewLine);
            tutorial.Add(part1);

            TutorialPart part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Press the order button for bread.";
            // The arrow points at the bread order button, and clickSprite names that same sprite
            // as the step's click target.
            part2.PointArrowAt(breadButton);
            part2.clickSprite = breadButton;
            tutorial.Add(part2);

            // MessageWindow steps carry a Header and Text but no arrow or click target.
            TutorialPart part3 = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
            part3.Header = "Dough Master";
            part3.Text = String.Format("\"Dough Master\" is the latest invention in baking technology. It mixes all kinds of doughs for you with the press of a button. {0} {0} Wait for the \"Dough Master\" to finish your bread dough.", Environment.NewLine);
            tutorial.Add(part3);

            // part2 is reassigned to a new instance for each prompt. Each earlier instance stays
            // in tutorial unchanged, so reusing the variable is harmless as long as a new
            // TutorialPart is created every time.
            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Pick up the bread dough by left-clicking on it.";
            part2.PointArrowAt(dough1);
            part2.clickSprite = dough1;
            tutorial.Add(part2);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "While holding the dough, left-click on the oven to bake the dough.";
            // ovenHotspotLow is used twice in this tutorial: here to put the dough in, and later
            // to take the baked bread out.
            part2.PointArrowAt(ovenHotspotLow);
            part2.clickSprite = ovenHotspotLow;
            tutorial.Add(part2);

            part3 = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
            part3.Header = "Bake Master Oven";
            part3.Text = String.Format("\"Bake Master\" is not your basic oven. You only need to place your dough in the oven and it will bake it perfectly for you. {0} {0} The oven will open automatically after it has finished baking the dough.", Environment.NewLine);
            tutorial.Add(part3);

            // This step holds a delegate to spawnTutorialCustomer and sets no orderItem, unlike
            // the spawn steps in createTutorial2. By step order, it comes after the dough has gone
            // into the oven and the oven has been explained.
            TutorialPart spawnFirstCustomer = new TutorialPart(globalVariables, TutorialPart.PartType.ExecuteFunction);
            spawnFirstCustomer.ExecuteFunction = new TutorialPart.ExecuteFunctionDelegate(spawnTutorialCustomer);
            tutorial.Add(spawnFirstCustomer);

            TutorialPart wait = new TutorialPart(globalVariables, TutorialPart.PartType.WaitTimer);
            // The TimeSpan arguments are hours, minutes and seconds, so this is a two-second
            // pause. Text is explicitly set to null for it.
            wait.WaitTime = new TimeSpan(0, 0, 2);
            wait.Text = null;
            tutorial.Add(wait);

            part3 = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
            part3.Header = "A customer has arrived!";
            part3.Text = String.Format("Serve customers what they ask for in their bubble. The bubble color and meter indicate how much patience they have left before storming off. {0} The faster you serve them, the more money you will make!", Environment.NewLine);
            tutorial.Add(part3);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Left-click the oven to pick up the bread.";
            part2.PointArrowAt(ovenHotspotLow);
            part2.clickSprite = ovenHotspotLow;
            tutorial.Add(part2);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "While holding the bread, left-click the customer.";
            // The arrow is centred on customer2bubble, but clickSprite is customer2Hotspot. The
            // pointer and the clickable region are therefore two different sprites.
            part2.PointArrowAtCenter(customer2bubble);
            part2.clickSprite = customer2Hotspot;
            tutorial.Add(part2);

            // One-second pause after serving, before the level-finishing explanation.
            wait = new TutorialPart(globalVariables, TutorialPart.PartType.WaitTimer);
            wait.WaitTime = new TimeSpan(0, 0, 1);
            wait.Text = null;
            tutorial.Add(wait);

            part3 = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
            part3.Header = "Finishing a level";
            part3.Text = String.Format("To finish a level you must earn enough money in the time you have for each level. {0} {0} The level will end when your time runs out, or when you have served all your customers.", Environment.NewLine);
            tutorial.Add(part3);

            // Two message windows in a row: end-of-level rules, then replaying levels. Both use
            // Header and Text only.
            part3 = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
            part3.Header = "Improving old scores";
            part3.Text = String.Format("You can replay levels that you have previously completed. Select any bakery level on the world map if you wish to improve your score!", Environment.NewLine);
            tutorial.Add(part3);

            // Closing two-second pause. Unlike the earlier pauses, it does not assign Text.
            wait = new TutorialPart(globalVariables, TutorialPart.PartType.WaitTimer);
            wait.WaitTime = new TimeSpan(0, 0, 2);
            tutorial.Add(wait);
        }

        /// <summary>
        /// Builds the second-level tutorial on multitasking: swapping, right-click delivery,
        /// multiple doughs, storing and disposal. Before adding any parts, it attaches three
        /// listeners obtained from tutorial: one to doughMachine.Ready, one to oven1.Ready, and one
        /// to q. Later steps set WaitForDoughMachineReady, WaitForOvenReady and WaitForRightClick.
        /// Because += adds to the handlers rather than replacing them, building this tutorial twice
        /// would attach each listener twice.
        /// </summary>
        void createTutorial2()
        {
            // The subscriptions come before the steps that wait on the dough machine, the oven and
            // a right-click.
            doughMachine.Ready += tutorial.GetDoughMachineReadyListener();
            oven1.Ready += tutorial.GetOvenReadyListener();
            q += tutorial.GetRightClickListener();

            TutorialPart part1 = new TutorialPart(globalVariables, TutorialPart.PartType.StartWindow);
            part1.Header = "Working efficiently";
            part1.Text = String.Format("This tutorial will teach you how to work as fast as possible and how to multitask. {0} You will learn how to swap items, to transport items from place to place faster, to store items, to make multiple doughs and to dispose of items.", Environment.NewLine);
            tutorial.Add(part1);

            // The prompt asks for three presses, split into three Textbox steps with one
            // breadButton click each. That gives three orders, later handled as dough1, dough2 and
            // dough3. dough1 is right-clicked into the oven and served to the first customer.
            // dough2 goes in next. dough3 is swapped for dough2's bread, which goes to the second
            // customer. dough3's bread then goes to the plate and the trash.
            TutorialPart part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Press the bread order button three times in a row.";
            part2.PointArrowAt(breadButton);
            part2.clickSprite = breadButton;
            tutorial.Add(part2);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Twice more.";
            part2.PointArrowAt(breadButton);
            part2.clickSprite = breadButton;
            tutorial.Add(part2);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "One more time.";
            part2.PointArrowAt(breadButton);
            part2.clickSprite = breadButton;
            tutorial.Add(part2);

            // Textbox2 step with no clickSprite. Its arrow points at orderSymbol2, and it sets
            // WaitForDoughMachineReady rather than waiting for a click.
            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox2);
            part2.Text = "The \"Order Master\" displays your multiple orders. The \"Dough Master\" will prepare all of these orders automatically.";
            part2.PointArrowAt(orderSymbol2);
            part2.WaitForDoughMachineReady = true;
            tutorial.Add(part2);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Right-click on the bread dough to quickly swipe it in to the oven.";
            part2.PointArrowAt(dough1);
            part2.clickSprite = dough1;
            // RightClick marks this step's click on dough1 as a right-click, matching its prompt.
            part2.RightClick = true;
            tutorial.Add(part2);

            TutorialPart spawnFirstCustomer = new TutorialPart(globalVariables, TutorialPart.PartType.ExecuteFunction);
            spawnFirstCustomer.ExecuteFunction = new TutorialPart.ExecuteFunctionDelegate(spawnTutorialCustomer);
            // Unlike the first tutorial's spawn step, this one sets orderItem to the "bread" entry
            // of globalVariables.Items.
            spawnFirstCustomer.orderItem = globalVariables.Items["bread"];
            tutorial.Add(spawnFirstCustomer);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Wait for the bread to bake.";
            part2.PointArrowAt(ovenHotspotLow);
            // No clickSprite here. The step is tied to WaitForOvenReady, with the arrow only
            // showing where to look.
            part2.WaitForOvenReady = true;
            tutorial.Add(part2);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Right-click the oven to quickly deliver the bread to the customer.";
            part2.PointArrowAt(ovenHotspotLow);
            part2.clickSprite = ovenHotspotLow;
            // A right-click on the oven, per the prompt, sends the baked bread to the customer
            // spawned above.
            part2.RightClick = true;
            tutorial.Add(part2);

            TutorialPart part3 = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
            part3.Header = "Right-click delivery";
            part3.Text = String.Format("By right-clicking on raw doughs, you can deliver them straight to the oven to be baked. {0} {0} You can also deliver a finished baked good to your customer by right-clicking on it.", Environment.NewLine);
            tutorial.Add(part3);

            // dough2 is the second queued order. It goes into the now-empty oven the same way
            // dough1 did.
            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Right-click on this bread dough.";
            part2.PointArrowAt(dough2);
            part2.clickSprite = dough2;
            part2.RightClick = true;
            tutorial.Add(part2);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Wait for the bread to bake.";
            part2.PointArrowAt(ovenHotspotLow);
            part2.WaitForOvenReady = true;
            tutorial.Add(part2);

            // Left-click here picks dough3 up instead of sending it to the oven, so the next step
            // can swap it with the finished bread.
            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Left-click on this bread dough.";
            part2.PointArrowAt(dough3);
            part2.clickSprite = dough3;
            tutorial.Add(part2);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Left-click on the oven, and the baked bread in it will be swapped with the raw dough.";
            part2.PointArrowAt(ovenHotspotLow);
            part2.clickSprite = ovenHotspotLow;
            tutorial.Add(part2);

            // The second customer is spawned only after the swap. The bread now held therefore has
            // a recipient when the player right-clicks anywhere in the next step.
            spawnFirstCustomer = new TutorialPart(globalVariables, TutorialPart.PartType.ExecuteFunction);
            spawnFirstCustomer.ExecuteFunction = new TutorialPart.ExecuteFunctionDelegate(spawnTutorialCustomer);
            spawnFirstCustomer.orderItem = globalVariables.Items["bread"];
            tutorial.Add(spawnFirstCustomer);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Right-click anywhere to deliver the bread you are holding.";
            part2.PointArrowAt(ovenHotspotLow);
            part2.RightClick = true;
            // Sets both RightClick and WaitForRightClick and gives no clickSprite, matching the
            // "right-click anywhere" prompt.
            part2.WaitForRightClick = true;
            tutorial.Add(part2);

            part3 = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
            part3.Header = "Swapping items";
            part3.Text = String.Format("You can swap raw doughs with baked doughs. Swapping also works on some other items. Swapping items saves you a lot of time!", Environment.NewLine);
            tutorial.Add(part3);

            // The bread picked up here comes from dough3, which was left baking in the oven after
            // the swap.
            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Left-click on the baked bread to pick it up.";
            part2.PointArrowAt(ovenHotspotLow);
            part2.clickSprite = ovenHotspotLow;
            tutorial.Add(part2);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "While holding the bread, left-click on the plate.";
            // plate1Hotspot is the target both for placing the bread and, two steps later, for
            // picking it up again.
            part2.PointArrowAt(plate1Hotspot);
            part2.clickSprite = plate1Hotspot;
            tutorial.Add(part2);

            part3 = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
            part3.Header = "Storing items";
            part3.Text = String.Format("You can place raw doughs and baked doughs on the plate. This will allow you to store items or prepare items in advance.", Environment.NewLine);
            tutorial.Add(part3);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "Left-click on the bread to pick it up again.";
            part2.PointArrowAt(plate1Hotspot);
            part2.clickSprite = plate1Hotspot;
            tutorial.Add(part2);

            part2 = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            part2.Text = "While holding the bread, left-click on the trashcan.";
            // Final action step: the trash hotspot. The message that follows says each disposal
            // costs the item's worth.
            part2.PointArrowAt(trashHotspot);
            part2.clickSprite = trashHotspot;
            tutorial.Add(part2);

            part3 = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
            part3.Header = "Disposing of items";
            part3.Text = String.Format("Sometimes you need to dispose of an item. You can do this by throwing it in the trashcan, but remember this will cost you the worth of the item every time you do it.", Environment.NewLine);
            tutorial.Add(part3);


            // Closing two-second pause, without assigning Text, as at the end of
            // createFirstTutorial.
            TutorialPart wait = new TutorialPart(globalVariables, TutorialPart.PartType.WaitTimer);
            wait.WaitTime = new TimeSpan(0, 0, 2);
            tutorial.Add(wait);
        }
    }
}
