/*
 * Keeps four ordered lists of name/value pairs, with textures and animations each split into a
 * base list and a scene list, and maps names, combined indexes and values onto them. Every name
 * lookup goes through find, which searches the base list first, so a name present in both lists
 * resolves to the base entry. Every index read goes through at, which gives null for anything out
 * of range. Because indexes are positions, adding a base entry shifts every scene index up by one,
 * and Clear or ClearBase can make earlier indexes point elsewhere or nowhere.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
    /// <summary>
    /// Holds the textures and animations of the game by name. Base entries are kept across scenes,
    /// the others belong to the current scene and are dropped by Clear. Indexes run over the base
    /// entries first, then the scene's.
    /// </summary>
    public class TextureLibrary
    {
        public Texture2D kursori, blackOverlay;

        private List<KeyValuePair<string, Texture2D>> baseTextures = new List<KeyValuePair<string, Texture2D>>();
        private List<KeyValuePair<string, Texture2D>> sceneTextures = new List<KeyValuePair<string, Texture2D>>();
        private List<KeyValuePair<string, List<Texture2D>>> baseAnimations = new List<KeyValuePair<string, List<Texture2D>>>();
        private List<KeyValuePair<string, List<Texture2D>>> sceneAnimations = new List<KeyValuePair<string, List<Texture2D>>>();

        /// <summary>
        /// Looked up by name on every read, so it is null when no list holds white1x1.
        /// </summary>
        public Texture2D white1x1 { get { return GetTexture("white1x1"); } }

        public Texture2D this[string name] { get { return GetTexture(name); } }

        public Texture2D this[int index] { get { return GetTexture(index); } }

        /// <summary>
        /// With 3 base and 2 scene textures this is 4. With none it is -1.
        /// </summary>
        public int LastIndex { get { return baseTextures.Count + sceneTextures.Count - 1; } }

        public int LastAnimationIndex { get { return baseAnimations.Count + sceneAnimations.Count - 1; } }

        public void Add(string name, Texture2D texture)
        {
            put(sceneTextures, name, texture);
        }

        public void Add(string name, List<Texture2D> animation)
        {
            put(sceneAnimations, name, animation);
        }

        public void AddBase(string name, Texture2D texture)
        {
            put(baseTextures, name, texture);
        }

        public void AddBase(string name, List<Texture2D> animation)
        {
            put(baseAnimations, name, animation);
        }

        public bool Contains(string name)
        {
            return GetTextureIndex(name) != -1;
        }

        public bool BaseContains(string name)
        {
            // Unlike Contains, this checks only the base textures and rejects a null name before
            // searching.
            return name != null && baseTextures.FindIndex(p => p.Key == name) != -1;
        }

        public bool ContainsAnimation(string name)
        {
            return GetAnimationIndex(name) != -1;
        }

        public Texture2D GetTexture(string name)
        {
            return GetTexture(GetTextureIndex(name));
        }

        public Texture2D GetTexture(int index)
        {
            return at(baseTextures, sceneTextures, index);
        }

        public int GetIndex(Texture2D texture)
        {
            // A null texture gives -1 without a search. Otherwise the first entry holding that
            // texture counts, base entries first.
            return texture == null ? -1 : find(baseTextures, sceneTextures, p => p.Value == texture);
        }

        public string GetTextureName(Texture2D texture)
        {
            int index = GetIndex(texture);
            // An index of -1 from GetIndex yields a null name.
            return nameAt(baseTextures, sceneTextures, index);
        }

        public List<Texture2D> GetAnimation(string name)
        {
            return GetAnimation(GetAnimationIndex(name));
        }

        public List<Texture2D> GetAnimation(int index)
        {
            return at(baseAnimations, sceneAnimations, index);
        }

        public int GetAnimationIndex(string name)
        {
            return find(baseAnimations, sceneAnimations, p => p.Key == name);
        }

        public string GetAnimationName(List<Texture2D> animation)
        {
            // A null animation skips the search and gives a null name, as does an animation that
            // no list holds.
            int index = animation == null ? -1 : find(baseAnimations, sceneAnimations, p => p.Value == animation);
            return nameAt(baseAnimations, sceneAnimations, index);
        }

        public void Clear()
        {
            // Base entries sit before scene entries, so base indexes stay valid after this.
            sceneTextures.Clear();
            sceneAnimations.Clear();
        }

        // keeps ResourceManager's white1x1: scenes draw with it by name after clearing
        public void ClearBase()
        {
            baseTextures.RemoveAll(p => p.Key != "white1x1");
            baseAnimations.Clear();
        }

        private int GetTextureIndex(string name)
        {
            return find(baseTextures, sceneTextures, p => p.Key == name);
        }

        // one index over the base entries, then the scene's
        private static int find<T>(List<KeyValuePair<string, T>> first, List<KeyValuePair<string, T>> second, Predicate<KeyValuePair<string, T>> match)
        {
            int index = first.FindIndex(match);
            if (index != -1)
                return index;
            index = second.FindIndex(match);
            // A scene hit is offset past the base list. With 3 base entries, scene position 1
            // becomes index 4.
            return index == -1 ? -1 : first.Count + index;
        }

        private static T at<T>(List<KeyValuePair<string, T>> first, List<KeyValuePair<string, T>> second, int index)
        {
            if (index >= 0 && index < first.Count)
                return first[index].Value;
            if (index >= first.Count && index < first.Count + second.Count)
                return second[index - first.Count].Value;
            // Reached for -1 from a failed find and for any index past the end. For these
            // reference types it is null, which is how an unknown name yields a null texture.
            return default(T);
        }

        private static string nameAt<T>(List<KeyValuePair<string, T>> first, List<KeyValuePair<string, T>> second, int index)
        {
            // Only -1 maps to null. Other indexes are split between the two lists at first.Count.
            if (index == -1)
                return null;
            return index < first.Count ? first[index].Key : second[index - first.Count].Key;
        }

        private static void put<T>(List<KeyValuePair<string, T>> list, string name, T item)
        {
            // A name already in this one list is overwritten in place, so its index does not move.
            // A new name is appended and takes the next index. The other list is not checked, so
            // one name may sit in both the base and the scene lists.
            int index = list.FindIndex(p => p.Key == name);
            if (index == -1)
                list.Add(new KeyValuePair<string, T>(name, item));
            else
                list[index] = new KeyValuePair<string, T>(name, item);
        }
    }
}
