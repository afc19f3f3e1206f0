using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.UI.Grid;

namespace ElleLix.AlarmGrid.Entity.Filter
{
   /// <summary>
   /// Converts between the alarm query text of the alarm manager ("\\node\provider!group", or
   /// "\provider!group" for this machine, one segment per source, separated by blanks; a bare name
   /// is a provider, or an alarm group of the alarm-group file that the grid expands) and filter
   /// trees, and parses saved filter scripts such as "(Provider = 'Node1' AND Group = '$System')" into trees.
   /// A filter can be sent as an alarm query when its expression is an Or of groups (or one group)
   /// that each name a provider with "=", optionally a node and a group; Priority comparisons in it
   /// narrow the grid's priority range, and the other comparisons are left to the alarm manager's
   /// filter. Such an expression may be And-ed with comparisons that hold for every group: the
   /// shelved alarms of a query are "(query) AND State Like 'SHELVE%'", sent as the same alarm
   /// query. A filter that names no node or provider keeps the grid's alarm query.
   /// </summary>
   public class QueryFilterConverter
   {
      private const string NODE = "Node";
      private const string PROVIDER = "Provider";
      private const string GROUP = "Group";
      private const string PRIORITY = "Priority";
      private static readonly Regex s_Segment = new Regex(@"^(?:\\{1,2}(?:([^\\!\s]+)\\)?([^\\!\s]+)(?:!([^\\!\s]+))?|([^\\!\s]+))$");

      private readonly List<Column> m_Columns;
      private readonly AlarmClient m_Grid;
      private readonly bool m_SetPriority;

      public QueryFilterConverter(List<Column> columns)
         : this(columns, null, false)
      {
      }

      /// <summary>
      /// With setPriority, ConvertFilter also sets the grid's priority range from the filter.
      /// </summary>
      public QueryFilterConverter(List<Column> columns, AlarmClient grid, bool setPriority)
      {
         m_Columns = columns;
         m_Grid = grid;
         m_SetPriority = setPriority;
      }

      #region alarm query to filter

      /// <summary>
      /// True when every segment of the query is a valid "\\node\provider[!group]",
      /// "\provider[!group]" or bare name, and there is at least one.
      /// </summary>
      public bool ValidateQueries(string query)
      {
         List<Match> segments = SplitQuery(query);
         return segments != null && segments.Count > 0;
      }

      /// <summary>
      /// The filter tree of an alarm query: per segment an And of Node, Provider and Group, the
      /// segments joined by Or. Throws UnParsableFilterException for an invalid query.
      /// </summary>
      public FilterRootNode ConvertQuery(string query)
      {
         List<Match> segments = SplitQuery(query);
         if (segments == null)
            throw new UnParsableFilterException();
         ParseNode top = segments.Count == 1 ? null : new ParseNode(null, "OR", null);
         ParseNode single = null;
         foreach (Match m in segments)
         {
            ParseNode group = new ParseNode(null, "AND", null);
            if (m.Groups[1].Success)
               group.ChildNodes.Add(new ParseNode(NODE, "=", m.Groups[1].Value));
            group.ChildNodes.Add(new ParseNode(PROVIDER, "=", m.Groups[4].Success ? m.Groups[4].Value : m.Groups[2].Value));
            if (m.Groups[3].Success)
               group.ChildNodes.Add(new ParseNode(GROUP, "=", m.Groups[3].Value));
            single = group.ChildNodes.Count == 1 ? group.ChildNodes[0] : group;
            if (top != null)
               top.ChildNodes.Add(single);
         }
         FilterRootNode root = new FilterRootNode();
         if (segments.Count > 0)
            root.ChildNode = (top ?? single).BuildFilterNode(m_Columns);
         return root;
      }

