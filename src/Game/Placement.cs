/*
 * Pairs a rotation with a draw origin for DrawSprite. The one-argument constructor rotates about
 * Vector2.Zero, the texture's top-left corner.
 */
using Microsoft.Xna.Framework;

namespace Game
{
    #region Placement
    public struct Placement
    {
        public Placement(Angle rotation, Vector2 origin)
        {
            this.Rotation = rotation;
            this.Origin = origin;
        }

        public Placement(Angle rotation) : this(rotation, Vector2.Zero)
        {

        }

        public Angle Rotation
        {
            get; private set;
        }

        public Vector2 Origin
        {
            get; private set;
        }

    }
    #endregion
}
