/// <summary>
/// Tag names the scripts set and compare.
/// </summary>
public static class tags {
	public const string Untagged = "Untagged";
	public const string DugItem = "DugItem";
	public const string HoleSensor = "HoleSensor";
	public const string IgnoreDig = "IgnoreDig";
}
