/*
 * Uses a really thrown exception and checks the layout of FormatExceptionTree: one line per
 * exception, indented two spaces per nesting level, the aggregate's inner exceptions in their
 * order, and stack trace text only after all the messages.
 */
using System;
using Ixrolia.Xamarin.Utilities;
using Xunit;

namespace FieldSheet.Tests.IxroliaXamarin
{
    /// <summary>
    /// Failed calls are shown and stored as the exception tree: every nested cause must be in it,
    /// messages first.
    /// </summary>
    public class FormattersTests
    {
        [Fact]
        public void ExceptionTreeListsEveryNestedCauseBeforeStackTraces()
        {
            Exception thrown;
            // The exception is thrown rather than only constructed, so it carries a stack trace
            // for the tree to include.
            try
            {
                throw new AggregateException("upload failed",
                    new InvalidOperationException("work order 17", new TimeoutException("no answer")),
                    new ArgumentException("bad quantity"));
            }
            catch (Exception ex)
            {
                thrown = ex;
            }

            // The first four lines are the message tree. The fifth is not checked, and the sixth
            // must hold the stack trace heading.
            var lines = thrown.FormatExceptionTree().Split('\n');

            Assert.StartsWith("System.AggregateException: upload failed", lines[0]);
            Assert.Equal("  System.InvalidOperationException: work order 17", lines[1].TrimEnd());
            Assert.Equal("    System.TimeoutException: no answer", lines[2].TrimEnd());
            Assert.Equal("  System.ArgumentException: bad quantity", lines[3].TrimEnd());
            Assert.Contains("stack trace:", lines[5]);
        }
    }
}
