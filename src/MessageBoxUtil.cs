using System;
using System.Reflection;
using System.Windows.Forms;

namespace Printfer {
    public static class MessageBoxUtil {
        public static void ShowInformationDialog(string message) {
            _ = MessageBox.Show(message, MessageBoxUtil_Custom.CaptionInformation, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void ShowErrorDialog(string message) {
            _ = MessageBox.Show(message, MessageBoxUtil_Custom.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowOKCancelDialog(string message) {
            return ShowOKCancelDialog(message, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ShowOKCancelDialog(string message, MessageBoxDefaultButton defaultButton) {
            return MessageBox.Show(message, MessageBoxUtil_Custom.CaptionConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, defaultButton);
        }

        public static DialogResult ShowYesNoDialog(string message) {
            return ShowYesNoDialog(message, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ShowYesNoDialog(string message, MessageBoxDefaultButton defaultButton) {
            return MessageBox.Show(message, MessageBoxUtil_Custom.CaptionQuestion, MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton);
        }

        public static void ShowAboutDialog() {
            var assembly = Assembly.GetExecutingAssembly();
            _ = MessageBox.Show(string.Format(MessageBoxUtil_Custom.MessageVersionFormat, GetAttribute<AssemblyProductAttribute>(assembly).Product, GetAttribute<AssemblyFileVersionAttribute>(assembly).Version, GetAttribute<AssemblyCopyrightAttribute>(assembly).Copyright), MessageBoxUtil_Custom.CaptionVersion, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Returns the first attribute of type T on the assembly, ignoring inheritance, or null
        /// when there is none.
        /// </summary>
        private static T GetAttribute<T>(Assembly assembly) where T : Attribute {
            var customAttributes = assembly.GetCustomAttributes(typeof(T), false);
            if (customAttributes == null || customAttributes.Length == 0) {
                return default;
            }
            else {
                return customAttributes[0] as T;
            }
        }
    }
}
