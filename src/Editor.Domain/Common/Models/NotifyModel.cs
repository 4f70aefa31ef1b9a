using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Editor.Domain.Common
{
    /// <summary>
    /// 界面绑定的模型: 属性改变时通知
    /// </summary>
    public class NotifyModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T aField, T aValue, [CallerMemberName] string aName = null)
        {
            if (EqualityComparer<T>.Default.Equals(aField, aValue)) return;
            aField = aValue;
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(aName));
        }
    }
}
