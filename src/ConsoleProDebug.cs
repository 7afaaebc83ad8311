/// <summary>
/// Sends console commands through ordinary Debug.Log calls: each method except Clear appends a
/// CPAPI line with the filter, watch or search text concatenated in, and Watch also logs the name
/// and value.
/// </summary>
public static class ConsoleProDebug
{
	public static void Clear()
	{
		UnityEngine.Debug.ClearDeveloperConsole();
	}

	public static void LogToFilter(string inLog, string inFilterName)
	{
		UnityEngine.Debug.Log(inLog + "\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"" + inFilterName + "\"}");
	}

	public static void Watch(string inName, string inValue)
	{
		UnityEngine.Debug.Log(inName + " : " + inValue + "\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"" + inName + "\"}");
	}

	public static void Search(string inText)
	{
		UnityEngine.Debug.Log("\nCPAPI:{\"cmd\":\"Search\" \"text\":\"" + inText + "\"}");
	}
}
