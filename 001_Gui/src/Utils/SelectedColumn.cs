namespace Gui.Utils
{
    /// <summary>
    /// A column that a list can show: its header title (the name that the systems' and job items'
    /// setColumn sorts by), its name (the one that a log's setColumn sorts by), the property of the
    /// row that it shows, and whether it is shown.
    /// </summary>
    public class SelectedColumn
    {
        public string Title { get; set; }
        public string Name { get; set; }
        public string PropertyName { get; set; }
        public bool Display { get; set; }

        public SelectedColumn(string title, string propertyName, bool display = true)
        {
            Title = title;
            Name = propertyName;
            PropertyName = propertyName;
            Display = display;
        }

        /// <summary>
        /// The columns of the systems' list (rows of Platform).
        /// </summary>
        public static SelectedColumn[] PlatformsColumns
        {
            get
            {
                return new[]
                {
                    new SelectedColumn("Connection status", "ConnectionStatusForColumn"),
                    new SelectedColumn("UUID", "UUID"),
                    new SelectedColumn("Intel AMT FQDN", "AMTFQDN"),
                    new SelectedColumn("Intel AMT IPv4", "AMTIPv4"),
                    new SelectedColumn("Status", "PlatformStatus"),
                    new SelectedColumn("Last Action", "ConfigStatus", false),
                    new SelectedColumn("Version", "Version"),
                    new SelectedColumn("Sku", "SKU", false),
                    new SelectedColumn("Profile", "ProfileName"),
                    new SelectedColumn("Active Directory OU", "OrganizationalUnit", false),
                    new SelectedColumn("Last Connection Time", "LastConnection", false),
                    new SelectedColumn("Last Configuration Time", "LastConfigureTime"),
                    new SelectedColumn("Managed State", "ManagedState", false),
                    new SelectedColumn("Host FQDN Mismatch", "HostMismatch", false)
                };
            }
        }

        /// <summary>
        /// The columns of the collections' list (rows of PlatformCollectionView).
        /// </summary>
        public static SelectedColumn[] PlatformsCollectionColumns
        {
            get
            {
                return new[]
                {
                    new SelectedColumn("Name", "Name"),
                    new SelectedColumn("Total", "Total"),
                    new SelectedColumn("Configured", "Configured"),
                    new SelectedColumn("Unconfigured", "Unconfigured"),
                    new SelectedColumn("Alive", "Alive"),
                    new SelectedColumn("Lost", "Lost"),
                    new SelectedColumn("Last Operation Failed", "LastOperationFailed"),
                    new SelectedColumn("Last Operation Succeeded", "LastOperationSucceeded", false),
                    new SelectedColumn("In Operation", "InOperation", false),
                    new SelectedColumn("Unmanaged", "Unmanaged"),
                    new SelectedColumn("Host FQDN Mismatch", "HostMismatch")
                };
            }
        }

        /// <summary>
        /// The columns of the jobs' list (rows of Job).
        /// </summary>
        public static SelectedColumn[] JobColumns
        {
            get
            {
                return new[]
                {
                    new SelectedColumn("Name", "Name"),
                    new SelectedColumn("Description", "Description"),
                    new SelectedColumn("Status", "StateString"),
                    new SelectedColumn("Operation", "op"),
                    new SelectedColumn("Start Time", "startTime"),
                    new SelectedColumn("Systems", "AllSystemsCount"),
                    new SelectedColumn("Succeeded", "SuccessCount"),
                    new SelectedColumn("Failed", "FailCount"),
                    new SelectedColumn("In Progress", "InProgressCount")
                };
            }
        }

        /// <summary>
        /// The columns of a job's systems (rows of JobItem).
        /// </summary>
        public static SelectedColumn[] JobItemColumns
        {
            get
            {
                return new[]
                {
                    new SelectedColumn("UUID", "UUID"),
                    new SelectedColumn("Intel AMT FQDN", "FQDN"),
                    new SelectedColumn("Status", "stateString")
                };
            }
        }

        /// <summary>
        /// The columns of one system's log (rows of LogItem).
        /// </summary>
        public static SelectedColumn[] LogSpecificPlatformColumns
        {
            get
            {
                return new[]
                {
                    new SelectedColumn("Severity", "SeverityTextPlus") { Name = "SEVERITY" },
                    new SelectedColumn("Date and Time", "OperationTimeTextPlus") { Name = "DATE_AND_TIME" },
                    new SelectedColumn("Operation", "OperationText") { Name = "OPERATION" },
                    new SelectedColumn("Originator Server", "OriginatorServer") { Name = "ORIGINATOR_SERVER" },
                    new SelectedColumn("Description", "Description")
                };
            }
        }
    }
}
