/*
 * Appends lines to a log file beside the program. Writing never throws, so callers can log from
 * inside their own error handling.
 */
using System;
using System.IO;

namespace Pelravo.Helpers
{
    class Log
    {
        /// <summary>
        /// File name of the log, in the folder of the running program.
        /// </summary>
        public const string LogFilename = "Log.txt";

        /// <summary>
        /// Appends the line to the log file; a failure to write is ignored.
        /// </summary>
        public static void Write(string message)
        {
            try
            {
                // The path is built inside the try, so even a failing title location is ignored.
                File.AppendAllText(Path.Combine(Directories.GameBaseDirectory, LogFilename), message + Environment.NewLine);
            }
            catch (Exception)
            {
                // Logging must never throw.
            }
        }
    }
}
