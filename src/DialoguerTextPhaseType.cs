/// <summary>
/// Tells plain text phases apart from branched ones; Text is zero.
/// </summary>
public enum DialoguerTextPhaseType{
	Text,
	BranchedText
}
