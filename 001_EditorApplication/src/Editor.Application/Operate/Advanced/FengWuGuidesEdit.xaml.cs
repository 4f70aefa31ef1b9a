namespace Editor.Application.Operate.Advanced
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Pro.ExControls.Windows;
    using Editor.Domain.EditorDB;
    using Editor.Domain.Common;
    using Pro.QH360API.Model;
    using FengWuRequest = Pro.QH360API.Model.Request.FengWuRequest;
    using Pro.GardeLio;
    using Editor.BLL;
    using Editor.BLL.Validate;
    using Pro.Common;
    using Editor.Domain;
    using ICSharpCode.AvalonEdit;
    using System.Windows.Threading;
    using Editor.Domain.Setting;
    using Editor.Domain.CommEnum;
    using Editor.Application.Operate;
    using Microsoft.Win32;
    using System.Resources;
    using System.ComponentModel;

    /// <summary>
    /// FengWuGuidesEdit.xaml 的交互逻辑
    /// </summary>
    public partial class FengWuGuidesEdit : PopupWindow
    {
        #region 变量

        /// <summary>是否确定</summary>
        internal bool Result = false;

        /// <summary>返回数据</summary>
        internal FengWuEditModel ReturnData;

        /// <summary>ArticleKey</summary>
        private DBKey mArticleKey;

        #endregion

        #region 初始化

        public FengWuGuidesEdit(DBKey aKey, MFengWu aData)
        {
            InitializeComponent();
            this.mArticleKey = aKey;
            LoadWindows(aData);
        }
        #endregion

        #region 加载控件

        /// <summary>加载窗体</summary>
        private void LoadWindows(MFengWu a)
        {
            try
            {
                this.FengWuControl.mOwner = this;
                this.FengWuControl.mKey = this.mArticleKey;
                this.Button_Save.Click += new RoutedEventHandler(Button_Save_Click);
                this.Button_Cancel.Click += new RoutedEventHandler(Button_Cancel_Click);
                if (a != null && !string.IsNullOrEmpty(a.Content))
                {
                    List<FengWuRequest.GuidesType> temp = JsonHelper.Deserialize<List<FengWuRequest.GuidesType>>(a.Content);
                    if (temp != null && temp.Count > 0)
                    {
                        this.FengWuControl.SetControlValue(temp);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

        #region 取消

        /// <summary>取消</summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Result = false;
                this.Close();
            }
            catch (System.Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

        #region 保存

        /// <summary>保存配置</summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
#if Security
            if (!WaterMark.Security.CheckLisenceState())
            {
                return;
            }
#endif
            try
            {
                List<FengWuRequest.GuidesType> guides = this.FengWuControl.GetDataModel();
                ValidResult validResult = FengWuGuidesValidate.Validate(this.mArticleKey, guides);
                if (validResult != null && validResult.IsError)
                {
                    string msg = "";
                    if (!string.IsNullOrEmpty(validResult.Message))
                    {
                        msg = validResult.Message;
                    }
                    MessageDialog.Show(msg);
                    return;
                }
                this.ReturnData = new FengWuEditModel();
                this.ReturnData.FWType = EFWType.Guides;
                this.ReturnData.Data = guides;
                this.Result = true;
                this.Close();
            }
            catch (System.Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

    }
}
