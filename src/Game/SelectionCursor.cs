/*
 * Draws a cursor sprite and, on alternate blink phases, a red 12x12 outline at an offset chosen by
 * the selected binding label. SetTarget doubles as the blink clock: each call ticks the timer, and
 * every 15th tick flips blink, so the outline only blinks while SetTarget is called regularly.
 * Labels without a case get Vector2.Zero, which Draw takes to mean no outline.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game {
    internal class SelectionCursor {

        #region Variables

        private Texture2D texture;
        private bool show = false;
        private Vector2 current;
        private Timer blinker;
        private bool blink;

        #endregion

        #region Constructor

        public SelectionCursor (Texture2D texture) {
            this.texture = texture;
            // Because a callback is supplied, the timer starts at once and invokes OnTick on every
            // 15th Tick.
            blinker = new Timer(15, OnTick);
        }
        private void OnTick () {
            blink = !blink;
        }

        #endregion

        #region Logic

        public void Show () {
            show = true;
        }
        public void Hide () {
            show = false;
        }

        public void SetTarget (MenuLabel k) {
            blinker.Tick();
            switch (k) {
                case MenuLabel.BtnMove1:
                case MenuLabel.BtnMove2:
                    // Each offset is added to (centerX, 305) in Draw. Up and Down share X 51, Left
                    // and Right share Y 85, and the move rows use the shared point (51, 85).
                    current = new Vector2(51,85);
                    break;

                case MenuLabel.KeyP1_Up:
                case MenuLabel.KeyP2_Up:
                    current = new Vector2(51,76);
                    break;

                case MenuLabel.KeyP1_Down:
                case MenuLabel.KeyP2_Down:
                    current = new Vector2(51,94);
                    break;

                case MenuLabel.KeyP1_Left:
                case MenuLabel.KeyP2_Left:
                    current = new Vector2(43,85);
                    break;

                case MenuLabel.KeyP1_Right:
                case MenuLabel.KeyP2_Right:
                    current = new Vector2(60,85);
                    break;

                default:
                    current = Vector2.Zero;
                    break;
            }
        }

        #endregion

        #region Rendering

        public void Draw (SpriteBatch spriteBatch, int centerX) {
            if (show) {
                // The sprite is placed 33 pixels left of centerX at y 305, the same origin that
                // the outline offsets are added to.
                spriteBatch.DrawSprite(texture, new Vector2(centerX - 33, 305), SpriteEffects.None, null, null, 1f, 0f);
                if (blink) {
                    // A zero offset serves as the no-target marker, so labels outside the switch
                    // draw only the sprite.
                    if (current != Vector2.Zero) {
                        Primitives.DrawRectangleOutline(spriteBatch, new Vector2(centerX + current.X, 305 + current.Y), new Vector2(12, 12), Color.Red, 3);
                    }
                }
            }
        }

        #endregion
    }
}
