/*
 * Decides which alarms are hidden by hide rules defined at four levels, each matching more alarm
 * fields than the one before: Group compares provider, group and node; Priority adds an inclusive
 * FromPriority to ToPriority range; Tag adds the tag name; Record adds class and type.
 * FilterByHideRuleList removes from a copy of an alarm list every alarm matched by any rule, with
 * the level taken from each rule's Item text, while AlarmInHideRuleList tests one alarm at a level
 * the caller names. HideRuleInHideRuleList reports whether a proposed rule is already covered by
 * an existing rule of the same level, and GetHideRuleListFromParameters builds a one-rule list
 * from separate values. The class holds no state, so its methods can be called in any order.
 */
using Constants = ElleLix.AlarmGrid.Common.Constants;
using System.Collections.Generic;
using ElleLix.AlarmGrid.Common;
using ElleLix.AlarmGrid.Entity.Alarm;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.UI.Shared.Util;

namespace ElleLix.AlarmGrid.Logic.RuleManager
{
    /// <summary>
    /// Aalrm rule manager class
    /// </summary>
    public class RuleManager : IRuleManager
    {
        #region Public Methods
        
        #region HideRule 


        /// <summary>
        /// Filter lis of alarm by list of hide rule
        /// </summary>
        /// <param name="alarmList">List of alarm</param>
        /// <param name="hideRuleList">List of hide rule</param>
        /// <returns>List of alarm</returns>
        public List<Alarm> FilterByHideRuleList(List<Alarm> alarmList, List<HideRule> hideRuleList)
        {
            //Clone the alarm list, so we don't modify the original alarm list
            List<Alarm> resultListAlarm = new List<Alarm>();
            // The result starts as a full copy and matching alarms are removed from it, so the
            // loops below can keep enumerating alarmList without changing the collection they
            // iterate; the input list and its order stay intact.
            resultListAlarm.AddRange(alarmList);

            foreach (Alarm alarm in alarmList)
            {
                // Each rule's Item string picks the level; the Item test is ordinal and
                // case-sensitive, so only the exact values Record, Tag, Priority and Group apply,
                // and a rule with any other Item hides nothing.
                foreach (HideRule hideRule in hideRuleList)
                {
                    //For record level
                    if (string.CompareOrdinal(hideRule.Item, "Record") == 0)
                    {
                        // Record level needs every field to match: provider, group, tag name,
                        // class, type and node compare case-insensitively, and the priority must
                        // lie in the inclusive FromPriority to ToPriority range. Example: a rule
                        // with range 100 to 300 hides a matching alarm of priority 300 but not one
                        // of priority 301.
                        if (string.Compare(alarm.Provider, hideRule.Provider, true) == 0 &&
                            string.Compare(alarm.Group, hideRule.Group, true) == 0 &&
                            alarm.Priority >= hideRule.FromPriority &&
                            alarm.Priority <= hideRule.ToPriority &&
                            string.Compare(alarm.TagName, hideRule.Name, true) == 0 &&
                            string.Compare(alarm.Class, hideRule.Class, true) == 0 &&
                            string.Compare(alarm.Type, hideRule.Type, true) == 0 &&
                            string.Compare(alarm.Node, hideRule.Node, true) == 0)
                        {
                            // Remove takes out the first element of the result equal to this
                            // alarm; break then stops checking further rules, so one alarm entry
                            // is removed at most once even when several rules match it.
                            resultListAlarm.Remove(alarm);
                            break;
                        }
                    }
                        //For Tag level
                    else if (string.CompareOrdinal(hideRule.Item, "Tag") == 0)
                    {
                        // Tag level drops the class and type checks, hiding every alarm for the
                        // tag in the priority range whatever its class or type.
                        if (string.Compare(alarm.Provider, hideRule.Provider, true) == 0 &&
                            string.Compare(alarm.Group, hideRule.Group, true) == 0 &&
                            alarm.Priority >= hideRule.FromPriority &&
                            alarm.Priority <= hideRule.ToPriority &&
                            string.Compare(alarm.TagName, hideRule.Name, true) == 0 &&
                            string.Compare(alarm.Node, hideRule.Node, true) == 0)
                        {
                            resultListAlarm.Remove(alarm);
                            break;
                        }
                    }
                        //For Priority level
                    else if (string.CompareOrdinal(hideRule.Item, "Priority") == 0)
                    {
                        // Priority level also ignores the tag name, so one rule covers every tag
                        // of the provider and group on that node within the range.
                        if (string.Compare(alarm.Provider, hideRule.Provider, true) == 0 &&
                            string.Compare(alarm.Group, hideRule.Group, true) == 0 &&
                            alarm.Priority >= hideRule.FromPriority &&
                            alarm.Priority <= hideRule.ToPriority &&
                             string.Compare(alarm.Node, hideRule.Node, true) == 0)
                        {
                            resultListAlarm.Remove(alarm);
                            break;
                        }
                    }
                        // For Group level
                    else if (string.CompareOrdinal(hideRule.Item, "Group") == 0)
                    {
                        // Group level checks no priority at all: any alarm of the provider, group
                        // and node is hidden.
                        if (string.Compare(alarm.Provider, hideRule.Provider, true) == 0 &&
                            string.Compare(alarm.Group, hideRule.Group, true) == 0 &&
                            string.Compare(alarm.Node, hideRule.Node, true) == 0)
                        {
                            resultListAlarm.Remove(alarm);
                            break;
                        }
                    }
                }
            }
            // With an empty rule list the copy is returned unchanged; string.Compare treats two
            // null strings as equal, so a null field in a rule matches a null field in an alarm.
            return resultListAlarm;
        }

