using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// Text forms of request data.
/// </summary>
public class HttpUtility
{
    /// <summary>
    /// Form-encoded "k=v&amp;k=v" text of the data, in the dictionary's order; "" for null or empty
    /// data.
    /// </summary>
    public static string GetOriginalDataString(Dictionary<string, string> data)
    {
        if (data == null || data.Count == 0)
        {
            return "";
        }
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> item in data)
        {
            if (sb.Length > 0)
            {
                sb.Append('&');
            }
            sb.Append(Uri.EscapeDataString(item.Key)).Append('=').Append(Uri.EscapeDataString(item.Value ?? ""));
        }
        return sb.ToString();
    }

    /// <summary>
    /// The same text of a JSON object's members: a string member as it is, any other in its JSON form;
    /// "" for null or non-object data.
    /// </summary>
    public static string GetOriginalDataString(JsonData data)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        if (data != null && data.IsObject)
        {
            foreach (string key in data.Keys)
            {
                dic[key] = data[key] == null ? "" : data[key].IsString ? data[key].ToString() : data[key].ToJson();
            }
        }
        return GetOriginalDataString(dic);
    }
}
