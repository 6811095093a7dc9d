using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Game {
    /// <summary>
    /// Contains the printing and logging capabilities of these engines.
    /// </summary>
    internal static class ErrorLogger {
        #region Variables

        private static readonly Object logLock = new Object();
        private static readonly String ErrorFile = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\" + AppDomain.CurrentDomain.FriendlyName + ".error.log";
        private static readonly String DateFormat = "yyyy-MM-dd HH:mm:ss";

        #endregion

        #region Methods

        /// <summary>
        /// Save an Exception and the StackTrace into the event log. Show a messagebox. Exit the program.
        /// </summary>
        /// <param name="e">Exception with useful content.</param>
        public static void LogException (Exception e, bool silently = false) {
            String errorTitle = "ERROR: " + e.Message;
            if (!silently) {
                LogMessage(errorTitle);
            }
            errorTitle += Environment.NewLine;
            String errorBody;

            try {
                // A mess that considers both stack trace, and repeated methods.
                errorBody = (errorTitle + Environment.NewLine);
                String last = "";
                foreach (StackFrame s in (new StackTrace(e,true)).GetFrames()) {
                    String next = ">" + s.GetMethod().DeclaringType + " " + (((s.GetFileLineNumber() != 0) ? (":" + (s.GetFileLineNumber()) + " ") : "")) + "(" + s.GetMethod().Name + ")" + System.Environment.NewLine;
                    if (next != last) {
                        errorBody += next;
                    }
                    last = next;
                }
            } catch {
                errorBody = (errorTitle + e.StackTrace);
            }

            // threadsafe print
            lock (logLock) {
                System.IO.File.AppendAllText(ErrorFile,
                    "[" + System.DateTime.Now.ToString(DateFormat) + "] " + System.Environment.NewLine +
                    errorBody + System.Environment.NewLine + System.Environment.NewLine);
            }
            if (!silently) {
                Cursor.Show();
                MessageBox.Show(errorTitle, AppDomain.CurrentDomain.FriendlyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                GameEngine.KillProcess();
            }
        }
        /// <summary>
        /// Make sure your file doesn't get too big, but not too small either.
        /// </summary>
        public static void TrimLog () {
            try {
                if (System.IO.File.Exists(ErrorFile)) {
                    String[] lines = File.ReadAllLines(ErrorFile);
                    if (lines.Length > 255) {
                        // Cut the file in half.
                        System.IO.File.WriteAllLines(ErrorFile, lines.Skip(lines.Length / 2).ToArray<String>());
                    }
                }
            } catch {
            }
        }
        public static void LogMessage (Object o) {

        }

        #endregion
    }
}
