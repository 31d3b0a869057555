/*
 * Static helpers that show QuestionBoxForm modally, either as a yes/no question or as an OK-only
 * message.
 */
using LibSelleren;

namespace OpenPharm
{
    public class DialogueBox
    {
        public static bool ShowQuestion(string text, string title)
        {
            QuestionBoxForm qbox = new QuestionBoxForm(text, title);
            qbox.ShowDialog();
            // True only if Yes or Return closed the form.
            return qbox.output;
        }
        public static void ShowMessage(string text, string title)
        {
            QuestionBoxForm qbox = new QuestionBoxForm(text,title,true);
            qbox.ShowDialog();
        }
    }
}
