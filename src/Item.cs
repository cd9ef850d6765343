/*
 * Represents a layered picture: a list of textures, each paired with a pixel offset at the same
 * index, drawn together around one shared center point. Index 0 is the base image and its size
 * sets CenterPoint; later entries are stacked on it by Draw. Adding and deleting change both lists
 * together so their indices stay aligned. The index-based getters and setters ignore out-of-range
 * indices or return defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
    public class Item
    {
        public Vector2 CenterPoint;

        private List<Texture2D> images;
        private List<Vector2> imageOffsets;

        /// <summary>
        /// Index of the last layer added; -1 when the list is empty.
        /// </summary>
        public int TopLayerIndex { get { return images.Count - 1; } }

        public List<Texture2D> Images
        {
            get { return images; }
            set { images = value; }
        }

        public List<Vector2> ImageOffsets
        {
            get { return imageOffsets; }
            set { imageOffsets = value; }
        }

        public string Name { get; set; }

        /// <summary>
        /// Reads or replaces the base layer; the list must already hold an entry or the indexer
        /// throws. A non-null replacement recomputes CenterPoint from its size.
        /// </summary>
        public Texture2D Image
        {
            get { return images[0]; }
            set 
            { 
                images[0] = value;
                if (value != null)
                    SetCenterPoint();
            }
        }

        public Item(string name, Texture2D image)
        {
            Name = name;
            images = new List<Texture2D>();
            imageOffsets = new List<Vector2>();
            images.Add(image);
            imageOffsets.Add(new Vector2(0,0));
            SetCenterPoint();
        }

        public Item(Item item)
        {
            Name = item.Name;
            // Copies both lists, so layers can be added or removed on the copy without touching
            // the source; the textures themselves are shared.
            images = new List<Texture2D>(item.Images);
            imageOffsets = new List<Vector2>(item.ImageOffsets);
            SetCenterPoint();
        }

        public Item(string name, List<Texture2D> images, List<Vector2> imageOffsets)
        {
            Name = name;
            // Keeps the caller's lists by reference, so changes made through either side show in
            // both; the two lists need equal counts.
            this.images = images;
            this.imageOffsets = imageOffsets;
            SetCenterPoint();
        }


        public Vector2 GetOffset(int index)
        {
            if (index >= 0 && index < imageOffsets.Count)
                return imageOffsets[index];
            else return Vector2.Zero;
        }

        public void SetOffset(int index, Vector2 offset)
        {
            if (index >= 0 && index < imageOffsets.Count)
                imageOffsets[index] = offset;
        }

        public Texture2D GetImage(int index)
        {
            if (index >= 0 && index < images.Count)
                return images[index];
            else return null;
        }

        public void SetImage(int index, Texture2D image)
        {
            if(index >=0 && index < images.Count)
                images[index] = image;
        }

        public void SetCenterPoint(Vector2 point)
        {
            CenterPoint = point;
        }

        public void SetCenterPoint()
        {
            // Uses integer halves of the base texture, so 65x40 gives (32, 20); CenterPoint is
            // left unchanged when there is no base image.
            if (images != null && images.Count > 0 && images[0] != null)
                CenterPoint = new Vector2(images[0].Width / 2, images[0].Height / 2);
        }

        public void AddImage(Texture2D image, Vector2 offset)
        {
            images.Add (image);
            imageOffsets.Add(offset);
        }

        public void AddImage(Texture2D image)
        {
            images.Add(image);
            imageOffsets.Add(Vector2.Zero);
        }

        public void DeleteImage(int index)
        {
            if (index >= 0 && index < Images.Count)
            {
                Images.RemoveAt(index);
                ImageOffsets.RemoveAt(index);
            }
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 location, float Z, float scale)
        {
            for (int i = 0; i < images.Count; i++)
            {
                // Each layer sits at location plus its offset, scaled by the same factor as the
                // texture and placed about CenterPoint. Its depth drops by 0.001 per index, so at
                // Z = 0.5 layer 2 gets 0.498.
                spriteBatch.Draw(images[i], location + (imageOffsets[i] * scale), null, Color.White, 0, CenterPoint, scale, SpriteEffects.None, Z - 0.001f*i); //layer
            }
        }
    }



}
