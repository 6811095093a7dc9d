/*
 * Gamepad inputs with fixed values 0 to 25: face buttons, shoulders, triggers, the D-pad and both
 * sticks with their directions, and None last.
 */
namespace Game
{
  public enum GamepadButton
  {
    A = 0,
    B = 1,
    X = 2,
    Y = 3,
    Back = 4,
    Start = 5,
    LB = 6,
    RB = 7,
    LT = 8,
    RT = 9,
    DPad = 10,
    DUp = 11,
    DLeft = 12,
    DDown = 13,
    DRight = 14,
    LS = 15,
    LSUp = 16,
    LSLeft = 17,
    LSDown = 18,
    LSRight = 19,
    RS = 20,
    RSUp = 21,
    RSLeft = 22,
    RSDown = 23,
    RSRight = 24,
    None = 25,
  }
}
