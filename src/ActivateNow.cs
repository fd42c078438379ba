using System.Windows.Forms;

namespace SyteNor
{
    /// <summary>
    /// Shown by the trial instead of saving or exporting. It only tells the user; OK closes it.
    /// </summary>
    public partial class ActivateNow : Form
    {
        public ActivateNow()
        {
            InitializeComponent();
        }
    }
}
