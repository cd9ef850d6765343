/*
 * Holds the game's shared state and services in one object: asset libraries, the content XML
 * document, current level indices, and the playing music and sound instances. Load methods turn
 * sections of DynamicContentXML into in-memory libraries of items, bakery levels, storage levels
 * and pipe-puzzle routes. Save methods rebuild the matching XML section from those libraries and
 * write the whole document through SaveXML. Items must be loaded before bakery levels, because
 * level menus are resolved by item name. PlayerProfile must exist before any song or sound plays,
 * because its volumes scale every instance. Update runs each frame; it pauses or resumes audio as
 * window focus changes and drives music fade-outs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

namespace ABakingSuccess
{
    /// <summary>
    /// One instance is built from assets that are already loaded and then shared. Most members are
    /// public fields, so callers read and replace the libraries, the XML document and the audio
    /// lists directly rather than through methods.
    /// </summary>
    public class Global
    {
        /// <summary>
        /// This is a relative path, so it resolves against the process's current working directory
        /// at save time. Only SaveXML uses it. Loading never reads it, because the constructor
        /// receives an XmlDocument that is already parsed.
        /// </summary>
        private string xmlpath = "Content/DynamicContent.xml";

        #region General variables

        /// <summary>
        /// LoadLevelsFromXML fills this library. It is indexed both by position (Levels[i]) and by
        /// the name given when adding. SaveLevelsToXML walks it by position, so the order of
        /// entries here becomes the order of level elements in the file.
        /// </summary>
        public Library<BakeryLevel> Levels;
        /// <summary>
        /// LoadStorageLevelsFromXML fills this library, keyed by the XML element name of each
        /// level. SaveStorageLevelsToXML reads it back by position and writes fresh element names.
        /// </summary>
        public Library<StorageLevel> StorageLevels;
        /// <summary>
        /// Keyed by each item's Name. The recipe table in tryCombine, the Swap method and the level
        /// menus all fetch items from here by name, so every name they use has to be present after
        /// LoadItemsFromXML.
        /// </summary>
        public Library<Item> Items;
        /// <summary>
        /// PlaySong looks songs up here by name and creates a new playback instance from the stored
        /// effect each time a different song starts.
        /// </summary>
        public Library<SoundEffect> Music;
        /// <summary>
        /// PlaySound and LoopSound index this dictionary directly. A sound name that was never
        /// added makes the dictionary indexer throw KeyNotFoundException instead of playing
        /// nothing.
        /// </summary>
        public Dictionary<string, SoundEffect> Sounds;
        public Game1 game;
        public GraphicsDevice GPU;
        public Cursor mouseCursor;
        public Random rnd;
        public SpriteFont debugFont;
        /// <summary>
        /// This is the single in-memory copy of the content file. Every XML helper reads it and
        /// changes it in place. Nothing reaches disk until SaveXML runs, either directly or at the
        /// end of one of the Save…ToXML methods.
        /// </summary>
        public XmlDocument DynamicContentXML;
        public TextureLibrary TexLib;
        public Library<SpriteFont> Fonts;
        /// <summary>
        /// Stays null from construction until LoadProfilesFromXML runs. The music and sound methods
        /// read its volume settings whenever audio is enabled, so that call has to come first.
        /// </summary>
        public Profile PlayerProfile;
        /// <summary>
        /// Each inner list is one route, stored as grid points in the order they appear in the XML.
        /// Both outer lists start empty in the constructor and are appended to by
        /// LoadPipePuzzleRoutesFromXML.
        /// </summary>
        public List<List<Point>> VerticalRoutes, HorizontalRoutes;
        /// <summary>
        /// Width and height are halved with integer division before the conversion to float, so odd
        /// sizes round down. A 1280×720 viewport gives (640, 360); a 1365-pixel width gives 682,
        /// not 682.5.
        /// </summary>
        public Vector2 ScreenCenterPoint
        {
            get 
            {
                Viewport v = GPU.Viewport;

                return new Vector2(v.Width / 2, GPU.Viewport.Height / 2);
            }
        }
        /// <summary>
        /// Holds no state of its own. Reads and writes pass straight through to the game's
        /// currentGameState, so a change made through either one is seen by both.
        /// </summary>
        public Game1.GameState gameState
        {
            get
            {
                return game.currentGameState;
            }
            set
            {
                game.currentGameState = value;
            }
        }
        public Video splashVideo;
        public ResourceManager ResMan;

        #endregion

        #region Current Level variables
        public int CurrentBakeryLevelIndex;
        public int CurrentStorageLevelIndex;
        public int CurrentMechanicLevelIndex;
        public bool TestingLevel;
        public BakeryLevel CurrentTestingLevel;
        public bool LogoShown;
        #endregion

        #region Audio variables

        /// <summary>
        /// The one looping music instance, or null when nothing has been started or a fade-out has
        /// finished. PlaySong replaces it, and Update stops it and sets it to null when a fade
        /// completes.
        /// </summary>
        public SoundEffectInstance CurrentMusic;
        /// <summary>
        /// The name of the song in CurrentMusic. PlaySong compares against it so that a request for
        /// the song already playing does nothing instead of restarting it.
        /// </summary>
        string currentMusicName;
        /// <summary>
        /// One-shot instances started by PlaySound. Stopped entries stay here until the next
        /// PlaySound call disposes and removes them. Update pauses and resumes whatever is still in
        /// the list.
        /// </summary>
        public List<SoundEffectInstance> CurrentSounds;
        /// <summary>
        /// Looping instances started by LoopSound. They are pruned the same way, but only when
        /// LoopSound is called again. Callers stop them through the instance that LoopSound
        /// returns.
        /// </summary>
        public List<SoundEffectInstance> CurrentLoopingSounds;
        /// <summary>
        /// True while Update is ramping the music volume down. FadeOutMusic sets it, and Update
        /// clears it when the time runs out. PlaySong clears it when a different song replaces the
        /// fading one.
        /// </summary>
        bool fadingOutMusic;
        /// <summary>
        /// Full length of the current fade. It is the fixed denominator for the volume fraction in
        /// Update.
        /// </summary>
        TimeSpan fadeOutMusicTime;
        /// <summary>
        /// Time left in the current fade. It starts equal to fadeOutMusicTime and Update lowers it
        /// by each frame's elapsed time.
        /// </summary>
        TimeSpan r_fadeOutMusicTime;
        /// <summary>
        /// The music volume when the fade began. Update scales this value instead of the current
        /// volume, so the ramp stays linear rather than shrinking geometrically frame by frame.
        /// </summary>
        float fadeOutStartVolume;
        /// <summary>
        /// True after Update has paused audio because the game lost focus. It makes the pause and
        /// the later resume each happen once per focus change, not on every frame.
        /// </summary>
        bool restoreSound = false;

        #endregion

        /// <summary>
        /// A copy of the current culture whose decimal separator is a comma. Floats written to the
        /// XML with it, and floats parsed back with it, use a comma, so 1.5 is stored as "1,5" on
        /// every machine. Integer and boolean attributes do not go through it.
        /// </summary>
        public System.Globalization.CultureInfo commaCultureInfo;

        #region Constructor
        /// <summary>
        /// All asset libraries arrive already filled. The item, level and storage libraries start
        /// empty here and are filled later by the Load…FromXML methods, which are called
        /// separately.
        /// </summary>
        public Global(Game1 game, Cursor mouseCursor, Random rnd, Library<SoundEffect> Music, Dictionary<string, SoundEffect> Sounds, XmlDocument DynamicContentXML, GraphicsDevice GPU, TextureLibrary TexLib, Library<SpriteFont> Fonts, ResourceManager ResMan)
        {
            // The route lists are created before any loading, so LoadPipePuzzleRoutesFromXML can
            // append to them straight away.
            VerticalRoutes = new List<List<Point>>();
            HorizontalRoutes = new List<List<Point>>();

            #region Inits
            Levels = new Library<BakeryLevel>();
            StorageLevels = new Library<StorageLevel>();
            Items = new Library<Item>();

            this.game = game;
            this.mouseCursor = mouseCursor;
            this.rnd = rnd;
            this.Music = Music;
            this.Sounds = Sounds;
            // The font library must already hold an entry named "debugFont" when the constructor
            // runs.
            debugFont = Fonts["debugFont"];
            this.DynamicContentXML = DynamicContentXML;
            this.GPU = GPU;
            this.TexLib = TexLib;
            // The profile is created later by LoadProfilesFromXML. Until then, any audio call with
            // audio enabled would read volumes from a null reference.
            PlayerProfile = null;
            this.Fonts = Fonts;
            this.ResMan = ResMan;


            CurrentMusic = null;
            currentMusicName = "";

            CurrentSounds = new List<SoundEffectInstance>();
            CurrentLoopingSounds = new List<SoundEffectInstance>();

            // CultureInfo.CurrentCulture may be read-only, and Clone returns a writable copy. That
            // is why the separator can be changed on the next line without touching the process
            // culture.
            commaCultureInfo = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();

            commaCultureInfo.NumberFormat.NumberDecimalSeparator = ",";
            #endregion
        }
        #endregion

        #region  XML manipulation methods
        /// <summary>
        /// Adds an empty element of this name as a direct child of the document root, but only when
        /// no element of that name exists anywhere in the document. Calling it twice therefore
        /// leaves a single element.
        /// </summary>
        public void AddXMLElement(string elementName)
        {
            XmlNode root = DynamicContentXML.DocumentElement;

            if (DynamicContentXML.GetElementsByTagName(elementName).Count == 0)
            {
                root.AppendChild(DynamicContentXML.CreateElement(elementName));
            }
        }

        /// <summary>
        /// Acts only when exactly one element of this name exists in the whole document.
        /// XmlNode.RemoveAll drops the element's attributes as well as its children, leaving an
        /// empty element in place. With zero or several matches it does nothing.
        /// </summary>
        public void ClearXMLChildNodes(string elementName)
        {
            XmlNodeList nodeList = DynamicContentXML.GetElementsByTagName(elementName);

            if (nodeList.Count == 1)
            {
                nodeList[0].RemoveAll();
            }
        }
        /// <summary>
        /// Finds the mother element, which again must be unique in the document. Every direct child
        /// named elementName is emptied of its attributes and children but kept in the tree.
        /// Removing only their content, not the nodes themselves, keeps the foreach over ChildNodes
        /// valid.
        /// </summary>
        public void ClearXMLChildNodes(string elementName, string motherElementName)
        {
            XmlNodeList nodeList = DynamicContentXML.GetElementsByTagName(motherElementName);

            if (nodeList.Count == 1)
            {
                foreach (XmlNode node in nodeList[0].ChildNodes)
                {
                    if (node.Name == elementName)
                    {
                        node.RemoveAll();
                    }
                }
            }
        }

        /// <summary>
        /// Writes one child under the node selected by xpath. Each attribute string has the form
        /// "name=value" and is split on '='. A string with no '=' throws IndexOutOfRangeException,
        /// and text after a second '=' is not written. Nothing happens unless the XPath matches
        /// exactly one node.
        /// </summary>
        public void AddChildElementToXPath(string xpath, string childElementName, params string[] attributes)
        {
            XmlNodeList nodeList = DynamicContentXML.SelectNodes(xpath);
            // This is queried before anything changes. It decides whether the child is created or
            // reused, so at most one child of this name is kept under the parent.
            XmlNodeList existingNodes = DynamicContentXML.SelectNodes(xpath + "/" + childElementName);

            if (nodeList.Count == 1)
            {
                XmlNode motherNode = nodeList[0];
                // No existing child: create a new element, set the attributes, and append it as
                // the last child. For example, "Sound=On" becomes Sound="On" on the new element.
                if (existingNodes == null || existingNodes.Count == 0)
                {
                    XmlElement newElement = DynamicContentXML.CreateElement(childElementName);

                    for (int i = 0; i < attributes.Length; i++)
                    {
                        string[] tmp = attributes[i].Split('=');
                        newElement.SetAttribute(tmp[0], tmp[1]);
                    }

                    motherNode.AppendChild(newElement);
                }
                else if (existingNodes.Count == 1)
                {
                    // The single existing child is reused. RemoveAll first clears its old
                    // attributes and children, so afterwards the child holds only the attributes
                    // passed in this call. The result replaces the old content; it is not merged
                    // with it.
                    existingNodes[0].RemoveAll();
                    XmlElement newElement = (XmlElement)existingNodes[0];

                    for (int i = 0; i < attributes.Length; i++)
                    {
                        string[] tmp = attributes[i].Split('=');
                        newElement.SetAttribute(tmp[0], tmp[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Looks the parent up by tag name anywhere in the document and acts only when exactly one
        /// parent matches. Attributes use the same "name=value" form as AddChildElementToXPath.
        /// </summary>
        public void AddChildElement(string elementName, string childElementName, params string[] attributes)
        {
            XmlNodeList nodeList = DynamicContentXML.GetElementsByTagName(elementName);

            if (nodeList.Count == 1)
            {
                // The child is searched for across the whole document, not only under the parent.
                // When any element of that name exists, the first one in document order is updated
                // and no new child is added.
                XmlNodeList existingNodes = DynamicContentXML.GetElementsByTagName(childElementName);

                if (existingNodes.Count > 0)
                {
                    // Unlike the XPath version, the existing element is not cleared first.
                    // Attributes given here are added or overwritten, and any other attributes it
                    // already has stay.
                    XmlElement childElement = (XmlElement)existingNodes[0];

                    for (int i = 0; i < attributes.Length; i++)
                    {
                        string[] tmp = attributes[i].Split('=');
                        childElement.SetAttribute(tmp[0], tmp[1]);
                    }
                }
                else if (existingNodes.Count == 0)
                {
                    // Only when no element of this name exists in the document is a fresh child
                    // created and appended to the unique parent.
                    XmlElement childElement = DynamicContentXML.CreateElement(childElementName);

                    for (int i = 0; i < attributes.Length; i++)
                    {
                        string[] tmp = attributes[i].Split('=');
                        childElement.SetAttribute(tmp[0], tmp[1]);
                    }

                    nodeList[0].AppendChild(childElement);
                }
            }
        }

        /// <summary>
        /// Returns the Name of every direct child node of the first element with this tag, in
        /// document order. Text or comment children appear under their XML node names, such as
        /// "#text".
        /// </summary>
        public List<string> getChildElementNames(string elementName)
        {
            List<string> list = new List<string>();

            // The XmlNodeList indexer returns null, not an exception, when the list is empty. So a
            // missing element produces the null check below and an empty result.
            XmlNode node = DynamicContentXML.GetElementsByTagName(elementName)[0];

            if (node != null)
            {
                foreach (XmlNode n in node.ChildNodes)
                {
                    list.Add(n.Name);
                }
            }

            return list;
        }

        /// <summary>
        /// Returns one list per direct child of the first matching element. Each list holds that
        /// child's attributes as "name=value" strings, the same form that the Add… methods accept.
        /// The element must exist, and each of its children must be an element, because the code
        /// reads node.ChildNodes and n.Attributes without null checks.
        /// </summary>
        public List<List<string>> getChildElementAttributes(string elementName)
        {
            XmlNode node = DynamicContentXML.GetElementsByTagName(elementName)[0];

            List<List<string>> finalList = new List<List<string>>();

            foreach (XmlNode n in node.ChildNodes)
            {
                List<string> list = new List<string>();
                foreach (XmlAttribute att in n.Attributes)
                {
                    // No escaping is applied here. A value that itself contains '=' comes back in
                    // a form that the Add… methods, which split on '=', will not rebuild exactly.
                    list.Add(String.Format("{0}={1}", att.Name, att.Value));
                }

                finalList.Add(list);
            }

            return finalList;
        }

        /// <summary>
        /// Does the same as getChildElementAttributes, but takes an XPath. When the XPath matches
        /// no node or several nodes, it returns an empty outer list instead of touching a null
        /// node.
        /// </summary>
        public List<List<string>> getChildElementAttributesFromXPath(string xpath)
        {
            List<List<string>> finalList = new List<List<string>>();

            XmlNodeList nodeList = DynamicContentXML.SelectNodes(xpath);

            if (nodeList != null && nodeList.Count == 1)
            {
                XmlNode node = nodeList[0];
                foreach (XmlNode n in node.ChildNodes)
                {
                    List<string> list = new List<string>();
                    foreach (XmlAttribute att in n.Attributes)
                    {
                        list.Add(String.Format("{0}={1}", att.Name, att.Value));
                    }

                    finalList.Add(list);
                }
            }


            return finalList;
        }

        /// <summary>
        /// Gathers the value of the named attribute from each direct child of the first element
        /// with this tag, in document order. Children without that attribute add nothing, so the
        /// result can be shorter than the number of children. The element must exist.
        /// </summary>
        public List<string> getChildElementAttributeValues(string elementName, string attributeName)
        {
            XmlNode node = DynamicContentXML.GetElementsByTagName(elementName)[0];

            List<string> list = new List<string>();

            foreach (XmlNode n in node.ChildNodes)
            {
                foreach (XmlAttribute att in n.Attributes)
                {
                    if (att.Name == attributeName)
                    {
                        list.Add(att.Value);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Does the same as getChildElementAttributeValues, but selects the parent by XPath. It
        /// returns an empty list unless exactly one node matches.
        /// </summary>
        public List<string> getChildElementAttributeValuesFromXPath(string xpath, string attributeName)
        {
            List<string> list = new List<string>();
            
            XmlNodeList nodeList = DynamicContentXML.SelectNodes(xpath);

            if (nodeList != null && nodeList.Count == 1)
            {

                foreach (XmlNode n in nodeList[0].ChildNodes)
                {
                    foreach (XmlAttribute att in n.Attributes)
                    {
                        if (att.Name == attributeName)
                        {
                            list.Add(att.Value);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Writes the document twice: once to xmlpath under the working directory, and once to a
        /// Content folder three directory levels up. Both files receive the same content.
        /// </summary>
        public void SaveXML()
        {
            DynamicContentXML.Save(xmlpath);
            // With a working directory of /a/b/c/d, GetParent gives /a/b/c and the two Parent
            // steps give /a. The second copy therefore goes to /a/Content/DynamicContent.xml. The
            // working directory needs at least three ancestors, or a Parent step returns null.
            string path = System.IO.Directory.GetParent(System.IO.Directory.GetCurrentDirectory()).Parent.Parent.FullName;
            path = System.IO.Path.Combine(path, "Content", "DynamicContent.xml");
            DynamicContentXML.Save(path);
        }

        /// <summary>
        /// Searches the whole document by tag name, at any depth. It returns true as soon as one
        /// element of that name exists.
        /// </summary>
        public bool ContainsXMLElement(string elementName)
        {
            XmlNodeList nodeList = DynamicContentXML.GetElementsByTagName(elementName);
            if (nodeList.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when any element with this tag, anywhere in the document, has an attribute whose
        /// name and value both match exactly. The comparison is case-sensitive. A null tag name
        /// returns false before any lookup.
        /// </summary>
        public bool ContainsXMLElementWithAttribute(string elementName, string attributeName, string attributeValue)
        {
            if (elementName == null)
            {
                return false;
            }
            XmlNodeList nodeList = DynamicContentXML.GetElementsByTagName(elementName);
            if (nodeList.Count > 0)
            {
                foreach (XmlNode n in nodeList)
                {
                    foreach (XmlAttribute att in n.Attributes)
                    {
                        if (att.Name == attributeName && att.Value == attributeValue)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Adds under the item's own Name, so the key always matches the name that tryCombine and
        /// the level menus use for lookups.
        /// </summary>
        public void AddItem(Item item)
        {
            Items.Add(item.Name, item);
        }

        public Item GetItem(string name)
        {
            return Items.GetItem(name);
        }

        /// <summary>
        /// Changes the caller's two variables through ref. A null first item leaves both unchanged.
        /// For "cloudBun" the first variable takes the second item, and the second variable becomes
        /// the platedCloudBun item from the library, so the cloud bun itself is not handed back.
        /// For the plated-bun and dough names in the second group, the two references are simply
        /// exchanged. Any other name changes nothing.
        /// </summary>
        public void Swap(ref Item item, ref Item anotherItem)
        {
            if (item == null) { return; }

            string name = item.Name;

            Item swap = null;
            switch (name)
            {
                // Example: item = cloudBun and anotherItem = plate gives item = plate and
                // anotherItem = the platedCloudBun item. The local swap variable is not involved
                // in this case.
                case "cloudBun":
                    {
                        item = anotherItem;
                        anotherItem = GetItem("platedCloudBun");
                        break;
                    }
                // These labels fall through to one shared body, so each of the eight names
                // performs the same plain exchange of references.
                case "platedCloudBun":
                case "platedCloudBunCream":
                case "platedCloudBunCreamChoco":
                case "platedCloudBunCreamColor":
                case "breadDough":
                case "bunDough":
                case "cakeDough":
                case "cookieDough":
                    swap = item;
                    item = anotherItem;
                    anotherItem = swap;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A recipe table for one ordered pair: the first item's Name picks the outer case and the
        /// second item's Name picks the inner case. The result is the library item with the
        /// product's name. Any pair not listed falls through to the final return null. Order
        /// matters here, so Combine calls this both ways round.
        /// </summary>
        private Item tryCombine(Item item, Item anotherItem)
        {
            if (item == null || anotherItem == null) { return null; }

            string item1 = item.Name;
            string item2 = anotherItem.Name;

            switch (item1)
            {
                    #region Level2
                // A bread slice takes a single spread. Butter and jam each lead to their own
                // finished slice, and neither result has a case of its own, so nothing more can be
                // added.
                case "breadSlice":
                    {
                        switch (item2)
                        {
                            case "butter":
                                return Items["breadSliceButter"];
                            case "jam":
                                return Items["breadSliceJam"];
                            default:
                                break;
                        }
                        break;
                    }
                // A plain bun is the starting point for the bun recipes. A glaze leads into the
                // sprinkle cases below, while sugar or cinnamon leads into the cases that accept
                // the other spice.
                case "bun":
                    {
                        switch (item2)
                        {
                            case "pinkGlaze":
                                return Items["bunPinkGlaze"];
                            case "blueGlaze":
                                return Items["bunBlueGlaze"];
                            case "creamGlaze":
                                return Items["bunCreamGlaze"];
                            case "sugar":
                                return Items["bunSugar"];
                            case "cinnamon":
                                return Items["bunCinnamon"];
                            default:
                                break;
                        }
                        break;
                    }
                // This case and the next make the order of spices irrelevant. Bun + cinnamon +
                // sugar and bun + sugar + cinnamon both end at bunCinnamonSugar.
                case "bunCinnamon":
                    {
                        switch (item2)
                        {
                            case "sugar":
                                return Items["bunCinnamonSugar"];
                            default:
                                break;
                        }
                        break;
                    }

                case "bunSugar":
                    {
                        switch (item2)
                        {
                            case "cinnamon":
                                return Items["bunCinnamonSugar"];
                            default:
                                break;
                        }
                        break;
                    }

                // Each glazed bun takes one sprinkle, chocolate or rainbow. Three glazes times two
                // sprinkles give six finished buns, and each is reachable from the plain bun in
                // two steps.
                case "bunBlueGlaze":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["bunBlueGlazeChocoSprinkle"];
                            case "rainbowSprinkle":
                                return Items["bunBlueGlazeRainbowSprinkle"];
                            default:
                                break;
                        }
                        break;
                    }

                case "bunCreamGlaze":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["bunCreamGlazeChocoSprinkle"];
                            case "rainbowSprinkle":
                                return Items["bunCreamGlazeRainbowSprinkle"];
                            default:
                                break;
                        }
                        break;
                    }

                case "bunPinkGlaze":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["bunPinkGlazeChocoSprinkle"];
                            case "rainbowSprinkle":
                                return Items["bunPinkGlazeRainbowSprinkle"];
                            default:
                                break;
                        }
                        break;
                    }

                // A cone takes one filling, and none of the four results has a case of its own, so
                // each cone is finished after one addition.
                case "cone":
                    {
                        switch (item2)
                        {
                            case "whippedCream":
                                return Items["coneCream"];
                            case "chocoGanache":
                                return Items["coneChoco"];
                            case "lemonGanache":
                                return Items["coneLemon"];
                            case "jam":
                                return Items["coneJam"];
                            default:
                                break;
                        }
                        break;
                    }
                #endregion Level2

                #region Level3
                // A plain cookie takes a glaze, which then leads into the sprinkle cases, or a
                // ganache, lemon filling or jam, which then leads into the sandwich cases below
                // where a second cookie goes on top.
                case "cookie":
                    {
                        switch (item2)
                        {
                            case "pinkGlaze":
                                return Items["cookiePink"];
                            case "blueGlaze":
                                return Items["cookieBlue"];
                            case "creamGlaze":
                                return Items["cookieCream"];
                            case "chocoGanache":
                                return Items["cookieGanache"];
                            case "lemonGanache":
                                return Items["cookieLemon"];
                            case "jam":
                                return Items["cookieJam"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookieBlue":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cookieBlueChoco"];
                            case "rainbowSprinkle":
                                return Items["cookieBlueRainbow"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookieCream":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cookieCreamChoco"];
                            case "rainbowSprinkle":
                                return Items["cookieCreamRainbow"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookiePink":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cookiePinkChoco"];
                            case "rainbowSprinkle":
                                return Items["cookiePinkRainbow"];
                            default:
                                break;
                        }
                        break;
                    }

                // Putting a second cookie onto a jam cookie can skip steps: a plain, glazed or
                // glazed-and-sprinkled cookie goes straight on. For example, cookieJam +
                // cookiePinkRainbow gives cookieJamCookiePinkRain in one step, the same item
                // reached by cookieJam + cookie, then pinkGlaze, then rainbowSprinkle.
                case "cookieJam":
                    {
                        switch (item2)
                        {
                            case "cookie":
                                return Items["cookieJamCookie"];
                            case "cookiePink":
                                return Items["cookieJamCookiePink"];
                            case "cookiePinkRainbow":
                                return Items["cookieJamCookiePinkRain"];
                            case "cookiePinkChoco":
                                return Items["cookieJamCookiePinkSchoco"];
                            case "cookieBlue":
                                return Items["cookieJamCookieBlue"];
                            case "cookieBlueRainbow":
                                return Items["cookieJamCookieBlueRain"];
                            case "cookieBlueChoco":
                                return Items["cookieJamCookieBlueSchoco"];
                            case "cookieCream":
                                return Items["cookieJamCookieCream"];
                            case "cookieCreamRainbow":
                                return Items["cookieJamCookieCreamRain"];
                            case "cookieCreamChoco":
                                return Items["cookieJamCookieCreamSchoco"];
                            default:
                                break;
                        }
                        break;
                    }

                // This is the slower path for the jam sandwich: the plain top cookie is glazed
                // after stacking, and then the sprinkle cases below apply.
                case "cookieJamCookie":
                    {
                        switch (item2)
                        {
                            case "pinkGlaze":
                                return Items["cookieJamCookiePink"];
                            case "blueGlaze":
                                return Items["cookieJamCookieBlue"];
                            case "creamGlaze":
                                return Items["cookieJamCookieCream"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookieJamCookieBlue":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cookieJamCookieBlueSchoco"];
                            case "rainbowSprinkle":
                                return Items["cookieJamCookieBlueRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookieJamCookieCream":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cookieJamCookieCreamSchoco"];
                            case "rainbowSprinkle":
                                return Items["cookieJamCookieCreamRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookieJamCookiePink":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cookieJamCookiePinkSchoco"];
                            case "rainbowSprinkle":
                                return Items["cookieJamCookiePinkRain"];
                            default:
                                break;
                        }
                        break;
                    }

                // Ganache sandwiches accept only a plain top cookie, unlike the jam ones. Glaze
                // and sprinkles therefore have to come after stacking.
                case "cookieGanache":
                    {
                        switch (item2)
                        {
                            case "cookie":
                                return Items["cookieGanacheCookie"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookieGanacheCookie":
                    {
                        switch (item2)
                        {
                            case "pinkGlaze":
                                return Items["cookieGanacheCookiePink"];
                            case "blueGlaze":
                                return Items["cookieGanacheCookieBlue"];
                            case "creamGlaze":
                                return Items["cookieGanacheCookieCream"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookieGanacheCookieBlue":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cookieGanacheCookieBlueSchoco"];
                            case "rainbowSprinkle":
                                return Items["cookieGanacheCookieBlueRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookieGanacheCookieCream":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cookieGanacheCookieCreamSchoco"];
                            case "rainbowSprinkle":
                                return Items["cookieGanacheCookieCreamRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookieGanacheCookiePink":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cookieGanacheCookiePinkSchoco"];
                            case "rainbowSprinkle":
                                return Items["cookieGanacheCookiePinkRain"];
                            default:
                                break;
                        }
                        break;
                    }

                // Lemon sandwiches follow the same three-stage path as ganache: a plain top
                // cookie, then a glaze, then a sprinkle.
                case "cookieLemon":
                    {
                        switch (item2)
                        {
                            case "cookie":
                                return Items["cookieLemonCookie"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookieLemonCookie":
                    {
                        switch (item2)
                        {
                            case "pinkGlaze":
                                return Items["cookieLemonCookiePink"];
                            case "blueGlaze":
                                return Items["cookieLemonCookieBlue"];
                            case "creamGlaze":
                                return Items["cookieLemonCookieCream"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookieLemonCookieBlue":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cookieLemonCookieBlueSchoco"];
                            case "rainbowSprinkle":
                                return Items["cookieLemonCookieBlueRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookieLemonCookieCream":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cookieLemonCookieCreamSchoco"];
                            case "rainbowSprinkle":
                                return Items["cookieLemonCookieCreamRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cookieLemonCookiePink":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cookieLemonCookiePinkSchoco"];
                            case "rainbowSprinkle":
                                return Items["cookieLemonCookiePinkRain"];
                            default:
                                break;
                        }
                        break;
                    }

                #endregion Level3

                #region Level4
                // French toast takes one topping. Of the results, only sugar, cinnamon and whipped
                // cream lead to further cases, while jam and butter finish the toast.
                case "frenchToast":
                    {
                        switch (item2)
                        {
                            case "jam":
                                return Items["frenchToastJam"];
                            case "butter":
                                return Items["frenchToastButter"];
                            case "whippedCream":
                                return Items["frenchToastWcream"];
                            case "sugar":
                                return Items["frenchToastSugar"];
                            case "cinnamon":
                                return Items["frenchToastCinnamon"];
                            default:
                                break;
                        }
                        break;
                    }
                // Together with the next case, sugar and cinnamon can be added in either order and
                // both routes meet at frenchToastSugarCinnamon. That item then accepts whipped
                // cream as a last step.
                case "frenchToastSugar":
                    {
                        switch (item2)
                        {
                            case "cinnamon":
                                return Items["frenchToastSugarCinnamon"];
                            default:
                                break;
                        }
                        break;
                    }
                case "frenchToastCinnamon":
                    {
                        switch (item2)
                        {
                            case "sugar":
                                return Items["frenchToastSugarCinnamon"];
                            default:
                                break;
                        }
                        break;
                    }

                case "frenchToastSugarCinnamon":
                    {
                        switch (item2)
                        {
                            case "whippedCream":
                                return Items["frenchToastSugarCinnamonWcream"];
                            default:
                                break;
                        }
                        break;
                    }

                // French toast with whipped cream only; adding a strawberry finishes it.
                case "frenchToastWcream":
                    {
                        switch (item2)
                        {
                            case "strawberry":
                                return Items["frenchToastWcreamBer"];
                            default:
                                break;
                        }
                        break;
                    }

                // Each drink takes whipped cream and nothing else.
                case "coffee":
                    {
                        switch (item2)
                        {
                            case "whippedCream":
                                return Items["coffeeWcream"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cocoa":
                    {
                        switch (item2)
                        {
                            case "whippedCream":
                                return Items["cocoaWcream"];
                            default:
                                break;
                        }
                        break;
                    }

                #endregion Level4

                #region Level6
                // Donuts repeat the bun pattern: a glaze then a sprinkle, or sugar and cinnamon in
                // either order, meeting at donutCinnamonSugar.
                case "donut":
                    {
                        switch (item2)
                        {
                            case "pinkGlaze":
                                return Items["donutPink"];
                            case "blueGlaze":
                                return Items["donutBlue"];
                            case "creamGlaze":
                                return Items["donutCream"];
                            case "sugar":
                                return Items["donutSugar"];
                            case "cinnamon":
                                return Items["donutCinnamon"];
                            default:
                                break;
                        }
                        break;
                    }

                case "donutCinnamon":
                    {
                        switch (item2)
                        {
                            case "sugar":
                                return Items["donutCinnamonSugar"];
                            default:
                                break;
                        }
                        break;
                    }

                case "donutSugar":
                    {
                        switch (item2)
                        {
                            case "cinnamon":
                                return Items["donutCinnamonSugar"];
                            default:
                                break;
                        }
                        break;
                    }

                case "donutBlue":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["donutBlueChoco"];
                            case "rainbowSprinkle":
                                return Items["donutBlueRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "donutCream":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["donutCreamChoco"];
                            case "rainbowSprinkle":
                                return Items["donutCreamRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "donutPink":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["donutPinkChoco"];
                            case "rainbowSprinkle":
                                return Items["donutPinkRain"];
                            default:
                                break;
                        }
                        break;
                    }

                #endregion Level6

                #region Level7
                // A plain cake takes seven toppings. Glazes lead into the sprinkle cases. Whipped
                // cream, jam, chocolate and lemon each lead into a case where a second cake is
                // stacked on top.
                case "cake":
                    {
                        switch (item2)
                        {
                            case "pinkGlaze":
                                return Items["cakePink"];
                            case "blueGlaze":
                                return Items["cakeBlue"];
                            case "creamGlaze":
                                return Items["cakeCream"];
                            case "jam":
                                return Items["cakeJam"];
                            case "whippedCream":
                                return Items["cakeWCream"];
                            case "chocoGanache":
                                return Items["cakeChoco"];
                            case "lemonGanache":
                                return Items["cakeLemon"];
                            default:
                                break;
                        }
                        break;
                    }

                // A cream cake can take a strawberry, or a second cake that then takes a glaze and
                // after that a sprinkle.
                case "cakeWCream":
                    {
                        switch (item2)
                        {
                            case "strawberry":
                                return Items["cakeWCreamBerry"];
                            case "cake":
                                return Items["cakeWcreamCake"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeWcreamCake":
                    {
                        switch (item2)
                        {
                            case "pinkGlaze":
                                return Items["cakeWcreamCakePink"];
                            case "blueGlaze":
                                return Items["cakeWcreamCakeBlue"];
                            case "creamGlaze":
                                return Items["cakeWcreamCakeCream"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeWcreamCakeBlue":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeWcreamCakeBlueSchoco"];
                            case "rainbowSprinkle":
                                return Items["cakeWcreamCakeBlueRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeWcreamCakeCream":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeWcreamCakeCreamSchoco"];
                            case "rainbowSprinkle":
                                return Items["cakeWcreamCakeCreamRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeWcreamCakePink":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeWcreamCakePinkSchoco"];
                            case "rainbowSprinkle":
                                return Items["cakeWcreamCakePinkRain"];
                            default:
                                break;
                        }
                        break;
                    }

                // A strawberry cream cake combined with another strawberry cream cake jumps
                // straight to cakeWCreamBerryCakeWcrB. The step-by-step path, adding cake, then
                // cream, then strawberry, reaches the same item.
                case "cakeWCreamBerry":
                    {
                        switch (item2)
                        {
                            case "cake":
                                return Items["cakeWCreamBerryCake"];
                            case "cakeWCreamBerry":
                                return Items["cakeWCreamBerryCakeWcrB"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeWCreamBerryCake":
                    {
                        switch (item2)
                        {
                            case "whippedCream":
                                return Items["cakeWCreamBerryCakeWcr"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeWCreamBerryCakeWcr":
                    {
                        switch (item2)
                        {
                            case "strawberry":
                                return Items["cakeWCreamBerryCakeWcrB"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeBlue":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeBlueChoco"];
                            case "rainbowSprinkle":
                                return Items["cakeBlueRainbow"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeCream":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeCreamChoco"];
                            case "rainbowSprinkle":
                                return Items["cakeCreamRainbow"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakePink":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakePinkChoco"];
                            case "rainbowSprinkle":
                                return Items["cakePinkRainbow"];
                            default:
                                break;
                        }
                        break;
                    }

                // The jam, chocolate and lemon cakes share one shape: filling, second cake, then a
                // glaze and a sprinkle, or whipped cream and a strawberry.
                case "cakeJam":
                    {
                        switch (item2)
                        {
                            case "cake":
                                return Items["cakeJamCake"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeJamCake":
                    {
                        switch (item2)
                        {
                            case "pinkGlaze":
                                return Items["cakeJamCakePink"];
                            case "blueGlaze":
                                return Items["cakeJamCakeBlue"];
                            case "creamGlaze":
                                return Items["cakeJamCakeCream"];
                            case "whippedCream":
                                return Items["cakeJamCakeWcream"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeJamCakeBlue":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeJamCakeBlueSchoco"];
                            case "rainbowSprinkle":
                                return Items["cakeJamCakeBlueRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeJamCakePink":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeJamCakePinkSchoco"];
                            case "rainbowSprinkle":
                                return Items["cakeJamCakePinkRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeJamCakeCream":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeJamCakeCreamSchoco"];
                            case "rainbowSprinkle":
                                return Items["cakeJamCakeCreamRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeJamCakeWcream":
                    {
                        switch (item2)
                        {
                            case "strawberry":
                                return Items["cakeJamCakeWcreamBerrie"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeChoco":
                    {
                        switch (item2)
                        {
                            case "cake":
                                return Items["cakeChocoCake"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeChocoCake":
                    {
                        switch (item2)
                        {
                            case "pinkGlaze":
                                return Items["cakeChocoCakePink"];
                            case "blueGlaze":
                                return Items["cakeChocoCakeBlue"];
                            case "creamGlaze":
                                return Items["cakeChocoCakeCream"];
                            case "whippedCream":
                                return Items["cakeChocoCakeWcream"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeChocoCakeBlue":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeChocoCakeBlueSchoco"];
                            case "rainbowSprinkle":
                                return Items["cakeChocoCakeBlueRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeChocoCakePink":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeChocoCakePinkSchoco"];
                            case "rainbowSprinkle":
                                return Items["cakeChocoCakePinkRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeChocoCakeCream":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeChocoCakeCreamSchoco"];
                            case "rainbowSprinkle":
                                return Items["cakeChocoCakeCreamRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeChocoCakeWcream":
                    {
                        switch (item2)
                        {
                            case "strawberry":
                                return Items["cakeChocoCakeWcreamBer"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeLemon":
                    {
                        switch (item2)
                        {
                            case "cake":
                                return Items["cakeLemonCake"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeLemonCake":
                    {
                        switch (item2)
                        {
                            case "pinkGlaze":
                                return Items["cakeLemonCakePink"];
                            case "blueGlaze":
                                return Items["cakeLemonCakeBlue"];
                            case "creamGlaze":
                                return Items["cakeLemonCakeCream"];
                            case "whippedCream":
                                return Items["cakeLemonCakeWcream"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeLemonCakeBlue":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeLemonCakeBlueSchoco"];
                            case "rainbowSprinkle":
                                return Items["cakeLemonCakeBlueRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeLemonCakePink":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeLemonCakePinkSchoco"];
                            case "rainbowSprinkle":
                                return Items["cakeLemonCakePinkRain"];
                            default:
                                break;
                        }
                        break;
                    }

                // The chocolate-sprinkle product for this cake uses the name
                // cakeLemonCakeCreamScho. The library has to contain exactly that name for the
                // lookup to work.
                case "cakeLemonCakeCream":
                    {
                        switch (item2)
                        {
                            case "chocoSprinkle":
                                return Items["cakeLemonCakeCreamScho"];
                            case "rainbowSprinkle":
                                return Items["cakeLemonCakeCreamRain"];
                            default:
                                break;
                        }
                        break;
                    }

                case "cakeLemonCakeWcream":
                    {
                        switch (item2)
                        {
                            case "strawberry":
                                return Items["cakeLemonCakeWcreamBer"];
                            default:
                                break;
                        }
                        break;
                    }

                // A pancake combined with another pancake starts a double stack. Syrup and butter
                // on a single pancake meet in either order at pancakeSyrupButter, and whipped
                // cream then takes a strawberry.
                case "pancake":
                    {
                        switch (item2)
                        {
                            case "mapleSyrup":
                                return Items["pancakeSyrup"];
                            case "butter":
                                return Items["pancakeButter"];
                            case "whippedCream":
                                return Items["pancakeWcream"];
                            case "pancake":
                                return Items["pancakePancake"];
                            default:
                                break;
                        }
                        break;
                    }


                // The double stack repeats the single-pancake toppings. Syrup and butter still
                // meet at one item whichever is added first, through the two cases after the
                // whipped-cream one.
                case "pancakePancake":
                    {
                        switch (item2)
                        {
                            case "mapleSyrup":
                                return Items["pancakePancakeSyrup"];
                            case "butter":

                                return Items["pancakePancakeButter"];
                            case "whippedCream":
                                return Items["pancakePancakeWcream"];
                            default:
                                break;
                        }
                        break;
                    }

                case "pancakePancakeWcream":
                    {
                        switch (item2)
                        {
                            case "strawberry":
                                return Items["pancakePancakeWcreamBer"];
                            default:
                                break;
                        }
                        break;
                    }

                case "pancakePancakeButter":
                    {
                        switch (item2)
                        {
                            case "mapleSyrup":
                                return Items["pancakePancakeSyrupButter"];
                            default:
                                break;
                        }
                        break;
                    }

                case "pancakePancakeSyrup":
                    {
                        switch (item2)
                        {
                            case "butter":
                                return Items["pancakePancakeSyrupButter"];
                            default:
                                break;
                        }
                        break;
                    }

                case "pancakeButter":
                    {
                        switch (item2)
                        {
                            case "mapleSyrup":
                                return Items["pancakeSyrupButter"];
                            default:
                                break;
                        }
                        break;
                    }

                case "pancakeSyrup":
                    {
                        switch (item2)
                        {
                            case "butter":
                                return Items["pancakeSyrupButter"];
                            default:
                                break;
                        }
                        break;
                    }

                case "pancakeWcream":
                    {
                        switch (item2)
                        {
                            case "strawberry":
                                return Items["pancakeWcreamBer"];
                            default:
                                break;
                        }
                        break;
                    }

                #endregion Level7

                // A first item with no recipe case lands here and the method returns null. Combine
                // then tries the reversed order.
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Makes combining independent of order. The pair is tried as given, and if no recipe
        /// matches, it is tried reversed. For example, sugar + bun finds no "sugar" case, so
        /// tryCombine(bun, sugar) returns bunSugar. Null in either position returns null without a
        /// lookup.
        /// </summary>
        public Item Combine(Item item, Item anotherItem)
        {
            if (item == null || anotherItem == null) { return null; }

            Item combined = tryCombine(item, anotherItem);
            if (combined != null) { return combined; }

            return tryCombine(anotherItem, item);
        }

        /// <summary>
        /// Rebuilds the Items library from the root's Items element. Each child gives one item
        /// named by its Name attribute. Each image child of that item gives a texture plus an
        /// integer offset. The library is cleared first, so items that are no longer in the XML
        /// disappear. If there is no Items element, the library stays empty.
        /// </summary>
        public void LoadItemsFromXML()
        {
            Items.Clear();

            XmlNode root = DynamicContentXML.DocumentElement;
            XmlNode ItemsNode = root["Items"];

            if (ItemsNode != null)
            {
                XmlNodeList itemNodes = ItemsNode.ChildNodes;

                if (itemNodes != null && itemNodes.Count > 0)
                {
                    foreach (XmlNode itemNode in itemNodes)
                    {
                        // The cast requires every child of Items, and every child of each item, to
                        // be an element. A comment or text node there throws InvalidCastException.
                        XmlElement itemElement = (XmlElement)itemNode;

                        string ItemName = itemElement.GetAttribute("Name");

                        List<Texture2D> Textures = new List<Texture2D>();
                        List<Vector2> Offsets = new List<Vector2>();

                        XmlNodeList imageList = itemNode.ChildNodes;

                        if (imageList != null && imageList.Count > 0)
                        {
                            foreach (XmlNode imageNode in imageList)
                            {
                                XmlElement imageElement = (XmlElement)imageNode;
                                string TextureName = imageElement.GetAttribute("TextureName");
                                // Texture lookup uses the texture library as a cache. A texture
                                // already there is reused. Otherwise the resource manager loads it
                                // and it is added before being fetched again. A name that neither
                                // source knows adds no texture for this image.
                                if (TexLib.GetTexture(TextureName) != null)
                                {
                                    Textures.Add(TexLib.GetTexture(TextureName));
                                }
                                else if (ResMan.Exists(TextureName))
                                {
                                    TexLib.AddBase(TextureName, ResMan.LoadTexture(TextureName));
                                    Textures.Add(TexLib.GetTexture(TextureName));
                                }

                                // Offsets are parsed with Int32.Parse for every image element,
                                // including ones whose texture was not found. A non-integer value
                                // here throws FormatException.
                                int OffsetX = Int32.Parse(imageElement.GetAttribute("OffsetX"));
                                int OffsetY = Int32.Parse(imageElement.GetAttribute("OffsetY"));

                                Offsets.Add(new Vector2(OffsetX, OffsetY));
                            }
                        }

                        // Images and offsets go to the constructor as parallel lists, paired by
                        // index.
                        Item i = new Item(ItemName, Textures, Offsets);

                        this.Items.Add(ItemName, i);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the Items section of the XML from the library and then writes the file. The
        /// section is emptied or created first, so the saved set is exactly the current library
        /// contents.
        /// </summary>
        public void SaveItemsToXML()
        {
            XmlNode root = DynamicContentXML.DocumentElement;
            XmlNode ItemsNode = root["Items"];
            if (ItemsNode == null)
            {
                ItemsNode = DynamicContentXML.CreateElement("Items");
                root.AppendChild(ItemsNode);
            }
            else
            {
                ItemsNode.RemoveAll();
            }

            foreach (Item item in Items)
            {
                XmlElement itemElement = DynamicContentXML.CreateElement("Item");

                itemElement.SetAttribute("Name", item.Name);

                for (int i = 0; i < item.Images.Count; i++)
                {
                    XmlElement imageElement = DynamicContentXML.CreateElement("Image");
                    // Texture names are recovered by a reverse lookup in the texture library, so
                    // each image has to be a texture the library holds. LoadItemsFromXML later
                    // uses that name to find it again.
                    imageElement.SetAttribute("TextureName", TexLib.GetTextureName(item.Images[i]));
                    // Offsets are written through commaCultureInfo. Whole numbers such as 12 come
                    // out as "12", which LoadItemsFromXML's Int32.Parse reads back.
                    imageElement.SetAttribute("OffsetX", item.ImageOffsets[i].X.ToString(commaCultureInfo));
                    imageElement.SetAttribute("OffsetY", item.ImageOffsets[i].Y.ToString(commaCultureInfo));

                    itemElement.AppendChild(imageElement);
                }



                ItemsNode.AppendChild(itemElement);
            }



            // The in-memory change is persisted immediately, so every item save also writes both
            // file copies.
            SaveXML();


        }

        /// <summary>
        /// Rebuilds the bakery levels from the BakeryLevels element. Each child element becomes one
        /// BakeryLevel, in document order. Its attributes give the settings, and its Customers,
        /// LevelMenu and SpecialMenu children give its lists. Afterwards the fixed story texts are
        /// attached by position. Items must already be loaded, because menu entries are looked up
        /// by item name.
        /// </summary>
        public void LoadLevelsFromXML()
        {
            Levels.Clear();

            XmlNode root = DynamicContentXML.DocumentElement;
            XmlNode bakeryLevels = root["BakeryLevels"];

            if (bakeryLevels != null)
            {
                XmlNodeList levels = bakeryLevels.ChildNodes;

                if (levels != null && levels.Count > 0)
                {
                    foreach (XmlNode levelNode in levels)
                    {
                        BakeryLevel newLevel = new BakeryLevel();

                        XmlElement levelElement = (XmlElement)levelNode;

                        // Attributes are matched by exact name. Unknown ones fall to the default
                        // case and are ignored, and missing ones leave the BakeryLevel's own
                        // defaults in place. Boolean.Parse accepts "True" or "False" in any case,
                        // which is what bool.ToString writes in SaveLevelsToXML.
                        foreach (XmlAttribute attrib in levelElement.Attributes)
                        {
                            switch (attrib.Name)
                            {
                                case "OkScoreLimit":
                                    newLevel.OkScoreLimit = Int32.Parse(attrib.Value);
                                    break;
                                case "ExpertScoreLimit":
                                    newLevel.ExpertScoreLimit = Int32.Parse(attrib.Value);
                                    break;
                                case "HasShop":
                                    newLevel.HasShop = Boolean.Parse(attrib.Value);
                                    break;
                                case "Land":
                                    newLevel.Land = Int32.Parse(attrib.Value);
                                    break;
                                case "oven2":
                                    newLevel.oven2 = Boolean.Parse(attrib.Value);
                                    break;
                                case "pancakeDough":
                                    newLevel.pancakeDough = Boolean.Parse(attrib.Value);
                                    break;
                                case "bunDough":
                                    newLevel.bunDough = Boolean.Parse(attrib.Value);
                                    break;
                                case "coneDough":
                                    newLevel.coneDough = Boolean.Parse(attrib.Value);
                                    break;
                                case "cookieDough":
                                    newLevel.cookieDough = Boolean.Parse(attrib.Value);
                                    break;
                                case "donutDough":
                                    newLevel.donutDough = Boolean.Parse(attrib.Value);
                                    break;
                                case "cakeDough":
                                    newLevel.cakeDough = Boolean.Parse(attrib.Value);
                                    break;
                                case "strawberries":
                                    newLevel.strawberries = Boolean.Parse(attrib.Value);
                                    break;
                                case "sugar":
                                    newLevel.sugar = Boolean.Parse(attrib.Value);
                                    break;
                                case "cinnamon":
                                    newLevel.cinnamon = Boolean.Parse(attrib.Value);
                                    break;
                                case "jam":
                                    newLevel.jam = Boolean.Parse(attrib.Value);
                                    break;
                                case "chocoGanache":
                                    newLevel.chocoGanache = Boolean.Parse(attrib.Value);
                                    break;
                                case "lemonCurd":
                                    newLevel.lemonCurd = Boolean.Parse(attrib.Value);
                                    break;
                                case "whippedCream":
                                    newLevel.whippedCream = Boolean.Parse(attrib.Value);
                                    break;
                                case "plate2":
                                    newLevel.plate2 = Boolean.Parse(attrib.Value);
                                    break;
                                case "plate3":
                                    newLevel.plate3 = Boolean.Parse(attrib.Value);
                                    break;
                                case "plate4":
                                    newLevel.plate4 = Boolean.Parse(attrib.Value);
                                    break;
                                case "pinkGlaze":
                                    newLevel.pinkGlaze = Boolean.Parse(attrib.Value);
                                    break;
                                case "blueGlaze":
                                    newLevel.blueGlaze = Boolean.Parse(attrib.Value);
                                    break;
                                case "creamGlaze":
                                    newLevel.creamGlaze = Boolean.Parse(attrib.Value);
                                    break;
                                case "syrup":
                                    newLevel.syrup = Boolean.Parse(attrib.Value);
                                    break;
                                case "chocoSprinkle":
                                    newLevel.chocoSprinkle = Boolean.Parse(attrib.Value);
                                    break;
                                case "rainbowSprinkle":
                                    newLevel.rainbowSprinkle = Boolean.Parse(attrib.Value);
                                    break;
                                case "butter":
                                    newLevel.butter = Boolean.Parse(attrib.Value);
                                    break;
                                case "batterBowl":
                                    newLevel.batterBowl = Boolean.Parse(attrib.Value);
                                    break;
                                case "coffee":
                                    newLevel.coffee = Boolean.Parse(attrib.Value);
                                    break;
                                case "cocoa":
                                    newLevel.cocoa = Boolean.Parse(attrib.Value);
                                    break;
                                case "tea":
                                    newLevel.tea = Boolean.Parse(attrib.Value);
                                    break;
                                case "deepFrier1":
                                    newLevel.deepFrier1 = Boolean.Parse(attrib.Value);
                                    break;
                                case "deepFrier2":
                                    newLevel.deepFrier2 = Boolean.Parse(attrib.Value);
                                    break;
                                case "fryingPan1":
                                    newLevel.fryingPan1 = Boolean.Parse(attrib.Value);
                                    break;
                                case "fryingPan2":
                                    newLevel.fryingPan2 = Boolean.Parse(attrib.Value);
                                    break;
                                case "cuttingBoard":
                                    newLevel.cuttingBoard = Boolean.Parse(attrib.Value);
                                    break;
                                // TimeSpan.Parse reads the "hh:mm:ss" text that TimeSpan.ToString
                                // writes. For example, "00:03:00" becomes a three-minute level.
                                case "LevelTime":
                                    newLevel.LevelTime = TimeSpan.Parse(attrib.Value);
                                    break;
                                case "patienceTickMs":
                                    newLevel.patienceTickMs = Int32.Parse(attrib.Value);
                                    break;
                                default:
                                    break;
                            }
                        }

                        XmlNode customersNode = levelElement["Customers"];

                        if (customersNode != null)
                        {
                            foreach (XmlAttribute attrib in customersNode.Attributes)
                            {
                                // The attribute names, such as Customer1 or Customer2, are
                                // ignored. Only the values count, and they are added in attribute
                                // order. Each value has to be an exact CustomerType name, or
                                // Enum.Parse throws.
                                newLevel.customerQueue.Add((Customer.CustomerType)Enum.Parse(typeof(Customer.CustomerType), attrib.Value));
                            }
                        }

                        XmlNode menuNode = levelElement["LevelMenu"];

                        if (menuNode != null)
                        {
                            foreach (XmlAttribute attrib in menuNode.Attributes)
                            {
                                // Each value is an item name resolved through the Items library.
                                // The level therefore keeps references to the shared library
                                // items, not copies.
                                newLevel.LevelMenu.Add(Items[attrib.Value]);
                            }
                        }

                        XmlNode specialNode = levelElement["SpecialMenu"];

                        if (specialNode != null)
                        {
                            foreach (XmlAttribute attrib in specialNode.Attributes)
                            {
                                newLevel.SpecialMenu.Add(Items[attrib.Value]);
                            }
                        }

                        // The name comes from the library's LastIndex at this moment, not from the
                        // XML element's name. The element tag itself plays no part in the result.
                        string levelName = String.Format("Level{0}", Levels.LastIndex + 1);

                        Levels.Add(levelName, newLevel);
                    }
                }
            }
            // Runs after every level has been added, so the texts are assigned by final position
            // in the library.
            setLevelDescriptions();
        }

        /// <summary>
        /// Gives levels at positions 0 to 19 a fixed short title and description, chosen by index.
        /// Levels beyond 20 keep whatever their descriptions already were. Reordering levels in the
        /// XML therefore moves a text to a different level.
        /// </summary>
        private void setLevelDescriptions()
        {
            for (int i = 0; i < Levels.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        {
                            Levels[i].ShortDescription = "The Journey has begun!";
                            Levels[i].Description = "I haven't been to the Green Forest before, but I'm sure someone will visit the bakery when they smell the freshly baked bread.";
                            break;
                        }
                    case 1:
                        {
                            Levels[i].ShortDescription = "Something sweet!";
                            Levels[i].Description = "The bread was a great success, but I think the Cloud buns will bring even more customers to the bakery.";
                            break;
                        }
                    case 2:
                        {
                            Levels[i].ShortDescription = "Sugar on top!";
                            Levels[i].Description = "My grandparents sent me a huge supply of pink glaze. I can make my Cloud buns even more delicious than before!";
                            break;
                        }
                    case 3:
                        {
                            Levels[i].ShortDescription = "Flying through the skies!";
                            Levels[i].Description = "It's nice to have some company on my journey. I just hope he wouldn't keep eating the rainbow sprinkles when my back is turned...";
                            break;
                        }
                    case 4:
                        {
                            Levels[i].ShortDescription = "Deeper into the Forest!";
                            Levels[i].Description = "There are some interesting people living in this Forest. It makes me wonder what else I'm going to see on this journey.";
                            break;
                        }
                    case 5:
                        {
                            Levels[i].ShortDescription = "Hot coffee for all!";
                            Levels[i].Description = "Grandpa sent me this drink machine. Reid installed it and it works great! This should make the bakery a lot of new customers!";
                            break;
                        }
                    case 6:
                        {
                            Levels[i].ShortDescription = "Hot buns!";
                            Levels[i].Description = "The flying bakery is doing great! I could finally afford another oven that will double my baking speed. Let's give this a try!";
                            break;
                        }
                    case 7:
                        {
                            Levels[i].ShortDescription = "The ocean beckons!";
                            Levels[i].Description = "I can almost see the beach from here. The Green Forest is really pretty and tranquil, but I'm ready for a change of scenery.";
                            break;
                        }
                    case 8:
                        {
                            Levels[i].ShortDescription = "My mechanic is nuts!";
                            Levels[i].Description = "Reid keeps taking the zeppelin machinery apart, just to see how it all works. I hope he puts them back together correctly...";
                            break;
                        }
                    case 9:
                        {
                            Levels[i].ShortDescription = "Donuts are my destiny!";
                            Levels[i].Description = "My customers will go crazy when they taste these donuts. They are so fluffy and sweet. I might have to buy a bigger dress!";
                            break;
                        }
                    case 10:
                        {
                            Levels[i].ShortDescription = "At the beaches of Blue Water!";
                            Levels[i].Description = "This place is beautiful and the sounds of the ocean are so lovely. I might have to move here some day!";
                            break;
                        }
                    case 11:
                        {
                            Levels[i].ShortDescription = "New friends!";
                            Levels[i].Description = "It's fun to meet new customers. The people here seem pretty laid back. They invited me for a fishing trip, maybe I should take Reid along?";
                            break;
                        }
                    case 12:
                        {
                            Levels[i].ShortDescription = "Cookie monsters!";
                            Levels[i].Description = "I keep getting requests for delicious cookies, so I dug up my grandma's best recipe. These cookies are crumbly and irresistible!";
                            break;
                        }
                    case 13:
                        {
                            Levels[i].ShortDescription = "Buttery goodness!";
                            Levels[i].Description = "I was able to get some local butter. I will use it to make my baked goods even better!";
                            break;
                        }
                    case 14:
                        {
                            Levels[i].ShortDescription = "Making bread decadent!";
                            Levels[i].Description = "I'm sure Cloud toast will be a new hit with the customers. It's so crunchy and delicious that nobody can resist it!";
                            break;
                        }
                    case 15:
                        {
                            Levels[i].ShortDescription = "The bakery is doing great!";
                            Levels[i].Description = "I keep getting new customers. I guess the word is spreading fast! I really hope my trip will be successful!";
                            break;
                        }
                    case 16:
                        {
                            Levels[i].ShortDescription = "No mechanic in the kitchen!";
                            Levels[i].Description = "I just found Reid asleep, with the remains of the cookie dough. I will have to remember to lock the pantry in the future.";
                            break;
                        }
                    case 17:
                        {
                            Levels[i].ShortDescription = "Double the deliciousness!";
                            Levels[i].Description = "I have decided to start serving double cookies for those that have a bigger appetite. It seems we're pretty close to our next destination.";
                            break;
                        }
                    case 18:
                        {
                            Levels[i].ShortDescription = "Travelling is in my blood!";
                            Levels[i].Description = "I loved living with my grandparents, but travelling and seeing new places is so exciting. I wish I had been able to travel with my parents.";
                            break;
                        }
                    case 19:
                        {
                            Levels[i].ShortDescription = "The classic condiment!";
                            Levels[i].Description = "I managed to get a supply of fresh cream. Whip cream will make my baked goods so much more tempting. The weather seems a little weird lately...";
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a fresh Profile from this object. The audio methods depend on it, so it must run
        /// before the first PlaySong, PlaySound or LoopSound call when audio is enabled.
        /// </summary>
        public void LoadProfilesFromXML()
        {
            PlayerProfile = new Profile(this);
        }

        /// <summary>
        /// Writes the BakeryLevels section from the Levels library in positional order and then
        /// saves the file. The section is emptied or created first, so levels that were removed
        /// from the library also disappear from the XML.
        /// </summary>
        public void SaveLevelsToXML()
        {
            XmlNode root = DynamicContentXML.DocumentElement;
            XmlNode bakeryLevels = root["BakeryLevels"];
            if (bakeryLevels == null)
            {
                bakeryLevels = DynamicContentXML.CreateElement("BakeryLevels");
                root.AppendChild(bakeryLevels);
            }
            else
            {
                // RemoveAll also strips any attributes on BakeryLevels itself. Only the level
                // elements added below remain.
                bakeryLevels.RemoveAll();
            }
            for (int i = 0; i < Levels.Count; i++)
            {

                // Each setting is first built as a "name=value" string and then split back apart
                // before being set as an attribute. For example, an OkScoreLimit of 150 becomes
                // "OkScoreLimit=150" and then OkScoreLimit="150". The names match the cases in
                // LoadLevelsFromXML's switch, so each setting survives a save and reload.
                List<string> attributes = new List<string>();
                string OkScoreLimit = String.Format("OkScoreLimit={0}", Levels[i].OkScoreLimit);
                attributes.Add(OkScoreLimit);
                string ExpertScoreLimit = String.Format("ExpertScoreLimit={0}", Levels[i].ExpertScoreLimit);
                attributes.Add(ExpertScoreLimit);
                string HasShop = String.Format("HasShop={0}", Levels[i].HasShop.ToString());
                attributes.Add(HasShop);
                string Land = String.Format("Land={0}", Levels[i].Land);
                attributes.Add(Land);
                string oven2 = String.Format("oven2={0}", Levels[i].oven2.ToString());
                attributes.Add(oven2);
                string pancakeDough = String.Format("pancakeDough={0}", Levels[i].pancakeDough.ToString());
                attributes.Add(pancakeDough);
                string bunDough = String.Format("bunDough={0}", Levels[i].bunDough.ToString());
                attributes.Add(bunDough);
                string coneDough = String.Format("coneDough={0}", Levels[i].coneDough.ToString());
                attributes.Add(coneDough);
                string cookieDough = String.Format("cookieDough={0}", Levels[i].cookieDough.ToString());
                attributes.Add(cookieDough);
                string donutDough = String.Format("donutDough={0}", Levels[i].donutDough.ToString());
                attributes.Add(donutDough);
                string cakeDough = String.Format("cakeDough={0}", Levels[i].cakeDough.ToString());
                attributes.Add(cakeDough);
                string strawberries = String.Format("strawberries={0}", Levels[i].strawberries.ToString());
                attributes.Add(strawberries);
                string sugar = String.Format("sugar={0}", Levels[i].sugar.ToString());
                attributes.Add(sugar);
                string cinnamon = String.Format("cinnamon={0}", Levels[i].cinnamon.ToString());
                attributes.Add(cinnamon);
                string jam = String.Format("jam={0}", Levels[i].jam.ToString());
                attributes.Add(jam);
                string chocoGanache = String.Format("chocoGanache={0}", Levels[i].chocoGanache.ToString());
                attributes.Add(chocoGanache);
                string lemonCurd = String.Format("lemonCurd={0}", Levels[i].lemonCurd.ToString());
                attributes.Add(lemonCurd);
                string whippedCream = String.Format("whippedCream={0}", Levels[i].whippedCream.ToString());
                attributes.Add(whippedCream);
                string plate2 = String.Format("plate2={0}", Levels[i].plate2.ToString());
                attributes.Add(plate2);
                string plate3 = String.Format("plate3={0}", Levels[i].plate3.ToString());
                attributes.Add(plate3);
                string plate4 = String.Format("plate4={0}", Levels[i].plate4.ToString());
                attributes.Add(plate4);
                string pinkGlaze = String.Format("pinkGlaze={0}", Levels[i].pinkGlaze.ToString());
                attributes.Add(pinkGlaze);
                string blueGlaze = String.Format("blueGlaze={0}", Levels[i].blueGlaze.ToString());
                attributes.Add(blueGlaze);
                string creamGlaze = String.Format("creamGlaze={0}", Levels[i].creamGlaze.ToString());
                attributes.Add(creamGlaze);
                string syrup = String.Format("syrup={0}", Levels[i].syrup.ToString());
                attributes.Add(syrup);
                string chocoSprinkle = String.Format("chocoSprinkle={0}", Levels[i].chocoSprinkle.ToString());
                attributes.Add(chocoSprinkle);
                string rainbowSprinkle = String.Format("rainbowSprinkle={0}", Levels[i].rainbowSprinkle.ToString());
                attributes.Add(rainbowSprinkle);
                string butter = String.Format("butter={0}", Levels[i].butter.ToString());
                attributes.Add(butter);
                string batterBowl = String.Format("batterBowl={0}", Levels[i].batterBowl.ToString());
                attributes.Add(batterBowl);
                string coffee = String.Format("coffee={0}", Levels[i].coffee.ToString());
                attributes.Add(coffee);
                string cocoa = String.Format("cocoa={0}", Levels[i].cocoa.ToString());
                attributes.Add(cocoa);
                string tea = String.Format("tea={0}", Levels[i].tea.ToString());
                attributes.Add(tea);
                string deepFrier1 = String.Format("deepFrier1={0}", Levels[i].deepFrier1.ToString());
                attributes.Add(deepFrier1);
                string deepFrier2 = String.Format("deepFrier2={0}", Levels[i].deepFrier2.ToString());
                attributes.Add(deepFrier2);
                string fryingPan1 = String.Format("fryingPan1={0}", Levels[i].fryingPan1.ToString());
                attributes.Add(fryingPan1);
                string fryingPan2 = String.Format("fryingPan2={0}", Levels[i].fryingPan2.ToString());
                attributes.Add(fryingPan2);
                string cuttingBoard = String.Format("cuttingBoard={0}", Levels[i].cuttingBoard.ToString());
                attributes.Add(cuttingBoard);
                // TimeSpan.ToString uses colons and no '=', so splitting on '=' below leaves the
                // time text whole.
                string LevelTime = String.Format("LevelTime={0}", Levels[i].LevelTime.ToString());
                attributes.Add(LevelTime);
                string patienceTickMs = String.Format("patienceTickMs={0}", Levels[i].patienceTickMs);
                attributes.Add(patienceTickMs);

                // Elements are named Level1, Level2 and so on by position. LoadLevelsFromXML does
                // not read this name, so it only labels the file.
                string levelName = String.Format("Level{0}", i + 1);
                XmlElement level = DynamicContentXML.CreateElement(levelName);

                foreach (string s in attributes)
                {
                    string[] tmp = s.Split('=');
                    level.SetAttribute(tmp[0], tmp[1]);
                }

                bakeryLevels.AppendChild(level);

                #region Customers

                // The customer queue is written as attributes Customer1, Customer2 and so on,
                // holding enum names in queue order. The loader reads them back in attribute
                // order.
                XmlElement Customers = DynamicContentXML.CreateElement("Customers");

                for (int j = 0; j < Levels[i].customerQueue.Count; j++)
                {
                    string customerName = String.Format("Customer{0}", j + 1);
                    Customers.SetAttribute(customerName, Levels[i].customerQueue[j].ToString());
                }

                level.AppendChild(Customers);
                #endregion Customers

                #region LevelMenu

                // Menu items are stored by Name only. Reloading finds them again in Items, so each
                // name has to still be present in the item library at that time.
                XmlElement LevelMenu = DynamicContentXML.CreateElement("LevelMenu");

                for (int j = 0; j < Levels[i].LevelMenu.Count; j++)
                {
                    string itemName = String.Format("MenuItem{0}", j + 1);
                    LevelMenu.SetAttribute(itemName, Levels[i].LevelMenu[j].Name);
                }

                level.AppendChild(LevelMenu);

                #endregion LevelMenu

                #region SpecialItems

                XmlElement SpecialMenu = DynamicContentXML.CreateElement("SpecialMenu");

                for (int j = 0; j < Levels[i].SpecialMenu.Count; j++)
                {
                    string itemName = String.Format("SpecialItem{0}", j + 1);
                    SpecialMenu.SetAttribute(itemName, Levels[i].SpecialMenu[j].Name);
                }

                level.AppendChild(SpecialMenu);

                #endregion SpecialItems
            }

            // Saving writes both file copies right away, as SaveItemsToXML does.
            SaveXML();
        }

        /// <summary>
        /// Rebuilds the storage levels from the StorageLevels element, keyed by each child's
        /// element name. Unlike the bakery loader, it has no null checks: the StorageLevels element
        /// must exist, and every level must contain both an Items and an ItemsToFind child, or a
        /// null reference is dereferenced.
        /// </summary>
        public void LoadStorageLevelsFromXML()
        {
            StorageLevels.Clear();

            XmlNode root = DynamicContentXML.DocumentElement;
            XmlNode levelsNode = root["StorageLevels"];

            XmlNodeList levelNodes = levelsNode.ChildNodes;

            foreach (XmlNode node in levelNodes)
            {
                StorageLevel sl = new StorageLevel();

                XmlNode itemsNode = node["Items"];

                XmlNode itemsToFindNode = node["ItemsToFind"];

                foreach (XmlNode item in itemsNode.ChildNodes)
                {
                    // Each child of Items becomes a full Sprite built by spriteFromXmlNode, which
                    // also loads any texture it names.
                    sl.AddItem(spriteFromXmlNode(item));
                }

                foreach (XmlElement item in itemsToFindNode.ChildNodes)
                {
                    // Only the description attribute of each entry is kept, and the entries are
                    // added in document order. The element names, such as ItemToFind0, are
                    // ignored.
                    sl.AddItemToFind(item.GetAttribute("description"));
                }

                StorageLevels.Add(node.Name, sl);
            }
        }

        /// <summary>
        /// Writes the StorageLevels section from the library in positional order and then saves.
        /// The element names written here (Level1…, Item0…, ItemToFind0…) are labels only, since
        /// the loader reads children in order.
        /// </summary>
        public void SaveStorageLevelsToXML()
        {
            XmlNode root = DynamicContentXML.DocumentElement;
            XmlNode levelsNode = root["StorageLevels"];
            if (levelsNode == null)
            {
                levelsNode = DynamicContentXML.CreateElement("StorageLevels");
                root.AppendChild(levelsNode);
            }
            else
            {
                levelsNode.RemoveAll();
            }

            for (int i = 0; i < StorageLevels.Count; i++)
            {
                string levelName = string.Format("Level{0}", (i + 1));
                XmlElement level = DynamicContentXML.CreateElement(levelName);
                levelsNode.AppendChild(level);

                #region SpritesToFind
                XmlElement itemsElement = DynamicContentXML.CreateElement("Items");

                for (int j = 0; j < StorageLevels[i].StorageItems.Count; j++)
                {
                    // Sprite elements are numbered from zero, while level elements start at one.
                    string spriteName = string.Format("Item{0}", j);
                    XmlElement spriteElem = XMLElementFromSprite(StorageLevels[i].StorageItems[j], spriteName);
                    itemsElement.AppendChild(spriteElem);
                }

                level.AppendChild(itemsElement);

                #endregion SpritesToFind

                #region ItemsToFind
                
                XmlElement itemsToFindElement = DynamicContentXML.CreateElement("ItemsToFind");

                for(int j = 0;j<StorageLevels[i].ItemList.Count;j++)
                {
                    string itemName = string.Format("ItemToFind{0}",j);
                    XmlElement itemElem = DynamicContentXML.CreateElement(itemName);
                    itemElem.SetAttribute("description",StorageLevels[i].ItemList[j]);
                    itemsToFindElement.AppendChild(itemElem);
                }

                level.AppendChild(itemsToFindElement);
                #endregion ItemsToFind
            }

            SaveXML();
        }

        /// <summary>
        /// Serialises every sprite property that spriteFromXmlNode reads, using the same attribute
        /// names, so a sprite survives a save and reload. Floats use commaCultureInfo to match the
        /// loader's Single.Parse calls.
        /// </summary>
        private XmlElement XMLElementFromSprite(Sprite s, string elementName)
        {
            XmlElement elem = DynamicContentXML.CreateElement(elementName);

            elem.SetAttribute("VariableName", s.VariableName);
            elem.SetAttribute("Tag", s.Tag);

            // X and Y are written with plain ToString and read back with Int32.Parse, so they have
            // to hold whole numbers.
            elem.SetAttribute("X", s.X.ToString());
            elem.SetAttribute("Y", s.Y.ToString());

            elem.SetAttribute("Z", s.Z.ToString(commaCultureInfo));

            elem.SetAttribute("TextureName", s.TextureName);
            elem.SetAttribute("HoverTextureName", s.HoverTextureName);

            elem.SetAttribute("HoverImageOffsetX", s.HoverImageOffset.X.ToString(commaCultureInfo));
            elem.SetAttribute("HoverImageOffsetY", s.HoverImageOffset.Y.ToString(commaCultureInfo));

            elem.SetAttribute("Selectable", s.Selectable.ToString());
            elem.SetAttribute("Visible", s.Visible.ToString());

            elem.SetAttribute("SpriteMode", s.Mode.ToString());

            elem.SetAttribute("Text", s.Text);
            elem.SetAttribute("FontName", s.FontName);

            // Colour is stored as three separate bytes. Alpha is not written, and the loader
            // rebuilds the colour from red, green and blue alone.
            elem.SetAttribute("FontColorR", s.FontColor.R.ToString());
            elem.SetAttribute("FontColorG", s.FontColor.G.ToString());
            elem.SetAttribute("FontColorB", s.FontColor.B.ToString());

            elem.SetAttribute("W", s.HitBoxDimensions.X.ToString(commaCultureInfo));
            elem.SetAttribute("H", s.HitBoxDimensions.Y.ToString(commaCultureInfo));

            elem.SetAttribute("Scale", s.Scale.ToString(commaCultureInfo));
            elem.SetAttribute("EulerAngle", s.EulerAngle.ToString(commaCultureInfo));

            elem.SetAttribute("AnimationName", s.AnimationName);
            elem.SetAttribute("AnimationDuration", s.AnimationDuration.ToString());

            elem.SetAttribute("AnimationMode", s.AnimationMode.ToString());

            elem.SetAttribute("Animating",s.Animating.ToString());

            return elem;
        }

        /// <summary>
        /// Builds a sprite by walking its attributes in document order and handling each name on
        /// its own. Names that are not recognised are ignored, and parse failures throw. Properties
        /// whose attributes are missing keep whatever the Sprite constructor set.
        /// </summary>
        private Sprite spriteFromXmlNode(XmlNode node)
        {
            Sprite s = new Sprite(this);
            XmlElement elem = (XmlElement)node;

            foreach (XmlAttribute att in elem.Attributes)
            {
                switch (att.Name)
                {
                    case "VariableName":
                        {
                            s.VariableName = att.Value;
                            break;
                        }
                    case "Tag":
                        {
                            s.Tag = att.Value;
                            break;
                        }
                    case "X":
                        {
                            s.X = Int32.Parse(att.Value);
                            break;
                        }
                    case "Y":
                        {
                            s.Y = Int32.Parse(att.Value);
                            break;
                        }
                    case "Z":
                        {
                            s.Z = Single.Parse(att.Value, commaCultureInfo);
                            break;
                        }
                    case "TextureName":
                        {
                            // Same cache-then-load rule as the item images. A texture name known
                            // to neither the texture library nor the resource manager leaves the
                            // sprite with a null image instead of failing.
                            if (TexLib.GetTexture(att.Value) != null)
                            {
                                s.Image = TexLib.GetTexture(att.Value);
                            }
                            else if (ResMan.Exists(att.Value))
                            {
                                TexLib.AddBase(att.Value, ResMan.LoadTexture(att.Value));
                                s.Image = TexLib.GetTexture(att.Value);
                            }
                            else
                            {
                                s.Image = null;
                            }
                            break;
                        }
                    case "HoverTextureName":
                        {
                            if (TexLib.GetTexture(att.Value) != null)
                            {
                                s.HoverImage = TexLib.GetTexture(att.Value);
                            }
                            else if (ResMan.Exists(att.Value))
                            {
                                // Hover textures are registered through TexLib.Add, while main
                                // textures go through AddBase.
                                TexLib.Add(att.Value, ResMan.LoadTexture(att.Value));
                                s.HoverImage = TexLib.GetTexture(att.Value);
                            }
                            else
                            {
                                s.HoverImage = null;
                            }
                            break;
                        }
                    case "HoverImageOffsetX":
                        {
                            // Each offset attribute replaces one component and keeps the other, so
                            // X and Y can appear in either order. The width and height and the
                            // three colour bytes below follow the same pattern.
                            s.HoverImageOffset = new Vector2(Single.Parse(att.Value, commaCultureInfo), s.HoverImageOffset.Y);
                            break;
                        }
                    case "HoverImageOffsetY":
                        {
                            s.HoverImageOffset = new Vector2(s.HoverImageOffset.X, Single.Parse(att.Value, commaCultureInfo));
                            break;
                        }
                    case "AnimationName":
                        {
                            // The animation is looked up in the texture library by name.
                            // AnimationDuration, AnimationMode and Animating are set separately,
                            // so they do not depend on the attribute order.
                            s.Animation = TexLib.GetAnimation(att.Value);
                            break;
                        }
                    case "Selectable":
                        {
                            s.Selectable = Boolean.Parse(att.Value);
                            break;
                        }
                    case "Visible":
                        {
                            s.Visible = Boolean.Parse(att.Value);
                            break;
                        }
                    case "AnimationDuration":
                        {
                            s.AnimationDuration = TimeSpan.Parse(att.Value);
                            break;
                        }
                    case "AnimationMode":
                        {
                            // Enum.Parse is case-sensitive and throws on a name the enum does not
                            // define. The same applies to SpriteMode below.
                            s.AnimationMode = (Sprite.AnimationModes)Enum.Parse(typeof(Sprite.AnimationModes), att.Value);
                            break;
                        }
                    case "Animating":
                        {
                            s.Animating = Boolean.Parse(att.Value);
                            break;
                        }
                    case "SpriteMode":
                        {
                                s.Mode = (Sprite.SpriteMode)Enum.Parse(typeof(Sprite.SpriteMode), att.Value);
                                break;
                        }
                    case "Text":
                        {
                            s.Text = att.Value;
                            break;
                        }
                    case "FontName":
                        {
                            // The font library must contain the given name. The stored name is
                            // what XMLElementFromSprite writes back out.
                            s.Font = Fonts[att.Value];
                            break;
                        }
                    case "FontColorR":
                        {
                            // new Color(r, g, b) sets alpha to fully opaque. For example,
                            // FontColorR="200" gives (200, previous G, previous B, 255).
                            s.FontColor = new Color(Byte.Parse(att.Value), s.FontColor.G, s.FontColor.B);
                            break;
                        }
                    case "FontColorG":
                        {
                            s.FontColor = new Color(s.FontColor.R, Byte.Parse(att.Value), s.FontColor.B);
                            break;
                        }
                    case "FontColorB":
                        {
                            s.FontColor = new Color(s.FontColor.R, s.FontColor.G, Byte.Parse(att.Value));
                            break;
                        }
                    case "W":
                        {
                            s.HitBoxDimensions = new Vector2(Single.Parse(att.Value, commaCultureInfo), s.HitBoxDimensions.Y);
                            break;
                        }
                    case "H":
                        {
                            s.HitBoxDimensions = new Vector2(s.HitBoxDimensions.X, Single.Parse(att.Value, commaCultureInfo));
                            break;
                        }
                    case "Scale":
                        {
                            s.Scale = Single.Parse(att.Value, commaCultureInfo);
                            break;
                        }
                    case "EulerAngle":
                        {
                            s.EulerAngle = Single.Parse(att.Value, commaCultureInfo);
                            break;
                        }
                    default:
                        break;
                }
            }
            return s;
        }
    
        /// <summary>
        /// Reads the VerticalRoutes and HorizontalRoutes elements, both of which must exist. Each
        /// child becomes one list of points, taken from the X and Y attributes of its own children.
        /// The routes are added to whatever the lists already hold.
        /// </summary>
        public void LoadPipePuzzleRoutesFromXML()
        {
            XmlNode root = DynamicContentXML.DocumentElement;
            XmlNode verticalRoutes = root["VerticalRoutes"];
            XmlNode horizontalRoutes = root["HorizontalRoutes"];

            XmlNodeList vRoutes = verticalRoutes.ChildNodes;
            foreach (XmlNode node in vRoutes)
            {
                List<Point> routeData = new List<Point>();
                // The loop casts each point node to XmlElement, so non-element children under a
                // route throw. Coordinates must be integers for Int32.Parse.
                foreach (XmlElement elem in node.ChildNodes)
                {
                    Point p = new Point();
                    p.X = Int32.Parse(elem.GetAttribute("X"));
                    p.Y = Int32.Parse(elem.GetAttribute("Y"));
                    routeData.Add(p);
                }
                VerticalRoutes.Add(routeData);
            }


            vRoutes = horizontalRoutes.ChildNodes;
            foreach (XmlNode node in vRoutes)
            {
                List<Point> routeData = new List<Point>();
                foreach (XmlElement elem in node.ChildNodes)
                {
                    Point p = new Point();
                    p.X = Int32.Parse(elem.GetAttribute("X"));
                    p.Y = Int32.Parse(elem.GetAttribute("Y"));
                    routeData.Add(p);
                }
                HorizontalRoutes.Add(routeData);
            }
        }

        /// <summary>
        /// Replaces one routes section with the given routes and saves the file. Vertical mode
        /// writes VerticalRoutes, and any other mode writes HorizontalRoutes. The in-memory route
        /// lists are not touched; only the XML changes.
        /// </summary>
        public void SavePipePuzzleRoutesToXML(List<List<Point>> routes, PipePuzzle.PuzzleMode Mode)
        {
            XmlNode root = DynamicContentXML.DocumentElement;
            XmlNode routesNode = null;
            if (Mode == PipePuzzle.PuzzleMode.Vertical)
            {
                routesNode = root["VerticalRoutes"];
                if (routesNode == null)
                {
                    routesNode = DynamicContentXML.CreateElement("VerticalRoutes");
                    root.AppendChild(routesNode);
                }
                else
                {
                    routesNode.RemoveAll();
                }
            }
            else
            {
                routesNode = root["HorizontalRoutes"];
                if (routesNode == null)
                {
                    routesNode = DynamicContentXML.CreateElement("HorizontalRoutes");
                    root.AppendChild(routesNode);
                }
                else
                {
                    routesNode.RemoveAll();
                }
            }


            // Each route becomes a Route element with one Point element per point, in list order.
            // LoadPipePuzzleRoutesFromXML reads them back in that order.
            foreach (List<Point> route in routes)
            {
                XmlNode vRouteNode = DynamicContentXML.CreateElement("Route");
                routesNode.AppendChild(vRouteNode);

                foreach (Point p in route)
                {
                    XmlElement v3Data = DynamicContentXML.CreateElement("Point");
                    v3Data.SetAttribute("X", p.X.ToString());
                    v3Data.SetAttribute("Y", p.Y.ToString());
                    vRouteNode.AppendChild(v3Data);
                }
            }

            SaveXML();
        }

        /// <summary>
        /// An in-place Fisher–Yates shuffle driven by the shared Random. Lists with zero or one
        /// element are left as they are.
        /// </summary>
        public void Shuffle<T>(ref List<T> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                // k is drawn from 0 to n inclusive, so an element can stay in place. Every
                // ordering is equally likely. For example, with 3 elements, n goes to 2 and k is
                // in 0..2, then n goes to 1 and k is in 0..1.
                int k = rnd.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        #region Music and sound methods

        /// <summary>
        /// Starts a linear fade from the current volume to silence over durationMs. Update performs
        /// the fade; this method only records its starting point. It does nothing if no music is
        /// playing or a fade is already running, so a second call cannot restart or lengthen a
        /// fade.
        /// </summary>
        public void FadeOutMusic(int durationMs)
        {
            if (!game.EnableAudio)
            {
                return;
            }
            if (CurrentMusic != null && !fadingOutMusic)
            {
                fadingOutMusic = true;
                fadeOutMusicTime = new TimeSpan(0, 0, 0, 0, durationMs);
                r_fadeOutMusicTime = fadeOutMusicTime;
                fadeOutStartVolume = CurrentMusic.Volume;
            }
        }

        /// <summary>
        /// Starts a looping song at the profile's music volume. If the same name is already
        /// current, nothing happens, even while that song is fading out, so the fade continues and
        /// the music still stops. A different name stops the old instance first.
        /// </summary>
        public void PlaySong(string songName)
        {
            if (!game.EnableAudio)
            {
                return;
            }
            if (CurrentMusic != null)
            {
                if (songName != currentMusicName)
                {
                    // The old instance is stopped before the library lookup. If the new name is
                    // unknown, the stopped instance stays in CurrentMusic and currentMusicName
                    // keeps the old name.
                    CurrentMusic.Stop();
                    if (Music[songName] != null)
                    {
                        CurrentMusic = Music[songName].CreateInstance();
                        CurrentMusic.IsLooped = true;
                        CurrentMusic.Volume = PlayerProfile.MusicVolume;
                        CurrentMusic.Play();

                        currentMusicName = songName;
                        // Switching songs cancels any running fade. Without this, Update would
                        // keep lowering the volume of the new song and then stop it.
                        fadingOutMusic = false;

                    }
                }
            }
            else
            {
                if (Music[songName] != null)
                {
                    CurrentMusic = Music[songName].CreateInstance();
                    CurrentMusic.IsLooped = true;
                    CurrentMusic.Volume = PlayerProfile.MusicVolume;
                    CurrentMusic.Play();

                    currentMusicName = songName;
                }
            }
        }

        /// <summary>
        /// A per-sound multiplier applied on top of the profile's sound volume. Names must match
        /// exactly, including spaces. Any sound not listed plays at the full profile volume.
        /// </summary>
        private float getRelativeSoundVolume(string soundName)
        {
            switch (soundName)
            {
                case "SFX_BS_perfect_bell":
                case "SFX_BS_cleared_bell":
                    {
                        return 0.5f;
                    }
                case "SFX_BS_level_end_meter":
                    return 0.1f;

                case "SFX_BS_overline":
                    return 0.8f;

                case "SFX_BS_level_end_failed":
                case "SFX_BS_level_end_ok":
                case "SFX_BS_level_end_perfect":
                case "SFX_BS_service_awful":
                case "SFX_BS_service_ok":
                case "SFX_BS_service_perfect":
                case "SFX_BS_object_found":
                    {
                        return 0.8f;
                    }
                case "SFX_BS_lost_customer":
                    return 0.8f;
                case "SFX_BS_tank_filling":
                    return 0.8f;
                case "SFX_BS_conveyor_belt":
                    return 0.8f;
                case "SFX_BS_boiling_pot":
                    return 0.8f;
                case "SFX_BS_dough_flour_squirt":
                    return 0.4f;
                case "SFX_BS_dough_master_lowers":
                case "SFX_BS_dough_master_rises":
                    return 0.3f;
                case "SFX_BS_oven_close":
                    return 0.8f;
                case "SFX_BS_fan":
                case "SFX_BS_Air_machine_NB":
                    return 0.1f;
                case "SFX_BS_electricity_GB 1":
                    return 0.5f;
                case "SFX_BS_dough_master_mixes":
                    return 0.7f;

                case "SFX_BS_Steam_engine_Soundjay":
                case "SFX_BS_navigator_GB":
                case "SFX_BS_generator_hum_Soundjay":
                    return 0.3f;

                case "Baking_Success_World_Map_ambient":
                    return 0.3f;
                case "SFX_BS_oven_cooking":
                    return 0.5f;
                default:
                    return 1.0f;
            }
        }

        /// <summary>
        /// Plays a one-shot sound and returns its instance so the caller can adjust or stop it.
        /// When audio is disabled it returns null, so callers must expect null.
        /// </summary>
        public SoundEffectInstance PlaySound(string soundName)
        {
            if (!game.EnableAudio)
            {
                return null;
            }

            // Stopped instances are disposed and dropped first, walking backwards so that a
            // removal never shifts an unvisited index. This keeps the list from growing with
            // finished sounds.
            for (int i = CurrentSounds.Count - 1; i >= 0; i--)
            {
                if (CurrentSounds[i].State == SoundState.Stopped)
                {
                    CurrentSounds[i].Dispose();
                    CurrentSounds.Remove(CurrentSounds[i]);
                }
            }

            SoundEffectInstance sfx = Sounds[soundName].CreateInstance();
            // For example, a profile sound volume of 0.6 with SFX_BS_dough_flour_squirt (0.4)
            // gives an instance volume of 0.24.
            sfx.Volume = PlayerProfile.SoundVolume * getRelativeSoundVolume(soundName);
            sfx.Play();
            CurrentSounds.Add(sfx);
            return sfx;

        }

        /// <summary>
        /// Same as PlaySound but the instance loops. It is tracked in its own list so that Update
        /// can pause and resume it with focus changes.
        /// </summary>
        public SoundEffectInstance LoopSound(string soundName)
        {
            if (!game.EnableAudio)
            {
                return null;
            }

            for (int i = CurrentLoopingSounds.Count - 1; i >= 0; i--)
            {
                if (CurrentLoopingSounds[i].State == SoundState.Stopped)
                {
                    CurrentLoopingSounds[i].Dispose();
                    CurrentLoopingSounds.Remove(CurrentLoopingSounds[i]);
                }
            }

            SoundEffectInstance sfx = Sounds[soundName].CreateInstance();
            sfx.Volume = PlayerProfile.SoundVolume * getRelativeSoundVolume(soundName);
            // A looping instance reaches the Stopped state only when someone calls Stop on it.
            // Until then, the pruning above keeps it in the list.
            sfx.IsLooped = true;
            sfx.Play();

            CurrentLoopingSounds.Add(sfx);
            return sfx;

        }
        #endregion

        /// <summary>
        /// Called each frame. It first reacts to focus changes, pausing everything when the game
        /// becomes inactive and resuming when it becomes active again. It then advances any music
        /// fade-out.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // The flag makes the pause happen once per loss of focus. Only instances that are
            // actually playing get paused, so sounds that were already paused or stopped are left
            // alone.
            if (!game.IsActive && !restoreSound)
            {
                restoreSound = true;
                if (CurrentMusic != null)
                {
                    CurrentMusic.Pause();
                }

                foreach (SoundEffectInstance instance in CurrentSounds)
                {
                    if (instance.State == SoundState.Playing)
                    {
                        instance.Pause();
                    }
                }

                foreach (SoundEffectInstance instance in CurrentLoopingSounds)
                {
                    if (instance.State == SoundState.Playing)
                    {
                        instance.Pause();
                    }
                }
            }
            else if (game.IsActive && restoreSound)
            {
                // On regaining focus, only instances in the Paused state are resumed. Sounds that
                // finished or were stopped in the meantime stay as they are.
                restoreSound = false;
                if (CurrentMusic != null)
                {
                    CurrentMusic.Resume();
                }

                foreach (SoundEffectInstance instance in CurrentSounds)
                {
                    if (instance.State == SoundState.Paused)
                    {
                        instance.Resume();
                    }
                }

                foreach (SoundEffectInstance instance in CurrentLoopingSounds)
                {
                    if (instance.State == SoundState.Paused)
                    {
                        instance.Resume();
                    }
                }
            }


            // The fade counts down remaining time by each frame's elapsed game time.
            if (fadingOutMusic)
            {
                r_fadeOutMusicTime = r_fadeOutMusicTime.Subtract(gameTime.ElapsedGameTime);
                // Once the time is used up, the music is stopped and cleared, and the method
                // returns before the volume is set. The next PlaySong therefore takes the path for
                // when nothing is playing.
                if (r_fadeOutMusicTime <= TimeSpan.Zero)
                {
                    fadingOutMusic = false;
                    CurrentMusic.Stop();
                    CurrentMusic = null;
                    return;
                }

                // The volume is the remaining fraction of the fade times the starting volume. For
                // example, for a 1000 ms fade from 0.8, after 250 ms the remaining time is 750 ms,
                // t is 0.75 and the volume is 0.6.
                float t = (float)(r_fadeOutMusicTime.TotalMilliseconds / fadeOutMusicTime.TotalMilliseconds);

                CurrentMusic.Volume = t * fadeOutStartVolume;

            }
        }
    }
}
