using System;

namespace Game {
    /// <summary>
    /// Contains general methods that act on Int objects.
    /// </summary>
    internal static class IntExtensions {
        public static int DigitCount (this int i) {
            if (i <= 0) {
                return 1;
            }
            return (int)Math.Floor(Math.Log10(i) + 1);
        }
        public static int DigitAt (this int i, int location) {
            // Divides the number by the base, and gets the rightmost digit.
            return (i / (int)Math.Pow(10, location - 1)) % 10;
        }
    }
}
