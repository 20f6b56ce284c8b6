/*
 * Mirrors the builds of a linked Team Foundation team project into an Outlook calendar folder as
 * appointments. DoAction checks that the folder holds appointments and connects to the server
 * named by ParentLink. It then indexes the existing appointments by their BuildUri and
 * BuildDefinitionUri user properties, and makes or updates a recurring appointment for each
 * scheduled build definition. After that it adds one appointment for each build that is not yet
 * present. BuildDefinitionName, when non-empty, narrows both passes to a single definition, and
 * CategoryByStatus picks each build appointment's Outlook category; DeserializeAction and
 * SerializeAction carry these two settings as XML, while ParentLink must be set separately before
 * DoAction runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.Build.Client;
using Microsoft.TeamFoundation;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using System.Reflection;
using Microsoft.TeamFoundation.Build.Common;

namespace Outlook.WorkItems.Extension.Managers.TeamBuildManager
{
    using Outlook = Microsoft.Office.Interop.Outlook;

    public class SynchronizeBuildAction : IAction<Outlook.MAPIFolder>
    {

        #region Properties

        /// <summary>
        /// Supplies the server URI and team project name used by every query and by the appointment
        /// keys; DoAction dereferences it with no null check.
        /// </summary>
        public BuildCalendarLink ParentLink { get; set; }
        /// <summary>
        /// Read by indexer when a build appointment is created, so it needs an entry for every
        /// status a fetched build can have other than NotStarted, or that lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<BuildStatus, String> CategoryByStatus { get; set; }
        /// <summary>
        /// Empty means every build and definition of the team project; otherwise only builds and
        /// the schedule of the definition with exactly this name.
        /// </summary>
        public String BuildDefinitionName { get; set; }

        #endregion

        #region Constructor

        public SynchronizeBuildAction()
        {
            this.CategoryByStatus = new Dictionary<BuildStatus, String>();
            this.BuildDefinitionName = "";
        }

        #endregion

        #region IAction<MAPIFolder> Members

        /// <summary>
        /// Expects a buildDefinitionName attribute and a CategoriesByStatus element whose Status
        /// children carry name and value attributes; a missing attribute or element throws
        /// NullReferenceException. Status names are parsed case-insensitively, a repeated name
        /// throws from Dictionary.Add, and entries are added to the current map rather than
        /// replacing it.
        /// </summary>
        public void DeserializeAction(XElement action)
        {
            this.BuildDefinitionName = action.Attribute("buildDefinitionName").Value;
            foreach (XElement statusElt in action.Element("CategoriesByStatus").Elements("Status"))
            {
                this.CategoryByStatus.Add(
                    (BuildStatus)Enum.Parse(typeof(BuildStatus), statusElt.Attribute("name").Value, true)
                    , statusElt.Attribute("value").Value);
            }

        }

        public void DoAction(Outlook.MAPIFolder folder)
        {

            // The loop below casts every folder item to AppointmentItem, so only an appointment
            // folder is accepted.
            if ((folder == null) || (folder.DefaultItemType != Outlook.OlItemType.olAppointmentItem))
                throw new ArgumentException("item must be a MAPIFolder Type and DefaultItemType must be olAppointmentItem");

            TfsTeamProjectCollection tpc = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(
                new Uri(this.ParentLink.TeamServerUri));

            IBuildServer bserver = tpc.GetService<IBuildServer>();


            // Fetches all builds of the project; filtering by definition name happens later in
            // SynchronizeBuilds.
            IBuildDetail[] details = bserver.QueryBuilds(this.ParentLink.TeamProjectName);


            //List of All existing appointments
            List<String> buildUris = new List<String>();
            // Maps each definition key to the first appointment found carrying it; later
            // appointments with the same key are ignored.
            Dictionary<String, Outlook.AppointmentItem> definitionBuildUris = new Dictionary<string, Outlook.AppointmentItem>();
            
            // Both lookups are built once, before either pass adds items, so appointments created
            // during this run are not in them.
            foreach (Outlook.AppointmentItem item in folder.Items)
            {
                Outlook.UserProperty buildUriProp = item.UserProperties.Find("BuildUri", Missing.Value);
                if (buildUriProp != null)
                    if (!buildUris.Contains(buildUriProp.Value.ToString()))
                        buildUris.Add(buildUriProp.Value.ToString());

                Outlook.UserProperty definitionUriProp = item.UserProperties.Find("BuildDefinitionUri", Missing.Value);
                if (definitionUriProp != null)
                    if (!definitionBuildUris.ContainsKey(definitionUriProp.Value.ToString()))
                        definitionBuildUris.Add(definitionUriProp.Value.ToString(), item);

            }


            // Each pass checks only the lookup gathered for its own kind of key: definition
            // appointments carry BuildDefinitionUri and build appointments carry BuildUri.
            this.SynchronizeBuildDefinitions(folder, bserver, definitionBuildUris);
            this.SynchronizeBuilds(folder, details, buildUris);

        }

        private void SynchronizeBuilds(Outlook.MAPIFolder folder, IBuildDetail[] details, List<string> buildUris)
        {
            foreach (IBuildDetail detail in details)
            {
                // The key is the server URI, a '#', then the build URI, for example "S" and "B"
                // give "S#B"; it must match the stored BuildUri value exactly for reruns to skip
                // builds already in the folder.
                String buildUri = this.ParentLink.TeamServerUri + "#" + detail.Uri.ToString();

                // Skips builds already present, and, when a definition name is set, builds of any
                // other definition.
                if (buildUris.Contains(buildUri) || (!String.IsNullOrEmpty(this.BuildDefinitionName)  &&  (detail.BuildDefinition.Name != this.BuildDefinitionName)))
                {
                    continue;
                }
                else
                {
                    //Create a new appointment item
                    Outlook.AppointmentItem appt = folder.Items.Add(Outlook.OlItemType.olAppointmentItem) as Outlook.AppointmentItem;
                    appt.Start = detail.StartTime;
                    // A build not finished yet has no finish time, so its appointment ends at its start.
                    appt.End = detail.FinishTime < detail.StartTime ? detail.StartTime : detail.FinishTime;
                    appt.Subject = detail.BuildDefinition.Name + " - " + detail.Status;
                    appt.ReminderSet = false;


                    // The stored key is what the index in DoAction reads on the next run to avoid
                    // making a duplicate.
                    appt.UserProperties.Add("BuildUri", Outlook.OlUserPropertyType.olText, Missing.Value, Missing.Value);
                    appt.UserProperties["BuildUri"].Value = buildUri;

                    // Any exception while building the text is swallowed, leaving the body unset;
                    // the appointment is still categorised and saved.
                    try
                    {

                        String comments = "";

                        comments = "Build Number : " + detail.BuildNumber + Environment.NewLine;
                        comments = comments + "Log File : " + detail.DropLocation + Environment.NewLine;

                        comments += Environment.NewLine;
                        // Age is printed with one decimal, e.g. a change 90 minutes ago gives "1.5
                        // hours ago".
                        comments += String.Format("Build last modified by {0} {1:0.0} hours ago",
                            detail.LastChangedBy,
                            (DateTime.Now- detail.LastChangedOn).TotalHours);
                        comments += Environment.NewLine;

                                //Linked Bugs
                        foreach (IBuildInformationNode node in detail.Information.GetNodesByType(Microsoft.TeamFoundation.Build.Common.InformationTypes.OpenedWorkItem, true))
                        {
                            // The true argument in the query above also collects matching nodes
                            // nested below the top level.
                            comments += String.Format("Bug {0}",node.Fields[Microsoft.TeamFoundation.Build.Common.InformationFields.WorkItemId]);
                            comments += String.Format("Current state is {0}, currently assigned to {1}", node.Fields[Microsoft.TeamFoundation.Build.Common.InformationFields.Status], node.Fields[Microsoft.TeamFoundation.Build.Common.InformationFields.AssignedTo]);
                            comments += Environment.NewLine;
                        }

                        // Only the first configuration summary is used; with none, no platform or
                        // count lines are written.
                        IBuildInformationNode summaryNode = detail.Information.GetNodesByType(Microsoft.TeamFoundation.Build.Common.InformationTypes.ConfigurationSummary, true).FirstOrDefault();
                        if (summaryNode != null)
                        {
                            comments += summaryNode.Fields[Microsoft.TeamFoundation.Build.Common.InformationFields.Platform] + " | " + summaryNode.Fields[Microsoft.TeamFoundation.Build.Common.InformationFields.Flavor] +  Environment.NewLine;
                            comments += summaryNode.Fields[Microsoft.TeamFoundation.Build.Common.InformationFields.TotalCompilationErrors] + " error(s), "
                                        + summaryNode.Fields[Microsoft.TeamFoundation.Build.Common.InformationFields.TotalCompilationWarnings] + " warning(s) " 
                                        +   Environment.NewLine;
                        }


                        // Each error becomes an indented line of file, " (line): " and message,
                        // followed by a blank line; any missing field is simply left out.
                        foreach (IBuildInformationNode node in detail.Information.GetNodesByType(Microsoft.TeamFoundation.Build.Common.InformationTypes.BuildError, true))
                        {
                            comments += "    ";
                            if (node.Fields.ContainsKey(InformationFields.File))
                                comments += node.Fields[InformationFields.File];
                            if (node.Fields.ContainsKey(InformationFields.LineNumber))
                                comments += " (" + node.Fields[InformationFields.LineNumber] + "): ";
                            if (node.Fields.ContainsKey(InformationFields.Message))
                                comments += node.Fields[InformationFields.Message] + Environment.NewLine + Environment.NewLine;
                        }


                        // Warnings use the same layout as errors and follow them in the body.
                        foreach (IBuildInformationNode node in detail.Information.GetNodesByType(Microsoft.TeamFoundation.Build.Common.InformationTypes.BuildWarning, true))
                        {
                            comments += "    ";
                            if (node.Fields.ContainsKey(InformationFields.File))
                                comments += node.Fields[InformationFields.File];
                            if (node.Fields.ContainsKey(InformationFields.LineNumber))
                                comments += " (" + node.Fields[InformationFields.LineNumber] + "): ";
                            if (node.Fields.ContainsKey(InformationFields.Message))
                                comments += node.Fields[InformationFields.Message] + Environment.NewLine + Environment.NewLine;
                        }

                        // Assigned only after the whole text is assembled, so a failure part-way
                        // leaves no body at all.
                        appt.Body = comments;

                    }
                    catch { }

                    //Categories


                    switch (detail.Status)
                    {
                        // NotStarted, and any status not listed here, leaves Categories unset.
                        case BuildStatus.Succeeded:
                            appt.Categories = CategoryByStatus[BuildStatus.Succeeded];
                            break;
                        case BuildStatus.PartiallySucceeded:
                            appt.Categories = CategoryByStatus[BuildStatus.PartiallySucceeded];
                            break;
                        case BuildStatus.Failed:
                            appt.Categories = CategoryByStatus[BuildStatus.Failed];
                            break;
                        case BuildStatus.Stopped:
                            appt.Categories = CategoryByStatus[BuildStatus.Stopped];
                            break;
                        case BuildStatus.InProgress:
                            appt.Categories = CategoryByStatus[BuildStatus.InProgress];
                            break;
                        case BuildStatus.NotStarted:
                            //nothing to do here
                            break;
                    }


                    // Nothing reaches the folder until this call; skipped builds create no item.
                    appt.Save();

                }


            }
        }

        /// <summary>
        /// Gathers the single named definition or all of them, then for each scheduled one reuses
        /// the indexed appointment or creates one tagged with its key. Every schedule of the
        /// definition rewrites that same appointment, so with several schedules the last one's
        /// pattern is what remains.
        /// </summary>
        private void SynchronizeBuildDefinitions(Outlook.MAPIFolder folder, IBuildServer bserver, Dictionary<String, Outlook.AppointmentItem> definitionBuildUris)
        {
            List<IBuildDefinition> bds = new List<IBuildDefinition>();

            if (!String.IsNullOrEmpty(this.BuildDefinitionName))
            {
                IBuildDefinition bd = bserver.GetBuildDefinition(this.ParentLink.TeamProjectName, this.BuildDefinitionName);
                bds.Add(bd);
            }
            else
            {
                //Defaults Build
                IBuildDefinition[] build_defs = bserver.QueryBuildDefinitions(this.ParentLink.TeamProjectName, QueryOptions.All); //We want everything               
                bds.AddRange(build_defs);
            }

            foreach (IBuildDefinition bd in bds)
            {
                //Build Definition with Schedule
                if ((bd.ContinuousIntegrationType == ContinuousIntegrationType.Schedule) || (bd.ContinuousIntegrationType == ContinuousIntegrationType.ScheduleForced))
                {
                    // Same "server#uri" key format as build appointments, stored in
                    // BuildDefinitionUri instead.
                    string definitionUri = this.ParentLink.TeamServerUri + "#" + bd.Uri;

                    //Find the linked appointment in Outlook
                    Outlook.AppointmentItem appt = null;
                    if (definitionBuildUris.ContainsKey(definitionUri))
                    {
                        appt = definitionBuildUris[definitionUri];
                    }

                    //the appID is not found in Outlook, so create a new appointment
                    foreach (ISchedule sche in bd.Schedules)
                    {
                        // Created at most once per definition, even when it has several schedules;
                        // a definition with no schedules gets no appointment.
                        if (appt == null)
                        {
                            appt = folder.Items.Add(Outlook.OlItemType.olAppointmentItem) as Outlook.AppointmentItem;
                            appt.ReminderSet = false;
                            appt.UserProperties.Add("BuildDefinitionUri", Outlook.OlUserPropertyType.olText, Missing.Value, Missing.Value);
                            appt.UserProperties["BuildDefinitionUri"].Value = definitionUri;                                                     
                            appt.AllDayEvent = false;
                        }

                        // Saved after every schedule, so each intermediate pattern is also
                        // written.
                        UpdateSchedulePattern(bd, appt, sche);
                        appt.Save();

                    }//foreach
                }
            }//foreach bd
        }


        /// <summary>
        /// Turns one build schedule into a weekly, endless, 30-minute recurrence on the schedule's
        /// days, starting today at the schedule's time.
        /// </summary>
        static void UpdateSchedulePattern(IBuildDefinition bd, Outlook.AppointmentItem appt, ISchedule schedule)
        {
            appt.Subject = "Recurrent Build Definition : " + bd.Name;

            //Specify the Recurrence Pattern
            Outlook.RecurrencePattern reccurence = appt.GetRecurrencePattern();
            reccurence.RecurrenceType = Outlook.OlRecurrenceType.olRecursWeekly;
            reccurence.NoEndDate = true;
            reccurence.Interval = 1; // recurs every week
            // Starts from Friday only; if Friday is not scheduled the bit is cleared to zero
            // before the other days are ORed in, e.g. Monday and Wednesday give exactly olMonday |
            // olWednesday.
            Outlook.OlDaysOfWeek oldays = Outlook.OlDaysOfWeek.olFriday;


            if ((schedule.DaysToBuild & ScheduleDays.Friday) == ScheduleDays.Friday)
                oldays = Outlook.OlDaysOfWeek.olFriday;
            else
                oldays = oldays & ~Outlook.OlDaysOfWeek.olFriday;

            if ((schedule.DaysToBuild & ScheduleDays.Monday) == ScheduleDays.Monday)
                oldays = oldays | Outlook.OlDaysOfWeek.olMonday;
            if ((schedule.DaysToBuild & ScheduleDays.Saturday) == ScheduleDays.Saturday)
                oldays = oldays | Outlook.OlDaysOfWeek.olSaturday;
            if ((schedule.DaysToBuild & ScheduleDays.Sunday) == ScheduleDays.Sunday)
                oldays = oldays | Outlook.OlDaysOfWeek.olSunday;
            if ((schedule.DaysToBuild & ScheduleDays.Thursday) == ScheduleDays.Thursday)
                oldays = oldays | Outlook.OlDaysOfWeek.olThursday;
            if ((schedule.DaysToBuild & ScheduleDays.Tuesday) == ScheduleDays.Tuesday)
                oldays = oldays | Outlook.OlDaysOfWeek.olTuesday;
            if ((schedule.DaysToBuild & ScheduleDays.Wednesday) == ScheduleDays.Wednesday)
                oldays = oldays | Outlook.OlDaysOfWeek.olWednesday;



            reccurence.DayOfWeekMask = oldays;



            // StartTime is taken as seconds after midnight today, e.g. 10800 gives 03:00.
            DateTime d = DateTime.Now.Date;

            reccurence.StartTime = d.AddSeconds(schedule.StartTime);
            reccurence.EndTime = reccurence.StartTime.AddMinutes(30);
            // The pattern begins now, not at the start of the definition's history.
            reccurence.PatternStartDate = DateTime.Now;
        }



        #endregion

        /// <summary>
        /// Produces the shape DeserializeAction reads: a null definition name is written as empty,
        /// and each status key is written as its enum name.
        /// </summary>
        public System.Xml.Linq.XNode SerializeAction()
        {
            return new XElement("SynchronizeBuildAction",
                new XAttribute("buildDefinitionName", (this.BuildDefinitionName == null ? "" : this.BuildDefinitionName)),
                new XElement("CategoriesByStatus",
                    from pair in this.CategoryByStatus
                    select new XElement("Status", new XAttribute("name", pair.Key.ToString()), new XAttribute("value", pair.Value.ToString()))
                )
                );
        }
    }

}
