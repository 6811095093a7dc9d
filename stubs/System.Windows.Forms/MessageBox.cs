/*
 * Stand-in for the Windows Forms members that ErrorLogger calls. Windows Forms does not exist for
 * .NET on Linux, so the message is told to the player on standard error, and the cursor is left
 * as the game window has it.
 */
using System;

namespace System.Windows.Forms
{
    public enum MessageBoxButtons { OK }

    public enum MessageBoxIcon { Error }

    public enum DialogResult { OK }

    public static class MessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Console.Error.WriteLine(icon + ": " + caption + Environment.NewLine + text);
            return DialogResult.OK;
        }
    }

    public static class Cursor
    {
        public static void Show()
        {
        }
    }
}
