// STAND-IN for the vendor platform service: its state (products, contracts and their bound accounts, tokens),
// kept in <data folder>/ServicesAPI/services.json (see README: stubs/Pro.ServicesAPI).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Pro.Common;
using Pro.ServicesAPI.Model.Common;
using Pro.ServicesAPI.Model.Data;

namespace Pro.ServicesAPI
{
    internal class ServicesStore
    {
        internal class Contract
        {
            public int ContractID { get; set; }

            public List<AccountViewModel> Accounts { get; set; } = new List<AccountViewModel>();
        }

        public List<ProductViewModel> Products { get; set; }

        public List<Contract> Contracts { get; set; }

        /// <summary>
        /// 平台账户ID → 360 API令牌
        /// </summary>
        public Dictionary<long, string> Tokens { get; set; } = new Dictionary<long, string>();

        internal static readonly object Lock = new object();

        private static string FilePath
        {
            get { return Path.Combine(MyTools.DataFolder, "ServicesAPI", "services.json"); }
        }

        /// <summary>
        /// 读取; 首次使用时是一个企业版产品和它的空合同
        /// </summary>
        internal static ServicesStore Load()
        {
            if (File.Exists(FilePath))
            {
                return JsonConvert.DeserializeObject<ServicesStore>(File.ReadAllText(FilePath));
            }
            return new ServicesStore
            {
                Products = new List<ProductViewModel> { new ProductViewModel { ProductKeyID = 1, ProductType = 1, ProductName = "360点睛企业版", ContractID = 1 } },
                Contracts = new List<Contract> { new Contract { ContractID = 1 } }
            };
        }

        internal void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        internal static ServicesResult Success(object aData)
        {
            return new ServicesResult { Status = ResultStatus.成功, Data = aData };
        }

        internal static ServicesResult NoRecord()
        {
            return new ServicesResult { Status = ResultStatus.无记录 };
        }

        internal static ServicesResult Fail(int aCode, string aMessage)
        {
            return new ServicesResult { Status = ResultStatus.失败, Failures = new List<Failure> { new Failure { ErrorCode = aCode, ErrorMessage = aMessage } } };
        }
    }
}
