/*
 * Music choices. The int value is the Sound menu's choice index.
 */
namespace Game
{
  public enum BackgroundMode
  {
    SkyMenu = 0,
    SkyEndless = 1,
    Denki = 2,
    Off = 3,
  }
}
