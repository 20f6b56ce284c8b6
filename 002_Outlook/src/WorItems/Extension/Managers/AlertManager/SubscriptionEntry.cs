namespace Outlook.WorItems.Extension.Managers.AlertManager
{
    using System;
    using System.Globalization;

    using Microsoft.TeamFoundation.Client;
    using Microsoft.TeamFoundation.Framework.Client;

    /// <summary>
    /// Encapsulates an alert subscription.
    /// </summary>
    public class SubscriptionEntry
    {
        #region Fields

        private readonly string m_alertName;
        private readonly string m_domain;
        private readonly string m_eventName;
        private readonly string m_filterExpression;
        private readonly string[] m_oldEventNames;
        private readonly string m_projectName;
        private readonly string m_userId;

        private IEventService m_eventService;

        private bool m_isSubscribed;

        private Subscription m_subscription;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Use this when the alert has no former event names to search for.
        /// </summary>
        public SubscriptionEntry(string alertName, string eventName, string filterExpression, string projectName, string domain)
            : this(alertName, new string[0], eventName, filterExpression, projectName, domain)
        {
        }

        /// <summary>
        /// Building an entry contacts the server twice, once for the user and once in Initialize.
        /// m_userId must be assigned before Initialize because the lookup uses it. oldEventNames
        /// must not be null.
        /// </summary>
        public SubscriptionEntry(string alertName, string[] oldEventNames, string eventName, string filterExpression, string projectName, string domain)
        {
            m_alertName = alertName;
            m_projectName = projectName;
            m_oldEventNames = oldEventNames;
            m_eventName = eventName;
            m_domain = domain;
            m_filterExpression = filterExpression;
            m_userId = GetUserSid();
            this.Initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the addresses. (Separated by semi-colon)
        /// </summary>
        public string Addresses
        {
            get
            {
                // Returns empty when there is no subscription, so callers need no null check.
                return this.m_isSubscribed ? this.m_subscription.DeliveryPreference.Address : string.Empty;
            }
        }

        /// <summary>
        /// Gets the name of the alert.
        /// </summary>
        public string AlertName
        {
            get
            {
                return this.m_alertName;
            }
        }

        /// <summary>
        /// Gets the type of the delivery.
        /// </summary>
        public DeliveryType DeliveryType
        {
            get
            {
                // Returns EmailHtml when there is no subscription to read from.
                return this.m_isSubscribed ? this.m_subscription.DeliveryPreference.Type : DeliveryType.EmailHtml;
            }
        }

        /// <summary>
        /// Gets the name of the event.
        /// </summary>
        public string EventName
        {
            get
            {
                return this.m_eventName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is subscribed.
        /// </summary>
        public bool IsSubscribed
        {
            get
            {
                return this.m_isSubscribed;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Updates the specified addresses or delete the subscription.
        /// </summary>
        /// <param name="subscribed"> if set to <c>true</c> [subscribed]. </param>
        /// <param name="addresses"> The addresses. </param>
        /// <param name="deliveryType"> Type of the delivery. </param>
        public void UpdateSubscriptionInBis(bool subscribed, string addresses, DeliveryType deliveryType)
        {
            // addresses must not be null. It is trimmed so that surrounding whitespace alone does
            // not count as a change below.
            addresses = addresses.Trim();

            // we need update
            var needSubscribe = subscribed && !this.m_isSubscribed;
            var needUnubscribe = !subscribed && this.m_isSubscribed;
            var oldSubscription = this.m_subscription;

            // A different address, delivery type or event type is handled as a replacement:
            // subscribe anew, then remove the old one. A subscription found under an old event
            // name differs in event type, so it is replaced with the current one.
            if (subscribed && this.m_isSubscribed && (addresses != this.m_subscription.DeliveryPreference.Address || deliveryType != m_subscription.DeliveryPreference.Type || m_eventName != this.m_subscription.EventType))
            {
                // the mail subscription changed, so we update the subscription
                needSubscribe = needUnubscribe = true;
            }

            // Subscribing runs before unsubscribing, so during a replacement the user is never
            // left without an alert if the second call fails.
            if (needSubscribe)
            {
                var delivery = new DeliveryPreference
                    {
                        Address = addresses,
                        Type = deliveryType
                    };

                var alertName = this.GetSubscriptionName(this.m_eventName);

                var subscriptionId = this.m_eventService.SubscribeEvent(this.m_eventName, this.m_filterExpression, delivery, alertName);
                this.m_subscription = Array.Find(this.m_eventService.GetEventSubscriptions(this.m_userId, alertName), s => s.ID == subscriptionId);
                this.m_isSubscribed = true;
            }

            if (needUnubscribe)
            {
                // The ID comes from the subscription held before this call; after a replacement
                // m_subscription already holds the new one.
                this.m_eventService.UnsubscribeEvent(oldSubscription.ID);

                // In a replacement the new subscription remains, so the state stays subscribed.
                if (!needSubscribe)
                {
                    this.m_isSubscribed = false;
                }
            }
        }

        /// <summary>
        /// Gets the name of the subscription.
        /// </summary>
        /// <param name="eventName"> Name of the event. </param>
        /// <returns> Name of the TFS subscription. </returns>
        protected virtual string GetSubscriptionName(string eventName)
        {
            // Gives the name both for subscribing and for lookup in Initialize, so the two always
            // match. For example, project "Alpha" and "BuildCompletionEvent2" give
            // "Alpha:BuildCompletionEvent2".
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", this.m_projectName, eventName);
        }

        /// <summary>
        /// Gets the user sid.
        /// </summary>
        /// <returns> The user sid. </returns>
        private string GetUserSid()
        {
            // m_domain is taken as a collection name and resolved to its full URI.
            return TfsTeamProjectCollectionFactory.GetTeamProjectCollection(TfsTeamProjectCollection.GetFullyQualifiedUriForName(this.m_domain)).AuthorizedIdentity.Descriptor.Identifier;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            var collection = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(TfsTeamProjectCollection.GetFullyQualifiedUriForName(this.m_domain));
            this.m_eventService = (IEventService)collection.GetService(typeof(IEventService));

            var subscriptions = this.m_eventService.GetEventSubscriptions(this.m_userId, this.GetSubscriptionName(this.m_eventName));

            // search for deprecated alerts
            if (subscriptions.Length == 0 && this.m_oldEventNames.Length > 0)
            {
                // Tries the names built from former event names in order. The first one with any
                // match wins.
                foreach (var oldEventName in m_oldEventNames)
                {
                    subscriptions = this.m_eventService.GetEventSubscriptions(this.m_userId, this.GetSubscriptionName(oldEventName));

                    if (subscriptions.Length > 0)
                    {
                        break;
                    }
                }
            }

            // If several subscriptions match, only the first is tracked.
            if (subscriptions.Length >= 1)
            {
                this.m_subscription = subscriptions[0];
                this.m_isSubscribed = true;
            }
            else
            {
                this.m_isSubscribed = false;
            }
        }

        #endregion
    }
}
