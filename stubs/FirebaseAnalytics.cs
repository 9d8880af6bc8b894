// Stand-in for the analytics SDK: nothing goes to a server; each event is printed and the last kept.
namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static string lastEvent;

		public static void LogEvent(string name, string parameterName, int parameterValue)
		{
			lastEvent = name + " " + parameterName + "=" + parameterValue;
			System.Console.WriteLine("analytics " + lastEvent);
		}
	}
}
