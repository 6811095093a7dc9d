/*
 * Wraps an int clamped to 0-100 on conversion from int, and formats it as three zero-padded digits
 * followed by a percent sign.
 */
using System;

namespace Game {
    /// <summary>
    /// A value between 0 and 100 that is clamped on assignment.
    /// </summary>
    internal class Percentage {
        #region Properties

        private int value;

        #endregion

        #region Constructors

        private Percentage(int value) {
            this.value = value;
        }

        #endregion

        #region Operator Overloading

        public static implicit operator int(Percentage i) {
            return i.value;
        }
        /// <summary>
        /// For example, -5 becomes 0, 150 becomes 100, and 42 stays 42.
        /// </summary>
        public static implicit operator Percentage(int i) {
            // Clamped
            return new Percentage(Math.Min(Math.Max(i,0),100));
        }

        #endregion

        #region Methods - Convert to


        public override string ToString () {
            // For example, 7 formats as "007%" and 100 as "100%".
            return value.ToString("000") + "%";
        }

        #endregion
    }
}
