using System.Windows.Forms;

namespace SyteNor
{
    /// <summary>
    /// Shown when an export to the In-Place Archive finds that the mailbox has none. OK closes it.
    /// </summary>
    public partial class InPlaceArchive : Form
    {
        public InPlaceArchive()
        {
            InitializeComponent();
        }
    }
}
