-- 报告数据库结构: 每个 DBKey 一个 SQLite 文件, 首次打开时由 DBConnManager 执行(随后建 DBVersion 表, 见 DataBaseUpdaterCommand)。
-- 表名取自各 M*.TableName, 列取自各 D* 类的 INSERT/REPLACE 与报告图表的SQL; 主键让 REPLACE 覆盖同一天同一设备的同一对象。

-- 计划报告 MPlan (DPlan; 图表 PlanTop)
CREATE TABLE IF NOT EXISTS [plan] (
  [PlanID] INTEGER, [PlanName] TEXT,
  [RDate] DATETIME, [RType] INTEGER, [RCost] DOUBLE, [RImpression] INTEGER, [RClick] INTEGER, [RCtr] INTEGER, [RCpc] DOUBLE,
  PRIMARY KEY ([PlanID], [RDate], [RType]));

-- 推广组(单元)报告 MGroup (DGroup; GroupReportDownload)
CREATE TABLE IF NOT EXISTS [GroupRpt] (
  [PlanID] INTEGER, [PlanName] TEXT, [GroupID] INTEGER, [GroupName] TEXT,
  [RDate] DATETIME, [RType] INTEGER, [RCost] DOUBLE, [RImpression] INTEGER, [RClick] INTEGER, [RCtr] INTEGER, [RCpc] DOUBLE,
  PRIMARY KEY ([GroupID], [RDate], [RType]));

-- 关键词报告 MKeyword (DKeyword; 图表 KeywordTop)
CREATE TABLE IF NOT EXISTS [keyword] (
  [PlanID] INTEGER, [PlanName] TEXT, [GroupID] INTEGER, [GroupName] TEXT, [KeywordID] INTEGER, [KeywordName] TEXT,
  [RDate] DATETIME, [RType] INTEGER, [RCost] DOUBLE, [RImpression] INTEGER, [RClick] INTEGER, [RCtr] INTEGER, [RCpc] DOUBLE,
  [RAvgPosition] DOUBLE, [RmAvgPosition] DOUBLE,
  PRIMARY KEY ([KeywordID], [RDate], [RType]));

-- 创意报告 MIdeaRpt (DIdeaRpt)
CREATE TABLE IF NOT EXISTS [IdeaRpt] (
  [IdeaID] INTEGER, [IdeaTitle] TEXT, [IdeaDes1] TEXT, [IdeaDes2] TEXT,
  [PlanID] INTEGER, [PlanName] TEXT, [GroupID] INTEGER, [GroupName] TEXT,
  [RDate] DATETIME, [RType] INTEGER, [RCost] DOUBLE, [RImpression] INTEGER, [RClick] INTEGER, [RCpc] DOUBLE, [RCtr] INTEGER,
  PRIMARY KEY ([IdeaID], [RDate], [RType]));

-- 城市报告 MCityReport (DCityReport)
CREATE TABLE IF NOT EXISTS [CityReport] (
  [CityID] INTEGER, [CityName] TEXT, [ProvinceName] TEXT,
  [PlanID] INTEGER, [PlanName] TEXT, [GroupID] INTEGER, [GroupName] TEXT,
  [RDate] DATETIME, [RType] INTEGER, [RCost] DOUBLE, [RImpression] INTEGER, [RClick] INTEGER, [RCtr] INTEGER, [RCpc] DOUBLE,
  PRIMARY KEY ([CityID], [GroupID], [RDate], [RType]));

-- 地域报告 MAccountRegion (DAccountRegion; RegionReportDownload)
CREATE TABLE IF NOT EXISTS [AccountRegion] (
  [RegionID] INTEGER, [RegionName] TEXT,
  [PlanID] INTEGER, [PlanName] TEXT, [GroupID] INTEGER, [GroupName] TEXT,
  [RDate] DATETIME, [RType] INTEGER, [RCost] DOUBLE, [RImpression] INTEGER, [RClick] INTEGER, [RCtr] INTEGER, [RCpc] DOUBLE,
  PRIMARY KEY ([RegionID], [GroupID], [RDate], [RType]));

