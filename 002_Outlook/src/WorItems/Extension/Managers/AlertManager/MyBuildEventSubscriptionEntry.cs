/*
 * Subscribes to build completion events under a separate subscription name, so it does not collide
 * with a plain build completion subscription for the same project.
 */
using Microsoft.TeamFoundation.Framework.Client;
using Microsoft.TeamFoundation.Client;

namespace Outlook.WorItems.Extension.Managers.AlertManager
{
    public class MyBuildEventSubscriptionEntry : SubscriptionEntry
    {
        public MyBuildEventSubscriptionEntry(string alertName, string filterExpression, string projectName, string domain)
            : base(alertName, "BuildCompletionEvent2", filterExpression, projectName, domain)
        {
        }

        protected override string GetSubscriptionName(string eventName)
        {
            // The eventName argument is ignored. With the base format this gives, for example,
            // "Alpha:MyBuildCompletionEvent2", and the base constructor's lookup already uses it.
            return base.GetSubscriptionName("MyBuildCompletionEvent2");
        }
    }
}
