/*
 * A log message pairs its text with a severity: info, warning or error.
 */
namespace InControl
{
	public struct LogMessage
	{
		public string text;
		public LogMessageType type;
	}


	public enum LogMessageType
	{
		Info,
		Warning,
		Error
	}
}
