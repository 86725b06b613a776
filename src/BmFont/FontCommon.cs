namespace BmFont {
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// The descriptor's common element: the distance between lines, from a line's top to its baseline, and the
    /// size of the page textures in pixels.
    /// </summary>
    [System.Serializable()]
    public class FontCommon {
        [System.Xml.Serialization.XmlAttributeAttribute("lineHeight")]
        public int LineHeight { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("base")]
        public int Base { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("scaleW")]
        public int ScaleW { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("scaleH")]
        public int ScaleH { get; set; }
    }
}
