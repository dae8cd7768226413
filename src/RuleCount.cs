/// <summary>
/// Casts both values to int?, and a boxed value of another type makes the cast throw. When only one
/// value exists it is written with setInt; when both exist the larger is written (3 and 7 give 7).
/// onRuleApplied fires after each write, and if both are null nothing is written.
/// </summary>
public class RuleCount : AbstractResolveConflictRule {
	
	public RuleCount (string startsWith) : base (startsWith)
	{
		
	}
	
	public override void saveResolvedValue (ConflictData data, AbstractSaveDataSystem system)
	{
		int? newValue = (int?)data.newValue;
		int? oldValue = (int?)data.oldValue;
		
		bool hasNewValue = newValue != null;
		bool hasOldValue = oldValue != null;
		
		if (!hasNewValue && !hasOldValue) {
			// nothing
		} else if (!hasOldValue && hasNewValue) {
			system.setInt (data.key, (int)newValue);
			this.fireOnRuleApplied ();
		} else if (!hasNewValue && hasOldValue) {
			system.setInt (data.key, (int)oldValue);
			this.fireOnRuleApplied ();
		} else if (hasNewValue && hasOldValue) {
			int toUse = hasNewValue && hasOldValue && (int)newValue > (int)oldValue ? (int)newValue : (int)oldValue;
			system.setInt (data.key, toUse);
			this.fireOnRuleApplied ();
		}
	}
}
