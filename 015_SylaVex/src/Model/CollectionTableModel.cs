/*
 * Reads, creates, updates and deletes platform collection definitions, each a name plus an SQL
 * filter string, held as instances of a WMI class through WMIManager.SystemsMe. Reading turns
 * every instance into a PlatformFilter in the caller's list. Create, update and delete first run
 * an enumeration through CheckConnectionAndCount and return false when it reports a negative
 * result. WMI exceptions in those three are passed to a status manager's HandleExcpetion, which
 * fills in the error text. SortDirection is a separate helper that returns an ORDER BY suffix.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

using System.Management;

using SylaVex.Controls;
using SylaVex.DatabaseObjects;
using SylaVex.Common;
using SylaVex.Common.WMIConstants;
using ScsStrings.Properties;
namespace SylaVex.Model
{
    /// <summary>
    /// Class that manages the platform collection definitions stored through WMI
    /// </summary>
    class CollectionTableModel
    {
        /// <summary>
        /// Both values are passed as the last integer argument of GetEnumeration: one when reading
        /// the full collection, the other for the connection and count check.
        /// </summary>
        private const int GET_COLLECTION = 8;
        private const int CHECK_ELEMENT = 10;

        public static bool GetCollectionsDefinitions(CollectionType type, ref ArrayList filters, out string error)
        {
            error = string.Empty;
            try
            {
                int res;
                ManagementObjectCollection collection =
                    WMIManager.SystemsMe.GetEnumeration(WMISCSClassesConstants.PLATFORM_COLLECTION_CLASS,
                    out res, null, null, GET_COLLECTION,
                    out error);
                // The list is cleared before the null check, so a failed enumeration leaves it
                // empty and returns false. An exception while reading properties also returns
                // false, possibly with a partly filled list.
                filters.Clear();
                if (collection == null) return false;

                foreach (ManagementObject obj in collection)
                {
                    Filter filter = new PlatformFilter();
                    
                    string sql = (string)obj[WMICollectionConstants.SQL_STRING];
                    // Stored SQL is upper-cased with the invariant culture on every read, so code
                    // comparing SQLFilter sees one case whatever case it was saved in.
                    sql = sql.ToUpper(CultureInfo.InvariantCulture);//ensure correct case for matching
                    filter.SQLFilter = sql;
                    filter.WMIID = (string)obj[WMICollectionConstants.INSTANCE_ID];
                    filter.Name = (string)obj[WMICollectionConstants.NAME];
                    filters.Add(filter);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Convenience function to provide error check
        /// </summary>
        /// <returns>-1 if it is down, positive value for the query if it is OK</returns>
        private static int CheckConnectionAndCount(out string error)
        {
            int res;
            WMIManager.SystemsMe.GetEnumeration(WMISCSClassesConstants.PLATFORM_COLLECTION_CLASS,
                     out res, null, null, CHECK_ELEMENT, out error);
            // The returned enumeration is discarded. Only the status or count in res reaches the
            // callers, which treat any negative value as a lost connection.
            return res;
        }
        public static bool CreateCollection(CollectionType type, string name, string SQLFilter, 
            out string error, out string id)
        {
            error = id = "";
            try
            {
                if (CheckConnectionAndCount(out error) < 0) return false;
                ManagementObject newCollection = new ManagementObject();
                newCollection = WMIManager.SystemsMe.GetObjectClass(WMISCSClassesConstants.PLATFORM_COLLECTION_CLASS).CreateInstance();

                // The id written here is the string form of Int32.MaxValue. The id handed back to
                // the caller is not taken from this object; it is looked up by name afterwards.
                newCollection[WMICollectionConstants.INSTANCE_ID] = Int32.MaxValue.ToString(CultureInfo.InvariantCulture);
                newCollection[WMICollectionConstants.NAME] = name;
                newCollection[WMICollectionConstants.SQL_STRING] = SQLFilter;

                if (!WMIManager.SystemsMe.Put(newCollection,true,out error)) return false;
                ArrayList filters = new ArrayList();
                
                // After the Put, the definitions are re-read, and the first PlatformFilter whose
                // Name equals name supplies id. With duplicate names, that is whichever comes
                // first in enumeration order. If type is not PLATFORM or no name matches, the
                // method returns false even though the instance was written.
                if (GetCollectionsDefinitions(type, ref filters, out error))
                    foreach (object o in filters)
                        if (type == CollectionType.PLATFORM && o.GetType() == typeof(PlatformFilter))
                            if (((Filter)o).Name == name)
                            {
                                id = ((Filter)o).WMIID;
                                return true;
                            }
            }
            catch (Exception che)
            {
                bool isNewAuthenticationRequired;
                WMIManager.EditorMeForStatus.HandleExcpetion(che, ref error, out isNewAuthenticationRequired);
                return false;
            }

            return false;
        }
        public static bool UpdateCollection(CollectionType type, string name,
                string SQLFilter, string id, out string error)
        {
            error = string.Empty;
            try
            {
                if (CheckConnectionAndCount(out error) < 0) return false;
                ManagementObject modifiedCollection = WMIManager.SystemsMe.GetObject(WMISCSClassesConstants.PLATFORM_COLLECTION_CLASS, id, out error);

                if (modifiedCollection != null)
                {
                    modifiedCollection[WMICollectionConstants.NAME] = name;
                    modifiedCollection[WMICollectionConstants.INSTANCE_ID] = id;
                    modifiedCollection[WMICollectionConstants.SQL_STRING] = SQLFilter;
                    // SQLFilter is saved as given, not upper-cased; GetCollectionsDefinitions
                    // applies the case change when it reads the value back.
                    return WMIManager.SystemsMe.Put(modifiedCollection, false, out error);
                }
                return false;
            }
            catch (Exception che)
            {
                bool isNewAuthenticationRequired;
                WMIManager.EditorMeForStatus.HandleExcpetion(che, ref error, out isNewAuthenticationRequired);
                return false;
            }

        }
        public static bool DeleteCollection(CollectionType type, string id, out string message)
        {
            message = string.Empty;
            try
            {
                if (CheckConnectionAndCount(out message) < 0) return false;
                ManagementObject objecttodelete =
                    WMIManager.SystemsMe.GetObject(WMISCSClassesConstants.PLATFORM_COLLECTION_CLASS, id, out message);
                // A null lookup result gets a localised failure message, which replaces whatever
                // GetObject put in message.
                if (objecttodelete != null) objecttodelete.Delete();
                else
                {
                    message = Localised.FAILED_COLLECTION_DELETE;
                    return false;
                }
            }
            catch (Exception che)
            {
                bool isNewAuthenticationRequired;
                WMIManager.SystemsMeForStatus.HandleExcpetion(che, ref message, out isNewAuthenticationRequired);
                return false;
            }
            return true;
        }

        public static string SortDirection(System.Windows.Forms.SortOrder order)
        {
            // The leading space lets the result follow a column name directly; for example, NAME
            // with Ascending gives "NAME ASC". Any other order gives an empty string.
            if (order == SortOrder.Ascending) return " ASC";
            else if (order == SortOrder.Descending) return " DESC";
            return "";
        }
    }
}
