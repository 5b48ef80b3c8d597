// Stands in for the analytics SDKs (Google Analytics' GA, the Facebook SDK's FbDebug log): nothing is sent.
public class GA
{
	public static void Event(string category, string action, string label)
	{
	}

	public static void Event(string category, string action, string label, int value)
	{
	}
}

public class FbDebug
{
	public static void Info(string message)
	{
	}
}
