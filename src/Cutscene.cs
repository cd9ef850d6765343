/*
 * Holds an ordered series of slides, each made of an image, a text and a zoom direction, kept in
 * three parallel lists that share one current index. Callers add slides, read the current slide
 * through the properties, and call Next to advance. Advancing from the last slide sets Finished
 * and leaves the index where it is.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess
{
    public class Cutscene
    {
        public enum ZoomDirection
        {
            Up,
            Down,
            Left,
            Right,
            Random
        }

        private List<Texture2D> images;
        private List<string> texts;
        private List<ZoomDirection> zoomDirections;

        /// <summary>
        /// numSlides tracks the length of each list, since both AddSlide overloads increment it
        /// alongside their three Adds.
        /// </summary>
        private int numSlides, currentSlideIndex;
        public bool Finished;

        public ZoomDirection CurrentZoomDirection
        {
            // All three properties index with the same currentSlideIndex, so reading any of them
            // before a slide is added throws from the List indexer.
            get { return this.zoomDirections[this.currentSlideIndex]; }
        }

        public Texture2D CurrentImage
        {
            get { return this.images[this.currentSlideIndex]; }
        }

        public string CurrentText
        {
            get { return this.texts[this.currentSlideIndex]; }
        }

        public Cutscene()
        {
            this.images = new List<Texture2D>();
            this.texts = new List<string>();
            this.zoomDirections = new List<ZoomDirection>();
            this.numSlides = 0;
            this.currentSlideIndex = 0;
        }

        public void Clear()
        {
            this.images = new List<Texture2D>();
            this.texts = new List<string>();
            this.zoomDirections = new List<ZoomDirection>();
            this.numSlides = 0;
            this.currentSlideIndex = 0;
        }

        public void AddSlide(Texture2D image, string text)
        {
            this.numSlides = this.numSlides + 1;
            this.images.Add(image);
            this.texts.Add(text);
            // Random is stored as is; turning it into a concrete direction is left to whoever
            // reads CurrentZoomDirection.
            this.zoomDirections.Add(Cutscene.ZoomDirection.Random);
        }

        public void AddSlide(Texture2D image, string text, Cutscene.ZoomDirection zoomDirection)
        {
            this.numSlides = this.numSlides + 1;
            this.images.Add(image);
            this.texts.Add(text);
            this.zoomDirections.Add(zoomDirection);
        }

        public void Next()
        {
            // Example with 3 slides: the index goes 0 to 1 to 2, and the call made at 2 sets
            // Finished while slide 2 stays current. With no slides the bound is -1, so the first
            // call sets Finished.
            if (this.currentSlideIndex < this.numSlides - 1)
            {
                this.currentSlideIndex = this.currentSlideIndex + 1;
            }
            else
            {
                this.Finished = true;
            }
        }
    }
}
