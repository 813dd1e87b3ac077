/// <summary>
/// Implementers receive OnPause with a flag for the new paused state.
/// </summary>
public interface IPausable
{
	void OnPause(bool paused);
}
