/*
 * Modal window showing a message with Yes and No buttons, or in message mode a single OK button.
 * Callers read output after ShowDialog returns.
 */
using System.Windows;

namespace OpenPharm
{
    /// <summary>
    /// Interaction logic for QuestionBox.xaml
    /// </summary>
    public partial class QuestionBoxForm : Window
    {
        /// <summary>
        /// Stays false unless Yes, OK or Return closes the window; No, Escape and the title-bar
        /// close leave it false.
        /// </summary>
        public bool output = false;
        public QuestionBoxForm(string text, string title)
        {
            InitializeComponent();
            Title = title;
            label1.Content = text;
        }
        public QuestionBoxForm(string text, string title, bool messageBox)
        {
            if (messageBox)
            {
                InitializeComponent();
                Title = title;
                label1.Content = text;
                // Message mode reuses the Yes button as OK, centred, with No hidden, so OK also
                // sets output.
                buttonYes.Content = "OK";
                buttonYes.HorizontalAlignment = HorizontalAlignment.Center;
                buttonNo.Visibility = Visibility.Hidden;
            }
            else
                Close();
        }

        private void buttonNo_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return accepts like Yes, and Escape cancels like No.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                output = true;
                Close();
            }
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                Close();
            }
        }

        private void buttonYes_Click(object sender, RoutedEventArgs e)
        {
            output = true;
            Close();
        }
    }
}
