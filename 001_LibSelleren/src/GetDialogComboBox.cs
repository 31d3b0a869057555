using System.Windows.Forms;

namespace LibSelleren
{
    public class GetDialogComboBox
    {
        /// <summary>
        /// Blocks until the modal form closes, then returns whatever the form left in output.
        /// </summary>
        public static string Show(string text, string caption, string[] list)
        {
            GetDialogComboBoxForm gd = new GetDialogComboBoxForm(text, caption, list);
            gd.ShowDialog();
            return gd.output;
        }

        /// <summary>
        /// Same as Show, but returns the index the form left in outputIndex.
        /// </summary>
        public static int ShowIndex(string text, string caption, string[] list)
        {
            GetDialogComboBoxForm gd = new GetDialogComboBoxForm(text, caption, list);
            gd.ShowDialog();
            return gd.outputIndex;
        }
    }
}
