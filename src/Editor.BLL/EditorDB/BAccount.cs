using System;
using System.Collections.Generic;
using System.Linq;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 账户(读取、打开与恢复; 编辑、在线操作等见其他部分)
    /// </summary>
    public partial class BAccount
    {
        /// <summary>
        /// 打开账户: 建库(或升级), 没有账户行时写入(ID 为 PlatformAccountID), 名称变了时更新
        /// </summary>
        public static bool InitAccountData(DBKey aKey, long aAccountID, string aName)
        {
            try
            {
                BEditor.Write(aKey, c =>
                {
                    MAccount _account = BEditor.Account.Dal.Select(c, Where(aAccountID)).FirstOrDefault();
                    if (_account == null)
                    {
                        _account = new MAccount() { UUID = BEditor.NewUuid(c), ID = aAccountID, Name = aName ?? "" };
                        BEditor.UpdateBak(_account);
                        return BEditor.Account.Dal.Insert(c, new MAccount[] { _account });
                    }
                    if (aName == null || _account.Name == aName) return 0;
                    _account.Name = aName;
                    return BEditor.Account.Dal.Update(c, new MAccount[] { _account });
                });
                return true;
            }
            catch (Exception ex)
            {
                Log.LogHelper.Instance.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 账户(按 PlatformAccountID), 没有为 null
        /// </summary>
        public static MAccount GetByAccountID(DBKey aKey, long aAccountID)
        {
            try
            {
                return BEditor.Account.GetList(aKey, Where(aAccountID), null).FirstOrDefault();
            }
            catch (Exception ex)
            {
                Log.LogHelper.Instance.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 恢复账户的设置(预算、排除IP等)为最近一次下载的内容
        /// </summary>
        public static bool Restore(TaskCommand aTask, DBKey aKey)
        {
            BEditor.Write(aKey, c =>
            {
                List<MBase> _rows = BEditor.Account.SelectBase(c, null).Where(a => a.EditStatus == Domain.CommEnum.EEditStatus.Edit).Select(a => BEditor.Restored(BEditor.Account, a)).ToList();
                BEditor.Account.UpdateBase(c, _rows);
                return _rows.Count;
            });
            return true;
        }

        private static List<SqlWhere> Where(long aAccountID)
        {
            return new List<SqlWhere>() { BEditor.Account.Dal.GetWhereEqual(ESqlConnectionSign.And, JW_Account.FN_ID, aAccountID) };
        }
    }
}
