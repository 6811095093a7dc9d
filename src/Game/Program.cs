using System;

namespace Game {
  /// <summary>
  /// The program entry point and global settings.
  /// </summary>
  public static class Program {
    /// <summary>
    /// The game version and platform of build.
    /// </summary>
    public static readonly String Version = "v1.0.1 Windows 2024-10-20";
    /// <summary>
    /// The game engine simulated frames per second limit. The frame rate drawn, however, may still be greater than this value depending on the hardware.
    /// </summary>
    public static readonly int FPS = 25;



    /// <summary>
    /// Runs the game.
    /// </summary>
    [STAThread]
    static void Main() {
      try {
        ErrorLogger.TrimLog();

        using (GameEngine game = new GameEngine()) {
          game.Run();
          ContentLoader.Unload(true);
        }
      }
      catch (Exception exception) { ErrorLogger.LogException(exception, false); }
    }
  }
}
