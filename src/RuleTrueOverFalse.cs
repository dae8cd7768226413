/// <summary>
/// Writes only true and only from newValue. If either value is an int, a newValue of 1 counts as
/// true; otherwise newValue is read as a bool. Any other outcome writes nothing.
/// </summary>
public class RuleTrueOverFalse : AbstractResolveConflictRule {
	
	public RuleTrueOverFalse (string startsWith) : base (startsWith)
	{
		
	}
	
	public override void saveResolvedValue (ConflictData data, AbstractSaveDataSystem system)
	{		
		if(data.newValue is int || data.oldValue is int)
		{
			int? newValue = (int?)data.newValue;
			if (newValue != null && newValue == 1) {
				system.setBoolean (data.key, true);
				this.fireOnRuleApplied ();
			}
		}
		else
		{
			bool? newValue = (bool?)data.newValue;
			if (newValue != null && newValue == true) {
				system.setBoolean (data.key, true);
				this.fireOnRuleApplied ();
			}
		}
	}
	
}
