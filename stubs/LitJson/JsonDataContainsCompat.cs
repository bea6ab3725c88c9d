// Stand-in for the one LitJson member the game calls that LitJson 0.19.0 (the registry's package) lacks:
// JsonData.Contains(string), which HttpManager uses to ask whether a reply object holds a key.
namespace LitJson
{
    public static class JsonDataContainsCompat
    {
        public static bool Contains(this JsonData data, string key)
        {
            return data != null && data.IsObject && data.ContainsKey(key);
        }
    }
}
