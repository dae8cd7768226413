/// <summary>
/// Lazily creates one SaveDataSystemDekstop and returns that same instance on every call.
/// </summary>
public class SaveDataManager
{
	private static AbstractSaveDataSystem _instance;

	public static AbstractSaveDataSystem getSystem ()
	{
		if(_instance == null)
		{
			_instance = new SaveDataSystemDekstop ();
		}
		
		return _instance;
	}
	
}
