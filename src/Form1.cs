/*
 * Defines a Windows Forms window whose constructor sets its caption to scantransfer.
 */
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    public class Form1 : Form
    {
        public Form1()
        {
            Text = "scantransfer";
        }
    }
}
