/*
 * Lists the sound effects by name, numbered 0 to 8.
 */
namespace Game
{
  public enum Sound
  {
    Bell = 0,
    Bump = 1,
    Burger = 2,
    Combo = 3,
    Death = 4,
    Ghost = 5,
    Kick = 6,
    LevelComplete = 7,
    Unknown = 8,
  }
}
