/*
 * Keeps push messages in memory keyed by id; platform subclasses call these base methods to change
 * the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PushSystem {

	protected Dictionary<int, PushMessageDTO> messages = new Dictionary<int, PushMessageDTO>();
													// 	   Push ID            Push message

	public virtual void Create ( PushMessageDTO message )
	{
		// Dictionary.Add throws if the id is already present.
		messages.Add ( message.id, message );
	}

	public void Delete ( PushMessageDTO message )
	{
		Delete ( message.id );
	}
	
	public virtual void Delete ( int id )
	{
		// Removing an id that is not present does nothing.
		messages.Remove ( id );
	}

	public virtual void DeleteAll ()
	{
		messages.Clear ();
	}
	
	public virtual Dictionary<int, PushMessageDTO> GetPushMessages ()
	{
		// Returns the live dictionary, so callers see and share later changes.
		return messages;
	}

	public virtual PushMessageDTO GetPushMessageFromId ( int id )
	{
		// The indexer throws KeyNotFoundException for an unknown id.
		return messages[id];
	}

}
