/*
 * The first player's hero. After the base constructor creates the empty action map, it binds the
 * five inputs to player-one controls and sets PlayerIndex to One, which is the index passed along
 * with bumps, kicks and awarded points.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

using Game;

namespace App.Screens
{
	class PlayerOne : Hero
	{
		public PlayerOne(int x, int y, bool shiftX, bool shiftY, bool scooby) : base(x, y, shiftX, shiftY, scooby)
		{
			this.actions.Add(Hero.InputAction.Up, ControlAction.P1_Up);
			this.actions.Add(Hero.InputAction.Down, ControlAction.P1_Down);
			this.actions.Add(Hero.InputAction.Left, ControlAction.P1_Left);
			this.actions.Add(Hero.InputAction.Right, ControlAction.P1_Right);
			this.actions.Add(Hero.InputAction.Move, ControlAction.P1_Move);

			PlayerIndex = PlayerIndex.One;
		}
	}
}
