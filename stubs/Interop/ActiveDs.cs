// Stand-in: the declaration of the Windows ADSI interface IADsADSystemInfo (activeds.tlb) as COM
// interop, for Database.LoadNetworkInformation. Outside code of Windows; the getters before
// DomainDNSName are declared only to keep the interface's order.
using System.Runtime.InteropServices;

namespace ActiveDs
{
    [ComImport, Guid("5bb11929-afd1-11d2-9cb9-0000f87a369e"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ADSystemInfo
    {
        string UserName { get; }
        string ComputerName { get; }
        string SiteName { get; }
        string DomainShortName { get; }
        string DomainDNSName { get; }
    }
}
