using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XMLData;

namespace Game {
  /// <summary>
  /// The volume and music track selection, along with utilities for conversions between virtual and screen resolutions for window settings,
  /// a default keyboard and gamepad key binding set, and the current key bindings.
  /// </summary>
  static class SettingsManager {
    /// <summary>
    /// The current keyboard bindings for player actions.
    /// </summary>
    public static Dictionary<ControlAction, Keys> keyboard;
    /// <summary>
    /// The current gamepad bindings for player actions.
    /// </summary>
    public static Dictionary<ControlAction, GamepadButton> gamepad;

    /// <summary>
    /// The music selection.
    /// </summary>
    static BackgroundMode music = BackgroundMode.SkyMenu;

    /// <summary>
    /// Gets whether the game is to be displayed full screen.
    /// </summary>
    static bool fullscreen = false;
    /// <summary>
    /// Used to scale virtual graphics to the system resolution when displayed full screen.
    /// </summary>
    static float scale = 1;

    /// <summary>
    /// The default keyboard bindings for player actions.
    /// </summary>
    static readonly Dictionary<ControlAction, Keys> defaultKeyboard = new Dictionary<ControlAction, Keys> {
      { ControlAction.P1_Up,    Keys.Up    },
      { ControlAction.P1_Down,  Keys.Down  },
      { ControlAction.P1_Left,  Keys.Left  },
      { ControlAction.P1_Right, Keys.Right },
      { ControlAction.P2_Up,    Keys.W     },
      { ControlAction.P2_Down,  Keys.S     },
      { ControlAction.P2_Left,  Keys.A     },
      { ControlAction.P2_Right, Keys.D     }
    };
    /// <summary>
    /// The default gamepad bindings for player actions.
    /// </summary>
    static readonly Dictionary<ControlAction, GamepadButton> defaultGamepad = new Dictionary<ControlAction, GamepadButton> {
      { ControlAction.P1_Move, GamepadButton.DPad },
      { ControlAction.P2_Move, GamepadButton.DPad }
    };
    /// <summary>
    /// The path to the settings file.
    /// </summary>
    readonly static string file = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\Settings";



    /// <summary>
    /// Gets or sets the master volume.
    /// </summary>
    public static float Volume {
      get { return SoundEffect.MasterVolume; }
      set { SoundEffect.MasterVolume = value; MediaPlayer.Volume = value; }
    }
    /// <summary>
    /// Gets the master volume setting as a whole number between 0 and 100.
    /// </summary>
    public static byte VolumePercent { get { return (byte)Math.Round(Volume * 100); } }

    /// <summary>
    /// Gets the music selection.
    /// </summary>
    public static BackgroundMode Music { get { return music; } private set { music = value; } }



    /// <summary>
    /// Gets the full screen setting.
    /// </summary>
    public static bool Fullscreen { get { return fullscreen; } private set { fullscreen = value; } }

    /// <summary>
    /// Gets whether the resolution multiplier is not a whole number.
    /// </summary>
    public static bool HasFractionalScale { get { return Scale - (int)Scale > 0; } }
    /// <summary>
    /// Gets the resolution multiplier.
    /// </summary>
    public static float Scale { get { return scale; } private set { scale = value; } }
    /// <summary>
    /// Returns a resolution-adjusted value.
    /// </summary>
    public static int ToScaled(decimal size) { return (int)Math.Round(((float)size) * Scale); }
    /// <summary>
    /// Returns a value converted back from the screen resolution to the virtual resolution.
    /// </summary>
    public static int ToUnscaled(decimal size) { return (int)Math.Round(((float)size) / Scale); }
    /// <summary>
    /// Update the screen resolution multiplier.
    /// </summary>
    static void UpdateScale() { Scale = Fullscreen ? (float)WindowManager.SystemResolution.Height / WindowManager.Height : 1; }



