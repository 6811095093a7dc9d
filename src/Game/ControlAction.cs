/*
 * Bindable actions: keyboard directions per player, plus a gamepad move setting per player.
 */
namespace Game
{
  public enum ControlAction
  {
    P1_Up = 0,
    P1_Down = 1,
    P1_Right = 2,
    P1_Left = 3,
    P2_Up = 4,
    P2_Down = 5,
    P2_Right = 6,
    P2_Left = 7,
    P1_Move = 8,
    P2_Move = 9,
  }
}
