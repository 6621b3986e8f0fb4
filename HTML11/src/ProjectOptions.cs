using System.Collections.Generic;

namespace HTML11
{
    //
    // ProjectOptions
    //
    // Options saved with a project: the rules that turn its files into page addresses
    //
    public class ProjectOptions
    {
        // Redirect rule, applied by Core.Redirect
        public class RedirectRule
        {
            public string pattern;
            public string target;
            public bool stopProcessing;
        }

        // Locals
        public List<RedirectRule> redirectRules = new List<RedirectRule>();
    }
}
