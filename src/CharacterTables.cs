/*
 * Declares fourteen shared string-to-int dictionaries on one class, reachable anywhere in the
 * assembly. None has an initializer, so each field is null until some code assigns it, and a
 * lookup made before then throws NullReferenceException.
 */
using System.Collections.Generic;

internal class CharacterTables
{
    internal static Dictionary<string, int> DigitTable;
    internal static Dictionary<string, int> LowerTable;
    internal static Dictionary<string, int> UpperTable;
    internal static Dictionary<string, int> HexTable;
    internal static Dictionary<string, int> MixedTable;
    internal static Dictionary<string, int> LowerTable2;
    internal static Dictionary<string, int> UpperTable2;
    internal static Dictionary<string, int> LowerTable3;
    internal static Dictionary<string, int> UpperTable3;
    internal static Dictionary<string, int> MixedTable2;
    internal static Dictionary<string, int> UpperTable4;
    internal static Dictionary<string, int> LowerTable4;
    internal static Dictionary<string, int> UpperTable5;
    internal static Dictionary<string, int> MixedTable3;
}
