/*
 * A Burger drawn with the BurgerSmall textures and worth 250 instead of 500.
 */
using Microsoft.Xna.Framework;

using Game;

namespace App.Screens
{
	class SmallBurger : Burger
	{
		public SmallBurger(int x, int y, MovingEntity.Direction direction) : base(x, y, direction, "BurgerSmall")
		{
			this.score = 250;
		}
	}
}
