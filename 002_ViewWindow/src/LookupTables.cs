/*
 * Eleven static string-to-int dictionaries shared across the assembly. All of them start null, so
 * each must be assigned before a lookup or the lookup throws NullReferenceException.
 */
using System.Collections.Generic;

class LookupTables
{
    /// <summary>
    /// These are plain fields, not properties, so any code in the assembly can replace them or set
    /// them back to null.
    /// </summary>
    internal static Dictionary<string, int> CodeIndexes = null;
    internal static Dictionary<string, int> NameIndexes = null;
    internal static Dictionary<string, int> LevelIndexes = null;
    internal static Dictionary<string, int> RegionIndexes = null;
    internal static Dictionary<string, int> StatusIndexes = null;
    internal static Dictionary<string, int> TypeIndexes = null;
    internal static Dictionary<string, int> GroupIndexes = null;
    internal static Dictionary<string, int> KindIndexes = null;
    internal static Dictionary<string, int> ModeIndexes = null;
    internal static Dictionary<string, int> ClassIndexes = null;
    internal static Dictionary<string, int> FlagIndexes = null;
}
