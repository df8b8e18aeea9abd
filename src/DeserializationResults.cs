/// <summary>
/// What Useful.LoadFile found: a loaded file, a damaged one, one of another save version, or no
/// file at all (nothing saved yet).
/// </summary>
public enum DeserializationResults
{
	SUCCESS,
	CRITICAL_FAILURE,
	VERSIONS_MISMATCH,
	NOT_FOUND
}
