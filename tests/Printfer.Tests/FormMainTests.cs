/*
 * Drives FormMain through its private controls and handler by reflection. It checks that the
 * Format button writes the selected formatter's result to the output box, and that row validation
 * sets or clears each row's ErrorText.
 */
using System.Reflection;
using System.Windows.Forms;
using Printfer.Properties;
using Xunit;

namespace Printfer.Tests {
    public class FormMainTests {
        /// <summary>
        /// Reads a private instance field by name and casts it, so a renamed field or changed
        /// control type makes the test throw.
        /// </summary>
        private static T Field<T>(FormMain form, string name) {
            return (T) typeof(FormMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void FormatButtonFormatsTheRowsWithTheSelectedDotNetFormatter() {
            using (var form = new FormMain()) {
                // Showing the form raises its Load event before any control is read.
                form.Show();
                var combo = Field<ComboBox>(form, "comboBoxFormatter");
                Assert.Equal(2, combo.Items.Count);
                Assert.IsType<DotNetFormatter>(combo.SelectedItem);
                Assert.IsType<CLanguagePrintfFormatter>(combo.Items[1]);

                Field<TextBox>(form, "textBoxFormat").Text = "{0} and {1}";
                var grid = Field<DataGridView>(form, "dataGridViewArgs");
                // Each row holds a type name and the text of a value, so {0} and {1} receive 42
                // and x.
                _ = grid.Rows.Add("int", "42");
                _ = grid.Rows.Add("string", "x");
                Field<Button>(form, "buttonFormat").PerformClick();

                Assert.Equal("42 and x", Field<TextBox>(form, "textBoxOutput").Text);
            }
        }

        [Fact]
        public void RowValidatingMarksBadRowsAndClearsGoodOnes() {
            using (var form = new FormMain()) {
                var grid = Field<DataGridView>(form, "dataGridViewArgs");
                _ = grid.Rows.Add("int", "x");
                _ = grid.Rows.Add(null, "1");
                _ = grid.Rows.Add("int", "1");
                // A stale error on a valid row proves that validation clears ErrorText rather than
                // only never setting it.
                grid.Rows[2].ErrorText = "left from an earlier check";

                // The private handler is called directly for each row, with column 0 and that
                // row's index as the event arguments.
                var validating = typeof(FormMain).GetMethod("dataGridViewArgs_RowValidating", BindingFlags.NonPublic | BindingFlags.Instance);
                // The last row is the grid's new row, which is left alone.
                for (var i = 0; i < grid.Rows.Count; i++) {
                    _ = validating.Invoke(form, new object[] {grid, new DataGridViewCellCancelEventArgs(0, i)});
                }

                Assert.Equal(Resources.ErrorMessageInvalidArgumentValue, grid.Rows[0].ErrorText);
                Assert.Equal(Resources.ErrorMessageArgumentTypeUnspecified, grid.Rows[1].ErrorText);
                Assert.Equal("", grid.Rows[2].ErrorText);
                // Three added rows plus the grid's new row make four, and the new row must keep an
                // empty ErrorText.
                Assert.True(grid.Rows[3].IsNewRow);
                Assert.Equal("", grid.Rows[3].ErrorText);
            }
        }
    }
}
