using System;
using Pro.Common;

namespace Report.Model.MReportClient
{
    /// <summary>
    /// 报告邮件接收账户
    /// </summary>
    public class MReportAccount
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "ReportAccount";

        #region 属性

        /// <summary>
        /// CRM账户ID
        /// </summary>
        public string CrmAdwordsID { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 是否发短信
        /// </summary>
        public bool IsSendSms { get; set; }

        /// <summary>
        /// 邮件模板
        /// </summary>
        public string EmailTemplate { get; set; }

        /// <summary>
        /// 是否忽略
        /// </summary>
        public string IsIgnore { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        #endregion

        #region 取值(数据库参数)

        public object GetCrmAdwordsID()
        {
            return CrmAdwordsID;
        }

        public object GetCompanyName()
        {
            return CompanyName;
        }

        public object GetIsSendSms()
        {
            return IsSendSms;
        }

        public object GetEmailTemplate()
        {
            return EmailTemplate;
        }

        public object GetIsIgnore()
        {
            return IsIgnore;
        }

        public object GetStatus()
        {
            return Status;
        }

        public object GetRemark()
        {
            return Remark;
        }

        #endregion

        #region 赋值(读取数据)

        public void SetCrmAdwordsID(object aValue)
        {
            CrmAdwordsID = ModelValue.ToStr(aValue);
        }

        public void SetCompanyName(object aValue)
        {
            CompanyName = ModelValue.ToStr(aValue);
        }

        public void SetIsSendSms(object aValue)
        {
            IsSendSms = ModelValue.ToBool(aValue);
        }

        public void SetEmailTemplate(object aValue)
        {
            EmailTemplate = ModelValue.ToStr(aValue);
        }

        public void SetIsIgnore(object aValue)
        {
            IsIgnore = ModelValue.ToStr(aValue);
        }

        public void SetStatus(object aValue)
        {
            Status = MyConvert.ToInt(aValue);
        }

        public void SetRemark(object aValue)
        {
            Remark = ModelValue.ToStr(aValue);
        }

        #endregion
    }
}