        //Parameters are Alarm, List of HideRule, and HideRuleType
        /// <summary>
        /// Check if alarm is in hide rule list
        /// </summary>
        /// <param name="alarm">Alarm</param>
        /// <param name="hideRuleList">Alarm list</param>
        /// <param name="hideRuleType">HideRuleType constant</param>
        /// <returns>true/false</returns>
        public bool AlarmInHideRuleList(ElleLix.AlarmGrid.Entity.Alarm.Alarm alarm,
                                        List<ElleLix.AlarmGrid.Entity.Configuration.HideRule> hideRuleList,
                                        Constants.HideRuleType hideRuleType)
        {
            // The level comes from hideRuleType, not from each rule's Item, so every rule in the
            // list is judged by that level's fields. Returns true at the first matching rule and
            // false for an empty list. Each compared string has ToLower called on it, so every
            // compared field of the alarm and the rules must be non-null.
            foreach (HideRule hideRule in hideRuleList)
            {
                if (hideRuleType == Constants.HideRuleType.Group)
                {
                    if (alarm.Provider.ToLower().Equals(hideRule.Provider.ToLower()) &&
                            alarm.Group.ToLower().Equals(hideRule.Group.ToLower()) &&
                            alarm.Node.ToLower().Equals(hideRule.Node.ToLower()))
                    {
                        return true;
                    }
                }
                else if (hideRuleType == Constants.HideRuleType.Priority)
                {
                    // Example at Priority level: a rule for range 1 to 500 matches an alarm of
                    // priority 500 with equal provider, group and node, but not one of priority
                    // 501.
                    if (alarm.Provider.ToLower().Equals(hideRule.Provider.ToLower()) &&
                            alarm.Group.ToLower().Equals(hideRule.Group.ToLower()) &&
                            alarm.Priority >= hideRule.FromPriority &&
                            alarm.Priority <= hideRule.ToPriority &&
                            alarm.Node.ToLower().Equals(hideRule.Node.ToLower()))
                    {
                        return true;
                    }
                }
                else if (hideRuleType == Constants.HideRuleType.Tag)
                {
                    if (alarm.Provider.ToLower().Equals(hideRule.Provider.ToLower()) &&
                            alarm.Group.ToLower().Equals(hideRule.Group.ToLower()) &&
                            alarm.Priority >= hideRule.FromPriority &&
                            alarm.Priority <= hideRule.ToPriority &&
                            alarm.TagName.ToLower().Equals(hideRule.Name.ToLower()) &&
                            alarm.Node.ToLower().Equals(hideRule.Node.ToLower()))
                    {
                        return true;
                    }
                }
                else if (hideRuleType == Constants.HideRuleType.Record)
                {
                    if (alarm.Provider.ToLower().Equals(hideRule.Provider.ToLower()) &&
                            alarm.Group.ToLower().Equals(hideRule.Group.ToLower()) &&
                            alarm.Priority >= hideRule.FromPriority &&
                            alarm.Priority <= hideRule.ToPriority &&
                            alarm.TagName.ToLower().Equals(hideRule.Name.ToLower()) &&
                            alarm.Class.ToLower().Equals(hideRule.Class.ToLower()) &&
                            alarm.Type.ToLower().Equals(hideRule.Type.ToLower()) &&
                            alarm.Node.ToLower().Equals(hideRule.Node.ToLower()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Check if hide rule is in hide rule list
        /// </summary>
        /// <param name="hideRule">Hide rule</param>
        /// <param name="hideRuleList">Hide rule list</param>
        /// <returns>true/false</returns>
        public bool HideRuleInHideRuleList(HideRule hideRule, List<HideRule> hideRuleList)
        {
            // Only existing rules whose Item equals the proposed rule's Item, ignoring case, are
            // considered; the lowered Item is then matched against the lowered HideRuleType names
            // to choose which fields to compare.
            foreach (HideRule hr in hideRuleList)
            {
                if (hideRule.Item.ToLower().Equals(hr.Item.ToLower()))
                {
                    if (hideRule.Item.ToLower().Equals(Constants.HideRuleType.Group.ToString().ToLower()))
                    {
                        // Group rules are compared without any priority check, so two Group rules
                        // with the same provider, group and node count as the same whatever their
                        // priority fields hold.
                        if (hideRule.Provider.ToLower().Equals(hr.Provider.ToLower()) &&
                                hideRule.Group.ToLower().Equals(hr.Group.ToLower()) &&
                                hideRule.Node.ToLower().Equals(hr.Node.ToLower()))
                        {
                            return true;
                        }
                    }
                    else if (hideRule.Item.ToLower().Equals(Constants.HideRuleType.Priority.ToString().ToLower()))
                    {
                        // Priority ranges are tested for containment, not equality: the proposed
                        // range must lie inside the existing one. Example: a new rule for 100 to
                        // 200 is covered by an existing rule for 1 to 500, while 100 to 600 is
                        // not, so that pair gives no match.
                        if (hideRule.Provider.ToLower().Equals(hr.Provider.ToLower()) &&
                                hideRule.Group.ToLower().Equals(hr.Group.ToLower()) &&
                                hideRule.FromPriority >= hr.FromPriority &&
                                hideRule.ToPriority <= hr.ToPriority &&
                                 hideRule.Node.ToLower().Equals(hr.Node.ToLower()))
                        {
                            return true;
                        }
                    }
                    else if (hideRule.Item.ToLower().Equals(Constants.HideRuleType.Tag.ToString().ToLower()))
                    {
                        // Tag and Record rules apply the same range containment plus a
                        // case-insensitive tag name match; Record also requires class and type to
                        // match.
                        if (hideRule.Provider.ToLower().Equals(hr.Provider.ToLower()) &&
                                hideRule.Group.ToLower().Equals(hr.Group.ToLower()) &&
                                hideRule.FromPriority >= hr.FromPriority &&
                                hideRule.ToPriority <= hr.ToPriority &&
                                hideRule.Name.ToLower().Equals(hr.Name.ToLower()) &&
                                hideRule.Node.ToLower().Equals(hr.Node.ToLower()))
                        {
                            return true;
                        }
                    }
                    else if (hideRule.Item.ToLower().Equals(Constants.HideRuleType.Record.ToString().ToLower()))
                    {
                        if (hideRule.Provider.ToLower().Equals(hr.Provider.ToLower()) &&
                                hideRule.Group.ToLower().Equals(hr.Group.ToLower()) &&
                                hideRule.FromPriority >= hr.FromPriority &&
                                hideRule.ToPriority <= hr.ToPriority &&
                                hideRule.Name.ToLower().Equals(hr.Name.ToLower()) &&
                                hideRule.Class.ToLower().Equals(hr.Class.ToLower()) &&
                                hideRule.Type.ToLower().Equals(hr.Type.ToLower()) &&
                                 hideRule.Node.ToLower().Equals(hr.Node.ToLower()))
                        {
                            return true;
                        }
                    }
                }
            }
            // False when the list is empty, when no rule shares the Item, or when the Item is not
            // one of the four level names.
            return false;
        }

        //Get a list of hide rule from parameters
        //Multple parameters:

        //1. Based on hideRuleType we create a new hide rule.
        //   If it is of type tag we set tag property, etc for the rest
        //2. We add it to a list and return it

        /// <summary>
        /// Get hide rule list from paremeters
        /// </summary>
        /// <param name="node">Node</param>
        /// <param name="providerName">Provider name</param>
        /// <param name="groupName">Group name</param>
        /// <param name="fromPiority">From priority</param>
        /// <param name="toPiority">To pririty</param>
        /// <param name="tag">The Tag</param>
        /// <param name="hideRuleType">HideRuleType constant</param>
        /// <returns>List of hide rule</returns>
        public List<HideRule> GetHideRuleListFromParameters(string node,
                                            string providerName,
                                            string groupName,
                                            int fromPiority,
                                            int toPiority,
                                            string tag,
                                            Constants.HideRuleType hideRuleType )
        {
            // Always returns a list of at most one rule; Record and any type other than Tag,
            // Priority or Group yield an empty list, since no branch below handles them.
            List<HideRule> hideRuleList = new List<HideRule>();
            HideRule hideRule = new HideRule();
            if (hideRuleType == Constants.HideRuleType.Tag)
            {
                // Item is set from the enum member name, such as Tag, which is the exact text
                // FilterByHideRuleList compares against ordinally.
                hideRule.Item = Constants.HideRuleType.Tag.ToString();
                hideRule.Provider = providerName;
                hideRule.Group = groupName;
                hideRule.FromPriority = fromPiority;
                hideRule.ToPriority = toPiority;
                hideRule.Name = tag;
                hideRule.Node = node;
                hideRuleList.Add(hideRule);
            }
            else if (hideRuleType == Constants.HideRuleType.Priority)
            {
                // Priority rules leave Name unset, and Group rules below also leave both priority
                // bounds unset, so the tag and priority arguments are ignored at those levels.
                hideRule.Item = Constants.HideRuleType.Priority.ToString();
                hideRule.Provider = providerName;
                hideRule.Group = groupName;
                hideRule.FromPriority = fromPiority;
                hideRule.ToPriority = toPiority;
                hideRule.Node = node;
                hideRuleList.Add(hideRule);
            }
            else if (hideRuleType == Constants.HideRuleType.Group)
            {
                hideRule.Item = Constants.HideRuleType.Group.ToString();
                hideRule.Provider = providerName;
                hideRule.Group = groupName;
                hideRule.Node = node;
                hideRuleList.Add(hideRule);
            }
            return hideRuleList;
        }

        #endregion

        #endregion
    }
}
