/*
 * Describes a job: the operation it runs, its schedule, its lifecycle state, per-system result
 * counts, and a nested parameter set stored as XML. GetXMLParams turns the parameter set into an
 * XML string through XmlSerializer, which calls the nested type's WriteXml. SetXMLParams rebuilds
 * the set through ReadXml, so the two element names in the constant class must match on both
 * sides. OpString and StateString turn the enums into display text through static lookups, which
 * callers can also use without a Job instance.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;

namespace SylaVex.DatabaseObjects
{
    public class Job
    {
        /// <summary>
        /// Creating the parameter object up front means SetXMLParams' empty-input path, which
        /// writes into the existing object, never meets a null reference.
        /// </summary>
        public Job()
        {
            parameters = new Paramaters();
        }
        public enum Operation
        {
            CONFIGURE, UNCONFIGURE_FULL, UNCONFIGURE_PARTIAL, MAINTENANCE, AUTO_MAINTAIN, DISCOVER, FIX_MISMATCH
        };

        /// <summary>
        /// XmlRoot sets the outer element name to Parameters when XmlSerializer handles this type;
        /// ReadXml and WriteXml deal only with its child elements.
        /// </summary>
        [XmlRoot("Parameters")]
        public class Paramaters : IXmlSerializable
        {
            private class ParametersXMLConsts
            {
                public const string PROFILE = "Profile";
                public const string MAINTENANCE_BIT_MAP = "MaintenanceBitmap";
            }

            public uint maintenanceBitMap { get; set; }

            public string profileName { get; set; }

            private string ReadElementString(XmlReader reader, string XMLElement)
            {
                string elem = reader.ReadString();
                return elem;
            }

            /// <summary>
            /// Reads every node to the end of the reader and takes the text of Profile and
            /// MaintenanceBitmap wherever they appear, ignoring other names. Element order
            /// therefore does not matter, and a missing element leaves that property unset. A
            /// bitmap that is not a valid unsigned number, such as -1 or plain text, throws. Any
            /// failure is rethrown as a plain Exception whose message names the node the reader is
            /// on.
            /// </summary>
            public void ReadXml(XmlReader reader)
            {
                try
                {
                    while (reader.Read())
                    {
                        switch (reader.Name)
                        {
                            case ParametersXMLConsts.PROFILE:
                                {
                                    profileName = reader.ReadString();
                                    break;
                                }
                            case ParametersXMLConsts.MAINTENANCE_BIT_MAP:
                                {
                                    String maintenanceMap = reader.ReadString();
                                    uint temp = 0;
                                    if(!uint.TryParse(maintenanceMap,out temp))
                                        throw new InvalidDataException();
                                    maintenanceBitMap = temp;
                                    break;
                                }
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new Exception(string.Format(ScsStrings.Properties.Localised.error_Deserializing__0_, reader.Name), e.InnerException);
                }
            }

            /// <summary>
            /// Writes Profile before MaintenanceBitmap, and the bitmap is formatted with the
            /// invariant culture. For profile "p" and bitmap 5 the children are
            /// &lt;Profile&gt;p&lt;/Profile&gt;&lt;MaintenanceBitmap&gt;5&lt;/MaintenanceBitmap&gt;.
            /// </summary>
            public void WriteXml(XmlWriter writer)
            {
                writer.WriteElementString(ParametersXMLConsts.PROFILE, profileName);
                writer.WriteElementString(ParametersXMLConsts.MAINTENANCE_BIT_MAP, maintenanceBitMap.ToString(CultureInfo.InvariantCulture));
            }
            /// <summary>
            /// Returning null is the usual IXmlSerializable answer, so the format is defined only
            /// by ReadXml and WriteXml.
            /// </summary>
            public XmlSchema GetSchema()
            {
                return null;
            }
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public string WMIID { get; set; }
        public string SQLQuery { get; set; }
        public string FilterName { get; set; }
        /// <summary>
        /// Besides naming the work, this decides whether GetXMLParams produces any XML.
        /// </summary>
        public Job.Operation op { get; set; }
        /// <summary>
        /// A public field that SetXMLParams replaces wholesale when it receives XML, so references
        /// held elsewhere keep pointing at the old object.
        /// </summary>
        public Paramaters parameters;

        public enum State
        {
            LOADING,
            WAITING,
            INPROGRESS,
            COMPLETED,
            ABORTING,
            ABORTED,
            SCHEDULED,
            IDLE
        };

        public State state { get; set; }
        
        public enum StartType
        {
            MANUAL,
            AUTOMATIC
        }

        public StartType type { get; set; }
        public bool recurrent { get; set; }
        public uint recurrence { get; set; }
        public DateTime startTime { get; set; }

        /// <summary>
        /// Both unconfigure operations return an empty string and produce no parameter XML. Every
        /// other operation serializes the current parameters into a full XML document string.
        /// </summary>
        public string GetXMLParams()
        {
            if (op == Operation.UNCONFIGURE_FULL || op == Operation.UNCONFIGURE_PARTIAL)
                return string.Empty;
            XmlSerializer serializer = new XmlSerializer(typeof(Paramaters));

            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, parameters);
            return writer.ToString();
        }

        /// <summary>
        /// Null or empty input clears the profile name to empty and the bitmap to zero on the
        /// existing object, without parsing. Otherwise the text is parsed with DTDs prohibited and
        /// no resolver, and a newly deserialized Paramaters object replaces the old one.
        /// </summary>
        public void SetXMLParams(string p)
        {
            if (string.IsNullOrEmpty(p))
            {
                parameters.profileName = string.Empty;
                parameters.maintenanceBitMap = 0;
                return;
            }
            XmlSerializer serializer = new XmlSerializer(typeof(Paramaters));

            StringReader reader = new StringReader(p);
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            parameters = (Paramaters)(serializer.Deserialize(XmlReader.Create(reader, settings)));
        }

        public uint AllSystemsCount { get; set; }
        public uint SuccessCount { get; set; }
        public uint SuccessWarningCount { get; set; }
        public uint FailCount { get; set; }
        public uint InRetryCount { get; set; }
        public uint InProgressCount { get; set; }
        public uint AbortCount { get; set; }
        /// <summary>
        /// Computed on every read from op, so it follows any later change to op.
        /// </summary>
        public string OpString { get { return getOpString(op); } }
        public string OperationParameters{ get; set; }
        

        /// <summary>
        /// Computed on every read from state, in the same way as OpString.
        /// </summary>
        public string StateString
        {
            get
            {
                return getStateString(state);
            }
        }

        /// <summary>
        /// Values outside the enum, such as an int cast to Operation, fall through to the empty
        /// string.
        /// </summary>
        public static string getOpString(Operation op)
        {
            switch (op)
            {
                case Operation.CONFIGURE:
                    return ScsStrings.Properties.Localised.Configuration;
                case Operation.UNCONFIGURE_FULL:
                    return ScsStrings.Properties.Localised.Full_unconfiguration;
                case Operation.UNCONFIGURE_PARTIAL:
                    return ScsStrings.Properties.Localised.Partial_unconfiguration;
                case Operation.MAINTENANCE:
                    return ScsStrings.Properties.Localised.Maintenance;
                case Operation.AUTO_MAINTAIN:
                    return ScsStrings.Properties.Localised.Automatic_maintenance;
                case Operation.DISCOVER:
                    return ScsStrings.Properties.Localised.Get_discovery_data;
                case Operation.FIX_MISMATCH:
                    return ScsStrings.Properties.Localised.Fix_host_FQDN_mismatch;
                default:
                    break;
            }
            return string.Empty;
        }
        /// <summary>
        /// Works like getOpString; an undefined State value yields an empty string.
        /// </summary>
        public static string getStateString(State state)
        {
                    switch (state)
            {
                case State.LOADING:
                    return ScsStrings.Properties.Localised.Preparing_Job;
                case State.WAITING:
                    return ScsStrings.Properties.Localised.Waiting;
                case State.INPROGRESS:
                    return ScsStrings.Properties.Localised.In_Progress;
                case State.COMPLETED:
                    return ScsStrings.Properties.Localised.Completed;
                case State.ABORTING:
                    return ScsStrings.Properties.Localised.Aborting;
                case State.ABORTED:
                    return ScsStrings.Properties.Localised.Aborted;
                case State.SCHEDULED:
                    return ScsStrings.Properties.Localised.Scheduled;
                case State.IDLE:
                    return ScsStrings.Properties.Localised.Idle;
            }

            return string.Empty;
        }
    }

}
