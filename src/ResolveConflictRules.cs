/*
 * Ordered registry of conflict rules matched by key prefix, keeping at most one rule per prefix.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResolveConflictRules
{
	private List<AbstractResolveConflictRule> _rules = new List<AbstractResolveConflictRule>();

	private int _numberOfRules = 0;
	
	private Hashtable _usedRules = new Hashtable ();
	
	public void addRule (AbstractResolveConflictRule rule)
	{
		// A later rule with a prefix already in use is ignored, so the first one added stays.
		if (_usedRules.Contains (rule.startsWith)) {
			return;
		}
		_usedRules.Add (rule.startsWith, true);
		_rules.Add (rule);
		_numberOfRules++;
	}

	public AbstractResolveConflictRule getRule (ConflictData data)
	{
		return getRuleByKey (data.key);
	}
	
	public AbstractResolveConflictRule getRuleByKey(string key)
	{
		AbstractResolveConflictRule rule = null;
		AbstractResolveConflictRule checkedRule = null;
		// Returns the first rule, in the order added, whose prefix the key starts with, or null.
		// Longer prefixes must therefore be added before shorter ones they overlap; for example,
		// add score_best before score.
		for (int i = 0; i < _numberOfRules; i++) {
			rule = _rules [i];
			
			if (rule.useRuleIfKey (key)) {
				checkedRule = rule;
				break;
			}
		}
		
		return checkedRule;
	}
	
}
