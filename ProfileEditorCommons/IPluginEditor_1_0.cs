using System;
using System.Drawing;
using System.Xml;

namespace ProfileEditorCommons
{
    /// <summary>
    /// What a solution's plug-in offers the profile editor (version 1.0 of the contract): the editor
    /// and summary views of a profile of its solution, and the profile's XML.
    /// </summary>
    public interface IPluginEditor_1_0
    {
        SolutionFramework Solution { get; }

        Version GetVersion();

        Icon GetIcon();

        void Init();

        void Deinit();

        /// <summary>
        /// Starts a new, empty profile.
        /// </summary>
        void ClearProfile();

        PluginView GetProfileEditor();

        PluginView GetSummaryViewer();

        void SetProfile(XmlDocument profile);

        /// <summary>
        /// Throws InvalidProfileException when the profile being edited is not valid.
        /// </summary>
        void ValidateProfile();

        XmlDocument GetProfile();

        string GetInfo();

        Uri GetHelp();

        bool IsProfileChanged { get; }
    }
}
