/*
 * Writes a fixed series of INFO lines about the operating system, runtime, machine, processors,
 * process bitness and culture through the given logger, one call per line and in this order.
 */
using System;
using System.Globalization;

namespace SystemUtilities
{
	public static class SystemInfo
	{
		public static void DumpSystemInfo(Logger logger)
		{
			logger.WriteToLog(LogLevel.LOGLEVEL_INFO, "OS version: " + Environment.OSVersion);
			logger.WriteToLog(LogLevel.LOGLEVEL_INFO, "CLR version: " + Environment.Version);
			logger.WriteToLog(LogLevel.LOGLEVEL_INFO, "Machine name: " + Environment.MachineName);
			logger.WriteToLog(LogLevel.LOGLEVEL_INFO, "Processor count: " + Environment.ProcessorCount);
			logger.WriteToLog(LogLevel.LOGLEVEL_INFO, "64-bit process: " + Environment.Is64BitProcess);
			logger.WriteToLog(LogLevel.LOGLEVEL_INFO, "Current culture: " + CultureInfo.CurrentCulture.Name);
		}
	}
}
