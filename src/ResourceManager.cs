/*
 * Finds image files under the Textures and Animations folders of the current working directory and
 * loads them into a TextureLibrary. RefreshAssetPaths rebuilds two name-to-path tables.
 * CacheAllTexturesAndAnimations then reads every entry from disk and adds it to TexLib under the
 * same name. Single textures are keyed by file name without its extension, while animations are
 * keyed by folder name and hold that folder's images as frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.IO;

namespace ABakingSuccess
{
    public class ResourceManager
    {
        private TextureLibrary TexLib;
        private GraphicsDevice GPU;
        private Library<string> TexturePaths;
        private Library<List<string>> AnimationPaths;
        private DirectoryInfo path;
        public ResourceManager(TextureLibrary TexLib, GraphicsDevice GPU)
        {
            this.TexLib = TexLib;
            this.GPU = GPU;
            // The working directory is captured once here, so later changes to it do not affect
            // lookups.
            path = new DirectoryInfo(Directory.GetCurrentDirectory());
            TexturePaths = new Library<string>();
            AnimationPaths = new Library<List<string>>();

            // A 1x1 white texture is registered under white1x1 at construction, before any folder
            // scan.
            this.TexLib.AddBase("white1x1", CreateRectangle(1, 1));
        }
        public void RefreshAssetPaths()
        {
            // Fresh tables, so files removed since the last scan are forgotten.
            TexturePaths = new Library<string>();
            AnimationPaths = new Library<List<string>>();
            string texPath = Path.Combine(path.FullName, "Textures");
            string aniPath = Path.Combine(path.FullName, "Animations");
            findTextures(new DirectoryInfo(texPath));
            findAnimations(new DirectoryInfo(aniPath));
        }
        /// <summary>
        /// Each call rescans the folders and reads every file from disk again.
        /// </summary>
        public void CacheAllTexturesAndAnimations()
        {
            RefreshAssetPaths();
            for (int i = 0; i < TexturePaths.Count; i++)
            {
                string name = TexturePaths.GetName(i);

                TexLib.Add(name, LoadTexture(name));
            }
            for (int i = 0; i < AnimationPaths.Count; i++)
            {
                string name = AnimationPaths.GetName(i);
                TexLib.Add(name, LoadAnimation(name));
            }
        }
        /// <summary>
        /// Reads the file from disk on each call, creating a new texture each time.
        /// </summary>
        public Texture2D LoadTexture(string assetName)
        {
            if (TexturePaths[assetName] != null)
            {
                return Texture2D.FromFile(GPU, TexturePaths[assetName]);
            }
            return null;
        }
        public List<Texture2D> LoadAnimation(string assetName)
        {
            if (AnimationPaths[assetName] != null)
            {
                List<Texture2D> buffer = new List<Texture2D>();
                foreach (string file in AnimationPaths[assetName])
                {
                    buffer.Add(Texture2D.FromFile(GPU, file));
                }
                return buffer;
            }
            return null;
        }
        private void saveTexturePath(FileInfo file)
        {
            string name = file.Name;
            // Drops the last four characters, which are the extension of a .png or .jpg name, so
            // flour.png is stored as flour.
            name = name.Substring(0, name.Length - 4);
            TexturePaths.Add(name, file.FullName);
        }
        private void saveAnimationPath(DirectoryInfo dir)
        {
            string name = dir.Name;
            List<string> buffer = new List<string>();
            // Only .png and .jpg files become frames, in the order GetFiles returns them; other
            // files in the folder are skipped.
            FileInfo[] fInfo = dir.GetFiles("*.*");
            foreach (FileInfo file in fInfo)
            {
                if (file.Extension.ToLower() == ".png" || file.Extension.ToLower() == ".jpg")
                {
                    buffer.Add(file.FullName);
                }
            }
            AnimationPaths.Add(name, buffer);
        }
        public bool Exists(string assetName)
        {
            if (TexturePaths.Contains(assetName) || AnimationPaths.Contains(assetName))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Recurses through every subfolder except .svn, so textures in subfolders are registered
        /// before the files of the folder itself.
        /// </summary>
        private void findTextures(DirectoryInfo dir)
        {
            if (dir.Exists)
            {
                FileInfo[] fInfo = dir.GetFiles("*.*");
                DirectoryInfo[] dirInfo = dir.GetDirectories();
                foreach (DirectoryInfo folder in dirInfo)
                {
                    if (folder.Name != ".svn")
                    {
                        findTextures(folder);
                    }
                }
                foreach (FileInfo file in fInfo)
                {
                    if (file.Extension.ToLower() == ".png" || file.Extension.ToLower() == ".jpg")
                    {
                        saveTexturePath(file);
                    }
                }
            }
        }
        private void findAnimations(DirectoryInfo dir)
        {
            if (dir.Exists)
            {
                FileInfo[] fInfo = dir.GetFiles("*.*");
                DirectoryInfo[] dirInfo = dir.GetDirectories();
                foreach (DirectoryInfo folder in dirInfo)
                {
                    if (folder.Name != ".svn")
                    {
                        findAnimations(folder);
                    }
                }
                // Any folder that directly contains at least one file of any type becomes an
                // animation, including the Animations folder itself. A folder holding only
                // subfolders is not registered, and one holding only non-image files gets an empty
                // frame list.
                if (fInfo.Length > 0)
                {
                    saveAnimationPath(dir);
                }
            }
        }
        /// <summary>
        /// Fills every pixel with white, and returns null when no graphics device was supplied.
        /// </summary>
        private Texture2D CreateRectangle(int width, int height)
        {
            if (GPU != null)
            {
                Texture2D rect = new Texture2D(GPU, width, height);
                Color[] data = new Color[width * height];

                for (int pixel = 0; pixel < data.Length; pixel++)
                {
                    data[pixel] = Color.White;
                }
                rect.SetData(data);
                return rect;
            }
            return null;
        }
    }
}