    /// <summary>
    /// Restores settings data and applies it, if it exists and it is valid.
    /// </summary>
    public static void Load() {
      try {
        if (File.Exists(file)) {
          //---- XML Deserialization
          XMLData.Settings settings;

          using (TextReader textReader = new StreamReader(file)) {
            XmlSerializer serializer = new XmlSerializer(typeof(XMLData.Settings));
            settings = (XMLData.Settings)serializer.Deserialize(textReader);
          }


          //---- Window
          if (settings.window != null) {
            Fullscreen = settings.window.fullscreen;
            UpdateScale();
          }

          //---- Sound
          if (settings.sound != null) {
            Volume = (settings.sound.volume > 100 ? 100 : settings.sound.volume) / 100f;

            switch (settings.sound.music) {
              case "SkyEndless": Music = BackgroundMode.SkyEndless; break;
              case "Denki":      Music = BackgroundMode.Denki;      break;
              case "Off":        Music = BackgroundMode.Off;        break;
              default:           Music = BackgroundMode.SkyMenu;    break;
            }
          }

          //---- Input
          if (settings.input != null) {
            foreach (Input input in settings.input) {
              //-- Keyboard
              if (input.type == "Keyboard")
                foreach (Bind bind in input.bind)
                  try { // Silently ignore invalid key handles
                    Keys button; Enum.TryParse(bind.button, out button);
                    keyboard[InputManager.ParseAction(bind.action)] = button;
                  } catch {}

              //-- Gamepad
              if (input.type == "Gamepad")
                foreach (Bind bind in input.bind)
                  try { // Silently ignore invalid key handles
                    GamepadButton button; Enum.TryParse(bind.button, out button);
                    gamepad[InputManager.ParseAction(bind.action)] = button;
                  } catch {}
            }
          }
        }
        else { // First time launch initialization
          Volume = .5f;
          Save();
        }
      }
      catch (Exception exception) {
        try { // Remove invalid settings file, write back default settings
          if (File.Exists(file))
            { File.Delete(file); Save(); }
        } catch {}
        ErrorLogger.LogException(exception, false);
      }
    }
    /// <summary>
    /// Writes settings to file.
    /// </summary>
    public static void Save() {
      try {
        //----- Settings object aggregation
        XMLData.Settings settings = new XMLData.Settings();


        //---- Window
        settings.window = new XMLData.Window();
        settings.window.fullscreen = Fullscreen;


        //---- Sound
        settings.sound = new XMLData.Sound();
        settings.sound.volume = VolumePercent;

        switch (Music) {
          case BackgroundMode.SkyMenu:    settings.sound.music = "SkyMenu";    break;
          case BackgroundMode.SkyEndless: settings.sound.music = "SkyEndless"; break;
          case BackgroundMode.Denki:      settings.sound.music = "Denki";      break;
          case BackgroundMode.Off:        settings.sound.music = "Off";        break;
        }


        //---- Input
        //-- Keyboard
        Input inputKeyboard = new Input();
        inputKeyboard.type = "Keyboard"; inputKeyboard.bind = new List<Bind>();

        foreach (KeyValuePair<ControlAction, Keys> pair in keyboard) {
          if (pair.Value != (Keys)0) {
            Bind bind = new Bind();
            bind.action = pair.Key.ToString(); bind.button = pair.Value.ToString();
            inputKeyboard.bind.Add(bind);
          }
        }

        //-- Gamepad
        Input inputGamepad = new Input();
        inputGamepad.type = "Gamepad"; inputGamepad.bind = new List<Bind>();

        foreach (KeyValuePair<ControlAction, GamepadButton> pair in gamepad) {
          Bind bind = new Bind();
          bind.action = pair.Key.ToString(); bind.button = pair.Value.ToString();
          inputGamepad.bind.Add(bind);
        }

        settings.input = new List<Input>();
        settings.input.Add(inputKeyboard);
        settings.input.Add(inputGamepad);


        //---- XML Serialization
        using (StreamWriter streamWriter = new StreamWriter(file)) {
          XmlWriterSettings st = new XmlWriterSettings();
          st.Indent = true;
          st.OmitXmlDeclaration = true;

          using (XmlWriter xmlWriter = XmlWriter.Create(streamWriter, st)) {
            XmlSerializer serializer = new XmlSerializer(typeof(XMLData.Settings));
            serializer.Serialize(xmlWriter, settings, new XmlSerializerNamespaces(new[] {  XmlQualifiedName.Empty }));
          }
        }
      }
      catch (Exception exception) { ErrorLogger.LogException(exception, false); }
    }



    /// <summary>
    /// Changes the Game object's screen resolution.
    /// </summary>
    public static void ApplyWindow() {
      //---- Whether the window size changes
      bool scaled = GameEngine.GetGraphicsManager().PreferredBackBufferWidth != ToScaled(WindowManager.Width) || GameEngine.GetGraphicsManager().PreferredBackBufferHeight != ToScaled(WindowManager.Height);

      GameEngine.GetGraphicsManager().PreferredBackBufferWidth =  Fullscreen ? WindowManager.SystemResolution.Width
                                                                     : ToScaled(WindowManager.Width);
      GameEngine.GetGraphicsManager().PreferredBackBufferHeight = Fullscreen ? WindowManager.SystemResolution.Height
                                                                     : ToScaled(WindowManager.Height);
      GameEngine.GetGraphicsManager().IsFullScreen = Fullscreen;
      GameEngine.GetGraphicsManager().ApplyChanges();


      //---- Borderless window
      WindowManager.SetBorderless(Fullscreen);
      GameEngine.GetGraphicsManager().ApplyChanges();

      if (scaled && !Fullscreen) WindowManager.CenterWindow();
    }



    /// <summary>
    /// Applies the default key bindings.
    /// </summary>
    public static void LoadDefaultBindings() {
      keyboard = defaultKeyboard.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
      gamepad  = defaultGamepad .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
    }



    /// <summary>
    /// Toggles the full screen setting.
    /// </summary>
    public static void ToggleFullscreen() {
      Fullscreen = !Fullscreen; UpdateScale();
      Save();
      ApplyWindow();
    }

    /// <summary>
    /// Changes the music selection.
    /// </summary>
    public static void SetMusic(BackgroundMode mode) {
      bool changed = !(Music == mode);
      Music = mode;
      Save();

      if (changed)
        SoundManager.StopMusic();
    }
  }
}
