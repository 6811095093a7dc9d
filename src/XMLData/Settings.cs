/*
 * Root that XmlSerializer maps the settings document onto; input sections repeat as input
 * elements.
 */
using System.Xml.Serialization;

namespace XMLData
{
    public class Settings
    {
        public Window window;

        public Sound sound;

        [XmlElement("input")]
        public System.Collections.Generic.List<Input> input;
    }
}
