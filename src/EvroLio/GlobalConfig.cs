/*
 * One row of the global config (name plus an int, float and string value; each key uses the one
 * that fits it), and the attribute that lets a config or table field be matched by another name.
 */
using System;
using System.Reflection;

namespace EvroLio.Utils
{
    [Serializable]
    public class GlobalConfigData
    {
        public string name;
        public int intValue;
        public float floatValue;
        public string stringValue;

        public GlobalConfigData()
        {
        }
    }

    /// <summary>Gives a field a second name under which a data row may store its value.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FieldAliasAttribute : Attribute
    {
        public string aliasName;

        public FieldAliasAttribute(string aliasName)
        {
            this.aliasName = aliasName;
        }

        /// <summary>
        /// The public instance field of obj's type named aliasName or carrying that alias, or null.
        /// </summary>
        public static FieldInfo GetFieldInfoByAliasName(object obj, string aliasName)
        {
            if (obj == null || aliasName == null)
            {
                return null;
            }
            foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.Name == aliasName)
                {
                    return field;
                }
                foreach (FieldAliasAttribute alias in field.GetCustomAttributes(typeof(FieldAliasAttribute), true))
                {
                    if (alias.aliasName == aliasName)
                    {
                        return field;
                    }
                }
            }
            return null;
        }
    }
}
