using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Ixrolia.Xamarin.Utilities
{
    /// <summary>
    /// Text helpers shared by the apps: exception trees for error messages and diagnostics.
    /// </summary>
    public static class Formatters
    {
        /// <summary>
        /// Formats an exception with all its inner exceptions (every branch of an
        /// AggregateException), one "Type: Message" line per exception indented by depth, then
        /// the stack traces. The messages come first, so the first lines of the text say what
        /// went wrong.
        /// </summary>
        public static string FormatExceptionTree(this Exception ex)
        {
            if (ex == null)
            {
                return "";
            }
            var exceptions = new List<Exception>();
            var messages = new StringBuilder();
            AppendExceptionMessages(ex, 0, messages, exceptions);

            foreach (var exception in exceptions.Where(e => !string.IsNullOrEmpty(e.StackTrace)))
            {
                messages.AppendLine();
                messages.AppendLine($"{exception.GetType().FullName} stack trace:");
                messages.AppendLine(exception.StackTrace);
            }
            return messages.ToString().TrimEnd();
        }

        static void AppendExceptionMessages(Exception ex, int depth, StringBuilder messages, List<Exception> exceptions)
        {
            exceptions.Add(ex);
            messages.AppendLine($"{new string(' ', depth * 2)}{ex.GetType().FullName}: {ex.Message}");

            var innerExceptions = ex is AggregateException aggregateException
                ? (IEnumerable<Exception>)aggregateException.InnerExceptions
                : new[] { ex.InnerException };
            foreach (var innerException in innerExceptions.Where(e => e != null))
            {
                AppendExceptionMessages(innerException, depth + 1, messages, exceptions);
            }
        }

        /// <summary>
        /// Hands the message to the running app's diagnostics (IIxroliaApp); without one it goes
        /// to the debug output.
        /// </summary>
        public static void WriteDiagnosticMessage(string message)
        {
            if (Application.Current is IIxroliaApp ixroliaApp)
            {
                ixroliaApp.WriteDiagnosticMessage(message);
            }
            else
            {
                System.Diagnostics.Debug.WriteLine(message);
            }
        }

        /// <summary>
        /// Returns the first numberOfLines lines of the text; "..." is added on a line of its own
        /// when lines were cut off and addEllipsesIfTruncated is set.
        /// </summary>
        public static string GetFirstLines(this string text, int numberOfLines, bool addEllipsesIfTruncated)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var lines = text.Split('\n');
            if (lines.Length <= numberOfLines)
            {
                return text;
            }
            var firstLines = string.Join("\n", lines.Take(numberOfLines));
            return addEllipsesIfTruncated ? firstLines + "\n..." : firstLines;
        }
    }
}
