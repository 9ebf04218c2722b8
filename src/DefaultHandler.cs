/*
 * Fills an object's writable properties from XML attribute pairs, using a lookup of properties
 * keyed by attribute name. Each attribute string is converted to int, float, UInt16 or an enum to
 * match the property's type, or otherwise kept as the raw string, and is then assigned by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;

/// <summary>
/// XML Parsing
/// </summary>
public class DefaultHandler  {


    public static void SetAttributes(object newT, SmallXmlParser.IAttrList attrs, Dictionary<string, PropertyInfo> props)
    {
        for (int i = 0; i < attrs.Names.Length; i++)
        {
            PropertyInfo prop = null;
            var attr = attrs.GetName(i);

            // Attributes with no matching key, and properties without a setter, are skipped
            // silently rather than treated as errors.
            if (props.ContainsKey(attr))
            {
                prop = props[attr];
            }

            if (prop != null)
            {
                if (prop.CanWrite)
                {
                    object o = attrs.GetValue(i);

                    if (prop.PropertyType.Equals(typeof(int)))
                    {
                        // A value that fails to parse throws and stops the loop, and properties
                        // set before it keep their new values.
                        o = Int32.Parse(attrs.GetValue(i));
                    }
                    else if (prop.PropertyType.Equals(typeof(float)))
                    {
                        // float.Parse uses the invariant culture, so the decimal separator is a dot
                        // regardless of the device locale.
                        o = float.Parse(attrs.GetValue(i), CultureInfo.InvariantCulture);
                    }
                    else if (prop.PropertyType.Equals(typeof(UInt16)))
                    {
                        o = UInt16.Parse(attrs.GetValue(i));
                    }
                    else if(prop.PropertyType.IsEnum)
                    {
                        o = System.Enum.Parse(prop.PropertyType, attrs.GetValue(i));
                    }

                    // Any other property type receives the raw string, so SetValue throws unless
                    // that type can hold a string.
                    prop.SetValue(newT, o, null);
                }
            }
        }
    }
	
		
}
