/*
 * Implements the solution-discovery table model with fixed in-memory data instead of a live
 * source. Enumeration always returns the same five records for the platform given to the
 * constructor. RunDiscovery fills in the record it is handed with a fixed XML document and a
 * current timestamp, and GetFullDiscoveryData does nothing.
 */
using System;
using System.Collections.Generic;
using SylaVex.DatabaseObjects;

namespace SylaVex.Model
{
    public class SolutionDiscoveryTableModeMock : ISolutionDiscoveryTableModel
    {
        /// <summary>
        /// Supplies the UUID and the AuxTime used in every record this class produces.
        /// </summary>
        private readonly Platform _platform;

        public SolutionDiscoveryTableModeMock(Platform platform)
        {
            _platform = platform;
        }

        /// <summary>
        /// The uuid argument is ignored: every record takes its SystemUUID from the stored
        /// platform. The call never fails. realCount is set to the number of records built, which
        /// is 5, and error is always empty.
        /// </summary>
        public IEnumerable<SolutionData> EnumerateSolutionDiscovery(string uuid, out uint realCount, out string error)
        {
            // All five records share this one solution name.
            string solutionName = "Intel SSD Pro";
            // The first record has no update time and no data. The other four are identical: each
            // takes AuxTime as its update time and carries the same DiscoveryData document. That
            // document holds two Solution elements. The first has two instances, one listing eight
            // drive records and one holding just an empty element; the second has a single
            // instance of small nested elements. Each string is split with + only to span two
            // source lines, and the two parts join into one document.
            var retlist = new List<SolutionData>
                {
                    new SolutionData
                        {
                            // A null time and null Data let callers meet a record that has not
                            // been filled in yet.
                            LastUpdateTime = null,
                            SolutionName = solutionName,
                            Data = null,
                            SystemUUID = _platform.UUID
                        },
                    new SolutionData
                        {
                            LastUpdateTime = _platform.AuxTime,
                            SolutionName = solutionName,
                            Data = "<?xml version='1.0' encoding='utf-8'?><DiscoveryData><Solution><Name>ProSSD</Name><Instances><Instance><Id>instanceID1</Id><Data><drives><drive><index>0</index><partition>C</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>1</index><partition>D</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>2</index><partition>E</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>3</index><partition>F</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>4</index><partition>G</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>5</index><partition>H</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>6</index><partition>I</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>7</index><partition>&#32;</partition><model>INTEL SSDSC2CW240A3</model><serial>CVCV21000039240CGN</serial><firmware>400i</firmware></drive></drives></Data></Instance><Instance><Id>instanceID2</Id><Data><hello/></Data></Instance></Instances></Solution><Solution><Name>cdRom</Name><Instances><Instance><Id>instanceID1</Id><Data><a><b>b</b>" +
                                   "<c>c</c></a><d>asasd</d></Data></Instance></Instances></Solution></DiscoveryData>",
                            SystemUUID = _platform.UUID
                        },
                    new SolutionData
                        {
                            LastUpdateTime = _platform.AuxTime,
                            SolutionName = solutionName,
                            Data = "<?xml version='1.0' encoding='utf-8'?><DiscoveryData><Solution><Name>ProSSD</Name><Instances><Instance><Id>instanceID1</Id><Data><drives><drive><index>0</index><partition>C</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>1</index><partition>D</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>2</index><partition>E</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>3</index><partition>F</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>4</index><partition>G</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>5</index><partition>H</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>6</index><partition>I</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>7</index><partition>&#32;</partition><model>INTEL SSDSC2CW240A3</model><serial>CVCV21000039240CGN</serial><firmware>400i</firmware></drive></drives></Data></Instance><Instance><Id>instanceID2</Id><Data><hello/></Data></Instance></Instances></Solution><Solution><Name>cdRom</Name><Instances><Instance><Id>instanceID1</Id><Data><a><b>b</b>" +
                                   "<c>c</c></a><d>asasd</d></Data></Instance></Instances></Solution></DiscoveryData>",
                            SystemUUID = _platform.UUID
                        },
                    new SolutionData
                        {
                            LastUpdateTime = _platform.AuxTime,
                            SolutionName = solutionName,
                            Data = "<?xml version='1.0' encoding='utf-8'?><DiscoveryData><Solution><Name>ProSSD</Name><Instances><Instance><Id>instanceID1</Id><Data><drives><drive><index>0</index><partition>C</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>1</index><partition>D</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>2</index><partition>E</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>3</index><partition>F</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>4</index><partition>G</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>5</index><partition>H</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>6</index><partition>I</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>7</index><partition>&#32;</partition><model>INTEL SSDSC2CW240A3</model><serial>CVCV21000039240CGN</serial><firmware>400i</firmware></drive></drives></Data></Instance><Instance><Id>instanceID2</Id><Data><hello/></Data></Instance></Instances></Solution><Solution><Name>cdRom</Name><Instances><Instance><Id>instanceID1</Id><Data><a><b>b</b>" +
                                   "<c>c</c></a><d>asasd</d></Data></Instance></Instances></Solution></DiscoveryData>",
                            SystemUUID = _platform.UUID
                        },
                    new SolutionData
                        {
                            LastUpdateTime = _platform.AuxTime,
                            SolutionName = solutionName,
                            Data = "<?xml version='1.0' encoding='utf-8'?><DiscoveryData><Solution><Name>ProSSD</Name><Instances><Instance><Id>instanceID1</Id><Data><drives><drive><index>0</index><partition>C</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>1</index><partition>D</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>2</index><partition>E</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>3</index><partition>F</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>4</index><partition>G</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>5</index><partition>H</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>6</index><partition>I</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>7</index><partition>&#32;</partition><model>INTEL SSDSC2CW240A3</model><serial>CVCV21000039240CGN</serial><firmware>400i</firmware></drive></drives></Data></Instance><Instance><Id>instanceID2</Id><Data><hello/></Data></Instance></Instances></Solution><Solution><Name>cdRom</Name><Instances><Instance><Id>instanceID1</Id><Data><a><b>b</b>" +
                                   "<c>c</c></a><d>asasd</d></Data></Instance></Instances></Solution></DiscoveryData>",
                            SystemUUID = _platform.UUID
                        }
                };
            // The list length, 5, becomes the reported total, so the total always matches the
            // records returned.
            realCount = (uint) retlist.Count;
            error = String.Empty;
            return retlist;
        }

