using System;
using System.Drawing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game {
    /// <summary>
    /// Contains general methods that set up and position the game window.
    /// </summary>
    internal static class WindowManager {
        #region Variables

        private static GameWindow gameWindow;

        #endregion

        #region Method

        public static void Initialize (GameWindow window) {
            gameWindow = window;
            window.Title = "Scooby-Doo in Freaky Fairground";
        }

        public static void CenterWindow () {
            // Attempt to position window in middle of current monitor. Account for screens smaller than the window.
            gameWindow.Position = new Microsoft.Xna.Framework.Point(Math.Max(0,SystemResolution.Width/2 - SettingsManager.ToScaled(Center)), Math.Max(0,SystemResolution.Height/2 - SettingsManager.ToScaled(Middle)));
        }

        public static void SetBorderless (bool value) {
            gameWindow.IsBorderless = value;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The dimensions for the current monitor.
        /// </summary>
        public static readonly Size SystemResolution = new Size(GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width,GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height);
        public static readonly int Width = 720;
        public static readonly int Height = 576;
        public static readonly int Center = Width / 2;
        public static readonly int Middle = Height / 2;

        #endregion
    }
}
