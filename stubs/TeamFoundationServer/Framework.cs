// Stands in for Microsoft.TeamFoundation.Framework.Client/.Common: the signed-in identity and alert subscriptions,
// kept in the server folder's subscriptions.xml.
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.TeamFoundation.Common;
using Microsoft.TeamFoundation.Framework.Client;

namespace Microsoft.TeamFoundation.Framework.Client
{
    public interface IEventService
    {
        /// <summary>
        /// Subscribes the signed-in user; returns the subscription id.
        /// </summary>
        int SubscribeEvent(string eventType, string filterExpression, DeliveryPreference preferences, string classification);

        void UnsubscribeEvent(int subscriptionId);

        /// <summary>
        /// The subscriptions of the user (identity descriptor identifier) with this classification (tag).
        /// </summary>
        Subscription[] GetEventSubscriptions(string userId, string classification);
    }

    public class Subscription
    {
        internal Subscription(int id, string eventType, DeliveryPreference deliveryPreference)
        {
            ID = id;
            EventType = eventType;
            DeliveryPreference = deliveryPreference;
        }

        public int ID { get; }

        public string EventType { get; }

        public DeliveryPreference DeliveryPreference { get; }
    }

    /// <summary>
    /// Has no Schedule property, unlike the real DeliveryPreference, which also carries a delivery
    /// schedule.
    /// </summary>
    public class DeliveryPreference
    {
        /// <summary>
        /// Mail addresses separated by ';' or ','.
        /// </summary>
        public string Address { get; set; }

        public DeliveryType Type { get; set; }
    }

    /// <summary>
    /// Only two members here; the real DeliveryType also has Soap.
    /// </summary>
    public enum DeliveryType
    {
        EmailHtml,
        EmailPlaintext
    }

    public static class IdentityAttributeTags
    {
        public const string MailAddress = "Mail";
    }

    public class TeamFoundationIdentity
    {
        private readonly XElement identity;

        internal TeamFoundationIdentity(XElement identity)
        {
            this.identity = identity;
        }

        public string DisplayName
        {
            get { return GetAttribute("DisplayName", null); }
        }

        public IdentityDescriptor Descriptor
        {
            get { return new IdentityDescriptor(GetAttribute("Sid", null)); }
        }

        /// <summary>
        /// The identity attribute of this name (e.g. IdentityAttributeTags.MailAddress), or the default.
        /// </summary>
        public string GetAttribute(string name, string defaultValue)
        {
            return (string)identity.Attribute(name) ?? defaultValue;
        }
    }

    public class IdentityDescriptor
    {
        internal IdentityDescriptor(string identifier)
        {
            Identifier = identifier;
        }

        public string Identifier { get; }
    }

    public static class IdentityHelper
    {
        /// <summary>
        /// DOMAIN\account.
        /// </summary>
        public static string GetDomainUserName(TeamFoundationIdentity identity)
        {
            return identity.GetAttribute("Domain", "") + "\\" + identity.GetAttribute("Account", "");
        }
    }
}

namespace Microsoft.TeamFoundation.Framework.Common
{
    internal class EventService : IEventService
    {
        private readonly string subscriber;

        public EventService(string subscriber)
        {
            this.subscriber = subscriber;
        }

        private static string FilePath
        {
            get { return ServerFolder.Combine("subscriptions.xml"); }
        }

        private static XDocument Load()
        {
            return File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("Subscriptions"));
        }

        /// <summary>
        /// Only records the subscription in subscriptions.xml. The filter expression is stored but
        /// never evaluated, and no alert is ever sent, whereas the real event service delivers
        /// notifications for matching events.
        /// </summary>
        public int SubscribeEvent(string eventType, string filterExpression, DeliveryPreference preferences, string classification)
        {
            XDocument doc = Load();
            int id = doc.Root.Elements().Select(s => (int)s.Attribute("id")).DefaultIfEmpty().Max() + 1;
            doc.Root.Add(new XElement("Subscription",
                new XAttribute("id", id),
                new XAttribute("subscriber", subscriber),
                new XAttribute("eventType", eventType),
                new XAttribute("tag", classification),
                new XAttribute("address", preferences.Address),
                new XAttribute("type", preferences.Type),
                new XAttribute("filter", filterExpression)));
            doc.Save(FilePath);
            return id;
        }

        public void UnsubscribeEvent(int subscriptionId)
        {
            XDocument doc = Load();
            doc.Root.Elements().Where(s => (int)s.Attribute("id") == subscriptionId).Remove();
            doc.Save(FilePath);
        }

        public Subscription[] GetEventSubscriptions(string userId, string classification)
        {
            return Load().Root.Elements()
                .Where(s => (string)s.Attribute("subscriber") == userId && (string)s.Attribute("tag") == classification)
                .Select(s => new Subscription(
                    (int)s.Attribute("id"),
                    (string)s.Attribute("eventType"),
                    new DeliveryPreference { Address = (string)s.Attribute("address"), Type = (DeliveryType)System.Enum.Parse(typeof(DeliveryType), (string)s.Attribute("type")) }))
                .ToArray();
        }
    }
}
