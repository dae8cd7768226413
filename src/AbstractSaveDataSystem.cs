/*
 * Base key-value save backend whose typed getters and setters are empty virtuals: the getters
 * return false, -1 or a new empty dictionary, so storage comes from subclasses. It raises onReady
 * at most once and onSync on every call. It resolves conflicting values by handing them to the
 * first rule in rules whose prefix matches the key, and that rule writes the winning value back
 * through this system's own setters.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class AbstractSaveDataSystem
{
	public delegate void OnReady ();
	public event OnReady onReady;
	
	public event OnReady onSync;

	private bool _isReady = false;

	public ResolveConflictRules rules = new ResolveConflictRules ();

	public AbstractSaveDataSystem ()
	{
		Debug.Log ("[SaveDataManager] constructed " + GetType().AssemblyQualifiedName);
	}
	
	public virtual void init ()
	{
		Debug.Log ("[SaveDataManager] init(); " + GetType().AssemblyQualifiedName);
	}
	
	protected void fireOnReady ()
	{
		// _isReady lets onReady fire only once, even if a subclass calls this again, and isReady
		// reports the same flag.
		if (!_isReady) {
			_isReady = true;
			
			if (onReady != null) {
				onReady ();
			}
		}
	}
	
	protected void fireOnSynced ()
	{
		if (onSync != null) {
			onSync ();
		}
	}
	
	public bool isReady ()
	{
		return _isReady;
	}
	
	protected void resolveConflict (ConflictData data)
	{
		// With no matching rule the conflict is left as it is and nothing is written.
		AbstractResolveConflictRule rule = rules.getRule (data);
		if (rule != null) {
			rule.saveResolvedValue (data, this);
		}
	}
	
	public virtual void setBoolean (string id, bool value)
	{
		
	}
	
	public virtual bool getBoolean (string id)
	{
		return false;
	}
	
	public virtual void setFloatIfLower (string id, float value)
	{
		
	}
	
	public virtual void setFloatIfHigher (string id, float value)
	{
		
	}
	
	public virtual void setFloat (string id, float value)
	{
		
	}
	
	public virtual float getFloat (string id)
	{
		return -1;
	}
	
	public virtual void setIntIfLower (string id, int value)
	{
		
	}
	
	public virtual void setIntIfHigher (string id, int value)
	{
		
	}
	
	public virtual void setInt (string id, int value)
	{
		
	}
	
	public virtual int getInt (string id)
	{
		return -1;
	}
	
	public virtual void delete (string key)
	{
		
	}

	public virtual void setDictionary (string id, Dictionary<string, string> data)
	{
		
	}

	public virtual Dictionary<string, string> getDictionary (string id)
	{
		return new Dictionary<string, string> ();
	}
	
	public virtual void setDictionaryValue (string id, string key, string data, bool overwrite = true)
	{
		
	}

	public static string makeGameCenterSafe (string target)
	{
		// Lowercases first, then strips everything except letters, digits and underscores; for
		// example, "Level-2 Score" becomes "level2score". A null target throws.
		string safeKey = Regex.Replace (target.ToLower (), "[^a-zA-Z0-9_]", string.Empty);
		
		return safeKey;
	}
}
