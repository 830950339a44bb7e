/// <summary>
/// The player's states in order; their numbers 0 to 3 are what the Animator receives.
/// </summary>
public enum PlayerState { Fall, Hook, Roll, Finished }
