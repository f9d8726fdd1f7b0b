/// <summary>
/// Slots of the Synchronicity SoundControl.GameSounds that the code treats specially.
/// </summary>
public enum SynchronicitySoundEffects
{
	TICK_TOCK = 0,		// the clock distraction, played at the tick volume
}
