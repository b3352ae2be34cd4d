/*
 * Attaches the input behaviors to bare Xamarin.Forms controls on the off-device platform, sets
 * Text in code and checks what the behavior leaves in the control. The constructor's
 * TestPlatform.Init has to run before any control is created.
 */
using System.Globalization;
using Ixrolia.Xamarin.Behaviors;
using Xamarin.Forms;
using Xunit;

namespace FieldSheet.Tests.IxroliaXamarin
{
    /// <summary>
    /// Comments and custom fields are stored in columns of fixed size: the input behaviors keep
    /// what the user types within them.
    /// </summary>
    public class BehaviorTests
    {
        public BehaviorTests()
        {
            TestPlatform.Init();
        }

        [Fact]
        public void LengthValidatorsCutTextToMaxLength()
        {
            var editor = new Editor();
            editor.Behaviors.Add(new EditorLengthValidator { MaxLength = 5 });
            var entry = new Entry();
            entry.Behaviors.Add(new EntryLengthValidator { MaxLength = 3 });

            // Setting Text in code is enough to trigger the behaviors; no renderer or typing is
            // involved.
            editor.Text = "abcdefgh";
            entry.Text = "abcdefgh";

            Assert.Equal("abcde", editor.Text);
            Assert.Equal("abc", entry.Text);
        }

        [Fact]
        public void NumericEntryRejectsNumbersBeyondPrecisionAndScale()
        {
            // Fixed to the invariant culture so '.' is the decimal separator whatever the
            // machine's culture.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var entry = new Entry();
            entry.Behaviors.Add(new EntryNumericPrecisionAndScaleBehavior { DataTypePrecision = 5, DataTypeScale = 2 });

            entry.Text = "-123.45";
            Assert.Equal("-123.45", entry.Text);

            // Precision 5 with scale 2 leaves three integer digits: "1234.5" has four, "12.345"
            // has three decimals, and the last two are not numbers. Each is refused, and the
            // previously accepted text stays.
            foreach (var rejected in new[] { "1234.5", "12.345", "12a", "1.2.3" })
            {
                entry.Text = rejected;
                Assert.Equal("-123.45", entry.Text);
            }
        }
    }
}
