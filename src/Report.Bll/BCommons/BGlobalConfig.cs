using System;
using System.Collections.Generic;
using System.IO;
using Pro.Common;
using Pro.ServicesAPI.Model.Data;
using Report.Bll.BLLManager;

namespace Report.Bll.BCommons
{
    /// <summary>
    /// 报告模块的全局设置: 文件夹(在数据目录下), 账户, 报告合同权限
    /// </summary>
    public class BGlobalConfig
    {
        /// <summary>
        /// 账户优化报告的模板文件名
        /// </summary>
        public const string AccountAnalysisReportPPT = "AccountAnalysisReport.pptx";

        private static readonly object mLock = new object();

        /// <summary>
        /// 模板文件夹: 数据目录\Template; 没有模板时写入随程序发布的模板
        /// </summary>
        public static string TemplateFileFolder
        {
            get
            {
                string aFolder = Path.Combine(MyTools.DataFolder, "Template");
                string aPath = Path.Combine(aFolder, AccountAnalysisReportPPT);
                lock (mLock)
                {
                    if (!File.Exists(aPath))
                    {
                        Directory.CreateDirectory(aFolder);
                        using (Stream aStream = typeof(BGlobalConfig).Assembly.GetManifestResourceStream("Report.Bll.Template." + AccountAnalysisReportPPT))
                        using (FileStream aFile = File.Create(aPath))
                        {
                            aStream.CopyTo(aFile);
                        }
                    }
                }
                return aFolder;
            }
        }

        /// <summary>
        /// 报告文件夹: 数据目录\ReportFile
        /// </summary>
        public static string ReportFileFolder
        {
            get { return Path.Combine(MyTools.DataFolder, "ReportFile"); }
        }

        /// <summary>
        /// 报告产品的合同设置(由壳子通过 AccountManager.D_GetReportPermission 提供)
        /// </summary>
        public static ReportContractViewModel ReportPermission
        {
            get { return AccountManager.D_GetReportPermission == null ? null : AccountManager.D_GetReportPermission(); }
        }

        /// <summary>
        /// 按账户ID取账户
        /// </summary>
        public static Func<long, AccountViewModel> GetAccountByOID;

        /// <summary>
        /// 当前选中的账户
        /// </summary>
        public static AccountViewModel CurrentUser { get; set; }

        /// <summary>
        /// 壳子同步来的账户
        /// </summary>
        public static List<AccountViewModel> CurrentAccList { get; } = new List<AccountViewModel>();

        public static void AddUser(AccountViewModel aAccount)
        {
            lock (mLock)
            {
                CurrentAccList.RemoveAll(aItem => aItem.PlatformAccountID == aAccount.PlatformAccountID);
                CurrentAccList.Add(aAccount);
            }
        }

        public static void RemoveUser(long aPlatformAccountID)
        {
            lock (mLock)
            {
                CurrentAccList.RemoveAll(aItem => aItem.PlatformAccountID == aPlatformAccountID);
            }
        }
    }
}
