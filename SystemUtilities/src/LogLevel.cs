/*
 * Severities for Logger, which prints the member name in brackets, like [FATAL].
 */
namespace SystemUtilities
{
	public enum LogLevel
	{
		LOGLEVEL_DEV,
		LOGLEVEL_INFO,
		WARNING,
		ERROR,
		FATAL
	}
}
