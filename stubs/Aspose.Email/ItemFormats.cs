// Stand-in for the item formats of the paid mail library, which is not to be had; written from the
// program's calls only. Contacts go out as vCard 3.0 (RFC 2426/6350), appointments as iCalendar (RFC 5545),
// written here in the few lines they need, and every item as a .msg written by MsgKit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Mail;
using MimeKit;
using MsgKit;
using MsgKit.Enums;

namespace Aspose.Email.Outlook
{
    /// <summary>What the items' writers share: the text line rules of vCard and iCalendar, the .msg parts.</summary>
    internal static class ItemFormats
    {
        /// <summary>A TEXT value with '\', ',', ';' and line breaks escaped.</summary>
        internal static string Escape(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace(",", "\\,").Replace(";", "\\;")
                .Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }

        /// <summary>The content line "name:value" with the value escaped; null where the value is empty.</summary>
        internal static string Line(string name, string value)
        {
            return string.IsNullOrEmpty(value) ? null : name + ":" + Escape(value);
        }

        /// <summary>Writes the lines but null ones, each folded at 75 octets, in UTF-8 with CRLF line ends.</summary>
        internal static void Write(Stream stream, IEnumerable<string> lines)
        {
            StringBuilder text = new StringBuilder();
            foreach (string line in lines.Where(l => l != null))
            {
                for (int i = 0, octets = 0, length; i < line.Length; i += length)
                {
                    length = char.IsHighSurrogate(line[i]) && i + 1 < line.Length ? 2 : 1;
                    int size = Encoding.UTF8.GetByteCount(line.ToCharArray(i, length));
                    if (octets + size > 75) { text.Append("\r\n "); octets = 1; }
                    text.Append(line, i, length);
                    octets += size;
                }
                text.Append("\r\n");
            }
            byte[] bytes = new UTF8Encoding(false).GetBytes(text.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        internal static void Save(string path, Action<Stream> write)
        {
            using (FileStream file = File.Create(path)) write(file);
        }

        internal static bool IsSet(DateTime date)
        {
            return date > DateTime.MinValue.AddDays(2) && date < DateTime.MaxValue.AddDays(-2);
        }

        /// <summary>A .msg sender for the mailbox or name given, or an empty one.</summary>
        internal static Sender Sender(InternetAddress from)
        {
            return new Sender((from as MailboxAddress)?.Address ?? "", from?.Name ?? "", AddressType.Smtp, MessageFormat.TextOnly, false, true);
        }

        /// <summary>An e-mail .msg of the item's subject and body: MsgKit has no journal or note class to give it.</summary>
        internal static void SaveMsg(Stream stream, string subject, string body, MessageIconIndex icon)
        {
            using (MsgKit.Email msg = new MsgKit.Email(Sender(null), subject ?? "", false, false, false) { BodyText = body ?? "", IconIndex = icon })
            {
                msg.Save(stream);
            }
        }
    }

    public partial class MapiContact
    {
        public void Save(string path, ContactSaveFormat format)
        {
            ItemFormats.Save(path, stream => Save(stream, format));
        }

        public void Save(Stream stream, ContactSaveFormat format)
        {
            if (format == ContactSaveFormat.VCard) ItemFormats.Write(stream, VCard());
            else if (format == ContactSaveFormat.Msg) SaveMsg(stream);
            else throw new ArgumentException("Unknown contact format " + format, nameof(format));
        }

        /// <summary>A vCard 3.0 of the contact's set fields.</summary>
        IEnumerable<string> VCard()
        {
            MapiContactNamePropertySet n = NameInfo;
            MapiContactTelephonePropertySet t = Telephones;
            string name = string.Join(" ", new[] { n.GivenName, n.MiddleName, n.Surname }.Where(s => !string.IsNullOrEmpty(s)));
            List<string> card = new List<string> { "BEGIN:VCARD", "VERSION:3.0",
                "FN:" + ItemFormats.Escape(!string.IsNullOrEmpty(n.DisplayName) ? n.DisplayName : name.Length > 0 ? name : ElectronicAddresses.Email1.EmailAddress),
                "N:" + string.Join(";", new[] { n.Surname, n.GivenName, n.MiddleName, "", "" }.Select(ItemFormats.Escape)) };
            card.AddRange(new[] { ElectronicAddresses.Email1, ElectronicAddresses.Email2, ElectronicAddresses.Email3 }
                .Select(e => ItemFormats.Line("EMAIL;TYPE=INTERNET", e.EmailAddress)));
            card.AddRange(new[]
            {
                ItemFormats.Line("TEL;TYPE=VOICE,PREF", t.PrimaryTelephoneNumber), ItemFormats.Line("TEL;TYPE=HOME,VOICE", t.HomeTelephoneNumber),
                ItemFormats.Line("TEL;TYPE=HOME,VOICE", t.Home2TelephoneNumber), ItemFormats.Line("TEL;TYPE=WORK,VOICE", t.BusinessTelephoneNumber),
                ItemFormats.Line("TEL;TYPE=WORK,VOICE", t.Business2TelephoneNumber), ItemFormats.Line("TEL;TYPE=WORK,MSG", t.CompanyMainTelephoneNumber),
                ItemFormats.Line("TEL;TYPE=WORK,VOICE", t.AssistantTelephoneNumber), ItemFormats.Line("TEL;TYPE=WORK,FAX", ElectronicAddresses.BusinessFax.FaxNumber),
                ItemFormats.Line("TEL;TYPE=PAGER", t.PagerTelephoneNumber), ItemFormats.Line("TEL;TYPE=CAR", t.CarTelephoneNumber),
                ItemFormats.Line("TEL;TYPE=ISDN", t.IsdnNumber), ItemFormats.Line("TEL;TYPE=VOICE", t.OtherTelephoneNumber),
                ItemFormats.Line("TEL;TYPE=VOICE", t.CallbackTelephoneNumber), ItemFormats.Line("TEL;TYPE=VOICE", t.TtyTddPhoneNumber),
                ItemFormats.Line("TEL;TYPE=MSG", t.TelexNumber),
            });
            foreach (var address in new[] { new { Type = "HOME", A = PhysicalAddresses.HomeAddress },
                new { Type = "WORK", A = PhysicalAddresses.WorkAddress }, new { Type = "POSTAL", A = PhysicalAddresses.OtherAddress } })
            {
                MapiContactPhysicalAddress a = address.A;
                string[] parts = { a.PostOfficeBox, "", a.Street ?? a.Address, a.City, a.StateOrProvince, a.PostalCode, a.Country ?? a.CountryCode };
                if (parts.Any(p => !string.IsNullOrEmpty(p))) card.Add("ADR;TYPE=" + address.Type + ":" + string.Join(";", parts.Select(ItemFormats.Escape)));
            }
            string department = ProfessionalInfo.DepartmentName;
            if (!string.IsNullOrEmpty(Companies + department))
                card.Add("ORG:" + ItemFormats.Escape(Companies) + (string.IsNullOrEmpty(department) ? "" : ";" + ItemFormats.Escape(department)));
            card.Add(ItemFormats.Line("TITLE", ProfessionalInfo.Title));
            card.Add(ItemFormats.Line("URL", PersonalInfo.BusinessHomePage));
            card.Add(ItemFormats.IsSet(Events.Birthday) ? "BDAY:" + Events.Birthday.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : null);
            card.Add(ItemFormats.Line("NOTE", Body));
            card.Add("END:VCARD");
            return card;
        }

        void SaveMsg(Stream stream)
        {
            MapiContactNamePropertySet n = NameInfo;
            MapiContactTelephonePropertySet t = Telephones;
            MapiContactPhysicalAddress home = PhysicalAddresses.HomeAddress, work = PhysicalAddresses.WorkAddress, other = PhysicalAddresses.OtherAddress;
            Func<MapiContactElectronicAddress, Address> email = e => string.IsNullOrEmpty(e.EmailAddress) ? null
                : new Address(e.EmailAddress, n.DisplayName ?? e.EmailAddress, AddressType.Smtp);
            using (Contact msg = new Contact(ItemFormats.Sender(null), n.DisplayName ?? Subject ?? "", false, false)
            {
                GivenName = n.GivenName, MiddleName = n.MiddleName, SurName = n.Surname, Initials = n.Initials,
                Title = ProfessionalInfo.Title, DepartmentName = ProfessionalInfo.DepartmentName, OfficeLocation = ProfessionalInfo.OfficeLocation,
                Email1 = email(ElectronicAddresses.Email1), Email2 = email(ElectronicAddresses.Email2), Email3 = email(ElectronicAddresses.Email3),
                PrimaryTelephoneNumber = t.PrimaryTelephoneNumber, OfficeTelephoneNumber = t.Business2TelephoneNumber,
                PagerTelephoneNumber = t.PagerTelephoneNumber, CallBackTelePhoneNumber = t.CallbackTelephoneNumber,
                CarTelePhoneNumber = t.CarTelephoneNumber, ISDNNumber = t.IsdnNumber, TTYTDDPhoneNumber = t.TtyTddPhoneNumber, TelexNumber = t.TelexNumber,
                CompanyMain = new ContactCompanyMain { Name = Companies, TelephoneNumber = t.CompanyMainTelephoneNumber },
                Assistant = new ContactAssistant { Name = ProfessionalInfo.Assistant, TelephoneNumber = t.AssistantTelephoneNumber },
                Home = new ContactHome { Street = home.Street ?? home.Address, City = home.City, State = home.StateOrProvince, PostalCode = home.PostalCode,
                    Country = home.Country, TelephoneNumber = t.HomeTelephoneNumber, TelephoneNumber2 = t.Home2TelephoneNumber },
                // MsgKit writes Business, not Work, as the business address and phone properties.
                Business = new ContactBusiness { Street = work.Street ?? work.Address, City = work.City, State = work.StateOrProvince, PostalCode = work.PostalCode,
                    Country = work.Country, TelephoneNumber = t.BusinessTelephoneNumber, FaxNumber = ElectronicAddresses.BusinessFax.FaxNumber },
                Other = new ContactOther { Street = other.Street ?? other.Address, City = other.City, State = other.StateOrProvince, PostalCode = other.PostalCode,
                    Country = other.Country, TelephoneNumber = t.OtherTelephoneNumber },
                BodyText = Body ?? "",
            })
            {
                if (ItemFormats.IsSet(Events.Birthday)) msg.BirthDay = Events.Birthday;
                if (!string.IsNullOrEmpty(n.DisplayName)) msg.AddProperty(PropertyTags.PR_DISPLAY_NAME_W, n.DisplayName, PropertyFlags.PROPATTR_READABLE | PropertyFlags.PROPATTR_WRITABLE);
                msg.Save(stream);
            }
        }
    }

    public partial class MapiCalendar
    {
        public void Save(string path, AppointmentSaveFormat format)
        {
            ItemFormats.Save(path, stream => Save(stream, format));
        }

        public void Save(Stream stream, AppointmentSaveFormat format)
        {
            if (format == AppointmentSaveFormat.Ics) ItemFormats.Write(stream, ICalendar());
            else if (format == AppointmentSaveFormat.Msg) SaveMsg(stream);
            else throw new ArgumentException("Unknown appointment format " + format, nameof(format));
        }

        /// <summary>A VEVENT, its times in UTC (times of no stated kind are taken as local ones).</summary>
        IEnumerable<string> ICalendar()
        {
            Func<DateTime, string> utc = d => d.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
            return new[]
            {
                "BEGIN:VCALENDAR", "VERSION:2.0", "PRODID:-//SyteNor//Mail Export//EN", "BEGIN:VEVENT",
                "UID:" + Guid.NewGuid().ToString("D") + "@sytenor", "DTSTAMP:" + utc(DateTime.UtcNow),
                ItemFormats.IsSet(StartDate) ? "DTSTART:" + utc(StartDate) : null,
                ItemFormats.IsSet(EndDate) && EndDate >= StartDate ? "DTEND:" + utc(EndDate) : null,
                "SUMMARY:" + ItemFormats.Escape(Subject), ItemFormats.Line("LOCATION", Location), ItemFormats.Line("DESCRIPTION", Body),
                "END:VEVENT", "END:VCALENDAR",
            };
        }

        void SaveMsg(Stream stream)
        {
            using (Appointment msg = new Appointment(ItemFormats.Sender(null), Subject ?? "", false))
            {
                msg.Location = Location;
                // MsgKit needs both times: a missing one is taken from the other, or is now.
                msg.MeetingStart = ItemFormats.IsSet(StartDate) ? StartDate : ItemFormats.IsSet(EndDate) ? EndDate : DateTime.Now;
                msg.MeetingEnd = ItemFormats.IsSet(EndDate) ? EndDate : msg.MeetingStart;
                msg.BodyText = Body ?? "";
                msg.Save(stream);
            }
        }
    }

    public partial class MapiJournal
    {
        public void Save(Stream stream)
        {
            ItemFormats.SaveMsg(stream, Subject, Body, MessageIconIndex.JournalNote);
        }
    }

    public partial class MapiNote
    {
        public void Save(Stream stream, NoteSaveFormat format)
        {
            if (format != NoteSaveFormat.Msg) throw new ArgumentException("Unknown note format " + format, nameof(format));
            ItemFormats.SaveMsg(stream, Subject, Body, MessageIconIndex.StickyNoteYellow);
        }
    }
}
