/// <summary>
/// Holds the version text that VersionLabel displays.
/// </summary>
public class VersionFile
{
	public static string versionStr = "1.3";
}
