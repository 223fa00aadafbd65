/*
 * Appends timestamped lines to one log file beside the program. The constructor fixes the path
 * once, and each WriteToLog call opens, appends and closes the file, so loggers sharing a prefix
 * share a file.
 */
using System;
using System.IO;
using System.Reflection;

namespace SystemUtilities
{
	/// <summary>
	/// Appends lines to "<prefix>.log" in the program's folder.
	/// </summary>
	public class Logger
	{
		private string m_filePath;

		public Logger(string prefix)
		{
			m_filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, prefix + ".log");
		}

		public void WriteToLog(LogLevel level, string message)
		{
			// The level prints as its enum name in brackets, and the file is created on the first
			// write.
			File.AppendAllText(m_filePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + message + Environment.NewLine);
		}

		public void WriteToLog(LogLevel level, string message, Exception exc)
		{
			WriteToLog(level, message + " " + exc);
		}

		public void DumpAssemplyInformation()
		{
			// GetEntryAssembly can return null, so the calling assembly is the fallback.
			Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
			AssemblyName name = assembly.GetName();
			WriteToLog(LogLevel.LOGLEVEL_INFO, "Assembly: " + name.Name + ", version " + name.Version + ", location " + assembly.Location);
		}
	}
}
