/// <summary>
/// Like the count rule but writes through setIntIfHigher. It takes the single present int, or the
/// larger of two (4 and 9 give 9), then fires onRuleApplied. If both values are null, nothing is
/// written.
/// </summary>
public class RuleIntHighOverLow : AbstractResolveConflictRule {
	
	public RuleIntHighOverLow (string startsWith) : base (startsWith)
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
			system.setIntIfHigher (data.key, (int)newValue);
			this.fireOnRuleApplied ();
		} else if (!hasNewValue && hasOldValue) {
			system.setIntIfHigher (data.key, (int)oldValue);
			this.fireOnRuleApplied ();
		} else if (hasNewValue && hasOldValue) {
			int toUse = hasNewValue && hasOldValue && (int)newValue > (int)oldValue ? (int)newValue : (int)oldValue;
			system.setIntIfHigher (data.key, toUse);
			this.fireOnRuleApplied ();
		}
	}
	
}
