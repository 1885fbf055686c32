/*
 * Describes a stored profile by id, name, description, target solution and XML. For grouping,
 * Group is the target solution's title and Value is the profile name.
 */
using ProfileEditorCommons;
using SylaVex.Common;

namespace SylaVex.DatabaseObjects
{
    public class ProfileMetadata : Groupable<string, string>
    {
        public uint? InstanceId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ProfileEditorCommons.SolutionFramework TargetSolution { get; set; }
        public virtual string Xml { get; set; }

        public override string Group { get { return TargetSolution.Title; } }
        public override string Value { get { return Name; } }
    }
}
