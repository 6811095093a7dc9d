/*
 * Mouse inputs, including wheel directions, with None meaning no button.
 */
namespace Game
{
  public enum MouseButton
  {
    Left = 0,
    Right = 1,
    Middle = 2,
    Extra1 = 3,
    Extra2 = 4,
    WheelUp = 5,
    WheelDown = 6,
    None = 7,
  }
}
