/*
 * Writes timestamped lines to one shared StreamWriter, and a single lock keeps Open, Close and
 * Write from overlapping across threads. Until Open and after Close, Write drops every message
 * without error. A message passes when its numeric level is at most LogLevel. With the default
 * Info, Error and Info lines are written, while Debug and Debug2 are dropped. The three enums
 * carry the same integer constants, so each overload casts its enum and forwards to the
 * three-argument Write.
 */
using System;
using System.IO;

namespace de.belderio.VideoLibrary.Common
{
	public enum LogLevel { EXCEPTION = Logger.Error, INFO = Logger.Info, DEBUG = Logger.Debug }

	public enum LogStatus { ERROR = Logger.Error, INFO = Logger.Info, DEBUG = Logger.Debug }

	/// <summary>
	/// The application's log file (CommonApplicationData\Belderio\appName.log). A message is written when its
	/// level is not above LogLevel; nothing is written before Open.
	/// </summary>
	public static class Logger
	{
		public enum MessageTypeEnum { ERROR = Logger.Error, INFO = Logger.Info, DEBUG = Logger.Debug }

		public const int Error = 0;
		public const int Info = 1;
		public const int Debug = 2;
		public const int Debug2 = 3;

		private static StreamWriter writer;
		private static readonly object sync = new object();

		/// <summary>
		/// Raising this to Debug2 (3) lets every level through, and setting it to Error (0) keeps
		/// only errors.
		/// </summary>
		public static int LogLevel = Info;

		public static void Open(string appName, bool append)
		{
			lock (sync)
			{
				// Closing first lets Open be called again to switch files without leaving the
				// previous writer open.
				Close();
				string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Belderio");
				Directory.CreateDirectory(folder);
				writer = new StreamWriter(Path.Combine(folder, appName + ".log"), append);
				writer.AutoFlush = true;
			}
		}

		public static void Close()
		{
			lock (sync)
			{
				if (writer != null)
					writer.Close();
				writer = null;
			}
		}

		public static void Write(string source, string message, int level)
		{
			lock (sync)
			{
				// Lower numbers are more severe: Error (0) passes at any LogLevel from 0 up, while
				// Debug (2) needs LogLevel 2 or more.
				if (writer != null && level <= LogLevel)
					writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}", DateTime.Now, level, source, message);
			}
		}

		public static void Write(string message, int level) { Write("", message, level); }
		public static void Write(string source, string message) { Write(source, message, Info); }
		public static void Write(string message, de.belderio.VideoLibrary.Common.LogLevel level) { Write("", message, (int)level); }
		public static void Write(string source, string message, de.belderio.VideoLibrary.Common.LogLevel level) { Write(source, message, (int)level); }
		public static void Write(string source, string message, LogStatus status) { Write(source, message, (int)status); }
		public static void Write(string source, string message, MessageTypeEnum type) { Write(source, message, (int)type); }
	}
}
