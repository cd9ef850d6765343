/*
 * Emits particles on a countdown. Start arms it with a zero countdown, so the first Update after
 * Start emits at once. Each Update then subtracts the frame's elapsed time and, once the countdown
 * is zero or below, adds one particle and rewinds to the full interval. Every Update advances all
 * particles, whether or not Start was called, and removes those whose Alive is false, and Draw
 * draws them in list order. The Random and the textures come from the Global passed in.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
    /// <summary>
    /// Lets confetti fall over the screen: once started, one particle of a random confetti
    /// texture per interval from the top edge, each dropped when it is no longer alive.
    /// </summary>
    public class ParticleGenerator
    {
        private static readonly string[] confettiNames = {
            "confetti_blue_01", "confetti_blue_02", "confetti_blue_03",
            "confetti_green_01", "confetti_green_02", "confetti_green_03",
            "confetti_red_01", "confetti_red_02", "confetti_red_03",
            "confetti_yellow_01", "confetti_yellow_02", "confetti_yellow_03" };

        private Global globalVariables;
        private TimeSpan interval, r_interval;
        private float velocity;
        private bool running;
        public List<Particle> Particles = new List<Particle>();

        public ParticleGenerator(Global globalVariables, TimeSpan interval, float velocity)
        {
            this.globalVariables = globalVariables;
            this.interval = interval;
            this.velocity = velocity;
        }

        public void Start()
        {
            running = true;
            r_interval = TimeSpan.Zero;
        }

        public void Update(GameTime gameTime)
        {
            if (running)
            {
                // At most one particle per call. With a 100 ms interval, a 250 ms first frame
                // takes the countdown from 0 to -250 ms, emits one particle and resets to 100 ms
                // rather than catching up.
                r_interval -= gameTime.ElapsedGameTime;
                if (r_interval <= TimeSpan.Zero)
                {
                    Particles.Add(createParticle());
                    r_interval = interval;
                }
            }
            foreach (Particle p in Particles)
            {
                p.Update(gameTime);
            }
            // Removal runs after the loop, because changing the list inside the foreach would
            // break its enumeration.
            Particles.RemoveAll(p => !p.Alive);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Particle p in Particles)
            {
                p.Draw(spriteBatch);
            }
        }

        private Particle createParticle()
        {
            Random rnd = globalVariables.rnd;
            // Picks one of the twelve names uniformly. The library gives null for a name it lacks.
            Texture2D texture = globalVariables.TexLib[confettiNames[rnd.Next(confettiNames.Length)]];
            // Starts at a random x from 0 to 1023 and at y = -20.
            Particle particle = new Particle(texture, new Vector2(rnd.Next(1024), -20));
            particle.rnd = rnd;
            particle.Mode = Particle.ParticleMode.Random;
            particle.ChangeInterval = interval;
            // rnd.Next(-20, 21) gives -20 to 20 inclusive, so the angle lies between 160 and 200.
            particle.EulerAngle = 180 + rnd.Next(-20, 21);
            // Scales the given velocity by a factor in [0.5, 1.5). For example, 0.5 × 1.2 = 0.6.
            particle.Velocity = velocity * (0.5f + (float)rnd.NextDouble());
            particle.Z = 0.01f;
            return particle;
        }
    }
}
