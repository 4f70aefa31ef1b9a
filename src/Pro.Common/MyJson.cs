using Newtonsoft.Json;

namespace Pro.Common
{
    /// <summary>
    /// JSON 序列化
    /// </summary>
    public static class MyJson
    {
        public static string SerializeObject(object aValue)
        {
            return JsonConvert.SerializeObject(aValue);
        }

        public static T Deserialize<T>(string aJson)
        {
            return JsonConvert.DeserializeObject<T>(aJson);
        }
    }
}
