using UnityEngine;

/// <summary>
/// Holds the controller that the Java side sends its replies to, and reads the fields of a reply.
/// A reply is one string of fields separated by '|', for example "7|2|11|12|3": each Get*Value
/// call takes the next field off the front of res and parses it into value. When res has no
/// field left, or the field does not parse, value keeps what it held.
/// </summary>
public class HSPUnityPlugin
{
    public static HSPUnityPlugin instance = new HSPUnityPlugin();

    public HSPUnityPluginController controller;

    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void GetStringValue(ref string res, ref string value)
    {
        string field = null;
        if (TakeField(ref res, ref field))
        {
            value = field;
        }
    }

    public static void GetIntValue(ref string res, ref int value)
    {
        string field = null;
        int parsed;
        if (TakeField(ref res, ref field) && int.TryParse(field, out parsed))
        {
            value = parsed;
        }
    }

    public static void GetLongValue(ref string res, ref long value)
    {
        string field = null;
        long parsed;
        if (TakeField(ref res, ref field) && long.TryParse(field, out parsed))
        {
            value = parsed;
        }
    }

    public static void GetBoolValue(ref string res, ref bool value)
    {
        string field = null;
        bool parsed;
        if (TakeField(ref res, ref field) && bool.TryParse(field, out parsed))
        {
            value = parsed;
        }
    }

    static bool TakeField(ref string res, ref string field)
    {
        if (string.IsNullOrEmpty(res))
        {
            return false;
        }
        int end = res.IndexOf('|');
        if (end < 0)
        {
            field = res;
            res = string.Empty;
        }
        else
        {
            field = res.Substring(0, end);
            res = res.Substring(end + 1);
        }
        return true;
    }
}
