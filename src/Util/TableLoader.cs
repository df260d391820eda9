/*
 * Reads a data table from the file its row class names with [DataFromJson]: the jsonPath is taken
 * relative to the Assets folder given (at run time Application.dataPath), so
 * "Assets/Data/Raw/song_single.json" is read from <assets>/Data/Raw/song_single.json.
 */
using System;
using System.IO;

namespace Util
{
    public static class TableLoader
    {
        public static TList Load<TList, TRow>(string assetsFolder) where TList : AssetData<TRow>, new()
        {
            TList list = new TList();
            list.ParseRawManual(File.ReadAllText(FilePath(typeof(TRow), assetsFolder)));
            return list;
        }

        public static string FilePath(Type rowType, string assetsFolder)
        {
            DataFromJsonAttribute info = (DataFromJsonAttribute)Attribute.GetCustomAttribute(rowType, typeof(DataFromJsonAttribute));
            if (info == null || string.IsNullOrEmpty(info.jsonPath))
            {
                throw new InvalidOperationException(rowType.Name + " has no [DataFromJson] jsonPath");
            }
            string relative = info.jsonPath;
            if (relative.StartsWith("Assets/", StringComparison.Ordinal))
            {
                relative = relative.Substring("Assets/".Length);
            }
            return Path.Combine(assetsFolder, relative);
        }
    }
}
