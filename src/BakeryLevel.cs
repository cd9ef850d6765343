/*
 * Holds one level's configuration and progress: its lock or solve state, best score, descriptions,
 * shop score limits, which equipment and ingredients are available, the customer queue, the menus,
 * the level duration and the patience tick. The default constructor builds a locked level with
 * nothing optional enabled. The copy constructor builds a new level from an existing one but
 * starts its progress fresh.
 */
using System;
using System.Collections.Generic;

namespace ABakingSuccess
{
    public class BakeryLevel
    {
        /// <summary>
        /// Locked is declared first, so it has the value 0 and a LevelState left at
        /// default(LevelState) reads as Locked.
        /// </summary>
        public enum LevelState {Locked, Open, Solved, Expert};

        /// <summary>
        /// Starts as Locked in the default constructor; the copy constructor carries the source's
        /// state over unchanged.
        /// </summary>
        public BakeryLevel.LevelState State;
        /// <summary>
        /// Both constructors reset this to 0, so a copied level never inherits the source's best
        /// score.
        /// </summary>
        public int TopScore;
        public String Description = "Default Long Description of the Level";
        public String ShortDescription = "Yet another BakeryLevel";

        //Settings for shop
        public int OkScoreLimit;
        /// <summary>
        /// Defaults to 10, with OkScoreLimit at 5; the copy constructor copies both limits from the
        /// source level.
        /// </summary>
        public int ExpertScoreLimit;
        public bool HasShop;
        public int Land;

        //Unlocked ingredients
        public readonly bool oven1 = true;
        public bool oven2;

        public bool pancakeDough;
        public bool bunDough;
        public bool coneDough;
        public bool cookieDough;
        public bool donutDough;
        public bool cakeDough;

        public bool strawberries;
        public bool sugar;
        public bool cinnamon;
        public bool jam;
        public bool chocoGanache;
        public bool lemonCurd;
        public bool whippedCream;

        public bool plate2;
        public bool plate3;
        public bool plate4;
            
        public bool pinkGlaze;
        public bool blueGlaze;
        public bool creamGlaze;
        public bool syrup;
        public bool chocoSprinkle;
        public bool rainbowSprinkle;
        public bool butter;
        public bool batterBowl;

        public bool coffee;
        public bool cocoa;
        public bool tea;

        //Potentially complicated/wonky stuff
        public bool deepFrier1;
        public bool deepFrier2;
        public bool fryingPan1;
        public bool fryingPan2;
        public bool cuttingBoard;

        //Unlocked stuff for customers
        public List<Customer.CustomerType> customerQueue;
        /// <summary>
        /// LevelMenu and SpecialMenu start empty and are never null after either constructor.
        /// </summary>
        public List<Item> LevelMenu;
        public List<Item> SpecialMenu;

        /// <summary>
        /// Defaults to five minutes: a TimeSpan of 0 hours, 5 minutes and 0 seconds.
        /// </summary>
        public TimeSpan LevelTime;
        /// <summary>
        /// Defaults to 5000 ms, which is five seconds.
        /// </summary>
        public int patienceTickMs;

        public BakeryLevel()
        {
            State = LevelState.Locked;
            LevelMenu = new List<Item>();
            SpecialMenu = new List<Item>();
            LevelTime = new TimeSpan(0, 5, 0);
            patienceTickMs = 5000;
            TopScore = 0;

            //Shop settings
            OkScoreLimit = 5;
            ExpertScoreLimit = 10;
            HasShop = false;
            Land = 1;

            oven2 = false;

            pancakeDough = false;
            bunDough = false;
            coneDough = false;
            cookieDough = false;
            donutDough = false;
            cakeDough = false;

            strawberries = false;
            sugar = false;
            cinnamon = false;
            jam = false;
            chocoGanache = false;
            lemonCurd = false;
            whippedCream = false;

            plate2 = false;
            plate3 = false;
            plate4 = false;

            pinkGlaze = false;
            blueGlaze = false;
            creamGlaze = false;
            syrup = false;
            chocoSprinkle = false;
            rainbowSprinkle = false;
            butter = false;
            batterBowl = false;

            coffee = false;
            cocoa = false;
            tea = false;

            deepFrier1 = false;
            deepFrier2 = false;
            fryingPan1 = false;
            fryingPan2 = false;
            cuttingBoard = false;

            customerQueue = new List<Customer.CustomerType>();
        }

        //Copy constructor
        public BakeryLevel(BakeryLevel cloneLevel)
        {
            State = cloneLevel.State;

            LevelTime = cloneLevel.LevelTime;
            LevelMenu = new List<Item>(cloneLevel.LevelMenu);
            SpecialMenu = new List<Item>(cloneLevel.SpecialMenu);
            patienceTickMs = cloneLevel.patienceTickMs;
            TopScore = 0;

            //Shop settings
            OkScoreLimit = cloneLevel.OkScoreLimit;
            ExpertScoreLimit = cloneLevel.ExpertScoreLimit;
            HasShop = false;
            Land = cloneLevel.Land;

            oven2 = cloneLevel.oven2;

            pancakeDough = cloneLevel.pancakeDough;
            bunDough = cloneLevel.bunDough;
            coneDough = cloneLevel.coneDough;
            cookieDough = cloneLevel.cookieDough;
            donutDough = cloneLevel.donutDough;
            cakeDough = cloneLevel.cakeDough;

            strawberries = cloneLevel.strawberries;
            sugar = cloneLevel.sugar;
            cinnamon = cloneLevel.cinnamon;
            jam = cloneLevel.jam;
            chocoGanache = cloneLevel.chocoGanache;
            lemonCurd = cloneLevel.lemonCurd;
            whippedCream = cloneLevel.whippedCream;

            plate2 = cloneLevel.plate2;
            plate3 = cloneLevel.plate3;
            plate4 = cloneLevel.plate4;

            pinkGlaze = cloneLevel.pinkGlaze;
            blueGlaze = cloneLevel.blueGlaze;
            creamGlaze = cloneLevel.creamGlaze;
            syrup = cloneLevel.syrup;
            chocoSprinkle = cloneLevel.chocoSprinkle;
            rainbowSprinkle = cloneLevel.rainbowSprinkle;
            butter = cloneLevel.butter;
            batterBowl = cloneLevel.batterBowl;

            coffee = cloneLevel.coffee;
            cocoa = cloneLevel.cocoa;
            tea = cloneLevel.tea;

            deepFrier1 = cloneLevel.deepFrier1;
            deepFrier2 = cloneLevel.deepFrier2;
            fryingPan1 = cloneLevel.fryingPan1;
            fryingPan2 = cloneLevel.fryingPan2;
            cuttingBoard = cloneLevel.cuttingBoard;

            Description = cloneLevel.Description;
            customerQueue = new List<Customer.CustomerType>(cloneLevel.customerQueue);
        }
    }
}
