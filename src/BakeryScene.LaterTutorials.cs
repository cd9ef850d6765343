/*
 * Builds the scripted step sequences for tutorials three through eight of the bakery scene. Each
 * createTutorialN method first subscribes listener delegates taken from the shared tutorial object
 * to events on the scene's machines, then builds TutorialPart objects one at a time and appends
 * each to that same tutorial with Add. The parts mix start and message windows, textboxes that
 * point an arrow at a scene sprite and name a clickSprite, event waits set through WaitFor flags,
 * an ExecuteFunction step that calls spawnTutorialCustomer with an order item, and a closing
 * two-second WaitTimer. The methods only subscribe and append, so they rely on tutorial,
 * globalVariables and the sprite and machine fields already being set.
 */
using System;
namespace ABakingSuccess
{
    public partial class BakeryScene : Scene
    {
        /// <summary>
        /// Condiment and recipe-hover lesson: the pink-glazed bun order is placed before any
        /// baking, so a customer is present for the hover step; the player then orders a bun, sends
        /// it to the oven, plates it, glazes it and serves it with a right-click.
        /// </summary>
        private void createTutorial3()
        {
            // All subscriptions happen before the first part is added; the dough-machine, oven,
            // recipe-hover and recipe-hover-off listeners here pair with the
            // WaitForDoughMachineReady, WaitForOvenReady, WaitForRecipeHover and
            // WaitForRecipeHoverOff flags set on later parts.
            doughMachine.Ready += tutorial.GetDoughMachineReadyListener();
            oven1.Ready += tutorial.GetOvenReadyListener();
            // The right-click listener delegate is added here; two later parts, the dough step and
            // the serving step, set RightClick to true.
            q += tutorial.GetRightClickListener();
            // The hover events come from customerMid, while the hover step's arrow and click
            // target use customer2bubble and customer2Hotspot.
            customerMid.RecipeHover += tutorial.GetRecipeHoverListener();
            customerMid.RecipeHoverOff += tutorial.GetRecipeHoverOffListener();
            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.StartWindow);
                part.Header = "Condiments & Ingredients";
                // Replace swaps each literal \n for Environment.NewLine; this text contains none,
                // so it comes back unchanged.
                part.Text = "This tutorial will teach you how to use condiments and how to keep track of the ingredients used in the baked goods.".Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                // Spawning the customer at this point, ahead of the baking steps, puts it in the
                // scene for the hover step that follows; orderItem is looked up in
                // globalVariables.Items by the key bunPinkGlaze.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.ExecuteFunction);
                part.ExecuteFunction = spawnTutorialCustomer;
                part.orderItem = globalVariables.Items["bunPinkGlaze"];
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox2);
                part.Text = "If you feel uncertain which condiments or ingredients an order has, just hover your cursor on top of the customer for a while.";
                // The arrow is centred on the speech bubble, while the clickable area is the
                // separate customer2Hotspot sprite.
                part.PointArrowAtCenter(customer2bubble);
                part.clickSprite = customer2Hotspot;
                // Both hover flags are set on one part, covering the cursor moving onto the
                // customer and moving off it again.
                part.WaitForRecipeHover = true;
                part.WaitForRecipeHoverOff = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
                part.Header = "Hovering";
                // Replace turns each \n into Environment.NewLine, so on Windows "order. \n \n
                // This" becomes "order.", space, CRLF, space, CRLF, space, "This": a blank line
                // between the two paragraphs.
                part.Text = ("By hovering your cursor on top of a customer, you can see all the layers of different components used in the customers order. \n \n" +
                    " This is very useful when the order is complicated or when you simply feel forgetful.").Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                // Textbox parts pair an instruction with clickSprite, the sprite the instruction
                // names; here arrow and click target are both bunButton.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click on the \"bun\" order button.";
                part.PointArrowAt(bunButton);
                part.clickSprite = bunButton;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Wait for the dough to pop out.";
                part.PointArrowAt(breadButton);
                // The arrow is hidden for this step, and with no clickSprite set, the
                // dough-machine wait flag is the only condition this part carries.
                part.HideArrow = true;
                part.WaitForDoughMachineReady = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Right-click on the bun to automatically send it to the oven.";
                // dough1 is where the dough from the machine shows up in these steps; the same
                // sprite is the right-click target in tutorials five to eight.
                part.PointArrowAt(dough1);
                part.clickSprite = dough1;
                // RightClick marks dough1 as needing a right-click rather than a left-click,
                // matching the text that sends the bun straight to the oven.
                part.RightClick = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Wait for the bun to finish baking.";
                part.PointArrowAt(ovenHotspotLow);
                // WaitForOvenReady pairs with the oven1.Ready subscription at the top; the arrow
                // already points at ovenHotspotLow, the sprite clicked in the next step to take
                // the bun out.
                part.WaitForOvenReady = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click the oven to pick up the bun.";
                part.PointArrowAt(ovenHotspotLow);
                part.clickSprite = ovenHotspotLow;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "While holding the bun, left-click on the plate.";
                // plate1Hotspot is the target for three steps in a row: placing the bun, glazing
                // it and serving it.
                part.PointArrowAt(plate1Hotspot);
                part.clickSprite = plate1Hotspot;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click on the pink glaze.";
                part.PointArrowAt(pinkGlaze);
                part.clickSprite = pinkGlaze;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                // The same plate1Hotspot is clicked again; the bun placed there two steps earlier
                // is what receives the glaze.
                part.Text = "While holding the pink glaze brush, left-click the plate with the bun on it.";
                part.PointArrowAt(plate1Hotspot);
                part.clickSprite = plate1Hotspot;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
                part.Header = "Condiments";
                // With a single \n, "base good. \n" + " To get" becomes "base good. ", NewLine, "
                // To get", so the second sentence starts on a new line with no blank line between.
                part.Text = ("There are many different condiments, but they all work the same - Pick up the condiment and use it on a baked good. \n" +
                  " To get rid of a condiment you are holding, click on the same or another condiment or the trash can.").Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                // Serving is done on the plate sprite with a right-click, unlike the left-click
                // plate steps before it.
                part.Text = "Complete the tutorial by right-clicking on the bun to serve it.";
                part.PointArrowAt(plate1Hotspot);
                part.clickSprite = plate1Hotspot;
                part.RightClick = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitTimer);
                // Every tutorial in this file ends with this same WaitTimer after the serving
                // step; TimeSpan.FromSeconds(2.0) is 2000 milliseconds.
                part.WaitTime = TimeSpan.FromSeconds(2.0);
                tutorial.Add(part);
            }
        }

        /// <summary>
        /// Drink lesson: only the coffee-ready listener is subscribed, and the coffee order is
        /// spawned right after the coffee button is clicked, so the customer appears while the
        /// drink is being made.
        /// </summary>
        private void createTutorial4()
        {
            // This single subscription pairs with the WaitForCoffeeReady part below; no other wait
            // flag is used in this tutorial.
            drinkMachine.CoffeeReady += tutorial.GetCoffeeReadyListener();
            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.StartWindow);
                part.Header = "Drink Master";
                // The inner quotes are escaped so the machine name appears in quotes; Replace has
                // no \n to convert here.
                part.Text = "This tutorial will teach you how to prepare drinks with the \"Drink Master\"".Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click on the coffee order button.";
                // coffeeHotspot serves as both the order button and the cup pickup target, as the
                // later pickup step points at the same sprite.
                part.PointArrowAt(coffeeHotspot);
                part.clickSprite = coffeeHotspot;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.ExecuteFunction);
                part.ExecuteFunction = spawnTutorialCustomer;
                // The customer's order is the item stored under the key coffee in
                // globalVariables.Items.
                part.orderItem = globalVariables.Items["coffee"];
                tutorial.Add(part);
            }

            {
                // A WaitForEvent part carries no text or arrow, only the flag, so it holds the
                // sequence between the order click and the pickup step.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitForEvent);
                part.WaitForCoffeeReady = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click on the coffee cup and pick it up.";
                part.PointArrowAt(coffeeHotspot);
                part.clickSprite = coffeeHotspot;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "While holding the coffee, left-click on the customer.";
                // As in tutorial three, the arrow goes to the speech bubble and the click target
                // is the separate customer hotspot; delivery here is a left-click while holding
                // the cup.
                part.PointArrowAt(customer2bubble);
                part.clickSprite = customer2Hotspot;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
                part.Header = "Drink Master";
                // The parentheses only group the literal for Replace, which finds no \n and
                // returns it unchanged.
                part.Text = ("Remember, you can also deliver drinks by right-clicking on them.").Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitTimer);
                part.WaitTime = TimeSpan.FromSeconds(2.0);
                tutorial.Add(part);
            }
        }

        /// <summary>
        /// Donut lesson: dough from the dough machine is sent by right-click to the deep frier, and
        /// the donut is served from the cooking pot; the customer is spawned only after the frying
        /// is done.
        /// </summary>
        private void createTutorial5()
        {
            // The dough-machine and deep-frier listeners pair with the two WaitForEvent parts
            // below.
            doughMachine.Ready += tutorial.GetDoughMachineReadyListener();
            deepFrier1.Ready += tutorial.GetDeepFrierReadyListener();
            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.StartWindow);
                part.Header = "Donuts";
                part.Text = "This tutorial will teach you how to prepare donuts with the cooking pot.".Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                // One textbox asks for both the click and the wait; the wait itself is handled by
                // the separate WaitForEvent part that follows.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click on the donut order button, and wait for the dough to be finished.";
                part.PointArrowAt(donutButton);
                part.clickSprite = donutButton;
                tutorial.Add(part);
            }

            {
                // Holds the sequence until the dough machine's ready listener fires, so the
                // right-click step on dough1 is not offered before the dough exists.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitForEvent);
                part.WaitForDoughMachineReady = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                // The right-click here routes the dough to the cooking pot, while the same action
                // on dough1 in tutorials three and six sends it to the oven.
                part.Text = "Right-click on the dough to send it to the cooking pot.";
                part.PointArrowAt(dough1);
                part.clickSprite = dough1;
                part.RightClick = true;
                tutorial.Add(part);
            }

            {
                // WaitForDeepFrierReady pairs with the deepFrier1.Ready subscription at the top.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitForEvent);
                part.WaitForDeepFrierReady = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
                part.Header = "Heat Master";
                // The \n \n pair becomes NewLine, space, NewLine after Replace, giving a blank
                // line before the sentence about the stove turning off.
                part.Text = ("The \"Heat Master\" is not your basic stove! You only need to place your dough in the pot, and it will fry it to perfection. \n \n" +
                  " The stove will automatically turn off after it has finished frying the dough.").Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                // The donut order is placed after frying is finished, so the customer arrives just
                // before the serving step.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.ExecuteFunction);
                part.ExecuteFunction = spawnTutorialCustomer;
                part.orderItem = globalVariables.Items["donut"];
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Right-click on the donut, and send it to the customer.";
                // The finished donut is taken from cookingPotFront, the same sprite used for the
                // arrow and the right-click.
                part.PointArrowAt(cookingPotFront);
                part.clickSprite = cookingPotFront;
                part.RightClick = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitTimer);
                part.WaitTime = TimeSpan.FromSeconds(2.0);
                tutorial.Add(part);
            }
        }


        /// <summary>
        /// Cutting-board lesson: bread is baked, placed on the board, cut with the knife and one
        /// slice is served by right-click from the board.
        /// </summary>
        private void createTutorial6()
        {
            // Four listeners are attached; the waits below use the dough-machine, oven and
            // bread-cut ones.
            doughMachine.Ready += tutorial.GetDoughMachineReadyListener();
            deepFrier1.Ready += tutorial.GetDeepFrierReadyListener();
            oven1.Ready += tutorial.GetOvenReadyListener();
            board.BreadCut += tutorial.GetBreadCutListener();
            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.StartWindow);
                part.Header = "Cutting Board";
                part.Text = "This tutorial will teach you how to use the cutting board to prepare different bread dishes.".Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click on the bread order button, and wait for the dough to be finished.";
                part.PointArrowAt(breadButton);
                part.clickSprite = breadButton;
                tutorial.Add(part);
            }

            {
                // The dough-machine wait sits between the order click and the right-click on
                // dough1.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitForEvent);
                part.WaitForDoughMachineReady = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Right-click on the dough to send it to the oven.";
                part.PointArrowAt(dough1);
                part.clickSprite = dough1;
                part.RightClick = true;
                tutorial.Add(part);
            }

            {
                // WaitForOvenReady pairs with the oven1.Ready subscription; the next step then
                // takes the bread from ovenHotspotLow.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitForEvent);
                part.WaitForOvenReady = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click to pick up the bread.";
                part.PointArrowAt(ovenHotspotLow);
                part.clickSprite = ovenHotspotLow;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "While holding the bread, left-click on the cutting board.";
                // cuttingBoard is used for placing the bread, cutting it and serving the slice, so
                // four steps in this method share it as arrow and click target.
                part.PointArrowAt(cuttingBoard);
                part.clickSprite = cuttingBoard;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click on the knife to pick it up.";
                part.PointArrowAt(cuttingKnife);
                // The knife must be picked up first, since the next step clicks the board while
                // holding it.
                part.clickSprite = cuttingKnife;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "While holding the knife, left-click on the bread to cut it.";
                part.PointArrowAt(cuttingBoard);
                part.clickSprite = cuttingBoard;
                tutorial.Add(part);
            }

            {
                // The click on the board is followed by this BreadCut wait, which pairs with the
                // board.BreadCut subscription at the top, so the cut itself is awaited before the
                // message about slices.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitForEvent);
                part.WaitForBreadCut = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
                part.Header = "Bread Slices";
                part.Text = ("When you slice a bread, you will get two slices to use.").Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                // The order item is the breadSlice entry, spawned after the cut so the customer
                // arrives when a slice is on the board.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.ExecuteFunction);
                part.ExecuteFunction = spawnTutorialCustomer;
                part.orderItem = globalVariables.Items["breadSlice"];
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Right-click on the bread slice to serve it to the customer.";
                // The slice is served straight from cuttingBoard by right-click, without a plate
                // step.
                part.PointArrowAt(cuttingBoard);
                part.clickSprite = cuttingBoard;
                part.RightClick = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitTimer);
                part.WaitTime = TimeSpan.FromSeconds(2.0);
                tutorial.Add(part);
            }
        }

        /// <summary>
        /// Cloud Toast lesson: it repeats the bake-and-cut chain of tutorial six, then dips a slice
        /// in batter, butters the frying pan, fries the slice and serves it from the pan; the order
        /// item key is frenchToast.
        /// </summary>
        private void createTutorial7()
        {
            // Five listeners are attached; the waits below use the dough-machine, oven, bread-cut
            // and frying-pan ones.
            doughMachine.Ready += tutorial.GetDoughMachineReadyListener();
            deepFrier1.Ready += tutorial.GetDeepFrierReadyListener();
            oven1.Ready += tutorial.GetOvenReadyListener();
            board.BreadCut += tutorial.GetBreadCutListener();
            fryPan1.Ready += tutorial.GetFryingPanReadyListener();
            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.StartWindow);
                part.Header = "Cloud Toast";
                part.Text = "This tutorial will teach you how to prepare Cloud Toast using the frying pan.".Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click on the bread order button, and wait for the dough to be finished.";
                part.PointArrowAt(breadButton);
                part.clickSprite = breadButton;
                tutorial.Add(part);
            }

            {
                // The steps from here to the bread cut match tutorial six step for step.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitForEvent);
                part.WaitForDoughMachineReady = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Right-click on the dough to send it to the oven.";
                part.PointArrowAt(dough1);
                part.clickSprite = dough1;
                part.RightClick = true;
                tutorial.Add(part);
            }


            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitForEvent);
                part.WaitForOvenReady = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click to pick up the bread.";
                part.PointArrowAt(ovenHotspotLow);
                part.clickSprite = ovenHotspotLow;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "While holding the bread, left-click on the cutting board.";
                part.PointArrowAt(cuttingBoard);
                part.clickSprite = cuttingBoard;
                tutorial.Add(part);
            }


            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click on the knife to pick it up.";
                part.PointArrowAt(cuttingKnife);
                part.clickSprite = cuttingKnife;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "While holding the knife, left-click on the bread to cut it.";
                part.PointArrowAt(cuttingBoard);
                part.clickSprite = cuttingBoard;
                tutorial.Add(part);
            }

            {
                // The bread-cut wait pairs with the board.BreadCut subscription and comes before
                // the slice pickup, so a slice is on the board when that step starts.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitForEvent);
                part.WaitForBreadCut = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                // The slice is picked up from the same cuttingBoard sprite used for placing and
                // cutting the bread.
                part.Text = "Left-click on the bread slice to pick it up.";
                part.PointArrowAt(cuttingBoard);
                part.clickSprite = cuttingBoard;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                // Clicking the batter bowl while holding the slice puts it there; the later
                // right-click to fry targets the same batter sprite.
                part.Text = "While holding the bread slice, left-click on the batter bowl.";
                part.PointArrowAt(batter);
                part.clickSprite = batter;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click on the butter to take some of it.";
                // The butter is taken before the pan is buttered and before the battered bread is
                // sent, matching the message that the pan must be buttered for every fry.
                part.PointArrowAt(butter);
                part.clickSprite = butter;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "While holding the butterknife, left-click on the frying pan to apply butter on it.";
                part.PointArrowAt(fryingPanFront);
                part.clickSprite = fryingPanFront;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
                part.Header = "Frying in the Pan";
                // The three literals join to "...with it! \n \n The..." and Replace makes each \n
                // a NewLine, giving a blank line between the two remarks.
                part.Text = ("Remember that you must butter the frying pan every time you want to fry something with it! \n" +
                " \n" +
                " The \"Heat Master\" stove will automatically turn off once it has finished frying.").Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Right-click on the battered bread to send it to the frying pan.";
                // The battered bread is sent from the batter sprite by right-click, not from the
                // cutting board.
                part.PointArrowAt(batter);
                part.clickSprite = batter;
                part.RightClick = true;
                tutorial.Add(part);
            }

            {
                // The frenchToast customer is spawned while the pan is frying, before the wait, so
                // it is present by the time the toast is ready.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.ExecuteFunction);
                part.ExecuteFunction = spawnTutorialCustomer;
                part.orderItem = globalVariables.Items["frenchToast"];
                tutorial.Add(part);
            }

            {
                // WaitForFryingPanReady pairs with the fryPan1.Ready subscription at the top.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitForEvent);
                part.WaitForFryingPanReady = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Right-click on the Cloud Toast to deliver it to the customer.";
                // The finished toast is right-clicked on fryingPanFront, the sprite the butter was
                // applied to earlier.
                part.PointArrowAt(fryingPanFront);
                part.clickSprite = fryingPanFront;
                part.RightClick = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitTimer);
                part.WaitTime = TimeSpan.FromSeconds(2.0);
                tutorial.Add(part);
            }
        }

        /// <summary>
        /// Two-layer lesson: two cookie doughs are ordered, both baked, placed on two plates, given
        /// jam and pink glaze, stacked, and the stack is served from the second plate.
        /// </summary>
        private void createTutorial8()
        {
            doughMachine.Ready += tutorial.GetDoughMachineReadyListener();
            // The oven listener here is attached to oven2, not oven1 as in the earlier tutorials;
            // it pairs with the single WaitForOvenReady part below.
            oven2.Ready += tutorial.GetOvenReadyListener();
            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.StartWindow);
                part.Header = "Double Layered Baking";
                part.Text = "This tutorial will teach you how to prepare Baked Goods that have two layers.".Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                // Two Textbox parts share cookieButton as click target, so the first click
                // completes this part and the second completes the "Once more" part: two clicks
                // for two doughs.
                part.Text = "Press the cookie button twice.";
                part.PointArrowAt(cookieButton);
                part.clickSprite = cookieButton;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Once more.";
                part.PointArrowAt(cookieButton);
                part.clickSprite = cookieButton;
                tutorial.Add(part);
            }

            {
                // One dough-machine wait comes before both right-click steps on dough1 and dough2.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitForEvent);
                part.WaitForDoughMachineReady = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Right-click on the dough to send it in the oven.";
                part.PointArrowAt(dough1);
                part.clickSprite = dough1;
                part.RightClick = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "And now right-click the other one.";
                // dough2 holds the second dough, so each dough gets its own right-click step.
                part.PointArrowAt(dough2);
                part.clickSprite = dough2;
                part.RightClick = true;
                tutorial.Add(part);
            }

            {
                // This wait uses the oven2.Ready listener subscribed at the top.
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitForEvent);
                part.WaitForOvenReady = true;
                tutorial.Add(part);
            }


            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
                part.Header = "Double baking";
                part.Text = ("When you are making double layered baked goods, it is very handy to prepare both layers at the same time. \n" +
                " \n" +
                " That way you have all the needed components ready for assembly!").Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Take the cookie.";
                // The two cookies are taken from ovenHotspotLow and ovenHotspotHigh and go to
                // plate1 and plate2 respectively.
                part.PointArrowAt(ovenHotspotLow);
                part.clickSprite = ovenHotspotLow;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Place it on the plate.";
                part.PointArrowAt(plate1Hotspot);
                part.clickSprite = plate1Hotspot;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Take the other cookie.";
                part.PointArrowAt(ovenHotspotHigh);
                part.clickSprite = ovenHotspotHigh;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Place it on the other plate.";
                part.PointArrowAt(plate2Hotspot);
                part.clickSprite = plate2Hotspot;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Left-click on the jam to take some of it.";
                // The jam goes on the cookie on plate2 and the pink glaze on plate1, so the bottom
                // and top layers get different condiments.
                part.PointArrowAt(jam);
                part.clickSprite = jam;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "While holding the jam, click on the cookie.";
                part.PointArrowAt(plate2Hotspot);
                part.clickSprite = plate2Hotspot;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Now take some pink glaze...";
                part.PointArrowAt(pinkGlaze);
                part.clickSprite = pinkGlaze;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "...and apply it on the other cookie.";
                part.PointArrowAt(plate1Hotspot);
                part.clickSprite = plate1Hotspot;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                // The glazed cookie from plate1 is carried onto the jam cookie on plate2, so the
                // stack ends on plate2 and plate1 is left empty.
                part.Text = "Click the glazed cookie to take it.";
                part.PointArrowAt(plate1Hotspot);
                part.clickSprite = plate1Hotspot;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "While holding the glazed cookie, click the other cookie.";
                part.PointArrowAt(plate2Hotspot);
                part.clickSprite = plate2Hotspot;
                tutorial.Add(part);
            }


            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
                part.Header = "Two Ways to Assemble";
                // The numbered lines come out as "...layers. ", NewLine, " ", NewLine, " 2. ...",
                // putting a blank line between the two options.
                part.Text = ("1. Add all of the condiments to the two layers and then combine the layers. \n" +
                " \n" +
                " 2. Add one layer of condiment or baked good at a time until complete.").Replace("\n", Environment.NewLine);
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.ExecuteFunction);
                part.ExecuteFunction = spawnTutorialCustomer;
                // The key cookieJamCookiePink lists the layers in the order built above: cookie,
                // jam, cookie, pink glaze.
                part.orderItem = globalVariables.Items["cookieJamCookiePink"];
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
                part.Text = "Right-click the double cookie to serve it to the customer.";
                // The finished stack is served from plate2Hotspot, the plate it was assembled on.
                part.PointArrowAt(plate2Hotspot);
                part.clickSprite = plate2Hotspot;
                part.RightClick = true;
                tutorial.Add(part);
            }

            {
                var part = new TutorialPart(globalVariables, TutorialPart.PartType.WaitTimer);
                part.WaitTime = TimeSpan.FromSeconds(2.0);
                tutorial.Add(part);
            }
        }
    }
}
