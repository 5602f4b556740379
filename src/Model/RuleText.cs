/*
 * Provides PreviewTextInput filters for TextBoxes. Each one sets e.Handled to block typed text:
 * digits with at most one point, digits only, or anything except a fixed set of symbols.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvoLia
{
    class RuleText
    {
        public void Float(object sender, TextCompositionEventArgs e)
        {
            TextBox txt = sender as TextBox;
            bool point = false;
            string otkaz = "1234567890";
            // The loop only records whether the text already holds a '.'. Once one exists, a
            // further point is blocked.
            for (int i = 0; i < txt.Text.Length; i++)
            {
                if (txt.Text[i] == '.')
                {
                    point = true;
                    break;
                }
                else
                {
                    point = false;
                }
            }
            if (point)
            {
                // IndexOf returns -1 for anything not in the allowed string. For example, "5"
                // gives index 4 and is let through, while "a" gives -1 and is blocked.
                e.Handled = otkaz.IndexOf(e.Text) < 0;
            }
            else
            {
                e.Handled = (otkaz + ".").IndexOf(e.Text) < 0;
            }
        }

        public void Int(object sender, TextCompositionEventArgs e)
        {
            TextBox txt = sender as TextBox;
            string otkaz = "1234567890";
                e.Handled = otkaz.IndexOf(e.Text) < 0;
        }

        public void Txt(object sender, TextCompositionEventArgs e)
        {
            TextBox txt = sender as TextBox;
            string otkaz = "/*()&?|\\^:%$;@№,./-";
            // The logic is reversed here: finding the typed text in the list is what blocks it.
            e.Handled = otkaz.IndexOf(e.Text) >= 0;
        }

    }


}
