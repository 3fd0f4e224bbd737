using System;

namespace QuaveZa.Agent.Configuration
{
    /// $SUMMARY: Type converter interface
    /// $REMARKS: Defines the methods and properties of an application Configuration type conversion class
    public interface IFlatTypeConverter
    {      
           /// <summary>
           /// Inverse pair: FlatDeserialize must accept the text FlatSerialize produced, without
           /// line breaks.
           /// </summary>
           string FlatSerialize(object source);
           object FlatDeserialize(string source);
    }
}
