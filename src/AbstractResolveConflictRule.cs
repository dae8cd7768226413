/// <summary>
/// Base conflict rule, chosen when a key starts with startsWith; an empty prefix matches every key.
/// Its saveResolvedValue writes nothing, and subclasses call fireOnRuleApplied after they write a
/// value.
/// </summary>
public class AbstractResolveConflictRule
{
	public string startsWith;
	
	public delegate void RuleApplied ();
	public event RuleApplied onRuleApplied;
	
	public AbstractResolveConflictRule (string startsWith)
	{
		this.startsWith = startsWith;
	}
	
	public bool useRuleIfKey (string key)
	{
		return key.StartsWith(this.startsWith);
	}
	
	public virtual void saveResolvedValue (ConflictData data, AbstractSaveDataSystem system)
	{
		
	}
	
	protected void fireOnRuleApplied ()
	{
		if (this.onRuleApplied != null) {
			this.onRuleApplied ();
		}
	}
}
