using System;
using System.Collections.Generic;
using System.Linq;
 
namespace ABakingSuccess
{
    /// <summary>
    /// A library class for managing store and retrieve items for the game.
    /// This class is meant to replace all the libraries which were orginally created like:
    /// 
    /// Dictionary<string, Sprite> spriteLibrary = new Dictionary<string, Sprite>();
    /// 
    /// with a more flexible and more object oriented library class which uses a List<KeyValuePair<>>
    /// objects instead of a dictionary. The KeyValuePair<> objects can be sorted by the library 
    /// by the string key names. This allows for sequentially searching the list for items
    /// instead of having to set each library item into memory explicitly.
    /// </summary>
    public class Library<T>
    {
        /// <summary>
        /// Entries stay in insertion order until Sort is called.
        /// </summary>
        private List<KeyValuePair<string, T>> LibraryObjects;

        public Library()
        {
            LibraryObjects = new List<KeyValuePair<string, T>>();
        }
 
        public T this[string itemName] 
        {
            get { return GetItem(itemName); }
        }

        public T this[int itemIndex]
        {
            get { return GetItem(itemIndex); }
        }
 
        public int Count
        {
            get { return LibraryObjects.Count; }
        }

        public int LastIndex
        {
            // This is -1 when the library is empty.
            get { return LibraryObjects.Count - 1; }
        }

        public void Add(string name, T item) 
        {
            // Keeps names unique. The check is a linear scan, so each Add costs O(n).
            if (!Contains(name)) 
            {
                LibraryObjects.Add(new KeyValuePair<string, T>(name, item));
            }
            else
                throw new Exception("An item with that name already exists in the library!");
        }

        public void Sort()
        {
            // Reorders the entries with culture-sensitive string comparison, so indexes obtained
            // earlier from GetIndex no longer refer to the same items.
            LibraryObjects.Sort(delegate(KeyValuePair<string, T> p1, KeyValuePair<string,T> p2)
            { return p1.Key.CompareTo(p2.Key); });
        }
 
        public bool Contains(string name) 
        {
            foreach (KeyValuePair<string, T> p in LibraryObjects) 
            {
                if (p.Key == name)
                    return true;
            }

            return false;
        }
 
        public int GetIndex(string name) 
        {
            for (int i = 0; i < LibraryObjects.Count; i++) 
            {
                if (LibraryObjects[i].Key == name)
                    return i;
            }
            return -1;
        }

        public int GetIndex(T item)
        {
            for (int i = 0; i < LibraryObjects.Count; i++)
            {
                if (LibraryObjects[i].Value.Equals(item))
                    return i;
            }
            return -1;
        }

        public T GetItem(int index) 
        {
            if (index >= 0 && index < LibraryObjects.Count)
                return LibraryObjects[index].Value;

            // A missing index returns default(T), which is indistinguishable from a stored default
            // value.
            return default(T);
        }

        public T GetItem(string name)
        {
            foreach (KeyValuePair<string, T> p in LibraryObjects)
            {
                if (p.Key == name)
                    return p.Value;
            }

            // A missing name returns default(T), not an exception; use Contains to tell a missing
            // item from a stored default.
            return default(T);
        }

        public string GetName(int index)
        {
            if (index >= 0 && index < LibraryObjects.Count)
                return LibraryObjects[index].Key;

            return null;
        }

        public string GetName(T item)
        {
            foreach (KeyValuePair<string, T> p in LibraryObjects)
            {
                if (p.Value.Equals(item))
                    return p.Key;
            }

            return null;
        }

        public void Clear() 
        {
            LibraryObjects.Clear();
        }

        public void Remove(T item)
        {
            foreach (KeyValuePair<string, T> p in LibraryObjects)
            {
                if (p.Value.Equals(item))
                {
                    // Break is required: List.Remove changes the list, so the foreach enumerator
                    // would throw InvalidOperationException on its next step. Only the first
                    // matching entry is removed.
                    LibraryObjects.Remove(p);
                    break;
                }
            }
        }

        public void Remove(string name)
        {
            foreach (KeyValuePair<string, T> p in LibraryObjects)
            {
                if (p.Key.Equals(name))
                {
                    LibraryObjects.Remove(p);
                    break;
                }
            }
        }

        public List<T>.Enumerator GetEnumerator()
        {
            // Enumerates a fresh copy of the values only, so changing the library inside a foreach
            // does not invalidate it. Keys are not visible here.
            return GetObjectList().GetEnumerator();
        }

        private List<T> GetObjectList()
        {
            List<T> objectList = new List<T>();
            foreach (KeyValuePair<string, T> p in LibraryObjects)
            {
                objectList.Add(p.Value);
            }
            return objectList;
        }
    }
}
