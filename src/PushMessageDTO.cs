/// <summary>
/// Plain data for one local push message; id is the key PushSystem stores it under, and ToString
/// puts every field on its own line.
/// </summary>
public class PushMessageDTO {
	public string message;
	public string title;
	public int delayInSeconds;
	public string image;
	public int id;


	public string ToString ()
	{
		return "PushMessageDTO:: " +
				"\nMESSAGE: " 			+ message +
				"\nTITLE: " 			+ title +
				"\nDELEAY IN SECONDS: " + delayInSeconds +
				"\nIMAGE: " 			+ image +
				"\nID: " 				+ id +
				"\n";
	}
}
