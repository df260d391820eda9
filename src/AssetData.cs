/*
 * Base of the data tables: a table's JSON text is an object whose values are its rows (or an array
 * of rows). ParseRawManual decodes it and converts every row, in file order, through the table's
 * ConvertData into dataList. DataFromJson, put on a row class, names the table class and the file
 * the rows are read from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvroLio.Utils;

[AttributeUsage(AttributeTargets.Class)]
public class DataFromJsonAttribute : Attribute
{
    public DataFromJsonAttribute(Type listType)
    {
        this.listType = listType;
    }

    /// <summary>The AssetData class that holds rows of the marked type.</summary>
    public Type listType { get; private set; }

    /// <summary>Path of the JSON file, starting at the project's Assets folder.</summary>
    public string jsonPath { get; set; }

    /// <summary>Path of the baked asset in the editor project (not read at run time).</summary>
    public string assetPath { get; set; }
}

public class AssetData<T>
{
    public List<T> dataList = new List<T>();

    /// <summary>
    /// Replaces dataList with the rows of the JSON text. Throws FormatException when the text is
    /// not a JSON object or array.
    /// </summary>
    public virtual void ParseRawManual(string json)
    {
        dataList.Clear();
        object decoded = FCJson.jsonDecode(json);
        IEnumerable rows = decoded is JsonHashtable ? ((JsonHashtable)decoded).ValueList : decoded as ArrayList;
        if (rows == null)
        {
            throw new FormatException(GetType().Name + ": the table text is not a JSON object or array of rows");
        }
        foreach (object row in rows)
        {
            dataList.Add((T)ConvertData(row));
        }
    }

    /// <summary>Turns one decoded row (a Hashtable) into a T; tables override it.</summary>
    protected virtual object ConvertData(object row)
    {
        return row;
    }
}
