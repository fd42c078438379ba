// Stand-in for the MAPI items of the paid Aspose.Email library (namespace Aspose.Email.Outlook), which is
// not to be had. Written from the program's calls only; the items live in the stand-in storage of Pst.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Aspose.Email.Mail;

namespace Aspose.Email.Outlook
{
    [Flags]
    public enum MapiMessageFlags
    {
        MSGFLAG_READ = 1
    }

    public enum ContactSaveFormat
    {
        VCard,
        Msg
    }

    public enum NoteSaveFormat
    {
        Msg
    }

    public interface IMapiMessageItem
    {
    }

    /// <summary>
    /// An item of the stand-in storage: its message class, each property under the name the program reads
    /// it by ("Subject", "DeliveryTime", "NameInfo.GivenName", ...) and its attachments.
    /// </summary>
    public class MapiMessage
    {
        internal readonly Dictionary<string, string> Properties = new Dictionary<string, string>();
        internal readonly List<Attachment> AttachmentList = new List<Attachment>();
        internal string MessageClass = "IPM.Note";

        internal MapiMessage(XElement item)
        {
            MessageClass = (string)item.Attribute("class") ?? MessageClass;
            foreach (XElement p in item.Elements("p"))
            {
                Properties[(string)p.Attribute("n")] = p.Value;
            }
            foreach (XElement a in item.Elements("a"))
            {
                AttachmentList.Add(new Attachment((string)a.Attribute("n"), Convert.FromBase64String(a.Value)));
            }
        }

        internal XElement ToXml()
        {
            return new XElement("item", new XAttribute("class", MessageClass),
                Properties.Select(p => new XElement("p", new XAttribute("n", p.Key), p.Value)),
                AttachmentList.Select(a => new XElement("a", new XAttribute("n", a.Name), Convert.ToBase64String(a.Content))));
        }

        string Get(string name)
        {
            string value;
            return Properties.TryGetValue(name, out value) ? value : null;
        }

        internal static DateTime ParseDate(string value)
        {
            return value == null ? DateTime.MinValue : DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        public string Subject { get { return Get("Subject"); } }
        public string SenderName { get { return Get("SenderName"); } }
        public string SenderEmailAddress { get { return Get("SenderEmailAddress"); } }
        public string SentRepresentingName { get { return Get("SentRepresentingName"); } }
        public string DisplayTo { get { return Get("DisplayTo"); } }
        public string Body { get { return Get("Body"); } }
        public DateTime DeliveryTime { get { return ParseDate(Get("DeliveryTime")); } }
        public MapiMessageFlags Flags { get { return (MapiMessageFlags)int.Parse(Get("Flags") ?? "0"); } }

        /// <summary>The body as a plain RTF document.</summary>
        public string BodyRtf
        {
            get
            {
                // Built on each read from the plain Body: backslashes and braces are escaped, each
                // line feed becomes \par and carriage returns are dropped. Aspose instead returns
                // the RTF body stored with the message.
                StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Calibri;}}\f0 ");
                foreach (char c in Body ?? "")
                {
                    if (c == '\\' || c == '{' || c == '}') rtf.Append('\\').Append(c);
                    else if (c == '\n') rtf.Append(@"\par ");
                    else if (c == '\r') continue;
                    else if (c > 127) rtf.Append(@"\u").Append((int)c).Append('?');
                    else rtf.Append(c);
                }
                return rtf.Append('}').ToString();
            }
        }

        /// <summary>
        /// The options argument is ignored in this stub, while Aspose's conversion follows the
        /// given MailConversionOptions.
        /// </summary>
        public MailMessage ToMailMessage(MailConversionOptions options)
        {
            MailMessage mail = new MailMessage();
            mail.From = SenderEmailAddress == null ? SenderName : SenderName + " <" + SenderEmailAddress + ">";
            mail.To = DisplayTo;
            mail.Subject = Subject;
            mail.Body = Body;
            mail.Date = DeliveryTime;
            mail.Attachments.AddRange(AttachmentList);
            return mail;
        }

        /// <summary>The item its message class names, its properties filled from this message's.</summary>
        public IMapiMessageItem ToMapiMessageItem()
        {
            object item;
            switch (MessageClass)
            {
                case "IPM.Contact": item = new MapiContact(); break;
                case "IPM.Appointment": item = new MapiCalendar(); break;
                case "IPM.Activity": item = new MapiJournal(); break;
                case "IPM.StickyNote": item = new MapiNote(); break;
                case "IPM.Task": item = new MapiTask(); break;
                default: throw new InvalidOperationException("No MAPI item for " + MessageClass);
            }
            return (IMapiMessageItem)Fill(item, "");
        }

