using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Game {
  /// <summary>
  /// Adapter for Content Pipeline.
  /// </summary>
  static class ContentLoader {
    // Songs are shipped with a .dat extension. Before a song is loaded,
    // its file is renamed back to .mp3 so the permanent content manager
    // can read it. The loaded songs are remembered, and when the permanent
    // content is unloaded their files are renamed back to .dat.

    /// <summary>
    /// Content that stays loaded until the permanent content is unloaded.
    /// </summary>
    static ContentManager permanentContent;
    /// <summary>
    /// The content manager.
    /// </summary>
    static ContentManager content;
    /// <summary>
    /// Songs to restore.
    /// </summary>
    static List<string> songs;

    public static void Initialize(GameEngine game) { content = game.Content; content.RootDirectory = "Content";
      permanentContent = new ContentManager(game.Services, "Content");
      songs = new List<string>();
    }
    public static T0 Load<T0>(string file, bool permanent = false) {
      if (typeof(T0).Equals(typeof(Song))) {
        // Restore the song's .mp3 file before loading it
        if (System.IO.File.Exists(content.RootDirectory + @"/" + file + ".mp3") &&
            System.IO.File.Exists(content.RootDirectory + @"/" + file + ".dat")) {
          System.IO.File.Delete(content.RootDirectory + @"/" + file + ".dat");
        }
        else if (!System.IO.File.Exists(content.RootDirectory + @"/" + file + ".mp3") &&
                  System.IO.File.Exists(content.RootDirectory + @"/" + file + ".dat")) {
          System.IO.File.Move  (content.RootDirectory + @"/" + file + ".dat",
                                content.RootDirectory + @"/" + file + ".mp3");
        }

        songs.Add(file);
      }

      try {
        if (permanent) return permanentContent.Load<T0>(file);
        return content.Load<T0>(file);
      }
      catch (ContentLoadException exception) {
        ErrorLogger.LogException(exception, true); ErrorLogger.LogException(new ContentLoadException(exception.Message + Environment.NewLine + file, exception.InnerException), false);
      }
      catch (Exception exception) { ErrorLogger.LogException(exception, false); }
      return default(T0);
    }
    public static T0 LoadIfExists<T0>(string file) {
      if (System.IO.File.Exists(content.RootDirectory + @"/" + file + ".xnb")) return content.Load<T0>(file);
      return default(T0);
    }
    public static bool Exists(string file, string extension = "xnb") { return System.IO.File.Exists(content.RootDirectory + @"/" + file + "." + extension); }
    public static System.IO.FileStream OpenStream(string file) { try { return new System.IO.FileStream(content.RootDirectory + @"/" + file, System.IO.FileMode.Open); } catch (Exception exception) { ErrorLogger.LogException(exception, false); } return null; }

    public static void Unload(bool permanent = false) {
      if (permanent) {
        permanentContent.Unload();

        foreach (string file in songs) {
          if ( System.IO.File.Exists(content.RootDirectory + @"/" + file + ".mp3") &&
              !System.IO.File.Exists(content.RootDirectory + @"/" + file + ".dat")) {
            System.IO.File.Move  (content.RootDirectory + @"/" + file + ".mp3",
                                  content.RootDirectory + @"/" + file + ".dat");
          }

          if ( System.IO.File.Exists(content.RootDirectory + @"/" + file + ".mp3") &&
               System.IO.File.Exists(content.RootDirectory + @"/" + file + ".dat")) {
            System.IO.File.Delete(content.RootDirectory + @"/" + file + ".mp3");
          }
        }
        songs.Clear();
      }
      else {
        SoundManager.UnloadSounds(); content.Unload();
        SpriteSheet.ReleaseAll();
      }
    }
  }
}
