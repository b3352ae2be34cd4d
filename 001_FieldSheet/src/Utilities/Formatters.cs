/*
 * Builds display strings for employees, plus input placeholders for numbers of a given precision
 * and scale.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;

namespace FieldSheet.Utilities
{
    public static class Formatters
    {
        /// <summary>
        /// Produces 'Last, First', adding ' Middle' only when the middle name is not blank, so a
        /// blank middle name leaves no trailing space.
        /// </summary>
        public static string FormatEmployeeName(ActualEmployee actualEmployee)
        {
            return string.Format("{0}, {1}{2}", actualEmployee.LastName, actualEmployee.FirstName,
                string.IsNullOrWhiteSpace(actualEmployee.MiddleName) ? "" : " " + actualEmployee.MiddleName);
        } // public static string FormatEmployeeName(ActualEmployee actualEmployee)

        /// <summary>
        /// A null employee yields an empty string. Otherwise it yields the formatted name, the
        /// app's field separator and the employee number, joined by single spaces.
        /// </summary>
        public static string FormatEmployeeDefaultPayInfoEmployeeNameAndNumber(ActualEmployee actualEmployee)
        {
            if (actualEmployee == null)
            {
                return "";
            }

            return string.Format("{0} {1} {2}", FormatEmployeeName(actualEmployee), FieldSheetApp.FieldSeparator,
                actualEmployee.Number);
        } // public static string FormatEmployeeDefaultPayInfoEmployeeNameAndNumber(ActualEmployee actualEmployee)

        /// <summary>
        /// Precision counts all digits and scale counts those after the point, so precision 5 with
        /// scale 2 gives '999.99' and scale 0 gives '99999' with no point. Scale must not exceed
        /// precision, because the unsigned difference would wrap.
        /// </summary>
        public static string GeneratePlaceholder(uint dataTypePrecision, uint dataTypeScale, char placeholderChar = '9')
        {
            return string.Format("{0}{1}{2}",
                new string(placeholderChar, (int)(dataTypePrecision - dataTypeScale)),
                dataTypeScale > 0 ? "." : "",
                new string(placeholderChar, (int)dataTypeScale));
        } // public static string GeneratePlaceholder(uint dataTypePrecision, uint dataTypeScale, char placeholderChar = '9')
    } // public static class Formatters
} // namespace FieldSheet.Utilities
