using System;
using System.Globalization;
using System.Xml;

namespace BraviVia.PMC.Service.Plugin.EPG.TitanTV
{
    public partial class TitanTVPlugin
    {
        private partial class TitanTVProgram
        {
            /// <summary>
            /// Reads one "program" element of a .tvpi file: start-date (yyyyMMdd) and start-time
            /// (HH:mm) are UTC, as the scheduler keeps its times; duration is HH:mm.
            /// </summary>
            public TitanTVProgram(XmlElement programNode)
            {
                _title = GetText(programNode, "program-title");
                _description = GetText(programNode, "program-description");
                _startTime = DateTime.ParseExact(GetText(programNode, "start-date"), "yyyyMMdd", CultureInfo.InvariantCulture)
                    + TimeSpan.Parse(GetText(programNode, "start-time"));
                _duration = TimeSpan.Parse(GetText(programNode, "duration"));

                InitializeChannel(GetText(programNode, "station"), GetText(programNode, "rf-channel"), GetText(programNode, "tv-mode"));
            }

            private static string GetText(XmlElement programNode, string name)
            {
                XmlNode node = programNode.SelectSingleNode(name);
                return node != null ? node.InnerText.Trim() : "";
            }
        }
    }
}
