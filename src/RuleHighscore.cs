/// <summary>
/// Casts both values to float?, so other boxed types throw. A single present value, or the larger
/// of two (12.5 over 9), is passed to setFloatIfHigher, and onRuleApplied then fires. If both are
/// null, nothing happens.
/// </summary>
public class RuleHighscore : AbstractResolveConflictRule {
	
	public RuleHighscore (string startsWith) : base (startsWith)
	{
		
	}
	
	public override void saveResolvedValue (ConflictData data, AbstractSaveDataSystem system)
	{
		float? newValue = (float?)data.newValue;
		float? oldValue = (float?)data.oldValue;
		
		bool hasNewValue = newValue != null;
		bool hasOldValue = oldValue != null;
		
		if (!hasNewValue && !hasOldValue) {
			// nothing
		} else if (!hasOldValue && hasNewValue) {
			system.setFloatIfHigher (data.key, (float)newValue);
			this.fireOnRuleApplied ();
		} else if (!hasNewValue && hasOldValue) {
			system.setFloatIfHigher (data.key, (float)oldValue);
			this.fireOnRuleApplied ();
		} else if (hasNewValue && hasOldValue) {
			float toUse = hasNewValue && hasOldValue && (float)newValue > (float)oldValue ? (float)newValue : (float)oldValue;
			system.setFloatIfHigher (data.key, toUse);
			this.fireOnRuleApplied ();
		}
	}
	
}
