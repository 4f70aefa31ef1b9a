namespace Pro.Common
{
    /// <summary>
    /// JSON 序列化(空字符串反序列化为默认值)
    /// </summary>
    public static class JsonHelper
    {
        public static T Deserialize<T>(string aJson)
        {
            if (string.IsNullOrWhiteSpace(aJson)) return default(T);
            return MyJson.Deserialize<T>(aJson);
        }

        public static string SerializeObject(object aValue)
        {
            return MyJson.SerializeObject(aValue);
        }
    }
}
