/// <summary>
/// The three states a map item can show.
/// </summary>
public enum LockStates {
	locked,
	unlocked,
	cleared
}
