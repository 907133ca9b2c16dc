/*
 * Builds a readable text dump of an object graph through reflection. dump labels the root, and
 * dumpObj writes nulls, strings and value types on one line each. For a class, dumpObj writes a
 * header and then a boxed body. The body comes from dumpClass, which recurses into each public
 * field, or from dumpGeneric, which walks a List or Dictionary and sends each element back through
 * dump. encloseDumpResult draws the box, so nested objects appear as nested frames. dumpFieldInfo
 * separately lists reflection metadata for each public field.
 */
using System;
using System.Collections.Generic;

namespace Weldaren.PfLib.Utility
{

public static class Analyzer
{
    public static string dump(object obj)
    {
        // The root is labelled "Object object". For a non-null value, dumpObj replaces "Object"
        // with the runtime type name.
        return dumpObj(typeof(object).Name, "object", obj);
    }

    private static string dumpObj(string type, string name, object obj)
    {
        if (obj == null) {
            return string.Format("{0} {1} = {2}\n", type, name, "null");
        }

        Type dstType = obj.GetType();

        // Strings are classes, so they are caught here by the short name "String" and quoted
        // before the class branch could box them.
        if (dstType.Name == typeof(string).Name)
        {
            return string.Format("{0} {1} = \"{2}\"\n", dstType.Name, name, obj.ToString());

        }

        // Covers numbers, enums and DateTime values, printed through their own ToString.
        if (dstType.IsValueType)
        {
            return string.Format("{0} {1} = {2}\n", dstType.Name, name, obj.ToString());
        }
        else if (dstType.IsClass)
        {
            string ret = string.Format("[{0} {1}]\n", dstType.Name, name);
            // Every class in this namespace goes to dumpGeneric, which only fills in List`1 and
            // Dictionary`2. Any other type there gets a box with no lines inside.
            if (dstType.Namespace == "System.Collections.Generic") {
                ret += encloseDumpResult(dumpGeneric(obj));
            } else {
                ret += encloseDumpResult(dumpClass(obj));
            }
            return ret;
        }
        else
        {
            return string.Format("[{0} {1}] unsupported object\n", dstType.Name, name);
        }
    }

    private static string dumpClass(object obj)
    {
        string ret = string.Empty;

        // Only public fields are listed. Properties and private fields do not appear.
        System.Reflection.FieldInfo[] dstFields = obj.GetType().GetFields();
        foreach (System.Reflection.FieldInfo f in dstFields)
        {
            ret += dumpObj(f.FieldType.Name, f.Name, f.GetValue(obj));
        }
        return ret;
    }

    private static string dumpGeneric(object obj)
    {
        string ret = string.Empty;

        Type dstType = obj.GetType();

        if (dstType.Name == "List`1")
        {
            ret += string.Format("<{0}>\n", dstType.GetGenericArguments()[0].Name);
            System.Collections.IList dstObj = (System.Collections.IList)obj;
            foreach (object i in dstObj)
            {
                // Each element goes through dump, so every element is printed with the name
                // "object" and its runtime type.
                ret += dump(i);
            }
        }

        if (dstType.Name == "Dictionary`2") {
            ret += string.Format("<{0}, {1}>\n", 
                                 dstType.GetGenericArguments()[0].Name,
                                 dstType.GetGenericArguments()[1].Name);

            System.Collections.IDictionary dstObj = (System.Collections.IDictionary)obj;
            foreach (System.Collections.DictionaryEntry kvp in dstObj) {
                // Key and value are printed as separate entries, key first, each with its own line
                // or box.
                ret += dump(kvp.Key);
                ret += dump(kvp.Value);
            }

        }

        return ret;
    }

    private static string encloseDumpResult(string result)
    {
        string masument = string.Empty;
        string[] lines = result.Split( new char[] { '\n' });
        // The box is at least 4 wide even for short or empty content.
        int max = 2+2;

        foreach (string str in lines) {
            if (str.Length > 0) {
                masument += string.Format("| {0}\n", str);
            }
            if (str.Length > max) {
                max = str.Length;
            }
        }

        // Example: if the longest line is 10 characters, max is 10 and the bar is "+-" followed by
        // 12 dashes. The box is measured on the unprefixed lines.
        string bar = "+-" + new string('-', max+2);
        bar += "\n";

        masument = bar + masument + bar;

        return masument;
    }


    public static string dumpFieldInfo(object obj)
    {
        // A 60-dash separator goes before and after each field, so two adjacent fields are split
        // by two separator lines.
        string dmy = new string('-', 60);
        dmy += "\n";

        string ret = string.Empty;

        System.Reflection.FieldInfo[] dstFields = obj.GetType().GetFields();
        foreach (System.Reflection.FieldInfo f in dstFields)
        {
            ret += dmy;
            ret += string.Format("Name             : {0}\n", f.Name);
            ret += string.Format(" Attributes      : {0}\n", f.Attributes);
            ret += string.Format(" IsStatic        : {0}\n", f.IsStatic);
            ret += string.Format(" MemberType      : {0}\n", f.MemberType);
            ret += string.Format(" DeclaringType   : {0}\n", f.DeclaringType);
            ret += string.Format(" FieldType       : {0}\n", f.FieldType);

            Type vType = f.FieldType;
            ret += string.Format("  Type Namespace : {0}\n", vType.Namespace);
            ret += string.Format("  Type Name      : {0}\n", vType.Name);
            // Types in this namespace also list their generic definition and each type argument.
            if (vType.Namespace == "System.Collections.Generic") {
                ret += string.Format("  Type GenericTypeDefinition : {0}\n", vType.GetGenericTypeDefinition());
                int c = vType.GetGenericArguments().GetLength(0);
                for (int i = 0; i < c; i++) {
                    ret += string.Format("  Type GetGenericArgumen     : {0}\n", vType.GetGenericArguments()[i]);
                }
            }
            ret += dmy;
        }

        return ret;
    }
}

}
