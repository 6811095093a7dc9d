/*
 * Base for modal boxes. It holds the header, message and prompt text, and on a back or confirm
 * press waits a short delay before calling onClose. Subclasses draw themselves and may run their
 * own Update logic before calling this one.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    internal abstract class Dialog : Panel
    {
        protected Action onClose;
        protected Timer closeDelay;
        protected string header;
        protected string message;
        protected string continueText;
        /// <summary>
        /// Confirm is passed whether the mouse is over the frame, so the pointer position is taken
        /// into account when judging a confirm press.
        /// </summary>
        protected bool IsDismissPressed => InputManager.IsBackPressed() || InputManager.IsConfirmPressed(InputManager.Mouse.IsOver(this.frame));

        public Dialog(string header, string message, string continueText, Action onClose)
        {
            this.header = header;
            this.message = message;
            this.continueText = continueText;
            this.onClose = onClose;
            // A quarter second at Program.FPS, with Close as its callback. It is stopped at once
            // so the dialog starts idle.
            this.closeDelay = new Timer(Program.FPS / 4, new System.Action(this.Close));
            this.closeDelay.Stop();
        }

        /// <summary>
        /// onClose must not be null, since it is invoked without a check.
        /// </summary>
        private void Close()
        {
            this.onClose.Invoke();
        }

        /// <summary>
        /// While the delay runs, input is ignored and the timer is only ticked, so repeated presses
        /// cannot restart it.
        /// </summary>
        public virtual void Update()
        {
            if (this.closeDelay.IsRunning)
            {
                this.closeDelay.Tick();
                return;
            }
            if (this.IsDismissPressed)
            {
                this.closeDelay.Start();
            }
        }

        protected void DrawDivider(SpriteBatch spriteBatch, int x, int y, int width)
        {
            Primitives.DrawLine(spriteBatch, x, y, x + width, y, Palette.MessageOutline, 3);
        }
    }
}
