namespace Game
{
  public enum BackgroundMode
  {
    SkyMenu = 0,
    SkyEndless = 1,
    Lanranex = 2,
    Off = 3,
  }
}
