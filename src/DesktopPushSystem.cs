/*
 * Desktop push system whose overrides only forward to PushSystem, so messages live only in its
 * dictionary.
 */
using UnityEngine;

public sealed class DesktopPushSystem : PushSystem {


	public override void Create ( PushMessageDTO message )
	{
		base.Create (message);
	}
	
	public override void Delete ( int id )
	{
		base.Delete (id);
	}

	public override void DeleteAll ()
	{
		base.DeleteAll();
	}
}
