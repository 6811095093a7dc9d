/*
 * Keys of MenuScreen's menu dictionary, with one entry per menu.
 */
namespace Game
{
  public enum MenuId
  {
    Main = 0,
    Play = 1,
    Settings = 2,
    Video = 3,
    Sound = 4,
    Controls = 5,
    Keyboard = 6,
    Keyboard1 = 7,
    Keyboard2 = 8,
    Gamepad = 9,
  }
}
