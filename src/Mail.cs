using Aspose.Email.Outlook;
using System.Windows.Forms;

namespace SyteNor
{
    /// <summary>
    /// Shows one message found by the search: its sender, recipients, subject, delivery time and
    /// plain-text body.
    /// </summary>
    public partial class Mail : Form
    {
        public bool Demo { get; set; }

        public Mail(MapiMessage msg, bool demo)
        {
            InitializeComponent();
            this.Demo = demo;

            this.labelFrom.Text = msg.SenderEmailAddress == null ? msg.SenderName : msg.SenderName + " <" + msg.SenderEmailAddress + ">";
            this.labelTo.Text = msg.DisplayTo;
            this.labelSubject.Text = msg.Subject;
            this.labelDate.Text = msg.DeliveryTime.ToLongDateString() + " " + msg.DeliveryTime.ToLongTimeString();
            // A multiline TextBox breaks lines only at "\r\n", so lone "\n" endings are widened.
            this.textBoxBody.Text = msg.Body == null ? "" : msg.Body.Replace("\r\n", "\n").Replace("\n", "\r\n");
            this.textBoxBody.Select(0, 0);
        }
    }
}
