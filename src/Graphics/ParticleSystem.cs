/*
 * Base for spark effects. The constructor loads the spark model and fills a list of particles,
 * each at the default scale and tinted with the base tint times a random factor from 0.9 to 1.1.
 * The system then stays inactive until IsActive is set. Subclasses supply Update and Reset, and
 * setting CenterPosition stores the centre and then calls Reset at once. Render copies every
 * particle's matrix and tint into arrays and draws them all in one instanced call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using System.IO;
using Pelravo.Helpers; using Pelravo.Game;

namespace Pelravo.Graphics
{
    public abstract class ParticleSystem
    {
        protected readonly Vector3 DefaultParticleScale = new Vector3(5, 7, 5);

        protected bool active;
        protected float msElapsed;

        protected Vector4 baseTint;

        protected InstancedModel instancedModel;

        protected List<ObjectInstance> instances;
        protected Vector3[] velocities;

        protected Matrix[] instanceTransforms;
        protected Vector4[] tintInstances;

        protected int numParticles;

        /// <summary>
        /// The position where the particle system is currently centered at.
        /// </summary>
        protected Vector3 centrePosition;

        public abstract void Update();

        protected abstract void Reset();

        public bool IsActive
        {
            get { return active; }
            set { active = value; }
        }

        public Vector3 CenterPosition
        {
            set
            {
                centrePosition = value;
                // Reset is abstract, so each subclass decides how particles are laid out around
                // the new centre.
                Reset();
            }
        }

        public RenderingTechnique RenderingTechnique
        {
            set { instancedModel.RenderingTechnique = value; }
        }

        public ParticleSystem(int particles, Vector4 tint)
        {
            //Initialise the things that need initialising that are common across all particle system types.
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "spark"));

            numParticles = particles;
            baseTint = tint;

            //Initialize instances and velocities
            instances = new List<ObjectInstance>(numParticles);
            velocities = new Vector3[numParticles];

            // Initialise particles
            for (int i = 0; i < numParticles; i++)
            {
                velocities[i] = new Vector3(0);
                ObjectInstance particle = new ObjectInstance();
                particle.Scale = DefaultParticleScale;
                // The random factor multiplies all four components, so alpha varies along with the
                // colour.
                particle.Tint = RandomHelper.GetRandomFloat(0.9f, 1.1f) * baseTint;
                instances.Add(particle);
            }

            active = false;
        }

        /// <summary>
        /// Called on the objects to draw it in 3D.
        /// </summary>
        public void Render()
        {
            if (active)
            {
                BaseGame.AlphaBlending = true;

                // Array.Resize creates the arrays on first use and keeps them the same length as
                // the particle list, so they are reused between frames while the count stays the
                // same.
                Array.Resize(ref instanceTransforms, instances.Count);
                Array.Resize(ref tintInstances, instances.Count);

                for (int i = 0; i < instances.Count; i++)
                {
                    instanceTransforms[i] = instances[i].RenderMatrix;
                    tintInstances[i] = instances[i].Tint;
                }

                instancedModel.DrawInstances(instanceTransforms, tintInstances, BaseGame.ViewMatrix, BaseGame.ProjectionMatrix);
            }
        }
    }
}
