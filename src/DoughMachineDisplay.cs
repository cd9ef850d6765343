/*
 * Drives a three-slot order list on screen, adding dough symbols at the end and removing the first
 * one with fade animations. Add and Remove only start an animation while the display is in Show;
 * in any other state they queue a DisplayCommand, and Update replays one queued command per Show
 * frame. Update is a state machine that runs AddDough then FadeIn, or RemoveDough then FadeOut
 * then FadeInNoAdd, and returns to Show. doughQueue holds the dough types in display order, and
 * its count picks which of the three symbol sprites a step acts on.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ABakingSuccess
{
    public class DoughMachineDisplay
    {
        private Global globalVariables;
        /// <summary>
        /// Public so callers can see whether an animation is in progress; Add and Remove compare it
        /// against Show.
        /// </summary>
        public DisplayState State;
        /// <summary>
        /// Pending Add and Remove requests made while an animation was running; drained in order,
        /// one per Update in the Show state.
        /// </summary>
        public Queue<DisplayCommand> commandQueue;
        private Sprite orderSymbol1;
        private Sprite orderSymbol2;
        private Sprite orderSymbol3;
        /// <summary>
        /// Dough types currently shown, oldest first; element i is drawn by symbol sprite i+1. A
        /// dough is enqueued only after its fade-in completes and dequeued only after its fade-out,
        /// so during an animation the count still names the slot being worked on.
        /// </summary>
        public Queue<DoughMachine.DoughType> doughQueue;
        private DoughMachine.DoughType addDough;    // dough type to add, when sequence is done (FadeIn finished)

        /// <summary>
        /// The three sprites are the first, second and third order-list slots; the display starts
        /// in Show with both queues empty.
        /// </summary>
        public DoughMachineDisplay (Global globalVariables, Sprite orderSymbol1, Sprite orderSymbol2, Sprite orderSymbol3)
        {
            this.globalVariables = globalVariables;
            this.orderSymbol1 = orderSymbol1;
            this.orderSymbol2 = orderSymbol2;
            this.orderSymbol3 = orderSymbol3;
            commandQueue = new Queue<DisplayCommand>();
            doughQueue = new Queue<DoughMachine.DoughType>();
            addDough = DoughMachine.DoughType.None;
            State = DisplayState.Show;
        }

        /// <summary>
        /// While an animation is running the request becomes a queued command; otherwise the dough
        /// type is stored and the next Update starts the fade-in. When busy, None or any unlisted
        /// type queues nothing.
        /// </summary>
        public void Add(DoughMachine.DoughType doughType)
        {
            if (State != DisplayState.Show)
            {
                switch (doughType)
                {
                    case DoughMachine.DoughType.Bread:
                        commandQueue.Enqueue(DisplayCommand.AddBread);
                        break;
                    case DoughMachine.DoughType.Bun:
                        commandQueue.Enqueue(DisplayCommand.AddBun);
                        break;
                    case DoughMachine.DoughType.Cake:
                        commandQueue.Enqueue(DisplayCommand.AddCake);
                        break;
                    case DoughMachine.DoughType.Cone:
                        commandQueue.Enqueue(DisplayCommand.AddCone);
                        break;
                    case DoughMachine.DoughType.Cookie:
                        commandQueue.Enqueue(DisplayCommand.AddCookie);
                        break;
                    case DoughMachine.DoughType.Doughnut:
                        commandQueue.Enqueue(DisplayCommand.AddDonut);
                        break;
                    case DoughMachine.DoughType.Pancake:
                        commandQueue.Enqueue(DisplayCommand.AddPancake);
                        break;
                    default:
                        break;
                }
                return;
            }

            // Only the seven listed types are copied into addDough before the state switches to
            // AddDough.
            switch (doughType)
            {
                case DoughMachine.DoughType.Bread:
                    addDough = DoughMachine.DoughType.Bread;
                    break;
                case DoughMachine.DoughType.Bun:
                    addDough = DoughMachine.DoughType.Bun;
                    break;
                case DoughMachine.DoughType.Cake:
                    addDough = DoughMachine.DoughType.Cake;
                    break;
                case DoughMachine.DoughType.Cone:
                    addDough = DoughMachine.DoughType.Cone;
                    break;
                case DoughMachine.DoughType.Cookie:
                    addDough = DoughMachine.DoughType.Cookie;
                    break;
                case DoughMachine.DoughType.Doughnut:
                    addDough = DoughMachine.DoughType.Doughnut;
                    break;
                case DoughMachine.DoughType.Pancake:
                    addDough = DoughMachine.DoughType.Pancake;
                    break;
            }
            State = DisplayState.AddDough;
        }

        /// <summary>
        /// Queues a removal while busy, otherwise lets the next Update begin fading out the first
        /// symbol.
        /// </summary>
        public void Remove()
        {
            if (State != DisplayState.Show)
            {
                commandQueue.Enqueue(DisplayCommand.Remove);
                return;
            }
            State = DisplayState.RemoveDough;
        }

        public void Update(GameTime gameTime)
        {
            switch (State)
            {
                // The slot for the new symbol is the current queue count: 0 fills the first
                // sprite, 1 the second, and any larger count the third. The image is set before
                // FadeIn so the sprite fades in already showing the new dough.
                case DisplayState.AddDough :
                    switch (doughQueue.Count)
                    {
                        case 0:
                            orderSymbol1.Image = getOrderSymbol(addDough);
                            orderSymbol1.FadeIn(300);
                            break;
                        case 1:
                            orderSymbol2.Image = getOrderSymbol(addDough);
                            orderSymbol2.FadeIn(300);
                            break;
                        default:
                            orderSymbol3.Image = getOrderSymbol(addDough);
                            orderSymbol3.FadeIn(300);
                            break;
                    }
                    State = DisplayState.FadeIn;
                    break;
                // Waits on the same slot chosen in AddDough; once it reports faded in, the dough
                // is appended, which advances the count for the next addition. Example: with one
                // dough shown, a Cake fades in on the second sprite and the queue then holds two.
                case DisplayState.FadeIn :
                    switch (doughQueue.Count)
                    {
                        case 0:
                            if (orderSymbol1.IsFadedIn)
                            {
                                if (addDough != DoughMachine.DoughType.None)
                                    doughQueue.Enqueue(addDough);
                                addDough = DoughMachine.DoughType.None;
                                State = DisplayState.Show;
                            }
                            break;
                        case 1:
                            if (orderSymbol2.IsFadedIn)
                            {
                                if (addDough != DoughMachine.DoughType.None)
                                    doughQueue.Enqueue(addDough);
                                addDough = DoughMachine.DoughType.None;
                                State = DisplayState.Show;
                            }
                            break;
                        case 2:
                            if (orderSymbol3.IsFadedIn)
                            {
                                if (addDough != DoughMachine.DoughType.None)
                                    doughQueue.Enqueue(addDough);
                                addDough = DoughMachine.DoughType.None;
                                State = DisplayState.Show;
                            }
                            break;
                    }
                    break;
                // An empty queue hides all three sprites. At most one queued command is taken per
                // frame, and it only sets up the state; the animation itself starts on the
                // following Update.
                case DisplayState.Show:
                    if (doughQueue.Count == 0)
                    {
                        orderSymbol1.Visible = false;
                        orderSymbol2.Visible = false;
                        orderSymbol3.Visible = false;
                    }
                    if (commandQueue.Count > 0)
                    {
                        DisplayCommand queueCommand = commandQueue.Dequeue();
                        switch (queueCommand)
                        {
                            case DisplayCommand.AddBread:
                                addDough = DoughMachine.DoughType.Bread;
                                State = DisplayState.AddDough;
                                break;
                            case DisplayCommand.AddBun:
                                addDough = DoughMachine.DoughType.Bun;
                                State = DisplayState.AddDough;
                                break;
                            case DisplayCommand.AddCake:
                                addDough = DoughMachine.DoughType.Cake;
                                State = DisplayState.AddDough;
                                break;
                            case DisplayCommand.AddCone:
                                addDough = DoughMachine.DoughType.Cone;
                                State = DisplayState.AddDough;
                                break;
                            case DisplayCommand.AddCookie:
                                addDough = DoughMachine.DoughType.Cookie;
                                State = DisplayState.AddDough;
                                break;
                            case DisplayCommand.AddDonut:
                                addDough = DoughMachine.DoughType.Doughnut;
                                State = DisplayState.AddDough;
                                break;
                            case DisplayCommand.AddPancake:
                                addDough = DoughMachine.DoughType.Pancake;
                                State = DisplayState.AddDough;
                                break;
                            case DisplayCommand.Remove:
                                State = DisplayState.RemoveDough;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // Every visible symbol fades out, not just the first, because the remaining doughs
                // are redrawn one slot lower afterwards.
                case DisplayState.RemoveDough:
                    switch (doughQueue.Count)
                    {
                        case 1:
                            orderSymbol1.FadeOut(300);
                            State = DisplayState.FadeOut;
                            break;
                        case 2:
                            orderSymbol1.FadeOut(300);
                            orderSymbol2.FadeOut(300);
                            State = DisplayState.FadeOut;
                            break;
                        case 3:
                            orderSymbol1.FadeOut(300);
                            orderSymbol2.FadeOut(300);
                            orderSymbol3.FadeOut(300);
                            State = DisplayState.FadeOut;
                            break;
                        default:
                            break;
                    }
                    break;
                // Waits on the last occupied slot, then drops the oldest dough and redraws the
                // rest from the first sprite. Example: with Bread, Cake, Cookie shown, all three
                // fade; once the third is gone Bread is dequeued, the first sprite fades in as
                // Cake, the second as Cookie, and the third stays faded out.
                case DisplayState.FadeOut:
                        switch (doughQueue.Count)
                        {   
                            case 1:
                                if (orderSymbol1.IsFadedOut)
                                {
                                    doughQueue.Dequeue();
                                    State = DisplayState.Show;
                                }
                                break;
                            case 2:
                                if (orderSymbol2.IsFadedOut)
                                {
                                    doughQueue.Dequeue();
                                    // ToList gives positional access to the queue, which has no
                                    // indexer; element 0 is the new oldest dough.
                                    orderSymbol1.Image = getOrderSymbol(doughQueue.ToList()[0]);
                                    orderSymbol1.FadeIn(300);
                                    State = DisplayState.FadeInNoAdd;
                                }
                                break;
                            case 3:
                                if (orderSymbol3.IsFadedOut)
                                {
                                    doughQueue.Dequeue();
                                    orderSymbol1.Image = getOrderSymbol(doughQueue.ToList()[0]);
                                    orderSymbol1.FadeIn(300);
                                    orderSymbol2.Image = getOrderSymbol(doughQueue.ToList()[1]);
                                    orderSymbol2.FadeIn(300);
                                    State = DisplayState.FadeInNoAdd;
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                // Completes the shift after a removal by waiting on the sprite of the last
                // remaining dough; with a count of 1 that is the first sprite.
                case DisplayState.FadeInNoAdd:
                        switch (doughQueue.Count)
                        {
                            case 1:
                                if (orderSymbol1.IsFadedIn)
                                    State = DisplayState.Show;
                                break;
                            case 2:
                                if (orderSymbol2.IsFadedIn)
                                    State = DisplayState.Show;
                                break;
                            case 3:
                                if (orderSymbol3.IsFadedIn)
                                    State = DisplayState.Show;
                                break;
                            default:
                                break;
                        }
                        break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps a dough type to its order-list texture in the shared texture library; None and any
        /// unlisted type give null.
        /// </summary>
        private Texture2D getOrderSymbol(DoughMachine.DoughType doughType)
        {
            switch (doughType)
            {
                case DoughMachine.DoughType.Bread :
                    return globalVariables.TexLib["bky_order_list_bread"];
                case DoughMachine.DoughType.Bun :
                    return globalVariables.TexLib["bky_order_list_bun"];
                case DoughMachine.DoughType.Cake :
                    return globalVariables.TexLib["bky_order_list_cake"];
                case DoughMachine.DoughType.Cone :
                    return globalVariables.TexLib["bky_order_list_cone"];
                case DoughMachine.DoughType.Cookie :
                    return globalVariables.TexLib["bky_order_list_cookie"];
                case DoughMachine.DoughType.Doughnut :
                    return globalVariables.TexLib["bky_order_list_donut"];
                case DoughMachine.DoughType.Pancake :
                    return globalVariables.TexLib["bky_order_list_pancake"];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Update's current step; Disabled has no case in Update, so in that state Update does
        /// nothing.
        /// </summary>
        public enum DisplayState 
        {
            Disabled,       // not used initially
            AddDough,       // in between Show; add new dough to the end (fade in)
            RemoveDough,    // in between Show; remove first dough (fade out & fade in)
            FadeIn,         // in between AddDough & Show
            FadeInNoAdd,    // in between RemoveDough & Show
            FadeOut,        // in between RemoveDough & FadeInNoAdd or Show
            Show            // (currently showing)
        }

        /// <summary>
        /// One value per dough type plus Remove; Add maps DoughType.Doughnut to AddDonut and Update
        /// maps it back.
        /// </summary>
        public enum DisplayCommand
        {
            AddBread,
            AddBun,
            AddCake,
            AddCone,
            AddCookie,
            AddDonut,
            AddPancake,
            Remove
        }
    }
}
