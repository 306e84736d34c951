/*
 * Carries a build's SemVer, MajorMinorPatch, commit date and commit SHA as strings, and
 * round-trips them through XML with XmlSerializer.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Seltefen
{
    public class Version
    {
        /// <summary>
        /// IsNullable makes a null property come out as an element marked xsi:nil instead of being
        /// left out.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string SemVer { get; set; }

        [XmlElement(IsNullable = true)]
        public string MajorMinorPatch { get; set; }

        [XmlElement(IsNullable = true)]
        public string CommitDate { get; set; }

        [XmlElement(IsNullable = true)]
        public string CommitSha { get; set; }
        /// <summary>
        /// The XmlWriter writes into a StringWriter, which reports UTF-16, so the XML declaration
        /// names utf-16.
        /// </summary>
        public string Serialize()
        {
            string serializedObject;

            using (StringWriter writer = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(writer))
                {
                    XmlSerializer ss = new XmlSerializer(typeof(Version));
                    ss.Serialize(xmlWriter, this);
                    serializedObject = writer.ToString();
                }
            }

            return serializedObject;
        }

        /// <summary>
        /// This ignores the current instance's values and returns a new Version read from the
        /// string.
        /// </summary>
        public Version Deserialize(string serializedObject)
        {
            Version versionObj;

            using (StringReader reader = new StringReader(serializedObject))
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(Version));
                versionObj = (Version)deserializer.Deserialize(reader);
            }

            return versionObj;
        }
    }
}