-- 账户报告 MAccountRpt (DAccountRpt; 账户图表)
CREATE TABLE IF NOT EXISTS [AccountRpt] (
  [AccountID] INTEGER, [AccountName] TEXT,
  [RType] INTEGER, [RDate] DATETIME, [RCost] DOUBLE, [RImpression] INTEGER, [RClick] INTEGER, [RCpc] DOUBLE, [RCtr] INTEGER,
  PRIMARY KEY ([AccountID], [RDate], [RType]));

-- 关键词质量度 MQuality (DQuality)
CREATE TABLE IF NOT EXISTS [Quality] (
  [KeywordID] INTEGER PRIMARY KEY, [KeywordName] TEXT,
  [PlanID] INTEGER, [PlanName] TEXT, [GroupID] INTEGER, [GroupName] TEXT,
  [Quality] INTEGER, [MobileQuality] INTEGER, [UpdateTime] DATETIME);

-- 账户预算撞线 MAccountHitline (DAccountHitline)
CREATE TABLE IF NOT EXISTS [AccountHitline] (
  [AccountID] INTEGER, [Quota] DOUBLE, [Time] DATETIME,
  PRIMARY KEY ([AccountID], [Time]));

-- 无效点击报告 MInvalidClick (DInvalidClick; InvalidClickReportDownload)
CREATE TABLE IF NOT EXISTS [InvalidClick] (
  [PlanID] INTEGER, [PlanName] TEXT, [GroupID] INTEGER, [GroupName] TEXT,
  [RDate] DATETIME, [RType] INTEGER, [Clicks] INTEGER, [InvalidClicks] INTEGER, [InvalidCost] DOUBLE, [InvalidCtr] INTEGER,
  PRIMARY KEY ([GroupID], [RDate], [RType]));

-- 搜索词报告 (图表 QuerywordTop)
CREATE TABLE IF NOT EXISTS [queryword] (
  [Queryword] TEXT, [RStartDate] DATETIME, [REndDate] DATETIME, [RType] INTEGER, [RClick] INTEGER,
  PRIMARY KEY ([Queryword], [RStartDate], [REndDate], [RType]));

-- 已下载报告的日期 MReportDay (DReportDay; 各下载器, ReportHelper, BDownloadReport)
CREATE TABLE IF NOT EXISTS [ReportDay] (
  [RType] INTEGER, [RDateTime] DATETIME,
  PRIMARY KEY ([RType], [RDateTime]));

-- 报告邮件接收账户 MReportAccount (DReportAccount; BReportAccount)
CREATE TABLE IF NOT EXISTS [ReportAccount] (
  [CrmAdwordsID] TEXT PRIMARY KEY, [CompanyName] TEXT, [IsSendSms] BOOLEAN, [EmailTemplate] TEXT,
  [IsIgnore] TEXT, [Status] INTEGER, [Remark] TEXT);

-- 报告文件 MReportFile (DReportFile; BReportFile)
CREATE TABLE IF NOT EXISTS [ReportFile] (
  [FileUuid] TEXT PRIMARY KEY, [AccountID] INTEGER, [AccountName] TEXT, [DeviceType] INTEGER,
  [ReportStartDate] DATETIME, [ReportEndDate] DATETIME, [ReportType] INTEGER, [ReportDetails] TEXT,
  [FileName] TEXT, [FileExtension] TEXT, [FileCreateTime] DATETIME, [FileStatus] INTEGER,
  [FileSendTime] DATETIME, [FileSendDetails] TEXT, [Remark] TEXT);

-- 报告任务 MReportTask (DReportTask; BReportTask)
CREATE TABLE IF NOT EXISTS [ReportTask] (
  [TaskUuid] TEXT PRIMARY KEY, [AccountID] INTEGER, [ReportType] INTEGER,
  [ReportStartDate] DATETIME, [ReportEndDate] DATETIME, [ReportDetails] TEXT,
  [FileName] TEXT, [FileExtension] TEXT, [TaskCreateTime] DATETIME, [TaskStatus] INTEGER, [Remark] TEXT);
