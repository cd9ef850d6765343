/*
 * Moves one textured particle along a direction at a fixed speed for ten seconds, then marks it
 * dead; the owner reads Alive to drop it. In Random mode the heading drifts by up to one degree
 * each time ChangeInterval elapses. The drift uses the Random held in rnd, which must be set
 * before Update runs in that mode.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess
{
    public class Particle
    {
        private TimeSpan lifeTime;
        public bool Alive;
        public Vector2 Direction;
        public float Velocity;
        public Vector2 Position;
        private TimeSpan changeInterval, r_changeInterval;
        public float Z;
        public enum ParticleMode { Straight, Random, Wavy };
        public ParticleMode Mode;
        /// <summary>
        /// Angle in degrees, with 0 pointing up and values growing clockwise on screen. The setter
        /// wraps the value into 0..360, subtracts 90 and builds a unit vector, so 0 gives (0, -1)
        /// and 90 gives (1, 0). The getter undoes this via Atan2 and returns values in (-90, 270],
        /// so setting 350 reads back as -10.
        /// </summary>
        public float EulerAngle
        {
            set
            {
                float myAngle = (float)value;
                myAngle %= 360.0f;//<-- Make it roll over.
                if (myAngle < 0.0f) { myAngle = myAngle + 360.0f; }
                myAngle -= 90.0f;//<-- I've chosen to offset my cardinals by 90 to compensate for Atan2 
                double angle = myAngle * (Math.PI / 180.0f);
                Direction = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
            }
            get
            {
                double angle = Math.Atan2(Direction.Y, Direction.X); //<-- Obtains angle in radians between XNA and unit circle.
                return (float)(angle * (180.0f / Math.PI)) + 90.0f; //<-- Our return should be in standard cardinals. 
            }
        }
        /// <summary>
        /// Setting it also restarts the countdown held in r_changeInterval.
        /// </summary>
        public TimeSpan ChangeInterval
        {
            get { return changeInterval; }
            set { changeInterval = value; r_changeInterval = value; }
        }
        private Texture2D texture;
        public Random rnd;
        private SpriteEffects flipEffect;
        public SpriteEffects Effect
        {
            set { flipEffect = value; }
        }
        public Particle(Texture2D texture)
        {
            lifeTime = new TimeSpan(0, 0, 10);
            Alive = true;
            Direction = Vector2.Zero;
            Velocity = 0;
            Position = Vector2.Zero;
            this.texture = texture;
            flipEffect = SpriteEffects.None;
            Mode = ParticleMode.Straight;
        }
        public Particle(Texture2D texture, Vector2 position)
            : this(texture)
        {
            Position = position;
        }
        public Particle(Texture2D texture, Vector2 position, SpriteEffects effect)
            : this(texture, position)
        {
            flipEffect = effect;
        }
        public void bindSprites()
        {
        }
        public void Update(GameTime gameTime)
        {
            // Direction is normalized each frame, so only its heading matters. Velocity is in
            // pixels per millisecond, so 0.1 moves 1.6 pixels in a 16 ms frame.
            Vector2 NormalizedDirection = Vector2.Normalize(Direction);
            Position += Velocity * NormalizedDirection * (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            switch (Mode)
            {
                case ParticleMode.Random:
                    r_changeInterval -= gameTime.ElapsedGameTime;
                    if (r_changeInterval <= TimeSpan.Zero)
                    {
                        // Next(-10, 11) yields -10..10, so the turn is -1.0 to 1.0 degrees,
                        // applied through the getter and setter of EulerAngle.
                        float maxApplied = rnd.Next(-10, 11) * 0.1f;
                        EulerAngle += maxApplied;
                        r_changeInterval = changeInterval;
                    }
                    break;
            }
            // Life is counted in every mode; the ten seconds come from the constructor and cannot
            // be changed from outside.
            lifeTime -= gameTime.ElapsedGameTime;
            if (lifeTime <= TimeSpan.Zero)
            {
                Alive = false;
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, Position, null, Color.White, 0, Vector2.Zero, 1f, flipEffect, Z);
        }
    }
}
