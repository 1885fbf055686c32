/*
 * Profile subtype holding a WMI ManagementObject, serialized with a "Profile" root; both
 * constructors set versionRequired to false.
 */
using System.Management;
using System.Xml.Serialization;

namespace SylaVex.DatabaseObjects
{
    [XmlRoot("Profile")]
    public class  WMIProfile : Profile
    {
        public WMIProfile()
        {
            WMIObj = new ManagementObject();
            versionRequired = false;
        }
        public WMIProfile(Profile p)
        {
            base.Clone(p);
            WMIObj = new ManagementObject();
            versionRequired = false;
        }

        public void Clone(WMIProfile o)
        {
            // With a null o, WMIObj and Id come from a freshly built WMIProfile; otherwise WMIObj
            // is shared by reference with o.
            WMIProfile p = o ?? new WMIProfile();

            base.Clone(o);
            WMIObj = p.WMIObj;
            Id = p.Id;
        }

        public ManagementObject WMIObj { get; set; }
    }
}
