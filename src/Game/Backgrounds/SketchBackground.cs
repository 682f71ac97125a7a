/*
 * Builds and animates a tunnel of flat cube panels around the view, drawn in one instanced call.
 * The constructor fills a single list with the outer rings first and the inner panels after.
 * Update relies on that index layout: it turns the outer panels one way in place, turns the inner
 * ones the other way while moving them along z, and recomputes each panel's x and y from its z
 * rotation. Render copies every panel's matrix and tint into arrays and draws them all with the
 * shared view and projection.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Pelravo.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Pelravo.Helpers;

namespace Pelravo.Game.Backgrounds
{
    public class SketchBackground : Background
    {
        protected bool outline;
        private readonly float OuterRingRadius = 280.0f;
        private readonly float OuterRotationsPerMillisecond = 0.003f;
        private readonly int NumOuterRings = 12;
        private readonly float InnerRingForwardVelocity = -1.0f;
        private readonly float InnerRingRadius = 278.0f;
        
        public SketchBackground()
        {
            instancedModel = BaseGame.Content.Load<InstancedModel>(Path.Combine(Directories.ContentDirectory, "cube"));

            // The capacity matches the 12 × 12 = 144 outer panels plus the 350 inner ones, 494 in
            // all.
            instances = new List<ObjectInstance>((NumOuterRings * 12) + 350);
                       
            float x, y;
            //outer background
            for (int j = 0; j < NumOuterRings; j++)
            {
                for (int i = 0; i < 12; i++)
                {
                    var instance = new ObjectInstance();
                    // Angles step by π/6, so the 12 panels of a ring sit 30 degrees apart and
                    // close the circle.
                    PositionAfterRotation(i * (MathHelper.Pi / 6), OuterRingRadius, out x, out y);
                    // Rings sit 400 units apart in z, from 1800 for the first down to 1800 - 11 ×
                    // 400 = -2600 for the last.
                    instance.Position = new Vector3(x, y, (j * -400) + 1800);
                    instance.Rotation = new Vector3(0, 0, i * (MathHelper.Pi / 6));
                    instance.Scale = new Vector3(8.0f, 0.2f, 10.0f);
                    instance.Tint = ColorHelper.ConvertColorToVector4(ColorHelper.SketchBackground4);
                    instances.Add(instance);
                }
            }
            
            for (int i = 0; i < 350; i++)
            {
                var instance = new ObjectInstance();
                var angle = RandomHelper.GetRandomFloat(0.0f, MathHelper.TwoPi);
                PositionAfterRotation(angle, InnerRingRadius, out x, out y);
                // Inner panels start scattered over z from -2000 to 3000. Update later wraps them
                // into the range -3000 to 2000.
                instance.Position = new Vector3(x, y, RandomHelper.GetRandomFloat(-2000, 3000));
                instance.Rotation = new Vector3(0, 0, angle);
                instance.Scale = new Vector3(8.0f, 0.2f, 8.0f);
                // Tints cycle by index, so about a third of the inner panels take each colour.
                switch (i % 3)
                {
                    case 0:
                        instance.Tint = ColorHelper.ConvertColorToVector4(ColorHelper.SketchBackground1);
                        break;

                    case 1:
                        instance.Tint = ColorHelper.ConvertColorToVector4(ColorHelper.SketchBackground2);
                        break;

                    case 2:
                        instance.Tint = ColorHelper.ConvertColorToVector4(Color.White);
                        break;
                }
                instances.Add(instance);
            }
        }

        /// <summary>
        /// Places a point at the given radius from the z axis so that it matches a rotation of zRot
        /// about z. At 0 it gives (0, radius), and at π/2 it gives (-radius, 0). Deriving both
        /// position and Rotation.Z from the same angle keeps each panel facing the axis.
        /// </summary>
        private void PositionAfterRotation(float zRot, float radius, out float posX, out float posY)
        {
            posX = (float)(Math.Sin(zRot) * -radius);
            posY = (float)(Math.Cos(zRot) * radius);
        }

        public override void Update()
        {
            var dt = BaseGame.ElapsedTimeThisFrameInMs;
            float x, y;
            ObjectInstance instance;
            for (int i = 0; i < NumOuterRings * 12; i++)
            {
                instance = instances[i];
                // At 0.003 radians per ms, a 16 ms frame turns each outer panel by 0.048 radians.
                instance.RotationZ += OuterRotationsPerMillisecond * dt;                
                PositionAfterRotation(instance.RotationZ, OuterRingRadius, out x, out y);                
                instance.PositionX = x;
                // Update lifts every panel by 40 in y, which the constructor's positions leave
                // out, so all panels shift up by 40 on the first frame.
                instance.PositionY = y + 40;
            }

            for (int i = 0; i < 350; i++)
            {
                instance = instances[i + (NumOuterRings * 12)];                
                instance.RotationZ += -0.001f * dt;
                PositionAfterRotation(instance.RotationZ, InnerRingRadius, out x, out y);
                instance.PositionX = x;
                instance.PositionY = y + 40;                
                // At -1 unit per ms the inner panels move toward negative z. A panel that passes
                // -3000 jumps back to 2000.
                instance.PositionZ += InnerRingForwardVelocity * dt;
                if (instance.PositionZ < -3000.0f)
                {
                    instance.PositionZ = 2000;
                }
            }
        }

        public override void Render()
        {
            // Resizing to the list count each frame keeps both arrays in step with the instances
            // before they are filled.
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
