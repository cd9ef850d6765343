/*
 * Holds a level's stored sprites and the list of item names to find, with copying and simple edits
 * to both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace ABakingSuccess {
    public class StorageLevel {
        public List<Sprite> StorageItems;
        public List<string> ItemList;

        public StorageLevel() {
            StorageItems = new List<Sprite>();
            ItemList = new List<string>();
        }

        /// <summary>
        /// Copies both lists into new lists, so adding or removing entries on the copy leaves the
        /// source untouched, while the Sprite objects themselves stay shared.
        /// </summary>
        public StorageLevel(StorageLevel cloneLevel) {
            StorageItems = new List<Sprite>(cloneLevel.StorageItems);
            ItemList = new List<string>(cloneLevel.ItemList);
        }

        /// <summary>
        /// Gives the same result as the copy constructor, filling ItemList one name at a time.
        /// </summary>
        public StorageLevel Duplicate() {
            StorageLevel result = new StorageLevel();
            result.StorageItems = new List<Sprite>(StorageItems);
            result.ItemList = new List<string>();
            foreach (var i in ItemList) {
                result.ItemList.Add(i);
            }
            return result;
        }

        public void AddItem(Sprite item) {
            StorageItems.Add(item);
        }

        public void AddItemToFind(string itemName) {
            ItemList.Add(itemName);
        }

        /// <summary>
        /// Remove drops only the first matching name, so a name added twice needs two calls.
        /// </summary>
        public void RemoveImteToFind(string itemName) {
            if (ItemList.Contains(itemName)) {
                ItemList.Remove(itemName);
            }
        }

        /// <summary>
        /// Only StorageItems is emptied; ItemList is kept.
        /// </summary>
        public void ClearItems() {
            StorageItems.Clear();
        }
    }
}
