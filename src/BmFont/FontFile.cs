/*
 * Maps an XML bitmap-font description rooted at a "font" element onto classes for XmlSerializer.
 * The info and common elements become single objects, while pages, chars and kernings each become
 * an array read from a wrapper element that holds repeated child elements. Page and char values
 * come from XML attributes, so every property needs a public setter for the serializer to fill it.
 */
namespace BmFont {
    using System;
    using System.Xml.Serialization;

    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("font")]
    public class FontFile {
        
        [System.Xml.Serialization.XmlElementAttribute("info")]
        public FontInfo Info { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("common")]
        public FontCommon Common { get; set; }

        /// <summary>
        /// The wrapper and item names together fix the layout: each array entry is one "page"
        /// element inside a single "pages" element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("page")]
        [System.Xml.Serialization.XmlArrayAttribute("pages")]
        public FontPage[] Pages { get; set; }

        [System.Xml.Serialization.XmlArrayItemAttribute("char")]
        [System.Xml.Serialization.XmlArrayAttribute("chars")]
        public FontChar[] Chars { get; set; }

        /// <summary>
        /// The attribute order is swapped compared with Pages and Chars, but the mapping is the
        /// same: "kerning" items inside a "kernings" wrapper.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute("kernings")]
        [System.Xml.Serialization.XmlArrayItemAttribute("kerning")]
        public FontKerning[] Kernings { get; set; }
    }

    [System.Serializable()]
    public class FontPage {
        [System.Xml.Serialization.XmlAttributeAttribute("id")]
        public int ID { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("file")]
        public string File { get; set; }
    }

    [System.Serializable()]
    public class FontChar {
        /// <summary>
        /// The XML attribute is parsed as an int, so a non-numeric value makes deserialization
        /// throw rather than yield zero.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("id")]
        public int ID { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("x")]
        public int X { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("y")]
        public int Y { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute("width")]
        public int Width { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute("height")]
        public int Height { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute("xoffset")]
        public int XOffset { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute("yoffset")]
        public int YOffset { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute("xadvance")]
        public int XAdvance { get; set; }
        
        [System.Xml.Serialization.XmlAttributeAttribute("page")]
        public int Page { get; set; }
        
        /// <summary>
        /// The XML name "chnl" differs from the property name, so renaming Channel keeps the file
        /// format, while editing the string changes it.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("chnl")]
        public int Channel { get; set; }
    }
}
