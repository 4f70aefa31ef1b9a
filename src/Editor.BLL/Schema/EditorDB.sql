-- 编辑器账户库结构: 每个360账户一个 SQLite 文件(数据目录\Editor\DB\<PlatformAccountID>.db), 首次打开时执行;
-- 启动时 UpdateDBHelper 按本结构给旧文件补上缺少的表和列(DBVersion 记录版本)。
-- 表名见 Editor.Domain.EditorDB.JW_*; 列与模型 M* 的属性同名, 改名的列: 线上ID(JW_*.FN_ID), 计划名 PlanName,
-- 推广组名 GroupName, 关键词 KW, 创意标题/描述1/描述2 IdeaFeature/IdeaDetail/IdeaSummed, 子链文字 SubName, 电话 Terminal。
--
-- 本地状态列(每个数据表):
--   UUID        本地ID, 账户库内各表唯一(JW_Sequence 分配); 线上ID 列为 0 表示本地新增、尚未上传
--   PlanUUID / GroupUUID  所属计划/推广组的UUID(计划的 PlanUUID、推广组的 GroupUUID 即自身UUID)
--   EditStatus  0 未修改, 1 新增, 2 修改, 3 删除(行保留到上传成功)
--   Bak         最近一次下载(或新增时)的内容 JSON, 恢复时写回
--   LocalStatus 校验/上传错误 JSON [{"ErrorCode":n}]; ConflictsStatus 与线上冲突; RepeatStatus/RepeatKey 重复
--   EditTime / CreateTimeUTC / EslTime  文本 'yyyy/MM/dd HH:mm:ss'(修改 / 线上创建 / 最近下载)

CREATE TABLE IF NOT EXISTS [JW_Account] (
  [UUID] INTEGER PRIMARY KEY, [AccountID] INTEGER DEFAULT 0,
  [Name] TEXT DEFAULT '', [Balance] REAL DEFAULT -1, [Budget] REAL DEFAULT 0,
  [ExcludeIps] TEXT DEFAULT '', [Domain] TEXT DEFAULT '', [MobileDomain] TEXT DEFAULT '',
  [OnlineStatus] INTEGER DEFAULT 0, [EditStatus] INTEGER DEFAULT 0, [LocalStatus] TEXT DEFAULT '',
  [ConflictsStatus] INTEGER DEFAULT 0, [RepeatStatus] INTEGER DEFAULT 0, [RepeatKey] TEXT DEFAULT '', [Bak] TEXT DEFAULT '',
  [EditTime] TEXT DEFAULT '', [CreateTimeUTC] TEXT DEFAULT '', [EslTime] TEXT DEFAULT '', [LockSate] TEXT DEFAULT '', [LockUser] INTEGER DEFAULT 0);

CREATE TABLE IF NOT EXISTS [JW_Plan] (
  [UUID] INTEGER PRIMARY KEY, [PlanID] INTEGER DEFAULT 0, [PlanUUID] INTEGER DEFAULT 0, [GroupUUID] INTEGER DEFAULT 0, [Pause] INTEGER DEFAULT 0,
  [PlanName] TEXT DEFAULT '', [Budget] REAL DEFAULT 0, [PriceRatio] REAL DEFAULT 1, [DevicePriceRatio] REAL DEFAULT 1,
  [Negative] TEXT DEFAULT '', [ExactNegative] TEXT DEFAULT '', [Schedule] TEXT DEFAULT '', [Regions] TEXT DEFAULT 'all', [ExtendAdType] TEXT DEFAULT '',
  [StartDate] TEXT DEFAULT '', [EndDate] TEXT DEFAULT '', [Precise] INTEGER DEFAULT 0, [SearchIntention] INTEGER DEFAULT 0, [DeviceType] INTEGER DEFAULT 0,
  [OnlineStatus] INTEGER DEFAULT 0, [EditStatus] INTEGER DEFAULT 0, [LocalStatus] TEXT DEFAULT '',
  [ConflictsStatus] INTEGER DEFAULT 0, [RepeatStatus] INTEGER DEFAULT 0, [RepeatKey] TEXT DEFAULT '', [Bak] TEXT DEFAULT '',
  [EditTime] TEXT DEFAULT '', [CreateTimeUTC] TEXT DEFAULT '', [EslTime] TEXT DEFAULT '', [LockSate] TEXT DEFAULT '', [LockUser] INTEGER DEFAULT 0);

