using System.Collections.Generic;

namespace Gui.Utils
{
    /// <summary>
    /// The kinds of value that a searchable field holds.
    /// </summary>
    public enum FieldType
    {
        FIELDTYPE_TEXT,
        FIELDTYPE_DATETIME,
        FIELDTYPE_SELECTION
    }

    /// <summary>
    /// A field that the search panel can search on: its name, its type, and for a selection the
    /// values to choose from.
    /// </summary>
    public class FieldItem
    {
        public FieldItem(FieldType type, string name)
        {
            Type = type;
            Name = name;
            PossibleValues = new List<string>();
        }

        public FieldType Type { get; private set; }

        public string Name { get; private set; }

        public List<string> PossibleValues { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
