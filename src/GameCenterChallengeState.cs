/// <summary>
/// Status of a received Game Center challenge; Invalid is the default value.
/// </summary>
public enum GameCenterChallengeState
	{
		Invalid,

		Pending,	// Player has received the challenge but hasn't responded.
		Completed,	// Player scored the challenge higher.
		Declined,	// Player declined the challenge.
	}
