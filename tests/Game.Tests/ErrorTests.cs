/*
 * End-to-end error tests. The first runs the built game as a separate dotnet process against a
 * settings file it cannot read. It checks the exit code, the text written to standard error, the
 * error log, and that the settings file was rewritten with defaults. The second calls
 * ErrorLogger.TrimLog directly on logs of different lengths.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class ErrorTests
    {
        static string Folder => Path.GetDirectoryName(typeof(GameEngine).Assembly.Location);

        /// <summary>The error log of the game started as its own program from the folder the tests run in.</summary>
        static string GameLog => Folder + "\\Game.error.log";

        [Fact]
        public void ABrokenSettingsFileIsReplacedByTheDefaultsAndTheErrorIsLoggedShownAndEndsTheProgram()
        {
            // The volume is not numeric, and the test expects this to make XML reading of the
            // settings fail.
            File.WriteAllText(Play.SettingsFile, "<Settings><sound volume=\"loud\" /></Settings>");
            File.Delete(GameLog);
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "Game.dll") { WorkingDirectory = Folder, RedirectStandardError = true };
            using (Process game = Process.Start(start))
            {
                // Standard error is read to the end before waiting, so a full pipe cannot block
                // the child process.
                string shown = game.StandardError.ReadToEnd();
                Assert.True(game.WaitForExit(60000));
                Assert.Equal(1, game.ExitCode);
                Assert.Contains("Game", shown);
                Assert.Contains("ERROR: There is an error in XML document", shown);
            }
            string log = File.ReadAllText(GameLog);
            Assert.Contains("ERROR: There is an error in XML document", log);
            Assert.Contains(">Game.SettingsManager", log);
            // The broken file must have been replaced by the defaults.
            Assert.Contains("<sound volume=\"100\" music=\"SkyMenu\" />", File.ReadAllText(Play.SettingsFile));
        }

        [Fact]
        public void TheLogIsHalvedWhenPast255LinesAtTheNextStart()
        {
            // The log path is a private static field, so it is read by reflection.
            string log = (string)typeof(ErrorLogger).GetField("ErrorFile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            File.WriteAllLines(log, Enumerable.Range(1, 300).Select(line => "line " + line));
            ErrorLogger.TrimLog();
            string[] lines = File.ReadAllLines(log);
            Assert.Equal(150, lines.Length);
            Assert.Equal("line 151", lines[0]);
            File.WriteAllLines(log, Enumerable.Range(1, 255).Select(line => "line " + line));
            ErrorLogger.TrimLog();
            // At exactly 255 lines nothing is trimmed.
            Assert.Equal(255, File.ReadAllLines(log).Length);
            File.Delete(log);
        }
    }
}