        object Fill(object target, string prefix)
        {
            foreach (PropertyInfo property in target.GetType().GetProperties())
            {
                string value = Get(prefix + property.Name);
                if (property.PropertyType == typeof(string))
                {
                    property.SetValue(target, value);
                }
                else if (property.PropertyType == typeof(DateTime))
                {
                    property.SetValue(target, ParseDate(value));
                }
                else
                {
                    Fill(property.GetValue(target), prefix + property.Name + ".");
                }
            }
            return target;
        }
    }

    public partial class MapiCalendar : IMapiMessageItem
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Location { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    public partial class MapiJournal : IMapiMessageItem
    {
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public partial class MapiNote : IMapiMessageItem
    {
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public class MapiTask : IMapiMessageItem
    {
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public partial class MapiContact : IMapiMessageItem
    {
        public MapiContactNamePropertySet NameInfo { get; } = new MapiContactNamePropertySet();
        public MapiContactProfessionalPropertySet ProfessionalInfo { get; } = new MapiContactProfessionalPropertySet();
        public MapiContactPersonalInfoPropertySet PersonalInfo { get; } = new MapiContactPersonalInfoPropertySet();
        public MapiContactEventPropertySet Events { get; } = new MapiContactEventPropertySet();
        public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; } = new MapiContactElectronicAddressPropertySet();
        public MapiContactTelephonePropertySet Telephones { get; } = new MapiContactTelephonePropertySet();
        public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; } = new MapiContactPhysicalAddressPropertySet();
        public MapiContactOtherPropertySet OtherFields { get; } = new MapiContactOtherPropertySet();
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Companies { get; set; }
        public string Mileage { get; set; }
        public string Billing { get; set; }
        public string Sensitivity { get; set; }
        public string Categories { get; set; }
    }

    public class MapiContactNamePropertySet
    {
        public string DisplayName { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public string Initials { get; set; }
    }

    public class MapiContactProfessionalPropertySet
    {
        public string Title { get; set; }
        public string OfficeLocation { get; set; }
        public string DepartmentName { get; set; }
        public string Profession { get; set; }
        public string ManagerName { get; set; }
        public string Assistant { get; set; }
    }

    public class MapiContactPersonalInfoPropertySet
    {
        public string BusinessHomePage { get; set; }
        public string Gender { get; set; }
        public string Language { get; set; }
        public string FreeBusyLocation { get; set; }
        public string SpouseName { get; set; }
        public string Children { get; set; }
        public string ReferredByName { get; set; }
        public string OrganizationalIdNumber { get; set; }
        public string Account { get; set; }
        public string Hobbies { get; set; }
    }

    public class MapiContactEventPropertySet
    {
        public DateTime Birthday { get; set; }
        public DateTime WeddingAnniversary { get; set; }
    }

    public class MapiContactElectronicAddress
    {
        public string EmailAddress { get; set; }
        public string FaxNumber { get; set; }
    }

    public class MapiContactElectronicAddressPropertySet
    {
        public MapiContactElectronicAddress Email1 { get; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email2 { get; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email3 { get; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress BusinessFax { get; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress HomeFax { get; } = new MapiContactElectronicAddress();
    }

    public class MapiContactTelephonePropertySet
    {
        public string PrimaryTelephoneNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string PagerTelephoneNumber { get; set; }
        public string CompanyMainTelephoneNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string AssistantTelephoneNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string CallbackTelephoneNumber { get; set; }
        public string CarTelephoneNumber { get; set; }
        public string IsdnNumber { get; set; }
        public string TtyTddPhoneNumber { get; set; }
        public string TelexNumber { get; set; }
    }

    public class MapiContactPhysicalAddress
    {
        public string Address { get; set; }
        public string Street { get; set; }
        public string PostOfficeBox { get; set; }
        public string City { get; set; }
        public string StateOrProvince { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string CountryCode { get; set; }
    }

    public class MapiContactPhysicalAddressPropertySet
    {
        public MapiContactPhysicalAddress HomeAddress { get; } = new MapiContactPhysicalAddress();
        public MapiContactPhysicalAddress WorkAddress { get; } = new MapiContactPhysicalAddress();
        public MapiContactPhysicalAddress OtherAddress { get; } = new MapiContactPhysicalAddress();
    }

    public class MapiContactOtherPropertySet
    {
        public string UserField1 { get; set; }
        public string UserField2 { get; set; }
        public string UserField3 { get; set; }
        public string UserField4 { get; set; }
    }
}
