using System;
using System.Xml;

namespace QuaveZa.Agent.Configuration
{
    /// $SUMMARY: Type converter interface
    /// $REMARKS: Defines the methods and properties of an application Configuration type conversion class
    public interface IXmlTypeConverter
    {      
           /// <summary>
           /// Writes the contents of the setting element; the element itself is opened and closed
           /// by the caller.
           /// </summary>
           void XmlSerialize(XmlWriter writer, object source);
           
           /// <summary>
           /// Reader is positioned at the start of a standalone fragment holding the whole setting
           /// element.
           /// </summary>
           object XmlDeserialize(XmlReader reader);
    }
}
