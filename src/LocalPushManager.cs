/// <summary>
/// Lazily creates one AndroidPushSystem and returns that same instance on every later call.
/// </summary>
public static class LocalPushManager {
	private static PushSystem _instance;

	public static PushSystem getSystem ()
	{
		if(_instance != null)
			return _instance;

		_instance = new AndroidPushSystem ();	
		
		return _instance;
	}

}
