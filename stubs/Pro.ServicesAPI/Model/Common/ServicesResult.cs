// STAND-IN for the vendor platform service's result envelope (see README: stubs/Pro.ServicesAPI).
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Pro.ServicesAPI.Model.Common
{
    public enum ResultStatus
    {
        成功,
        失败,
        无记录
    }

    public class Failure
    {
        public int ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
    }

    public class ServicesResult
    {
        public ResultStatus Status { get; set; }

        public object Data { get; set; }

        public List<Failure> Failures { get; set; }

        public T GetData<T>()
        {
            if (Data is T aData) return aData;
            return Data == null ? default(T) : JToken.FromObject(Data).ToObject<T>();
        }
    }
}
