/*
 * A particle ring whose inclination range covers a full turn, so its particles burst out in every
 * direction.
 */
using Pelravo.Game;
using Pelravo.Helpers;
using Microsoft.Xna.Framework;

namespace Pelravo.Graphics
{
    public class ParticleFirework : ParticleRing
    {
        public ParticleFirework(int numParticles, Vector4 tint) : base(numParticles, tint)
        {
            MinVerticalAngle = 0;
            MaxVerticalAngle = 2 * MathHelper.Pi;
        }
    }
}
