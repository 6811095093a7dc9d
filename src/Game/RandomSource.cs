using System;

namespace Game {
    /// <summary>
    /// Contains utility methods useful to all engines.
    /// </summary>
    public static class RandomSource {
        #region Variables

        /// <summary>
        /// A random number generator made to cooperate with diagnostics by allowing disabling of randomness.
        /// </summary>
        private static Random randomNumberGenerator;

        #endregion

        #region Methods - Random

        /// <summary>
        /// Resets the random number generator instance by a new instance.
        /// </summary>
        public static void Reseed () {
            randomNumberGenerator = new Random();
        }

        /// <summary>
        /// Gets a random positive 32-bit integer.
        /// </summary>
        /// <returns>Random 32-bit integer.</returns>
        public static int NextInt () {
            lock (randomNumberGenerator) {
                return randomNumberGenerator.Next();
            }
        }

        /// <summary>
        /// Gets a random 32-bit integer within the specified bounds.
        /// </summary>
        /// <param name="exclusiveMaximum">Upper boundary.</param>
        /// <returns>Random 32-bit integer from [0,exclusiveMaximum).</returns>
        public static int NextIntBelow (int exclusiveMaximum) {
            lock (randomNumberGenerator) {
                return randomNumberGenerator.Next(exclusiveMaximum);
            }
        }

        /// <summary>
        /// Gets a random 32-bit integer within the specified range.
        /// </summary>
        /// <param name="inclusiveMinimum">Lower boundary.</param>
        /// <param name="exclusiveMaximum">Upper boundary.</param>
        /// <returns>Random 32-bit integer from [inclusiveMinimum,exclusiveMaximum).</returns>
        public static int NextIntInRange (int inclusiveMinimum, int exclusiveMaximum) {
            if (InputManager.Buttons.IsHolding) {
                return inclusiveMinimum;
            }
            lock (randomNumberGenerator) {
                return randomNumberGenerator.Next(inclusiveMinimum, exclusiveMaximum);
            }
        }

        /// <summary>
        /// Gets a random boolean using the generating algorithm.
        /// </summary>
        public static bool NextBool () {
            if (InputManager.Buttons.IsHolding) {
                return true;
            }
            lock (randomNumberGenerator) {
                return randomNumberGenerator.Next(2) == 0;
            }
        }

        #endregion
    }
}
