/*
 * XML shapes for the window, sound and input sections of the settings file; each value is read
 * from an attribute.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XMLData
{
    public class Window
    {
        [XmlAttribute("fullscreen")]
        public bool fullscreen;
    }

    public class Sound
    {
        [XmlAttribute("volume")]
        public uint volume;

        [XmlAttribute("music")]
        public string music;
    }

    public class Input
    {
        [XmlAttribute("type")]
        public string type;

        /// <summary>
        /// With XmlElement on the list, binds are written as repeated bind children with no
        /// wrapping element.
        /// </summary>
        [XmlElement("bind")]
        public List<Bind> bind;
    }

    public class Bind
    {
        [XmlAttribute("action")]
        public string action;

        [XmlAttribute("button")]
        public string button;
    }
}
