/*
 * Rewrites a path with an ordered list of regex rules, where each matching rule's output becomes
 * the input for the next.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Core
{
    public class Redirect
    {
        public class Rule
        {
            public string pattern;
            public string target;
            public bool stopProcessing;
            public Rule(string pattern, string target, bool stopProcessing)
            {
                this.pattern = pattern;
                this.target = target;
                this.stopProcessing = stopProcessing;
            }
        }

        public static string Apply(string path, List<Rule> rules)
        {
            string redirected = path;

            foreach (var rule in rules)
            {
                if (Regex.IsMatch(redirected, rule.pattern))
                {
                    // Regex.Replace substitutes every match and expands groups such as $1 in the
                    // target, e.g. "^old/(.*)" with "new/$1" turns "old/a" into "new/a".
                    redirected = Regex.Replace(redirected, rule.pattern, rule.target);
                    // The stop flag ends processing only when its own rule matched.
                    if(rule.stopProcessing)
                    {
                        break;
                    }
                }
            }

            return redirected;
        }
    }
}
