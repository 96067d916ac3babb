/// <summary>
/// Holds a nested enum naming two Windows platform targets.
/// </summary>
public class IntegrationManager
{
	public enum WindowsPlatform
	{
		WindowsStore,
		WindowsPhone
	}
}
