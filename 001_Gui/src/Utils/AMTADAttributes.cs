using System.Collections.Generic;
using System.Collections;

namespace Gui.Utils
{
    /// <summary>
    ///  Class that hold the list of attributes that are requested from the Active Directory when 
    ///  searching for AMT Objects
    /// </summary>
    public class AMTADAttributes : IEnumerable<string>
    {
        /// <summary>
        /// List of attribute that need to be requested from the ActiveDirectory
        /// </summary>
        private List<string> _defaultAttributes = new List<string> { 
                                                                "objectClass", 
                                                                "objectCategory", 	  
                                                                "sAMAccountName",
                                                                "msNPAllowDialin",
                                                                "dNSHostName",
                                                                "userPrincipalName",
                                                                "intelManagementEngineVersion",
                                                                "intelManagementEnginePlatformUUID",
                                                                "msDS-SupportedEncryptionTypes"
                                                                };

        /// <summary>
        /// Return the attributes in the list
        /// </summary>
        public IEnumerator<string> GetEnumerator() {
            // Yields the attribute names in the order they are declared. Nothing in this class
            // changes the list after construction, so the enumerator is never invalidated by a
            // modification while a caller iterates.
            return _defaultAttributes.GetEnumerator();
        }

        /// <summary>
        /// IEnumerable&lt;string&gt; requires this non-generic member. It is explicit so that
        /// foreach on the class type binds to the typed overload above.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() {
            // Returns the same list's enumerator, so both views yield identical names.
            return _defaultAttributes.GetEnumerator();
        }
    }
}
