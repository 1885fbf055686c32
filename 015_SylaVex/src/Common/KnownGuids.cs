using System;

namespace SylaVex.Common
{
    /// <summary>
    /// Contains a list of Plugin Guids.
    /// </summary>
    public static class KnownGuids
    {
        /// <summary>
        /// Intel Active Management Technology Guid
        /// </summary>
        public static readonly Guid AMT = new Guid("a5e80b51-5429-4904-b412-589470884e97");

        /// <summary>
        /// Solid State Drive Pro Guid
        /// </summary>
        public static readonly Guid SSDPro = new Guid("0b93a9cb-64b1-43ed-bc33-e5b0b8692694");

        /// <summary>
        /// Wireless Display (WiDock) Guid
        /// </summary>
        public static readonly Guid WiDock = new Guid("cd9d775d-b0c7-4cbd-840f-fa4eebca9d2a");

        /// <summary>
        /// Framework Module Sample Guid
        /// </summary>
        public static readonly Guid FrameworkModuleSample = new Guid("4ef00fea-5ce9-44be-9faa-63117ad2b0f2");
    }
}
