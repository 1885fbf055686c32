/*
 * Declares what a profile editor offers: running its application, listing solution plugins, and
 * editing a profile chosen by solution GUID or passed in as XML, owned by a given window handle.
 */
using ProfileEditorCommons;
using ProfileEditorDLL.Models;
using System;
using System.Collections.Generic;
using System.Xml;

namespace ProfileEditorDLL
{
    public interface IProfileEditor
    {
        void ApplicationRun();
        ICollection<SolutionPlugin> EnumerateSolutions();
        XmlDocument EditProfile(Guid solutionGuid, IntPtr ownerHandle);
        XmlDocument EditProfile(XmlDocument profile, IntPtr ownerHandle);
    }
}
