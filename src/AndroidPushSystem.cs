/*
 * Android push system that keeps its messages in PushSystem's dictionary; Delete first passes the
 * message to the empty DeleteFromManager hook.
 */
using UnityEngine;

public sealed class AndroidPushSystem : PushSystem {


	public override void Create ( PushMessageDTO message )
	{
		base.Create (message);
	}
	
	public override void Delete ( int id )
	{
		// The indexer throws on an unknown id before the base removal runs.
		DeleteFromManager ( messages[id] );

		base.Delete (id);
	}

	public override void DeleteAll ()
	{
		base.DeleteAll();
	}

	private void DeleteFromManager ( PushMessageDTO message )
	{
	}
}
