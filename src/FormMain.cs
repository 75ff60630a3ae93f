/*
 * Main window: the user picks a formatter, types a format string and fills a grid with arguments,
 * each given as a type name and a value text. Each type name is looked up in s_typeMap, and the
 * value text is converted with that type's public static Parse(string) if one exists. Row
 * validation runs this conversion to mark bad rows, and the Format button runs it again before
 * passing the object array to the selected IFormatter. The window's context menu opens the about
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Printfer.Properties;

namespace Printfer {
    public class FormMain : Form {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxFormatter;
        private System.Windows.Forms.TextBox textBoxFormat;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.DataGridView dataGridViewArgs;
        private System.Windows.Forms.Button buttonFormat;
        private System.Windows.Forms.TextBox textBoxOutput;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnValue;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripMain;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// comboBoxFormatter shows each item's DisplayName property, and the ColumnType item
        /// strings must match the keys of s_typeMap.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.textBoxFormat = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxFormatter = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.dataGridViewArgs = new System.Windows.Forms.DataGridView();
            this.ColumnType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonFormat = new System.Windows.Forms.Button();
            this.textBoxOutput = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.contextMenuStripMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewArgs)).BeginInit();
            this.contextMenuStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.textBoxFormat);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.comboBoxFormatter);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            // 
            // textBoxFormat
            // 
            resources.ApplyResources(this.textBoxFormat, "textBoxFormat");
            this.textBoxFormat.Name = "textBoxFormat";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxFormatter
            // 
            resources.ApplyResources(this.comboBoxFormatter, "comboBoxFormatter");
            this.comboBoxFormatter.DisplayMember = "DisplayName";
            this.comboBoxFormatter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFormatter.FormattingEnabled = true;
            this.comboBoxFormatter.Name = "comboBoxFormatter";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.dataGridViewArgs);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.buttonFormat);
            this.splitContainer2.Panel2.Controls.Add(this.textBoxOutput);
            this.splitContainer2.Panel2.Controls.Add(this.label3);
            // 
            // dataGridViewArgs
            // 
            this.dataGridViewArgs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewArgs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewArgs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnType,
            this.ColumnValue});
            resources.ApplyResources(this.dataGridViewArgs, "dataGridViewArgs");
            this.dataGridViewArgs.Name = "dataGridViewArgs";
            this.dataGridViewArgs.RowTemplate.Height = 21;
            this.dataGridViewArgs.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewArgs_RowValidating);
            // 
            // ColumnType
            // 
            resources.ApplyResources(this.ColumnType, "ColumnType");
            this.ColumnType.Items.AddRange(new object[] {
            "bool",
            "byte",
            "sbyte",
            "char",
            "decimal",
            "double",
            "float",
            "int",
            "uint",
            "long",
            "ulong",
            "short",
            "ushort",
            "DateTime",
            "string"});
            this.ColumnType.Name = "ColumnType";
            // 
            // ColumnValue
            // 
            resources.ApplyResources(this.ColumnValue, "ColumnValue");
            this.ColumnValue.Name = "ColumnValue";
            this.ColumnValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // buttonFormat
            // 
            resources.ApplyResources(this.buttonFormat, "buttonFormat");
            this.buttonFormat.Name = "buttonFormat";
            this.buttonFormat.UseVisualStyleBackColor = true;
            this.buttonFormat.Click += new System.EventHandler(this.buttonFormat_Click);
            // 
            // textBoxOutput
            // 
            resources.ApplyResources(this.textBoxOutput, "textBoxOutput");
            this.textBoxOutput.Name = "textBoxOutput";
            this.textBoxOutput.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // contextMenuStripMain
            // 
            this.contextMenuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.contextMenuStripMain.Name = "contextMenuStripMain";
            resources.ApplyResources(this.contextMenuStripMain, "contextMenuStripMain");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // FormMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStripMain;
            this.Controls.Add(this.splitContainer1);
            this.Name = "FormMain";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewArgs)).EndInit();
            this.contextMenuStripMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Its keys must equal the ColumnType item strings; an unknown key throws
        /// KeyNotFoundException, which the handlers report as an invalid value.
        /// </summary>
        private static readonly Dictionary<string, Type> s_typeMap;

        static FormMain() {
            s_typeMap = new Dictionary<string, Type>();
            s_typeMap["bool"] = typeof(bool);
            s_typeMap["byte"] = typeof(byte);
            s_typeMap["sbyte"] = typeof(sbyte);
            s_typeMap["char"] = typeof(char);
            s_typeMap["decimal"] = typeof(decimal);
            s_typeMap["double"] = typeof(double);
            s_typeMap["float"] = typeof(float);
            s_typeMap["int"] = typeof(int);
            s_typeMap["uint"] = typeof(uint);
            s_typeMap["long"] = typeof(long);
            s_typeMap["ulong"] = typeof(ulong);
            s_typeMap["short"] = typeof(short);
            s_typeMap["ushort"] = typeof(ushort);
            s_typeMap["string"] = typeof(string);
            s_typeMap["DateTime"] = typeof(DateTime);
        }

        public FormMain() {
            this.InitializeComponent();

            // The order of adding puts DotNetFormatter at index 0, so it is selected by default.
            _ = this.comboBoxFormatter.Items.Add(new DotNetFormatter());
            _ = this.comboBoxFormatter.Items.Add(new CLanguagePrintfFormatter());

            this.comboBoxFormatter.SelectedIndex = 0;
        }

        private void buttonFormat_Click(object sender, EventArgs e) {
            // A null here means nothing is selected.
            var formatter = this.comboBoxFormatter.SelectedItem as IFormatter;
            if (formatter is null) {
                MessageBoxUtil.ShowErrorDialog(Resources.ErrorMessageFormatUnspecified);
                return;
            }

            var args = new List<object>();
            foreach (DataGridViewRow row in this.dataGridViewArgs.Rows) {
                // The empty row kept for new input is not an argument.
                if (row.IsNewRow) {
                    continue;
                }

                var typeStr = row.Cells[this.ColumnType.Name].Value as string;
                // An empty cell gives null, and Parse(null) throws for the numeric types, so the
                // row is reported as invalid.
                var valueStr = row.Cells[this.ColumnValue.Name].Value as string;
                if (typeStr is null) {
                    MessageBoxUtil.ShowErrorDialog(Resources.ErrorMessageArgumentTypeUnspecified);
                    return;
                }

                try {
                    var type = s_typeMap[typeStr];
                    var parseMethodInfo = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[]
                            {typeof(string)}, null);
                    // For "int" with "42", Int32.Parse gives a boxed 42; string has no
                    // Parse(string), so its text is passed unchanged, even when it is null.
                    args.Add(parseMethodInfo is not null ? parseMethodInfo.Invoke(null, new object[]
                            {valueStr}) : valueStr);
                } catch {
                    MessageBoxUtil.ShowErrorDialog(Resources.ErrorMessageInvalidArgumentValue);
                    return;
                }
            }

            // Any exception from the formatter becomes a single error dialog.
            try {
                this.textBoxOutput.Text = formatter.Format(this.textBoxFormat.Text, args.ToArray());
            }
            catch {
                MessageBoxUtil.ShowErrorDialog(Resources.ErrorMessageErrorOnFormat);
            }
        }

        /// <summary>
        /// Sets ErrorText but never sets e.Cancel, so the user can leave an invalid row; the click
        /// handler checks every row again.
        /// </summary>
        private void dataGridViewArgs_RowValidating(object sender, DataGridViewCellCancelEventArgs e) {
            var row = this.dataGridViewArgs.Rows[e.RowIndex];

            if (row.IsNewRow) {
                return;
            }

            var typeStr = row.Cells[this.ColumnType.Name].Value as string;
            var valueStr = row.Cells[this.ColumnValue.Name].Value as string;
            if (typeStr is null) {
                row.ErrorText = Resources.ErrorMessageArgumentTypeUnspecified;
                return;
            }

            try {
                var type = s_typeMap[typeStr];
                var parseMethodInfo = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[]
                        {typeof(string)}, null);
                _ = parseMethodInfo?.Invoke(null, new object[]
                    {valueStr});
            } catch {
                row.ErrorText = Resources.ErrorMessageInvalidArgumentValue;
                return;
            }

            // Clears an error left by an earlier failed check.
            row.ErrorText = null;
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBoxUtil.ShowAboutDialog();
        }
    }
}
