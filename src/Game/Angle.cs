using Microsoft.Xna.Framework;

namespace Game {
    /// <summary>
    /// A simple 0-359 implementation of a cyclical value, which is wrapped on assignment.
    /// Automatically converts to and from floats as well.
    /// </summary>
    public class Angle {
        #region Properties

        private int value;

        /// <summary>
        /// Get the value in radians.
        /// </summary>
        /// <returns>Value in radians.</returns>
        public float GetRadians () {
            return MathHelper.ToRadians(this.value);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Hidden constructor. Avoids unexpected assignments.
        /// </summary>
        /// <param name="value"></param>
        private Angle(int value) {
            this.value = value;
        }

        #endregion

        #region Operator Overloading

        public static implicit operator int(Angle i) {
            return i.value;
        }
        private static void Normalize (ref int i) {
            while (i >= 360) {
                i = i - 360;
            }
            while (i < 0) {
                i = i + 360;
            }
        }
        public static implicit operator Angle(int i) {
            Normalize(ref i);
            return new Angle(i);
        }
        public static implicit operator Angle(float f) {
            int i = (int)MathHelper.ToDegrees(f);
            Normalize(ref i);
            return new Angle(i);
        }

        public static bool operator == (Angle a, Angle b) {
            return a.value == b.value;
        }
        public static bool operator != (Angle a, Angle b) {
            return a.value != b.value;
        }
        public override bool Equals (object o) {
            Angle other = o as Angle;
            return !ReferenceEquals(other, null) && value == other.value;
        }
        public override int GetHashCode() {
            return value;
        }

        #endregion
    }
}