      private static List<Match> SplitQuery(string query)
      {
         if (string.IsNullOrEmpty(query))
            return null;
         List<Match> list = new List<Match>();
         foreach (string s in query.Split(new[] { ' ', '\t', '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries))
         {
            Match m = s_Segment.Match(s);
            if (!m.Success)
               return null;
            list.Add(m);
         }
         return list;
      }

      #endregion

      #region filter to alarm query

      /// <summary>
      /// True when the filter (a Filter or a FilterRootNode) is not empty, complete for the grid's columns and,
      /// if it names a node or provider, can be sent as an alarm query.
      /// </summary>
      public bool ValidateFilter(object filterOrRootNode)
      {
         try
         {
            FilterRootNode root = GetRoot(filterOrRootNode);
            if (root == null || root.ChildNode == null || !root.Validate())
               return false;
            return !NamesSource(root.ChildNode) || BuildQuery(root, false) != null;
         }
         catch (UserException)
         {
            return false;
         }
         catch (FormatException)
         {
            return false;
         }
      }

      /// <summary>
      /// The alarm query for a filter; empty when it cannot be sent as one.
      /// </summary>
      public string ConvertFilter(Configuration.Filter filter)
      {
         if (filter == null)
            return string.Empty;
         try
         {
            return BuildQuery(GetRoot(filter), m_SetPriority && m_Grid != null) ?? string.Empty;
         }
         catch (UserException)
         {
            return string.Empty;
         }
         catch (FormatException)
         {
            return string.Empty;
         }
      }

      private FilterRootNode GetRoot(object filterOrRootNode)
      {
         FilterRootNode root = filterOrRootNode as FilterRootNode;
         if (root != null)
            return root;
         Configuration.Filter filter = filterOrRootNode as Configuration.Filter;
         return filter == null ? null : ParseFilter(filter.FilterCriteria, filter.FilterName);
      }

      private static bool NamesSource(FilterNode node)
      {
         FilterCompareNode compare = node as FilterCompareNode;
         if (compare != null)
         {
            string column = compare.NodeColumn.ColumnName;
            return string.Equals(column, NODE, StringComparison.OrdinalIgnoreCase) || string.Equals(column, PROVIDER, StringComparison.OrdinalIgnoreCase);
         }
         return node != null && node.FilterChildren.Exists(NamesSource);
      }

      private string BuildQuery(FilterRootNode root, bool setPriority)
      {
         if (root == null || root.ChildNode == null)
            return null;
         List<FilterNode> groups = new List<FilterNode>();
         List<FilterNode> common = new List<FilterNode>();
         FilterNode query = root.ChildNode;
         FilterAndOrNode top = query as FilterAndOrNode;
         if (top != null && top.Oper.Operator == FilterOperator.And && top.ChildNodes.Exists(c => c is FilterAndOrNode))
         {
            List<FilterNode> parts = top.ChildNodes.FindAll(c => c is FilterAndOrNode);
            if (parts.Count > 1)
               return null;
            common = top.ChildNodes.FindAll(c => !(c is FilterAndOrNode));
            query = parts[0];
            top = (FilterAndOrNode)query;
         }
         if (top != null && top.Oper.Operator == FilterOperator.Or)
            groups.AddRange(top.ChildNodes);
         else
            groups.Add(query);

         int from = 1, to = 999;
         List<string> segments = new List<string>();
         foreach (FilterNode group in groups)
         {
            string node = null, provider = null, area = null;
            List<FilterNode> leaves = new List<FilterNode>(group is FilterAndOrNode ? ((FilterAndOrNode)group).ChildNodes : new List<FilterNode> { group });
            leaves.AddRange(common);
            if (group is FilterAndOrNode && group.Oper.Operator != FilterOperator.And)
               return null;
            foreach (FilterNode leaf in leaves)
            {
               FilterCompareNode compare = leaf as FilterCompareNode;
               if (compare == null)
                  return null;
               string column = compare.NodeColumn.ColumnName;
               FilterOperator op = compare.Oper.Operator;
               if (string.Equals(column, PRIORITY, StringComparison.OrdinalIgnoreCase))
               {
                  int value = int.Parse(compare.NodeValue, CultureInfo.InvariantCulture);
                  if (op == FilterOperator.EqualTo || op == FilterOperator.LargeOrEqualTo) from = Math.Max(from, value);
                  if (op == FilterOperator.EqualTo || op == FilterOperator.SmallOrEqualTo) to = Math.Min(to, value);
                  if (op == FilterOperator.LargeThan) from = Math.Max(from, value + 1);
                  if (op == FilterOperator.SmallThan) to = Math.Min(to, value - 1);
               }
               else if (op == FilterOperator.EqualTo && string.Equals(column, NODE, StringComparison.OrdinalIgnoreCase))
                  node = compare.NodeValue;
               else if (op == FilterOperator.EqualTo && string.Equals(column, PROVIDER, StringComparison.OrdinalIgnoreCase))
                  provider = compare.NodeValue;
               else if (op == FilterOperator.EqualTo && string.Equals(column, GROUP, StringComparison.OrdinalIgnoreCase))
                  area = compare.NodeValue;
            }
            if (string.IsNullOrEmpty(provider))
               return null;
            segments.Add((string.IsNullOrEmpty(node) ? @"\" : @"\\" + node + @"\") + provider + (string.IsNullOrEmpty(area) ? "" : "!" + area));
         }
         if (setPriority)
         {
            m_Grid.FromPriority = from;
            m_Grid.ToPriority = to;
         }
         return string.Join(" ", segments);
      }

      #endregion

      #region filter script parser

      /// <summary>
      /// Parses a saved filter script into a tree named name. An empty script gives an empty tree.
      /// Throws the Lexical* and parse exceptions of Common.Exception for a wrong script.
      /// </summary>
      internal FilterRootNode ParseFilter(string script, string name)
      {
         FilterRootNode root = new FilterRootNode();
         root.NodeName = name;
         List<string> tokens = Tokenize(script ?? string.Empty);
         if (tokens.Count == 0)
            return root;
         int pos = 0;
         ParseNode expression = ParseExpression(tokens, ref pos);
         if (pos < tokens.Count)
         {
            if (tokens[pos] == ")")
               throw new BracketNotMatchException();
            throw new UnParsableFilterException();
         }
         root.ChildNode = expression.BuildFilterNode(m_Columns);
         return root;
      }

      private static ParseNode ParseExpression(List<string> tokens, ref int pos)
      {
         ParseNode first = ParseTerm(tokens, ref pos);
         if (pos >= tokens.Count || !IsAndOr(tokens[pos]))
            return first;
         string op = tokens[pos].ToUpperInvariant();
         ParseNode node = new ParseNode(null, op, null);
         node.ChildNodes.Add(first);
         while (pos < tokens.Count && IsAndOr(tokens[pos]))
         {
            if (tokens[pos].ToUpperInvariant() != op)
               throw new AndOrNotMatchException();
            pos++;
            node.ChildNodes.Add(ParseTerm(tokens, ref pos));
         }
         return node;
      }

      private static ParseNode ParseTerm(List<string> tokens, ref int pos)
      {
         if (pos >= tokens.Count)
            throw new ParseShortAndOrNodeException();
         if (tokens[pos] == "(")
         {
            pos++;
            ParseNode inner = ParseExpression(tokens, ref pos);
            if (pos >= tokens.Count || tokens[pos] != ")")
               throw new BracketNotMatchException();
            pos++;
            return inner;
         }
         string column = tokens[pos];
         if (!char.IsLetter(column[0]) && column[0] != '_')
            throw new ParseNoColumnException();
         pos++;
         if (pos >= tokens.Count || !IsOperator(tokens[pos]))
            throw new ParseNoOperException();
         string op = tokens[pos++];
         if (pos >= tokens.Count || tokens[pos] == "(" || tokens[pos] == ")" || IsAndOr(tokens[pos]))
            throw new ParseShortLeafNodeException();
         string value = tokens[pos++];
         if (value.StartsWith("'"))
            value = value.Substring(1, value.Length - 2).Replace("''", "'");
         return new ParseNode(column, op, value);
      }

      private static bool IsAndOr(string token)
      {
         return string.Equals(token, "AND", StringComparison.OrdinalIgnoreCase) || string.Equals(token, "OR", StringComparison.OrdinalIgnoreCase);
      }

      private static bool IsOperator(string token)
      {
         switch (token.ToUpperInvariant())
         {
            case "=": case "!=": case "<>": case "<": case "<=": case ">": case ">=": case "LIKE": case "NOT LIKE":
               return true;
         }
         return false;
      }

      /// <summary>
      /// Splits a script into brackets, names, operators, quoted strings and numbers; "Not Like"
      /// becomes one token.
      /// </summary>
      private static List<string> Tokenize(string s)
      {
         List<string> tokens = new List<string>();
         int i = 0;
         while (i < s.Length)
         {
            char c = s[i];
            if (char.IsWhiteSpace(c))
            {
               i++;
            }
            else if (c == '(' || c == ')')
            {
               tokens.Add(c.ToString());
               i++;
            }
            else if (c == '\'')
            {
               int j = i + 1;
               StringBuilder sb = new StringBuilder("'");
               while (true)
               {
                  if (j >= s.Length)
                     throw new LexicalWrongStringExceptions(s.Substring(i));
                  if (s[j] == '\'')
                  {
                     if (j + 1 < s.Length && s[j + 1] == '\'')
                     {
                        sb.Append("''");
                        j += 2;
                        continue;
                     }
                     break;
                  }
                  sb.Append(s[j++]);
               }
               tokens.Add(sb.Append('\'').ToString());
               i = j + 1;
            }
            else if (c == '=' || c == '<' || c == '>' || c == '!')
            {
               int j = i + 1;
               while (j < s.Length && "=<>!".IndexOf(s[j]) >= 0)
                  j++;
               string op = s.Substring(i, j - i);
               if (op == "!")
                  throw new LexicalWrongSymbolExceptions(op);
               if (!IsOperator(op))
                  throw new LexicalInvalidOperatorExceptions(op);
               tokens.Add(op);
               i = j;
            }
            else if (char.IsDigit(c) || c == '-' || c == '.')
            {
               int j = i + 1;
               while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '.'))
                  j++;
               string number = s.Substring(i, j - i);
               double value;
               if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                  throw new LexicalWrongNumberExceptions(number);
               tokens.Add(number);
               i = j;
            }
            else if (char.IsLetter(c) || c == '_' || c == '$')
            {
               int j = i + 1;
               while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '$' || s[j] == '.'))
                  j++;
               string word = s.Substring(i, j - i);
               i = j;
               if (string.Equals(word, "NOT", StringComparison.OrdinalIgnoreCase))
               {
                  int k = i;
                  while (k < s.Length && char.IsWhiteSpace(s[k]))
                     k++;
                  if (k + 4 > s.Length || !string.Equals(s.Substring(k, 4), "LIKE", StringComparison.OrdinalIgnoreCase))
                     throw new LexicalInvalidOperatorExceptions(word);
                  word = "Not Like";
                  i = k + 4;
               }
               tokens.Add(word);
            }
            else
               throw new LexicalInvalidCharExceptions(c.ToString());
         }
         return tokens;
      }

      #endregion
   }
}
