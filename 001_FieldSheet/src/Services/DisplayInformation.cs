/*
 * Holds DPI, width and height as shared static values that any code can set or read.
 */
using FieldSheet.Models;
using FieldSheet.Utilities;

namespace FieldSheet.Services
{
    public static class DisplayInformation
    {
        public static int Dpi { get; set; }
        public static int Width { get; set; }
        public static int Height { get; set; }
    }
}
