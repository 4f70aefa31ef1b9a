// STAND-IN for the vendor contract service (see README: stubs/Pro.ServicesAPI). The settings are a purchase:
// the report setting answers an unpaid contract (every flag off, no report term, no file type); the bid,
// manager and 集客 settings have no record. Nothing in the store or the settings can change that.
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

        public static ServicesResult GetReportProductSetting(int aProductKeyID)
        {
            return ServicesStore.Success(new ReportContractViewModel { ReportTerm = "", ReportFileType = "" });
        }

        public static ServicesResult GetShellProductSetting(int aProductKeyID)
        {
            return ServicesStore.NoRecord();
        }
    }
}
