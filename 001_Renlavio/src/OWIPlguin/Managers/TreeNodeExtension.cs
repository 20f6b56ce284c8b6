/*
 * Searches a tree-node collection and all of its descendants for nodes that match a predicate,
 * returning a lazy sequence in which matches from deeper levels come before matches from each
 * outer level.
 */
namespace OWIPlguin.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.TeamFoundation.WorkItemTracking.Client;
    using Microsoft.Office.Interop.Outlook;
    using Exception = System.Exception;
    using OutlookException = Microsoft.Office.Interop.Outlook.Exception;

    public static class TreeNodeExtension
    {
        public static IEnumerable<TreeNode> FindNodes(this TreeNodeCollection nodesCollection, Func<TreeNode, bool> predicate)
        {
            var nodes = nodesCollection.Cast<TreeNode>();
            // Recursion runs only when the result is enumerated, and Union drops any node that
            // would appear twice.
            return nodes.SelectMany(n => FindNodes(n.Nodes, predicate)).Union(nodes.Where(n2 => predicate(n2)));
        }
    }
}
