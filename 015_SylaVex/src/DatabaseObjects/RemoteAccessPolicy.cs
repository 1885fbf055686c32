/*
 * Models one remote access policy as data: a name, an ordered list of MPS entries, three trigger
 * flags, a periodic timer and a tunnel lifetime. It supports value equality, a field copy and XML
 * round-tripping. ReadXml and WriteXml both go through private helpers that record the current
 * element name. That lets a parse failure be rethrown as a ProfileXMLException naming the element
 * involved. Only the first two MpsList entries take part in XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using SylaVex.Common.XMLConstants;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;

namespace SylaVex.DatabaseObjects
{
    public class RemoteAccessPolicy
    {
        public RemoteAccessPolicy()
        {
            // MpsList starts empty and has a private setter, so callers add to this list rather
            // than replacing it; ReadXml appends to it, so reading twice into one object
            // accumulates entries.
            MpsList = new List<MPS>();
        }

        public string PolicyName { get; set; }
        public List<MPS> MpsList { get; private set; }
        public bool TriggerUserInitiated { get; set; }
        public bool TriggerAlert { get; set; }
        public bool TriggerPeriodically { get; set; }
        public uint PeriodicalTimer { get; set; }
        public uint TunnelLifetime { get; set; }

        public override string ToString()
        {
            return PolicyName;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Two policies are equal when their MpsList entries match pairwise in order via MPS.Equals
        /// and all six scalar properties match; PolicyName uses ordinal string ==, so names
        /// differing only in case are unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (!(obj is RemoteAccessPolicy))
            {
                return false;
            }
            RemoteAccessPolicy item = (RemoteAccessPolicy)obj;
            // Checking counts first keeps the loop from indexing past the end of item.MpsList.
            if (item.MpsList.Count != MpsList.Count)
            {
                return false;
            }
            for (int i = 0; i < MpsList.Count; i++)
            {
                if (!MpsList[i].Equals(item.MpsList[i]))
                {
                    return false;
                }
            }
            if (PeriodicalTimer == item.PeriodicalTimer &&
                PolicyName == item.PolicyName &&
                TriggerAlert == item.TriggerAlert &&
                TriggerPeriodically == item.TriggerPeriodically &&
                TriggerUserInitiated == item.TriggerUserInitiated &&
                TunnelLifetime == item.TunnelLifetime)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clones this profile RAP section. The MPS list is left empty: Profile.Clone fills it with
        /// the clone's own servers.
        /// </summary>
        /// <returns>The cloned section.</returns>
        public RemoteAccessPolicy Clone()
        {
            return new RemoteAccessPolicy
            {
                PeriodicalTimer = PeriodicalTimer,
                PolicyName = PolicyName,
                TriggerAlert = TriggerAlert,
                TriggerPeriodically = TriggerPeriodically,
                TriggerUserInitiated = TriggerUserInitiated,
                TunnelLifetime = TunnelLifetime
            };
        }
        /// <summary>
        /// Records the element name before writing, so CurrXMLElementReading tracks the last
        /// element touched when writing as well as when reading.
        /// </summary>
        private void WriteElementString(XmlWriter writer, String XMLElement, String value)
        {
            CurrXMLElementReading = XMLElement;
            writer.WriteElementString(XMLElement, value);
        }

        private String ReadElementString(XmlReader reader, String XMLElement)
        {
            CurrXMLElementReading = XMLElement;
            return reader.ReadString();
        }
        /// <summary>
        /// Holds the element name most recently passed to ReadElementString or WriteElementString;
        /// the catch block in ReadXml reports it as the element being handled when the failure
        /// occurred.
        /// </summary>
        private String CurrXMLElementReading { get; set; }

        /// <summary>
        /// Reads forward from the current node until it meets a node named RemoteAccessPolicy
        /// again, then stores the collected server IDs and returns; child elements may appear in
        /// any order and unrecognised names are skipped.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            try
            {
                // A self-closing RemoteAccessPolicy element has no content, so it is rejected
                // here; the exception is caught below and rewrapped as a ProfileXMLException.
                if (reader.IsEmptyElement)
                {
                    throw new InvalidDataException();
                }

                // The primary entry is created up front and always added at the end, even when no
                // PrimaryMps element was seen, in which case this method never sets its tempID;
                // the secondary entry is created only when SecondaryMps appears.
                MPS m_mps = new MPS();
                MPS sec_mps = null;
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "AlertTrigger":
                            // reader.Name is evaluated before ReadElementString moves the reader,
                            // so the recorded name is this element's; Boolean.Parse accepts true
                            // or false in any letter case and throws FormatException otherwise,
                            // which the catch turns into a ProfileXMLException.
                            TriggerAlert = Boolean.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "PeriodicTrigger":
                            TriggerPeriodically = Boolean.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "UserTrigger":
                            TriggerUserInitiated = Boolean.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "RemoteAccessPolicyName":
                            PolicyName = ReadElementString(reader, reader.Name);
                            break;
                        case "PrimaryMps":
                            // UInt32.Parse throws on negative, non-numeric or
                            // larger-than-4294967295 text.
                            m_mps.tempID = UInt32.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "SecondaryMps":
                            sec_mps = new MPS();
                            sec_mps.tempID = UInt32.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "TimeBetweenConn":
                            PeriodicalTimer = UInt32.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "TunnelLifeTime":
                            TunnelLifetime = UInt32.Parse(ReadElementString(reader, reader.Name));
                            break;
                        case "RemoteAccessPolicy":
                            // For example, PrimaryMps 3 and SecondaryMps 5 yield entries with
                            // tempID 3 then 5; this order matters because WriteXml and Equals both
                            // work by index.
                            MpsList.Add(m_mps);
                            if (sec_mps != null)
                            {
                                MpsList.Add(sec_mps);
                            }
                            return;
                    }
                }
            }
            catch (Exception ex)
            {
                // If the caught exception wraps a ProfileXMLException, that exception's element
                // name replaces the one recorded here, so the inner element is the one reported.
                if (ex.InnerException is ProfileXMLException)
                {
                    ProfileXMLException profileEx =
                        (ProfileXMLException)ex.InnerException;
                    CurrXMLElementReading = profileEx.InvalidXMLElement;
                }
                throw new ProfileXMLException(CurrXMLElementReading,
                    ex.InnerException);
            }
        }

        /// <summary>
        /// Writes the children in a fixed order; Booleans are lower-cased and numbers use the
        /// invariant culture so ReadXml can parse them back, though entries are written by ID while
        /// ReadXml fills tempID.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("RemoteAccessPolicy");

            WriteElementString(writer, "RemoteAccessPolicyName", PolicyName);
            WriteElementString(writer, "AlertTrigger", TriggerAlert.ToString().ToLower(CultureInfo.InvariantCulture));
            WriteElementString(writer, "PeriodicTrigger", TriggerPeriodically.ToString().ToLower(CultureInfo.InvariantCulture));
            WriteElementString(writer, "UserTrigger", TriggerUserInitiated.ToString().ToLower(CultureInfo.InvariantCulture));
            // Requires at least one MpsList entry, since an empty list makes MpsList[0] throw
            // ArgumentOutOfRangeException; entries after the second are not written.
            WriteElementString(writer, "PrimaryMps", MpsList[0].ID.ToString(CultureInfo.InvariantCulture));
            if (MpsList.Count > 1)
            {
                WriteElementString(writer, "SecondaryMps", MpsList[1].ID.ToString(CultureInfo.InvariantCulture));
            }
            WriteElementString(writer, "TimeBetweenConn", PeriodicalTimer.ToString(CultureInfo.InvariantCulture));
            WriteElementString(writer, "TunnelLifeTime", TunnelLifetime.ToString(CultureInfo.InvariantCulture));

            writer.WriteEndElement();
        }
    }
}
