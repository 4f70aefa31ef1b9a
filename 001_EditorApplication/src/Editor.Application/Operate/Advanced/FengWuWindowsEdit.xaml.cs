/*
 * A popup dialog that edits a list of WindowsType entries. The constructor stores the key and
 * calls Init, which gives the embedded FengWuControl its owner and key, wires the buttons and
 * loads entries parsed from the JSON Content of the given MFengWu. Save reads the entries back
 * from the control and validates them with FengWuWindowsValidate against the key. On error it
 * shows the message and stays open; otherwise it fills pData with the Windows type and the
 * entries, sets pResult true and closes. Cancel sets pResult false and closes, and exceptions are
 * logged instead of rethrown.
 */
using Editor.Application.Operate;
using Editor.Domain.Common;
using Pro.Common;
using Editor.Domain.EditorDB;
using Editor.BLL.Validate;
using Pro.QH360API.Model.Request.FengWuRequest;
using Editor.Application.Operate.FengWu;
using System;
using System.Collections.Generic;
using System.Windows;
using Pro.ExControls.Windows;
using Editor.Domain.CommEnum;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// 热区-窗口编辑器
    /// </summary>
    public partial class FengWuWindowsEdit : PopupWindow
    {
        #region 私有成员变量

        /// <summary>
        /// 返回结果
        /// </summary>
        internal bool pResult;
        /// <summary>
        /// 返回数据
        /// </summary>
        internal FengWuEditModel pData;
        /// <summary>
        /// 主键
        /// </summary>
        private DBKey pKey;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aData"></param>
        public FengWuWindowsEdit(DBKey aKey, MFengWu aData)
        {
            InitializeComponent();
            // pKey must be set before Init runs, because Init hands it to the control.
            pKey = aKey;
            Init(aData);
        }

        #endregion

        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="aData"></param>
        private void Init(MFengWu aData)
        {
            try
            {
                //绑定
                FengWuControl.mOwner = this;
                FengWuControl.mKey = pKey;
                // The buttons are wired before the content is parsed, so a parse that throws into
                // the catch below still leaves Save and Cancel working.
                Button_Save.Click += new RoutedEventHandler(Button_Save_Click);
                Button_Cancel.Click += new RoutedEventHandler(Button_Cancel_Click);
                //初始化
                if (aData != null && !string.IsNullOrEmpty(aData.Content))
                {
                    // Content is treated as a JSON array of WindowsType; a null or empty Content
                    // skips loading entirely.
                    List<WindowsType> xFengWuWindowsList = JsonHelper.Deserialize<List<WindowsType>>(aData.Content);
                    // A null or empty list leaves the control in its initial state rather than
                    // clearing it.
                    if (xFengWuWindowsList != null && xFengWuWindowsList.Count > 0)
                    {
                        FengWuControl.SetControlValue(xFengWuWindowsList);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

        #region 事件处理

        #region 取消

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //设置返回结果值
                pResult = false;
                // pData stays null on cancel; a title-bar close likewise leaves pResult at its
                // default of false.
                Close();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

        #region 确定

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //数据校验
                List<WindowsType> xFengWuWindowsList = FengWuControl.GetDataModel();
                // The same key passed to the control in Init is used to validate the entries read
                // back from it.
                var validResult = FengWuWindowsValidate.Validate(pKey, xFengWuWindowsList);
                if (validResult != null && validResult.IsError)
                {
                    // An error result without a message still blocks saving, but shows an empty
                    // message.
                    var msg = "";
                    if (!string.IsNullOrEmpty(validResult.Message))
                    {
                        msg = validResult.Message;
                    }
                    MessageDialog.Show(msg);
                    // Returning keeps the dialog open with pResult and pData unchanged, so the
                    // user can correct the entries.
                    return;
                }
                //设置返回对象
                pData = new FengWuEditModel();
                pData.FWType = Editor.Domain.CommEnum.EFWType.Windows;
                // Unlike the lists editor, no description flag is copied into the result.
                pData.Data = xFengWuWindowsList;

                //设置返回结果值
                pResult = true;
                Close();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

        #endregion
    }
}
