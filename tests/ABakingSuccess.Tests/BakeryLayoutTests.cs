/*
 * Checks the content XML in the build output for broken references. Every Item needs at least one
 * Image, and every Image's TextureName needs a matching .png under Textures. Every attribute value
 * of each bakery level's LevelMenu or SpecialMenu must be the Name of some Item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ABakingSuccess;
using Xunit;

namespace ABakingSuccess.Tests
{
    public class BakeryLayoutTests
    {
        [Fact]
        public void EveryItemHasItsImagesAndEveryLevelMenuNamesAnItem()
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(Path.Combine(AppContext.BaseDirectory, "Content", "DynamicContent.xml"));
            HashSet<string> items = new HashSet<string>();
            foreach (XmlElement item in xml.SelectNodes("/XnaContent/Items/Item"))
            {
                items.Add(item.GetAttribute("Name"));
                XmlNodeList images = item.SelectNodes("Image");
                Assert.True(images.Count > 0, item.GetAttribute("Name"));
                foreach (XmlElement image in images)
                    Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "Textures", image.GetAttribute("TextureName") + ".png")),
                        item.GetAttribute("Name") + ": " + image.GetAttribute("TextureName"));
            }
            // The union selects both menu kinds under any level element. It relies on the item
            // names gathered by the first loop, so the two loops must stay in this order.
            foreach (XmlElement menu in xml.SelectNodes("/XnaContent/BakeryLevels/*/LevelMenu | /XnaContent/BakeryLevels/*/SpecialMenu"))
                foreach (XmlAttribute entry in menu.Attributes)
                    Assert.Contains(entry.Value, items);
        }
    }
}
