/// <summary>
/// Holds one key and its two competing values for the resolution rules; either value may be null.
/// </summary>
public class ConflictData
{
	public string key;
	public object oldValue;
	public object newValue;

	public ConflictData (string key, object oldValue, object newValue)
	{
		this.key = key;
		this.oldValue = oldValue;
		this.newValue = newValue;
	}
}
