/*
 * Bursts particles outward from a centre point and shrinks them away over a fixed lifetime. Reset
 * gives each particle a random direction within an inclination band, sets a velocity along that
 * direction and zeroes the elapsed time. Update then moves and scales the particles each frame
 * until the lifetime runs out and the system goes inactive.
 */
using System;
using System.Xml.Serialization;
using Pelravo.Game;
using Pelravo.Helpers;
using Microsoft.Xna.Framework;

namespace Pelravo.Graphics
{
    public class ParticleRing : ParticleSystem
    {                
        protected readonly float PI_OVER_FOUR = (float)Math.PI / 4;
        protected readonly float TIME_TO_LIVE = 600.0f;
        protected readonly float VELOCITY_DECAY = 1000.0f;
        protected float MinVerticalAngle;
        protected float MaxVerticalAngle;
        public float timeToLive;
        public float velocityDecay;

        public ParticleRing(int numParticles, Vector4 tint) : base(numParticles, tint)
        {
            // An inclination from π/4 to π/2 tilts the Up vector to between 45 degrees up and
            // horizontal, which gives a flat ring.
            MinVerticalAngle = PI_OVER_FOUR;
            MaxVerticalAngle = 2 * PI_OVER_FOUR;
            timeToLive = TIME_TO_LIVE;
            velocityDecay = VELOCITY_DECAY;                        
        }

        protected override void Reset()
        {
            float azimuth;
            float inclination;
            ObjectInstance instance;
            Matrix rotation;

            for (int i = 0; i < numParticles; i++)
            {
                azimuth = RandomHelper.GetRandomFloat(0, 2 * MathHelper.Pi);
                inclination = RandomHelper.GetRandomFloat(MinVerticalAngle, MaxVerticalAngle);

                // Rotating Up about X by the inclination and then about Y by the azimuth gives a
                // unit direction. Each particle starts one unit from the centre along it.
                rotation = Matrix.CreateRotationX(inclination) * Matrix.CreateRotationY(azimuth);

                instance = instances[i];
                instance.Position = centrePosition + Vector3.TransformNormal(Vector3.Up, rotation);
                instance.Rotation = new Vector3(inclination, azimuth, 0.0f);
                // The velocity is 0.15 units per ms along the start direction.
                velocities[i] = (instance.Position - centrePosition) * 0.15f;                

                instances[i].Scale = new Vector3(2, 2, 2);
            }

            msElapsed = 0;
        }

        public override void Update()
        {
            if (!active)
                return;

            msElapsed += BaseGame.ElapsedTimeThisFrameInMs;

            if (msElapsed > timeToLive)
            {
                active = false;
                return;
            }

            float alpha = (timeToLive - msElapsed) / timeToLive;
            // With the default values, at 300 ms the scale is half its full size and the velocity
            // is 0.7 of its start. Because velocityDecay exceeds timeToLive, the factor stays
            // above 0.4 until the particle dies.
            float velocityDecayFactor = (velocityDecay - msElapsed) / velocityDecay;

            for (int i = 0; i < numParticles; i++)
            {
                instances[i].Position += velocities[i] * velocityDecayFactor * BaseGame.ElapsedTimeThisFrameInMs;                
                instances[i].Scale = DefaultParticleScale * alpha;
            }
        }
    }
}
