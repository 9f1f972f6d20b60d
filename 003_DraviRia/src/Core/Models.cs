/*
 * Plain data shapes for web-service answers and list pages. None of them has behaviour, so any
 * check on their values happens where they are used.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Core
{
    /// <summary>A name/value setting the web service hands out (GETAPPVERSION, GETANALYTICSSTATUSES, GETBENEFITURL).</summary>
    public class MobileSParams
    {
        /// <summary>
        /// Both halves are strings: a caller finds a setting by SParamName and converts SParamValue
        /// itself.
        /// </summary>
        public string SParamName { get; set; }
        public string SParamValue { get; set; }
    }

    public class MobileUPCStatus
    {
        public int UPCStatus { get; set; }
    }

    public class MobileBroadcastMessage
    {
        public string MessageID { get; set; }
        public string Message { get; set; }
        public string Tag { get; set; }
        /// <summary>
        /// MessageDate stays a string, and nothing here parses it.
        /// </summary>
        public string MessageDate { get; set; }
    }

    /// <summary>Release notes: GroupList holds one group of lines per DetailGroup.</summary>
    public class MobileReleaseNote
    {
        public List<MobileReleaseGroupNotes> GroupList { get; set; }
    }

    public class MobileReleaseGroupNotes
    {
        public int DetailGroup { get; set; }
        public List<MobileReleaseNoteGroupDetails> GroupDetails { get; set; }
        /// <summary>
        /// Details is an ObservableCollection, so a list bound to it updates when rows are added or
        /// removed. GroupDetails is a plain List and gives no such notice.
        /// </summary>
        public ObservableCollection<MobileReleaseNoteGroupDetails> Details { get; set; }
        public string Title { get; set; }
        public string VersionImage { get; set; }
    }

    public class MobileReleaseNoteGroupDetails
    {
        public string DetailsDescription { get; set; }
    }

    /// <summary>A group of resource links, in the order SortOrder gives.</summary>
    public class MobileGroupResourceLinkModel
    {
        /// <summary>
        /// SortOrder only carries the order; neither this type nor ResourceLinksModel sorts
        /// anything itself.
        /// </summary>
        public int SortOrder { get; set; }
        public string Description { get; set; }
        public List<ResourceLinksModel> ResourceLinks { get; set; }
    }

    public class ResourceLinksModel
    {
        public int SortOrder { get; set; }
        public string Description { get; set; }
        public string Link { get; set; }
    }

    public class MobileAppointment
    {
        public string ClientName { get; set; }
        public string AppointmentTime { get; set; }
        public string AppointmentModeDescription { get; set; }
        public string DocsToBring { get; set; }
        /// <summary>Whether the page shows what to bring (Configuration.DisableAppointmentsWhatToBringInfo).</summary>
        public bool EnableWhatToBrindDocsInfo { get; set; }
    }

    public class MobileAllAccounts
    {
    }

    public class WCCModel
    {
    }
}
