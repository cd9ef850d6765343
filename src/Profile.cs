/*
 * Keeps every player's settings and level progress in one XML document stored under the roaming
 * application data folder, and mirrors the current player's part of it in public fields. The
 * constructor loads the file or creates it. LoadProfile copies the current player's element into
 * the fields and applies volume and fullscreen, and SaveProfile writes the fields back and saves
 * the whole file. Switching, adding and deleting players edit the CurrentPlayer attribute and the
 * Players list, then save and reload so the fields follow the newly named player.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace ABakingSuccess
{
	public class Profile
		/// Reads player based progress from XML profile file, which stores:
		/// - currently active player's name
		/// - bakery level progress
		///     - which levels are locked, unlocked or passed
		///     - top scores
		///     - whether or not the bakery at that level has been visited by player
	{
		/// <summary>
		/// Only a file with exactly this name in the Baking Success folder is treated as the
		/// profile store.
		/// </summary>
		private string fileName = "surveyProfiles.xml";
		private string profilePath;
		/// <summary>
		/// Becomes true once CurrentPlayer names someone, either as read from the file or as set by
		/// AddPlayer. It is false for a new or empty store.
		/// </summary>
		public bool HasPlayers = false;
		private XmlDocument profileXml;

		// Info for the player that's currently logged in
		private string currentPlayerName;
		public string PlayerName { get { return currentPlayerName; } }
		private float musicVolume = 0.5f;    // Initialize to default volume values
		private float soundVolume = 0.5f;

		/// <summary>
		/// Setting the volume also applies it at once to the music that is playing, if there is
		/// any, so LoadProfile changes what the player hears.
		/// </summary>
		public float MusicVolume
		{
			get { return musicVolume; }
			set
			{
				musicVolume = value;
				
				if (globalVariables.CurrentMusic != null)
				{
					globalVariables.CurrentMusic.Volume = value;
				}
			}
		}

		/// <summary>
		/// The new level goes to every one-shot and looping sound instance held in the globals, not
		/// only to sounds started later.
		/// </summary>
		public float SoundVolume
		{
			get { return soundVolume; }
			set 
			{
				soundVolume = value;

				foreach (Microsoft.Xna.Framework.Audio.SoundEffectInstance s in globalVariables.CurrentSounds)
				{
					s.Volume = value;
				}
				foreach (Microsoft.Xna.Framework.Audio.SoundEffectInstance sInstance in globalVariables.CurrentLoopingSounds)
				{
					sInstance.Volume = value;
				}
			}
		}
		public bool Fullscreen = true;
		public int Cookies;
		public int TimeBoosts;


		// Cutscene booleans
		public bool Cutscene1Shown = false;
		public bool Cutscene2Shown = false;
		public bool Cutscene3Shown = false;
		public bool Cutscene4Shown = false;

		/// <summary>
		/// These stay null until LoadProfile runs for a matching player. Each list index follows
		/// the order of the Level child elements in the file.
		/// </summary>
		public List<BakeryLevelInfo> BakeryData;
		public List<StorageLevelInfo> StorageData;
		public List<MechanicLevelInfo> MechanicData;


		private Global globalVariables;

		/// <summary>
		/// Read profile from the external profile XML in our roaming application data. If we
		/// don't have one, create one.
		/// </summary>
		public Profile(Global globalVariables)
		{
			this.globalVariables = globalVariables;

			this.Cookies = 0;
			this.TimeBoosts = 0;

			this.BakeryData = null;
			this.StorageData = null;
			this.MechanicData = null;

			this.profileXml = new XmlDocument();
			// With no resolver, loading does not fetch external resources such as DTDs that the
			// file references.
			this.profileXml.XmlResolver = null;

			string roamingPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
			string commonPath = Path.Combine(roamingPath, "Baking Success");

			DirectoryInfo dir = new DirectoryInfo(commonPath);
			if (dir.Exists)
			{
				// Common directory exists, scan contents for profile
				bool foundProfile = false;
				FileInfo[] fi = dir.GetFiles();
				foreach (FileInfo file in fi)
				{
					// The name comparison is exact and case-sensitive.
					if (file.Name == fileName)
					{
						this.profilePath = file.FullName;
						profileXml.Load(file.FullName);
						foundProfile = true;
						break;
					}
				}

				if (foundProfile == false)
				{
					// Common directory exists, and profile doesn't. Create profile.
					this.HasPlayers = false;
					// A new store holds no players: CurrentPlayer has an empty Name and Players
					// has no children.
					createProfileTemplate();
					this.profilePath = Path.Combine(dir.FullName, fileName);
					profileXml.Save(this.profilePath);

				}
				else
				{
					// Read data from xml to memory
					updateProfileFromXml();
				}
			}
			else
			{
				// Common directory doesn't exist, create that. Then create profile.
				this.HasPlayers = false;
				DirectoryInfo roamingAppDataDir = new DirectoryInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData));
				// The folder is created under the same roaming path, so later runs find it through
				// the first branch.
				DirectoryInfo dirload = roamingAppDataDir.CreateSubdirectory("Baking Success");
				this.profilePath = Path.Combine(dirload.FullName, fileName);
				createProfileTemplate();
				profileXml.Save(this.profilePath);

			}
		}

		/// <summary>
		/// Scans the whole list and keeps the highest index whose state is Passed, so passed levels
		/// that follow gaps still count. For example, states Passed, Passed, Unlocked, Locked give
		/// index 1. With no passed level it returns the default of BakeryLevelInfo. BakeryData must
		/// already be loaded.
		/// </summary>
		public BakeryLevelInfo GetLastPassedBakeryLevel()
		{
			int lastPassed = -1;
			for (int i = 0; i < this.BakeryData.Count; i++)
			{
				if (this.BakeryData[i].State == LevelInfo.LevelState.Passed)
					lastPassed = i;
			}
			if (lastPassed < 0)
				return default(BakeryLevelInfo);
			return this.BakeryData[lastPassed];
		}

		public void SetCurrentPlayer(string playerName)
		{
			// Saving first stores the outgoing player's fields before LoadProfile replaces them.
			// If the name is unchanged, nothing else happens.
			this.SaveProfile();
			XmlElement root = this.profileXml.DocumentElement;
			XmlElement settings = (XmlElement)root["Settings"];
			XmlElement cpElem = (XmlElement)settings["CurrentPlayer"];
			if (cpElem.GetAttribute("Name") != playerName)
			{

				cpElem.SetAttribute("Name", playerName);
				this.currentPlayerName = playerName;
				this.profileXml.Save(this.profilePath);
				// The file is written with the new CurrentPlayer before the fields are refilled
				// from that player's element.
				this.LoadProfile();
			}
		}

		public void DeleteCurrentPlayer()
		{
			bool found = false;
			XmlElement root = this.profileXml.DocumentElement;
			XmlElement settings = (XmlElement)root["Settings"];
			XmlElement players = (XmlElement)root["Players"];
			XmlElement cpElem = (XmlElement)settings["CurrentPlayer"];
			XmlNodeList playerList = players.ChildNodes;
			// The last remaining player is never deleted, so with one player the call does
			// nothing.
			if (playerList.Count > 1)
			{
				foreach (XmlNode node in playerList)
				{
					XmlElement elem = (XmlElement)node;
					if (elem.GetAttribute("Name") == this.currentPlayerName)
					{
						// The removal inside foreach is followed by break, so the enumeration does
						// not continue over the changed list.
						node.ParentNode.RemoveChild(node);
						found = true;
						break;
					}
				}
				if (found == true)
				{
					// playerList is a live child list, so after the removal index 0 is the first
					// remaining player. The SaveProfile inside SetCurrentPlayer finds no element
					// for the deleted name and writes nothing; it then switches, saves and
					// reloads.
					XmlElement firstPlayer = (XmlElement)playerList[0];
					this.SetCurrentPlayer(firstPlayer.GetAttribute("Name"));
					this.profileXml.Save(this.profilePath);
					this.LoadProfile();
				}
			}
			
		}

		public List<string> GetProfileNames()
		{
			List<string> ret = new List<string>();
			// Returns names in document order, which is the order in which AddPlayer appended
			// them.
			XmlNodeList profileList = this.profileXml.SelectNodes("/Profiles/Players/Player");
			foreach (XmlNode node in profileList)
			{
				XmlElement temp = node as XmlElement;
				ret.Add(temp.GetAttribute("Name"));
			}
			return ret;
		}

		public void LoadProfile()
		{
			// Boost counts are cleared first. If no element matches currentPlayerName they stay
			// zero, while the level lists and the other fields keep their previous values.
			this.TimeBoosts = 0;
			this.Cookies = 0;

			XmlElement root = this.profileXml.DocumentElement;
			XmlElement players = (XmlElement)root["Players"];
			if (players != null && players.ChildNodes.Count > 0)
			{
				XmlNodeList playerNodes = players.ChildNodes;
				foreach (XmlNode node in playerNodes)
				{
					XmlElement playerElem = (XmlElement)node;
					if (playerElem.GetAttribute("Name") == this.currentPlayerName)
					{
						XmlElement settings = (XmlElement)playerElem["Settings"];
						// Values are assigned through the properties so that playing audio picks
						// them up. The invariant culture matches how SaveProfile writes them, so
						// 0.5 stays "0.5" even on locales that use a decimal comma.
						this.SoundVolume = float.Parse(settings.GetAttribute("SFXVolume"), System.Globalization.CultureInfo.InvariantCulture);
						this.MusicVolume = float.Parse(settings.GetAttribute("MusicVolume"), System.Globalization.CultureInfo.InvariantCulture);
						this.Fullscreen = bool.Parse(settings.GetAttribute("IsFullscreen"));
						// The window is toggled only when windowed mode is allowed and its present
						// state differs from the saved one.
						if (!globalVariables.game.DisableWindowed && this.globalVariables.game.graphics.IsFullScreen != this.Fullscreen)
						{
							globalVariables.game.graphics.ToggleFullScreen();
						}

						XmlElement boosts = (XmlElement)playerElem["Boosts"];
						this.Cookies = int.Parse(boosts.GetAttribute("Cookies"));
						this.TimeBoosts = int.Parse(boosts.GetAttribute("TimeBoosts"));

						// Cutscenes
						XmlElement cutscenes = (XmlElement)playerElem["Cutscenes"];
						// A player element may lack Cutscenes. In that case all four flags are
						// false, and the next SaveProfile adds the element.
						if (cutscenes != null)
						{
							this.Cutscene1Shown = bool.Parse(cutscenes.GetAttribute("First"));
							this.Cutscene2Shown = bool.Parse(cutscenes.GetAttribute("Second"));
							this.Cutscene3Shown = bool.Parse(cutscenes.GetAttribute("Third"));
							this.Cutscene4Shown = bool.Parse(cutscenes.GetAttribute("Fourth"));
						}
						else
						{
							this.Cutscene1Shown = false;
							this.Cutscene2Shown = false;
							this.Cutscene3Shown = false;
							this.Cutscene4Shown = false;
						}

						// Bakery
						this.BakeryData = new List<BakeryLevelInfo>();
						XmlElement bakeryLevels = (XmlElement)playerElem["BakeryLevels"];
						foreach (XmlNode bNode in bakeryLevels.ChildNodes)
						{
							XmlElement bElem = (XmlElement)bNode;
							BakeryLevelInfo bLevel = new BakeryLevelInfo();
							bLevel.State = (LevelInfo.LevelState)Enum.Parse(typeof(LevelInfo.LevelState), bElem.GetAttribute("State"));
							bLevel.topScore = Int32.Parse(bElem.GetAttribute("TopScore"));
							bLevel.shopVisited = Boolean.Parse(bElem.GetAttribute("ShopVisited"));
							bLevel.land = Int32.Parse(bElem.GetAttribute("Land"));
							bLevel.grade = Int32.Parse(bElem.GetAttribute("Grade"));
							bLevel.UtensilsLevel = Int32.Parse(bElem.GetAttribute("UtensilsLevel"));
							bLevel.SignLevel = Int32.Parse(bElem.GetAttribute("SignLevel"));
							bLevel.OvenMittLevel = Int32.Parse(bElem.GetAttribute("OvenMittLevel"));
							bLevel.CurtainLevel = Int32.Parse(bElem.GetAttribute("CurtainLevel"));
							this.BakeryData.Add(bLevel);
						}

						// Storage
						this.StorageData = new List<StorageLevelInfo>();
						XmlElement storageLevels = (XmlElement)playerElem["StorageLevels"];
						foreach (XmlNode sNode in storageLevels.ChildNodes)
						{
							XmlElement sElem = (XmlElement)sNode;
							StorageLevelInfo sLevel = new StorageLevelInfo();
							sLevel.State = (LevelInfo.LevelState)Enum.Parse(typeof(LevelInfo.LevelState), sElem.GetAttribute("State"));
							sLevel.remainingCookies = Int32.Parse(sElem.GetAttribute("RemainingCookies"));
							this.StorageData.Add(sLevel);
						}

						// Mechanic
						this.MechanicData = new List<MechanicLevelInfo>();
						XmlElement mechanicLevels = (XmlElement)playerElem["MechanicLevels"];
						// Iterating as XmlElement requires every child of MechanicLevels to be an
						// element. Only State is stored for these levels.
						foreach (XmlElement sElem in mechanicLevels.ChildNodes)
						{
							MechanicLevelInfo mLevel = new MechanicLevelInfo();
							mLevel.State = (LevelInfo.LevelState)Enum.Parse(typeof(LevelInfo.LevelState), sElem.GetAttribute("State"));
							this.MechanicData.Add(mLevel);

						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the fields into the current player's element and saves the whole file. If no
		/// player element carries currentPlayerName, nothing is written. BakeryData, StorageData
		/// and MechanicData must already be loaded.
		/// </summary>
		public void SaveProfile()
		{
			XmlElement root = this.profileXml.DocumentElement;
			XmlElement players = (XmlElement)root["Players"];
			if (players != null && players.ChildNodes.Count > 0)
			{
				XmlNodeList playerNodes = players.ChildNodes;
				foreach (XmlNode node in playerNodes)
				{
					XmlElement playerElem = (XmlElement)node;
					if (playerElem.GetAttribute("Name") == this.currentPlayerName)
					{
						XmlElement settings = (XmlElement)playerElem["Settings"];
						settings.SetAttribute("SFXVolume", this.SoundVolume.ToString(System.Globalization.CultureInfo.InvariantCulture));
						settings.SetAttribute("MusicVolume", this.MusicVolume.ToString(System.Globalization.CultureInfo.InvariantCulture));
						// bool.ToString gives "True" or "False", which bool.Parse reads back in
						// LoadProfile.
						settings.SetAttribute("IsFullscreen", this.Fullscreen.ToString());

						XmlElement boosts = (XmlElement)playerElem["Boosts"];
						boosts.SetAttribute("Cookies", this.Cookies.ToString());
						boosts.SetAttribute("TimeBoosts", this.TimeBoosts.ToString());

						//cutscenes
						XmlElement cutscenes = (XmlElement)playerElem["Cutscenes"];
						if (cutscenes == null)
						{
							cutscenes = profileXml.CreateElement("Cutscenes");
							playerElem.AppendChild(cutscenes);
						}
						cutscenes.SetAttribute("First", this.Cutscene1Shown.ToString());
						cutscenes.SetAttribute("Second", this.Cutscene2Shown.ToString());
						cutscenes.SetAttribute("Third", this.Cutscene3Shown.ToString());
						cutscenes.SetAttribute("Fourth", this.Cutscene4Shown.ToString());

						// Bakery
						XmlElement bakeryLevels = (XmlElement)playerElem["BakeryLevels"];
						// Each level container is cleared and refilled from its list, so the level
						// count in the file becomes the in-memory count.
						bakeryLevels.RemoveAll();
						foreach (BakeryLevelInfo b in this.BakeryData)
						{
							XmlElement bLevel = this.levelElementFromBakeryInfo(b, "Level");
							bakeryLevels.AppendChild(bLevel);
						}

						// Storage
						XmlElement storageLevels = (XmlElement)playerElem["StorageLevels"];
						storageLevels.RemoveAll();
						foreach (StorageLevelInfo s in this.StorageData)
						{
							XmlElement sLevel = this.levelElementFromStorageInfo(s, "Level");
							storageLevels.AppendChild(sLevel);

						}

						// Mechanic
						XmlElement mechanicLevels = (XmlElement)playerElem["MechanicLevels"];
						mechanicLevels.RemoveAll();
						foreach (MechanicLevelInfo m in this.MechanicData)
						{
							XmlElement mLevel = this.levelElementFromMechanicInfo(m, "Level");
							mechanicLevels.AppendChild(mLevel);
						}

						// All values saved, write to file
						this.profileXml.Save(this.profilePath);
					}
				}
			}
		}

		/// <summary>
		/// For use when saving level data to the profile
		/// </summary>
		private XmlElement levelElementFromBakeryInfo(BakeryLevelInfo info, string elementName)
		{
			// Writes the same attribute names that LoadProfile parses, so a saved level reads back
			// unchanged.
			XmlElement element = profileXml.CreateElement(elementName);
			element.SetAttribute("State", info.State.ToString());
			element.SetAttribute("TopScore", info.topScore.ToString());
			element.SetAttribute("ShopVisited", info.shopVisited.ToString());
			element.SetAttribute("Land", info.land.ToString());
			element.SetAttribute("Grade", info.grade.ToString());
			element.SetAttribute("UtensilsLevel", info.UtensilsLevel.ToString());
			element.SetAttribute("SignLevel", info.SignLevel.ToString());
			element.SetAttribute("OvenMittLevel", info.OvenMittLevel.ToString());
			element.SetAttribute("CurtainLevel", info.CurtainLevel.ToString());
			return element;
		}

		private XmlElement levelElementFromStorageInfo(StorageLevelInfo info, string elementName)
		{
			XmlElement element = this.profileXml.CreateElement(elementName);
			element.SetAttribute("State", info.State.ToString());
			element.SetAttribute("RemainingCookies", info.remainingCookies.ToString());
			return element;
		}
		
		private XmlElement levelElementFromMechanicInfo(MechanicLevelInfo info, string elementName)
		{
			XmlElement element = this.profileXml.CreateElement(elementName);
			element.SetAttribute("State", info.State.ToString());
			return element;
		}

		/// <summary>
		/// 		Load data from the profile xml file:
		///			- player name
		///			- bakery level data
		///			- storage level data
		/// </summary>
		private void updateProfileFromXml()
		{
			XmlElement root = this.profileXml.DocumentElement;
			XmlElement settings = (XmlElement)root["Settings"];
			XmlElement cpElem = (XmlElement)settings["CurrentPlayer"];
			// An empty CurrentPlayer name, as written by createProfileTemplate, means no player is
			// active.
			if (cpElem.GetAttribute("Name") != "")
			{
				HasPlayers = true;
				this.currentPlayerName = cpElem.GetAttribute("Name");
				XmlElement players = (XmlElement)root["Players"];
				if (players != null && players.ChildNodes.Count > 0)
				{
					XmlNodeList playerNodes = players.ChildNodes;
					foreach (XmlNode node in playerNodes)
					{
						XmlElement playerElem = (XmlElement)node;
						// LoadProfile runs only when the named player exists in Players, and it
						// searches the list again itself.
						if (playerElem.GetAttribute("Name") == this.currentPlayerName)
						{
							LoadProfile();
						}
					}
				}
			}
			else
			{
				this.HasPlayers = false;
				this.currentPlayerName = "";
			}
		}

		public void AddPlayer(string playerName)
		{
			// Empty names are rejected with an exception, and a null name throws on Length.
			if (playerName.Length <= 0)
			{
				throw (new Exception("Empty name"));
			}
			XmlElement root = this.profileXml.DocumentElement;
			XmlElement settings = (XmlElement)root["Settings"];
			XmlElement cpElem = (XmlElement)settings["CurrentPlayer"];
			XmlElement players = (XmlElement)root["Players"];
			// If the document has no Players element, the call returns without adding anyone.
			if (players != null)
			{
				XmlNodeList playerList = players.ChildNodes;
				bool isDupName = false;
				foreach (XmlNode node in playerList)
				{
					XmlElement element = (XmlElement)node;
					// The comparison is exact and case-sensitive, so "Ann" and "ann" count as
					// different players.
					if (element.GetAttribute("Name") == playerName)
						isDupName = true;
				}
				if (isDupName == false)
				{
					// The new player gets default settings (half volume, fullscreen), zero boosts
					// and unseen cutscenes. Every level starts Locked, and every hotspot and
					// customer flag starts False.
					XmlElement playerElem = this.profileXml.CreateElement("Player");
					playerElem.SetAttribute("Name", playerName);
					XmlElement playerSettings = this.profileXml.CreateElement("Settings");
					playerSettings.SetAttribute("SFXVolume", 0.5f.ToString(System.Globalization.CultureInfo.InvariantCulture));
					playerSettings.SetAttribute("MusicVolume", 0.5f.ToString(System.Globalization.CultureInfo.InvariantCulture));
					playerSettings.SetAttribute("IsFullscreen", "True");
					playerElem.AppendChild(playerSettings);
					XmlElement playerData = this.profileXml.CreateElement("Data");
					playerData.SetAttribute("CustomersServed", "0");
					playerElem.AppendChild(playerData);
					XmlElement playerBoosts = this.profileXml.CreateElement("Boosts");
					playerBoosts.SetAttribute("Cookies", "0");
					playerBoosts.SetAttribute("TimeBoosts", "0");
					playerElem.AppendChild(playerBoosts);
					this.TimeBoosts = 0;
					this.Cookies = 0;

					XmlElement cutscenes = this.profileXml.CreateElement("Cutscenes");
					cutscenes.SetAttribute("First", "False");
					cutscenes.SetAttribute("Second", "False");
					cutscenes.SetAttribute("Third", "False");
					cutscenes.SetAttribute("Fourth", "False");
					playerElem.AppendChild(cutscenes);
					// Bakery levels
					XmlElement bakeryLevels = this.createBakeryLevelsElement("BakeryLevels");
					playerElem.AppendChild(bakeryLevels);

					// Storage levels
					XmlElement storageLevels = this.createStorageLevelsElement("StorageLevels");
					playerElem.AppendChild(storageLevels);

					// Mechanic levels
					XmlElement mechanicLevels = this.createMechanicLevelsElement("MechanicLevels");

					playerElem.AppendChild(mechanicLevels);
					XmlElement hotspots = this.profileXml.CreateElement("Hotspots");
					hotspots.SetAttribute("oven2", "False");
					hotspots.SetAttribute("pancakeDough", "False");
					hotspots.SetAttribute("bunDough", "False");
					hotspots.SetAttribute("coneDough", "False");
					hotspots.SetAttribute("cookieDough", "False");
					hotspots.SetAttribute("donutDough", "False");
					hotspots.SetAttribute("cakeDough", "False");
					hotspots.SetAttribute("strawberries", "False");
					hotspots.SetAttribute("sugar", "False");
					hotspots.SetAttribute("cinnamon", "False");
					hotspots.SetAttribute("jam", "False");
					hotspots.SetAttribute("chocoGanache", "False");
					hotspots.SetAttribute("lemonCurd", "False");
					hotspots.SetAttribute("whippedCream", "False");
					hotspots.SetAttribute("plate2", "False");
					hotspots.SetAttribute("plate3", "False");
					hotspots.SetAttribute("plate4", "False");
					hotspots.SetAttribute("pinkGlaze", "False");
					hotspots.SetAttribute("blueGlaze", "False");
					hotspots.SetAttribute("creamGlaze", "False");
					hotspots.SetAttribute("syrup", "False");
					hotspots.SetAttribute("chocoSprinkle", "False");
					hotspots.SetAttribute("rainbowSprinkle", "False");
					hotspots.SetAttribute("butter", "False");
					hotspots.SetAttribute("batterBowl", "False");
					hotspots.SetAttribute("coffee", "False");
					hotspots.SetAttribute("cocoa", "False");
					hotspots.SetAttribute("tea", "False");
					hotspots.SetAttribute("deepFrier1", "False");
					hotspots.SetAttribute("deepFrier2", "False");
					hotspots.SetAttribute("fryingPan1", "False");
					hotspots.SetAttribute("fryingPan2", "False");
					hotspots.SetAttribute("cuttingBoard", "False");
					playerElem.AppendChild(hotspots);

					XmlElement customers = this.profileXml.CreateElement("Customers");
					customers.SetAttribute("DesertCaravaner", "False");
					customers.SetAttribute("DesertMusician", "False");
					customers.SetAttribute("ForestGuardian", "False");
					customers.SetAttribute("ForestLady", "False");
					customers.SetAttribute("Caretaker", "False");
					customers.SetAttribute("Hermit", "False");
					customers.SetAttribute("Rascal", "False");
					customers.SetAttribute("MountainClimber", "False");
					customers.SetAttribute("MountainHerder", "False");
					customers.SetAttribute("WaterDude", "False");
					customers.SetAttribute("WaterTraveller", "False");
					customers.SetAttribute("WinterHunter", "False");
					customers.SetAttribute("WinterTrekker", "False");
					playerElem.AppendChild(customers);
					players.AppendChild(playerElem);
					// The new player becomes current without SaveProfile being called for the
					// previous one. The file is then saved and the fields are reloaded from the
					// new element.
					cpElem.SetAttribute("Name", playerName);
					this.profileXml.Save(this.profilePath);
					this.currentPlayerName = playerName;
					this.HasPlayers = true;
					this.LoadProfile();
				}
				else
				{
					throw (new Exception("Duplicate name"));
				}
			}
		}

		/// <summary>
		/// Only Land comes from the level. Every other value starts at its locked, unplayed
		/// default.
		/// </summary>
		private XmlElement levelElementFromBakeryLevel(BakeryLevel level)
		{
			XmlElement element = this.profileXml.CreateElement("Level");
			element.SetAttribute("State", LevelInfo.LevelState.Locked.ToString());
			element.SetAttribute("TopScore", "0");
			element.SetAttribute("ShopVisited", "False");
			element.SetAttribute("Land", level.Land.ToString());
			element.SetAttribute("Grade", "0");
			element.SetAttribute("UtensilsLevel", "0");
			element.SetAttribute("SignLevel", "0");
			element.SetAttribute("OvenMittLevel", "0");
			element.SetAttribute("CurtainLevel", "0");
			return element;
		}

		private XmlElement levelElementFromStorageLevel(StorageLevel level)
		{
			XmlElement element = this.profileXml.CreateElement("Level");
			element.SetAttribute("State", LevelInfo.LevelState.Locked.ToString());
			element.SetAttribute("RemainingCookies", "" + 0);
			return element;
		}

		private XmlElement mechanicLevelElementTemplate()
		{
			XmlElement element = this.profileXml.CreateElement("Level");
			element.SetAttribute("State", LevelInfo.LevelState.Locked.ToString());
			return element;

		}

		/// <summary>
		/// Create <Levels><Level>'s using properties from the given Level objects
		/// </summary>
		private XmlElement createBakeryLevelsElement(string elementName)
		{
			XmlElement element = this.profileXml.CreateElement(elementName);
			foreach (BakeryLevel level in this.globalVariables.Levels)
			{
				element.AppendChild(this.levelElementFromBakeryLevel(level));
			}
			return element;
		}

		private XmlElement createStorageLevelsElement(string elementName)
		{
			XmlElement element = this.profileXml.CreateElement(elementName);
			foreach (StorageLevel level in this.globalVariables.StorageLevels)
			{
				element.AppendChild(this.levelElementFromStorageLevel(level));
			}
			return element;
		}

		private XmlElement createMechanicLevelsElement(string elementName)
		{
			XmlElement element = this.profileXml.CreateElement(elementName);
			// Runs for i from 1 to 12, giving twelve Locked entries regardless of any level list.
			for (int i = 1; i <= 12; i++)
			{
				element.AppendChild(this.mechanicLevelElementTemplate());
			}
			return element;
		}

		/// <summary>
		///       		Clean profile data structure to in-game defaults:
		///			- current player name empty
		///			- empty player list
		/// </summary>
		private void createProfileTemplate()
		{

			// Builds Profiles, holding Settings with a CurrentPlayer whose Name is empty, plus an
			// empty Players list. The document must still be empty here, because XmlDocument
			// refuses a second root element.
			XmlElement root = profileXml.CreateElement("Profiles");
			profileXml.AppendChild(root);

			XmlElement profileSettings;
			XmlElement profileCurrentPlayer;
			profileSettings = profileXml.CreateElement("Settings");
			profileCurrentPlayer = profileXml.CreateElement("CurrentPlayer");
			profileCurrentPlayer.SetAttribute("Name", "");
			profileSettings.AppendChild(profileCurrentPlayer);

			XmlElement playerList = profileXml.CreateElement("Players");

			// Combine the nodes into a whole profile
			root.AppendChild(profileSettings);
			root.AppendChild(playerList);
		}

	}
}
