// STAND-IN for the vendor contract service (see README: stubs/Pro.ServicesAPI). The settings are a purchase:
// the report setting answers an unpaid contract (every flag off, no report term, no file type); the bid,
// manager and 集客 settings have no record. Nothing in the store or the settings can change that; only a test's own
// call of the internal PaidReportContract setter (visible to the test assembly alone) answers a paid contract.
using Pro.ServicesAPI.Model.Common;
using Pro.ServicesAPI.Model.Data;

namespace Pro.ServicesAPI.ServicesDeploy
{
    public static class ContractInterface
    {
        public static ServicesResult GetBidProductSetting(int aProductKeyID)
        {
            return ServicesStore.NoRecord();
        }

        public static ServicesResult GetManagerProductSetting(int aProductKeyID)
        {
            return ServicesStore.NoRecord();
        }

        /// <summary>
        /// 测试用的已购报告合同(只在内存中, 只有测试程序集可设置)
        /// </summary>
        internal static ReportContractViewModel PaidReportContract { private get; set; }

        public static ServicesResult GetReportProductSetting(int aProductKeyID)
        {
            return ServicesStore.Success(PaidReportContract ?? new ReportContractViewModel { ReportTerm = "", ReportFileType = "" });
        }

        public static ServicesResult GetShellProductSetting(int aProductKeyID)
        {
            return ServicesStore.NoRecord();
        }
    }
}
