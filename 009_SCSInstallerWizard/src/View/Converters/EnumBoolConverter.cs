using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

namespace SCSInstallerWizard.View.Converters
{
    // used to transform basict bool values to related enum values, in cases when a binding of 2 radio buttons is needed for example

    internal class EnumBoolConverter : IValueConverter
    {
            public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                String checkValue = parameter as String;

                if (checkValue == null)
                    throw new InvalidOperationException("Parameter must be string");

                // value.GetType() means a null value throws before this check runs.
                if (!Enum.IsDefined(value.GetType(), value))
                    throw new InvalidOperationException("Value must be from enum type");

                // The parameter names an enum member. Enum.Parse is case-sensitive here and throws
                // for a name the value's enum type does not define.
                return Enum.Parse(value.GetType(), checkValue).Equals(value);
            }

            public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                Boolean useValue = (Boolean)value;
                // An unchecked button returns the current Program.Cmd rather than a parsed member.
                if (!useValue)
                    return Program.Cmd;
                return Enum.Parse(targetType, parameter.ToString());
            }
    }
}
