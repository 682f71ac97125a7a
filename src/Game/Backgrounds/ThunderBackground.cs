/*
 * The storm behind the Thunder levels: a 30x30 field of dark cloud cubes below the blocks. When a
 * level angers the gods (the shade rule is broken), lightning flashes through the clouds until
 * the anger has passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Pelravo.Graphics;
using Pelravo.Helpers;

namespace Pelravo.Game.Backgrounds
{
    /// <summary>
    /// Dark clouds below a Thunder level, lit by lightning while the gods are angry.
    /// </summary>
    public class ThunderBackground : Background
    {
        protected int GridDimension = 30;
        /// <summary>
        /// How long the gods stay angry, in milliseconds.
        /// </summary>
        protected const float AngerMs = 2000f;
        /// <summary>
        /// The lightning is on and off in turns, each this long.
        /// </summary>
        protected const float FlashMs = 100f;
        protected readonly Vector4 LightningTint = new Vector4(0.9f, 0.95f, 1f, 1f);

        protected Vector4[] cloudTints;
        protected bool angerOfTheGods;
        protected float angerElapsed;

        /// <summary>
        /// Setting it (again) starts the storm from the beginning; it clears itself once the storm
        /// has run AngerMs, because a retried level keeps its background.
        /// </summary>
        public bool AngerOfTheGods
        {
            get { return angerOfTheGods; }
            set
            {
                angerOfTheGods = value;
                angerElapsed = 0f;
            }
        }

        /// <summary>
        /// Loads the cube model and lays out the clouds, each with its own storm-grey tint.
        /// </summary>
        public ThunderBackground()
        {
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "cube"));

            // 30 * 30 = 900 clouds, 60 apart from -870 to 870 in x and z, 250 below the blocks.
            instances = new List<ObjectInstance>(GridDimension * GridDimension);
            cloudTints = new Vector4[GridDimension * GridDimension];
            for (int i = 0; i < GridDimension; i++)
                for (int j = 0; j < GridDimension; j++)
                {
                    ObjectInstance oi = new ObjectInstance();
                    oi.Scale = new Vector3(4f, RandomHelper.GetRandomFloat(1f, 4f), 4f);
                    oi.Position = new Vector3(i * 60f - 870f, -250f, j * 60f - 870f);
                    // Storm grey, each cloud a little lighter or darker than the next.
                    float shade = RandomHelper.GetRandomFloat(0.8f, 1.2f);
                    cloudTints[i * GridDimension + j] = new Vector4(0.25f * shade, 0.27f * shade, 0.33f * shade, 1f);
                    oi.Tint = cloudTints[i * GridDimension + j];
                    instances.Add(oi);
                }
        }

        /// <summary>
        /// Runs the storm while the gods are angry, flashing every cloud on and off.
        /// </summary>
        public override void Update()
        {
            if (!angerOfTheGods)
                return;

            angerElapsed += BaseGame.ElapsedTimeThisFrameInMs;
            if (angerElapsed >= AngerMs)
                angerOfTheGods = false;

            // Lit in the even FlashMs steps of the anger; the clouds' own tints come back when it
            // ends.
            bool lit = angerOfTheGods && ((int)(angerElapsed / FlashMs)) % 2 == 0;
            for (int i = 0; i < instances.Count; i++)
                instances[i].Tint = lit ? LightningTint : cloudTints[i];
        }

        /// <summary>
        /// Draws every cloud in one instanced call.
        /// </summary>
        public override void Render()
        {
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
