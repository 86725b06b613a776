namespace BmFont {
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// A kerning pair: Amount pixels added to the advance between the chars First and Second.
    /// </summary>
    [System.Serializable()]
    public class FontKerning {
        [System.Xml.Serialization.XmlAttributeAttribute("first")]
        public int First { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("second")]
        public int Second { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("amount")]
        public int Amount { get; set; }
    }
}
