/*
 * Serves as a GameObject whose default hitbox is an 8-pixel strip across a tile's middle, with a
 * Hit hook that does nothing here.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
	class Entity : GameObject
	{
		public Entity(int x, int y) : base(x, y)
		{
			hitbox = new Microsoft.Xna.Framework.Rectangle(0, Tile.Size / 2 - 1, Tile.Size, 8);
		}

		public virtual void Hit(Microsoft.Xna.Framework.PlayerIndex player, Entity other, int x)
		{

		}
	}
}