CREATE TABLE IF NOT EXISTS [JW_Group] (
  [UUID] INTEGER PRIMARY KEY, [GroupID] INTEGER DEFAULT 0, [PlanUUID] INTEGER DEFAULT 0, [GroupUUID] INTEGER DEFAULT 0, [Pause] INTEGER DEFAULT 0,
  [GroupName] TEXT DEFAULT '', [Price] REAL DEFAULT 0, [Negative] TEXT DEFAULT '', [ExactNegative] TEXT DEFAULT '',
  [OnlineStatus] INTEGER DEFAULT 0, [EditStatus] INTEGER DEFAULT 0, [LocalStatus] TEXT DEFAULT '',
  [ConflictsStatus] INTEGER DEFAULT 0, [RepeatStatus] INTEGER DEFAULT 0, [RepeatKey] TEXT DEFAULT '', [Bak] TEXT DEFAULT '',
  [EditTime] TEXT DEFAULT '', [CreateTimeUTC] TEXT DEFAULT '', [EslTime] TEXT DEFAULT '', [LockSate] TEXT DEFAULT '', [LockUser] INTEGER DEFAULT 0);

CREATE TABLE IF NOT EXISTS [JW_Keyword] (
  [UUID] INTEGER PRIMARY KEY, [KeywordID] INTEGER DEFAULT 0, [PlanUUID] INTEGER DEFAULT 0, [GroupUUID] INTEGER DEFAULT 0, [Pause] INTEGER DEFAULT 0,
  [KW] TEXT DEFAULT '', [Price] REAL DEFAULT 0, [MatchType] INTEGER DEFAULT 0, [VisitUrl] TEXT DEFAULT '', [MobileVisitUrl] TEXT DEFAULT '',
  [PCLowestPrice] REAL DEFAULT 0, [MobileLowestPrice] REAL DEFAULT 0, [Tag] INTEGER DEFAULT 0,
  [MobileOnlineStatus] INTEGER DEFAULT 0, [Quality] INTEGER DEFAULT 0, [MobileQuality] INTEGER DEFAULT 0,
  [OnlineStatus] INTEGER DEFAULT 0, [EditStatus] INTEGER DEFAULT 0, [LocalStatus] TEXT DEFAULT '',
  [ConflictsStatus] INTEGER DEFAULT 0, [RepeatStatus] INTEGER DEFAULT 0, [RepeatKey] TEXT DEFAULT '', [Bak] TEXT DEFAULT '',
  [EditTime] TEXT DEFAULT '', [CreateTimeUTC] TEXT DEFAULT '', [EslTime] TEXT DEFAULT '', [LockSate] TEXT DEFAULT '', [LockUser] INTEGER DEFAULT 0);

CREATE TABLE IF NOT EXISTS [JW_Idea] (
  [UUID] INTEGER PRIMARY KEY, [IdeaID] INTEGER DEFAULT 0, [PlanUUID] INTEGER DEFAULT 0, [GroupUUID] INTEGER DEFAULT 0, [Pause] INTEGER DEFAULT 0,
  [IdeaFeature] TEXT DEFAULT '', [IdeaDetail] TEXT DEFAULT '', [IdeaSummed] TEXT DEFAULT '',
  [VisitUrl] TEXT DEFAULT '', [ShowUrl] TEXT DEFAULT '', [MobileVisitUrl] TEXT DEFAULT '', [MobileShowUrl] TEXT DEFAULT '',
  [MobileOnlineStatus] INTEGER DEFAULT 0, [Quality] INTEGER DEFAULT 0,
  [OnlineStatus] INTEGER DEFAULT 0, [EditStatus] INTEGER DEFAULT 0, [LocalStatus] TEXT DEFAULT '',
  [ConflictsStatus] INTEGER DEFAULT 0, [RepeatStatus] INTEGER DEFAULT 0, [RepeatKey] TEXT DEFAULT '', [Bak] TEXT DEFAULT '',
  [EditTime] TEXT DEFAULT '', [CreateTimeUTC] TEXT DEFAULT '', [EslTime] TEXT DEFAULT '', [LockSate] TEXT DEFAULT '', [LockUser] INTEGER DEFAULT 0);

CREATE TABLE IF NOT EXISTS [JW_Sublink] (
  [UUID] INTEGER PRIMARY KEY, [SublinkID] INTEGER DEFAULT 0, [PlanUUID] INTEGER DEFAULT 0, [GroupUUID] INTEGER DEFAULT 0, [Pause] INTEGER DEFAULT 0,
  [SubName] TEXT DEFAULT '', [DescUrl] TEXT DEFAULT '', [DeviceType] INTEGER DEFAULT 0,
  [OnlineStatus] INTEGER DEFAULT 0, [EditStatus] INTEGER DEFAULT 0, [LocalStatus] TEXT DEFAULT '',
  [ConflictsStatus] INTEGER DEFAULT 0, [RepeatStatus] INTEGER DEFAULT 0, [RepeatKey] TEXT DEFAULT '', [Bak] TEXT DEFAULT '',
  [EditTime] TEXT DEFAULT '', [CreateTimeUTC] TEXT DEFAULT '', [EslTime] TEXT DEFAULT '', [LockSate] TEXT DEFAULT '', [LockUser] INTEGER DEFAULT 0);

