namespace BmFont {
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// The descriptor's info element: the face the font was made from.
    /// </summary>
    [System.Serializable()]
    public class FontInfo {
        [System.Xml.Serialization.XmlAttributeAttribute("face")]
        public string Face { get; set; }
    }
}
