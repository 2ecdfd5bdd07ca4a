/*
 * Classes for XmlSerializer that map a WMS capabilities document into a tree. WMS_Capabilities
 * holds Service, which has the size limits, and Capability. Capability holds the GetMap formats
 * and a root Layer that nests further Layer elements through Layer1. Every type is bound to the
 * namespace NS, so elements match only when they are in that namespace. Status is a separate flag
 * set for stored tree-node state.
 */
using System;
using System.Xml.Serialization;

namespace WmsTree2
{
    // Třídy capabilities WMS 1.3.0 pro XmlSerializer, jen část, kterou FormWmsMain čte; ostatní elementy se přeskočí.

    [XmlRoot("WMS_Capabilities", Namespace = WMS_Capabilities.NS)]
    [XmlType(Namespace = WMS_Capabilities.NS)]
    public class WMS_Capabilities
    {
        /// <summary>
        /// A root element in any other namespace is rejected by XmlSerializer during
        /// deserialization.
        /// </summary>
        public const string NS = "http://www.opengis.net/wms";
        public Service Service;
        public Capability Capability;
    }

    [XmlType(Namespace = WMS_Capabilities.NS)]
    public class Service
    {
        /// <summary>
        /// Kept as strings, so a missing limit is simply null instead of a parse error.
        /// </summary>
        public string MaxWidth;
        public string MaxHeight;
    }

    [XmlType(Namespace = WMS_Capabilities.NS)]
    public class Capability
    {
        public Request Request;
        public Layer Layer;
    }

    [XmlType(Namespace = WMS_Capabilities.NS)]
    public class Request
    {
        public OperationType GetMap;
    }

    [XmlType(Namespace = WMS_Capabilities.NS)]
    public class OperationType
    {
        /// <summary>
        /// XmlElement on an array maps repeated sibling Format elements directly, with no wrapper
        /// element.
        /// </summary>
        [XmlElement("Format")]
        public string[] Format;
    }

    [XmlType(Namespace = WMS_Capabilities.NS)]
    public class Layer
    {
        public string Name;
        public string Title;
        [XmlElement("CRS")]
        public string[] CRS;
        [XmlElement("BoundingBox")]
        public BoundingBox[] BoundingBox;
        /// <summary>
        /// The field cannot be named Layer inside class Layer, so the element name is given
        /// explicitly.
        /// </summary>
        [XmlElement("Layer")]
        public Layer[] Layer1;
    }

    [XmlType(Namespace = WMS_Capabilities.NS)]
    public class BoundingBox
    {
        [XmlAttribute]
        public string CRS;
        /// <summary>
        /// Parsed with XML schema number rules, independent of the culture; non-numeric text makes
        /// deserialization fail.
        /// </summary>
        [XmlAttribute]
        public double minx;
        [XmlAttribute]
        public double miny;
        [XmlAttribute]
        public double maxx;
        [XmlAttribute]
        public double maxy;
    }

    /// <summary>
    /// Stav uzlu stromu uložený v sekci SRV\služba\TREEVIEW (Unchecked je vlastní bit, viz FormExtensions).
    /// </summary>
    [Flags]
    public enum Status
    {
        /// <summary>
        /// Values are separate bits and can be combined; for example Checked | Expanded | HasName =
        /// 26.
        /// </summary>
        Unchecked = 1,
        Checked = 2,
        CheckedDisabled = 4,
        Expanded = 8,
        HasName = 16
    }
}