CREATE TABLE IF NOT EXISTS [JW_Phone] (
  [UUID] INTEGER PRIMARY KEY, [PhoneID] INTEGER DEFAULT 0, [PlanUUID] INTEGER DEFAULT 0, [GroupUUID] INTEGER DEFAULT 0, [Pause] INTEGER DEFAULT 0,
  [Terminal] TEXT DEFAULT '',
  [OnlineStatus] INTEGER DEFAULT 0, [EditStatus] INTEGER DEFAULT 0, [LocalStatus] TEXT DEFAULT '',
  [ConflictsStatus] INTEGER DEFAULT 0, [RepeatStatus] INTEGER DEFAULT 0, [RepeatKey] TEXT DEFAULT '', [Bak] TEXT DEFAULT '',
  [EditTime] TEXT DEFAULT '', [CreateTimeUTC] TEXT DEFAULT '', [EslTime] TEXT DEFAULT '', [LockSate] TEXT DEFAULT '', [LockUser] INTEGER DEFAULT 0);

CREATE TABLE IF NOT EXISTS [JW_FengWu] (
  [UUID] INTEGER PRIMARY KEY, [FengWuID] INTEGER DEFAULT 0, [PlanUUID] INTEGER DEFAULT 0, [GroupUUID] INTEGER DEFAULT 0, [Pause] INTEGER DEFAULT 0,
  [Name] TEXT DEFAULT '', [FWType] INTEGER DEFAULT 0, [Content] TEXT DEFAULT '', [HasDesc] INTEGER DEFAULT 0,
  [OnlineStatus] INTEGER DEFAULT 0, [EditStatus] INTEGER DEFAULT 0, [LocalStatus] TEXT DEFAULT '',
  [ConflictsStatus] INTEGER DEFAULT 0, [RepeatStatus] INTEGER DEFAULT 0, [RepeatKey] TEXT DEFAULT '', [Bak] TEXT DEFAULT '',
  [EditTime] TEXT DEFAULT '', [CreateTimeUTC] TEXT DEFAULT '', [EslTime] TEXT DEFAULT '', [LockSate] TEXT DEFAULT '', [LockUser] INTEGER DEFAULT 0);

CREATE INDEX IF NOT EXISTS [IX_Group_Plan] ON [JW_Group] ([PlanUUID]);
CREATE INDEX IF NOT EXISTS [IX_Keyword_Group] ON [JW_Keyword] ([GroupUUID]);
CREATE INDEX IF NOT EXISTS [IX_Idea_Group] ON [JW_Idea] ([GroupUUID]);
CREATE INDEX IF NOT EXISTS [IX_Sublink_Group] ON [JW_Sublink] ([GroupUUID]);
CREATE INDEX IF NOT EXISTS [IX_Phone_Group] ON [JW_Phone] ([GroupUUID]);
CREATE INDEX IF NOT EXISTS [IX_FengWu_Group] ON [JW_FengWu] ([GroupUUID]);

-- 否定词: 计划/推广组的否定词列保存这里的UUID
CREATE TABLE IF NOT EXISTS [JW_NegativeWord] ([UUID] INTEGER PRIMARY KEY AUTOINCREMENT, [Word] TEXT NOT NULL UNIQUE);

-- 本地UUID的分配: 最后分配的值
CREATE TABLE IF NOT EXISTS [JW_Sequence] ([Name] TEXT PRIMARY KEY, [Value] INTEGER DEFAULT 0);

-- 报告缓存(关键词报告 KeywordReport 按 PlanName, GroupName, Word 汇总), 日期 'yyyy-MM-dd HH:mm:ss'
CREATE TABLE IF NOT EXISTS [ReportCacheInfo] (
  [DataType] INTEGER, [ID] INTEGER, [PlanName] TEXT DEFAULT '', [GroupName] TEXT DEFAULT '', [Word] TEXT DEFAULT '',
  [Impression] INTEGER DEFAULT 0, [Click] INTEGER DEFAULT 0, [Cost] REAL DEFAULT 0, [AvgPosition] REAL DEFAULT 0,
  [PromotionPlatform] INTEGER DEFAULT 1, [DataDate] TEXT, [DeviceType] INTEGER DEFAULT 0,
  PRIMARY KEY ([DataType], [ID], [DataDate], [DeviceType]));

-- 搜索词报告(QuerywordReport)
CREATE TABLE IF NOT EXISTS [jw_queryword_report] (
  [Queryword] TEXT, [Cost] REAL DEFAULT 0, [Click] INTEGER DEFAULT 0, [Impression] INTEGER DEFAULT 0,
  [Date] TEXT, [LastDeviceType] INTEGER DEFAULT 0,
  PRIMARY KEY ([Queryword], [Date], [LastDeviceType]));

-- 地域报告(RegionReport)
CREATE TABLE IF NOT EXISTS [JW_RegionRpt] (
  [RegionID] INTEGER, [Cost] REAL DEFAULT 0, [Click] INTEGER DEFAULT 0, [Impression] INTEGER DEFAULT 0,
  [Date] TEXT, [DeviceType] INTEGER DEFAULT 0,
  PRIMARY KEY ([RegionID], [Date], [DeviceType]));
