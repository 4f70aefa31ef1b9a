using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.Common;
using Pro.GardeLio;

namespace Editor.Application.Center
{
    /// <summary>
    /// 中间列表的一行: 数据模型的各列(枚举显示其文字), 以及 错误(ErrorStatus)、标记(Tag, 本地编辑状态)、
    /// 最后更新时间(LastUpdateTime)、勾选(IsChecked); 列表按列名绑定
    /// </summary>
    public class GridRow : DynamicObject, INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
        private bool mIsChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        public GridRow(MBase aModel)
        {
            Model = aModel;
            foreach (var property in aModel.GetType().GetProperties())
            {
                mValues[property.Name] = Format(property.GetValue(aModel));
            }
            mValues["ErrorStatus"] = GetErrorStatus(aModel);
            mValues["Tag"] = aModel.EditStatus == EEditStatus.None ? "" : aModel.EditStatus.GetAttachBinderData();
            mValues["LastUpdateTime"] = aModel.EditTime == DateTime.MinValue ? "" : aModel.EditTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public MBase Model { get; private set; }

        public long UUID
        {
            get { return Model.UUID; }
        }

        public bool IsChecked
        {
            get { return mIsChecked; }
            set
            {
                if (mIsChecked == value) return;
                mIsChecked = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
            }
        }

        /// <summary>
        /// 另加的显示列(如创意内容、所属计划与推广组)
        /// </summary>
        public object this[string aName]
        {
            get { object value; return mValues.TryGetValue(aName, out value) ? value : null; }
            set { mValues[aName] = value; }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            if (!mValues.TryGetValue(binder.Name, out result)) result = "";
            return true;
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return mValues.Keys;
        }

        private static object Format(object aValue)
        {
            if (aValue is Enum) return ((Enum)aValue).GetAttachBinderData();
            if (aValue is DateTime) return ((DateTime)aValue) == DateTime.MinValue ? "" : ((DateTime)aValue).ToString("yyyy-MM-dd");
            return aValue;
        }

        /// <summary>
        /// 校验或上传的错误(LocalStatus), 冲突与重复
        /// </summary>
        private static string GetErrorStatus(MBase aModel)
        {
            List<string> errors = new List<string>();
            if (!string.IsNullOrEmpty(aModel.LocalStatus))
            {
                List<LocalStatusModel> status = JsonHelper.Deserialize<List<LocalStatusModel>>(aModel.LocalStatus);
                if (status != null) errors.AddRange(status.Select(s => ErrorManager.GetErrorMessage(s.ErrorCode)));
            }
            if (aModel.ConflictsStatus > 0) errors.Add("冲突");
            if (aModel.RepeatStatus > 0) errors.Add("重复");
            return string.Join("；", errors);
        }
    }
}
