public enum TCPhase
{
	Began = 0,		// Did touch down.
	Ended,			// Did lift up.
	Moved,			// Moved.
	Stationary,		// Did not move.
	/// <summary>
	/// Tap is pinned to 4 so it comes after the four per-touch phases.
	/// </summary>
	Tap = 4,		// User tapped the screen.
}
