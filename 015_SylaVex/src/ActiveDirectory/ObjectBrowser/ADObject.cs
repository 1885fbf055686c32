/*
 * Value type for one picked directory object; ADPicker stores the selection's ADsPath in UPN.
 */
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace ActiveDirectory.ObjectBrowser
{
    public struct ADObject
    {
        public string ClassName { set; get; }
        public string Name { set; get; }
        public string UPN { get; set; }
    }
}