        /// <summary>
        /// Does nothing, so the Data and LastUpdateTime of the record passed in stay as they were.
        /// </summary>
        public void GetFullDiscoveryData(SolutionData solutionDiscovery)
        {
        }

        /// <summary>
        /// The fqdn argument is ignored and the result is always true with an empty error. The
        /// record is changed in place, so a null record throws when its Data is set.
        /// </summary>
        public bool RunDiscovery(SolutionData solutionDiscovery, string fqdn, out string error)
        {
            error = String.Empty;
            // The root element here is RemoteDiscoveryData rather than DiscoveryData. Otherwise
            // the content matches the document returned by enumeration. The drive with index 7 has
            // &#32; as its partition, which an XML parser reads as a single space character.
            solutionDiscovery.Data =
                "<?xml version='1.0' encoding='utf-8'?><RemoteDiscoveryData><Solution><Name>ProSSD</Name><Instances><Instance><Id>instanceID1</Id><Data><drives><drive><index>0</index><partition>C</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>1</index><partition>D</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>2</index><partition>E</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>3</index><partition>F</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>4</index><partition>G</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>5</index><partition>H</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>6</index><partition>I</partition><model>INTEL SSDSA2M160G2GC</model><serial>CVPO0173014Z160AGN</serial><firmware>2CV102HD</firmware></drive><drive><index>7</index><partition>&#32;</partition><model>INTEL SSDSC2CW240A3</model><serial>CVCV21000039240CGN</serial><firmware>400i</firmware></drive></drives></Data></Instance><Instance><Id>instanceID2</Id><Data><hello/></Data></Instance></Instances></Solution><Solution><Name>cdRom</Name><Instances><Instance><Id>instanceID1</Id><Data><a><b>b</b>" +
                "<c>c</c></a><d>asasd</d></Data></Instance></Instances></Solution></RemoteDiscoveryData>";
            // The time is stored as a string in the invariant culture's general format, MM/dd/yyyy
            // HH:mm:ss, so it reads the same on any machine locale.
            solutionDiscovery.LastUpdateTime = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return true;
        }
    }
}
