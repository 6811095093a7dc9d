/*
 * The second player's hero. After the base constructor creates the empty action map, it binds the
 * five inputs to player-two controls and sets PlayerIndex to Two, which is the index passed along
 * with bumps, kicks and awarded points.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Game;

namespace App.Screens
{
	class PlayerTwo : Hero
	{
		public PlayerTwo(int x, int y, bool shiftX, bool shiftY, bool scooby) : base(x, y, shiftX, shiftY, scooby)
		{
			this.actions.Add(Hero.InputAction.Up, ControlAction.P2_Up);
			this.actions.Add(Hero.InputAction.Down, ControlAction.P2_Down);
			this.actions.Add(Hero.InputAction.Left, ControlAction.P2_Left);
			this.actions.Add(Hero.InputAction.Right, ControlAction.P2_Right);
			this.actions.Add(Hero.InputAction.Move, ControlAction.P2_Move);

			PlayerIndex = PlayerIndex.Two;
		}
	}
}
