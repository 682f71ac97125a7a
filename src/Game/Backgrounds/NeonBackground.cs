/*
 * Fills the background with ten looping fireworks scattered at random points in a box 1000 wide
 * and deep and 400 tall around the origin. Each is launched in the constructor and, whenever its
 * update leaves it inactive, is relaunched at a fresh random point, so the display never runs out.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

using Pelravo.Graphics;
using Pelravo.Helpers;

namespace Pelravo.Game.Backgrounds
{
    public class NeonBackground : Background
    {
        protected ParticleFirework[] fireworks;
        protected readonly int NumFireworks = 10;

        public NeonBackground()
        {
            fireworks = new ParticleFirework[NumFireworks];

            for (int i = 0; i < NumFireworks; i++)
            {
                // Cycling i % 4 over ten fireworks gives red at indices 0, 4 and 8, green at 1, 5
                // and 9, and (1, 0, 1, 1) for the other four.
                switch(i % 4)
                {
                    case 0:
                        fireworks[i] = new ParticleFirework(100, new Vector4(1, 0, 0, 1)); // red
                        break;
                    case 1:
                        fireworks[i] = new ParticleFirework(100, new Vector4(0, 1, 0, 1)); // green
                        break;
                    case 2:
                        fireworks[i] = new ParticleFirework(100, new Vector4(1, 0, 1, 1)); // purple
                        break;
                    case 3:
                        fireworks[i] = new ParticleFirework(100, new Vector4(1, 0, 1, 1)); // purple
                        break;
                }

                fireworks[i].CenterPosition = GenerateRandomPosition();
                // Lifetimes and decay are randomized per firework so the bursts fall out of step.
                fireworks[i].timeToLive = RandomHelper.GetRandomFloat(800, 1600);

                fireworks[i].velocityDecay = RandomHelper.GetRandomFloat(600, 1400);

                fireworks[i].IsActive = true;
            }
        }

        private Vector3 GenerateRandomPosition()
        {
            return new Vector3(
                RandomHelper.GetRandomFloat(-500, 500),
                RandomHelper.GetRandomFloat(-200, 200),
                RandomHelper.GetRandomFloat(-500, 500));
        }

        public override void Update()
        {
            for (int i = 0; i < NumFireworks; i++)
            {
                fireworks[i].Update();
                if(!fireworks[i].IsActive)
                {
                    // Only the center is re-randomized on relaunch; the lifetime and decay chosen
                    // in the constructor stay.
                    fireworks[i].CenterPosition = GenerateRandomPosition();
                    fireworks[i].IsActive = true;
                }
            }
        }

        public override void Render()
        {
            for (int i = 0; i < NumFireworks; i++)
            {
                fireworks[i].Render();
            }
        }
    }
}
