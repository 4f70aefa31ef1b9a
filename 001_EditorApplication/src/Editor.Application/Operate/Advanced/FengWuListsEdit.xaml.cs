/*
 * A popup dialog that edits a list of ListsType entries. The constructor stores the key and calls
 * Init, which gives the embedded FengWuControl its owner and key, wires the buttons and loads the
 * entries parsed from the JSON Content of the given MFengWu. Save reads the entries back from the
 * control and validates them against the key. On error it shows the message and keeps the window
 * open; otherwise it fills pData, sets pResult true and closes. Cancel sets pResult false and
 * closes, and each step logs exceptions instead of rethrowing them.
 */
using Editor.Application.Operate;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.QH360API.Model.Request.FengWuRequest;
using Editor.Application.Operate.FengWu;
using System;
using System.Collections.Generic;
using System.Windows;
using Editor.BLL.Validate;
using Pro.ExControls.Windows;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// 热区-列表编辑器
    /// </summary>
    public partial class FengWuListsEdit : PopupWindow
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
        public FengWuListsEdit(DBKey aKey, MFengWu aData)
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
                // The buttons are wired before the content is parsed, so if parsing throws into
                // the catch below, Save and Cancel still work on an empty control.
                Button_Save.Click += new RoutedEventHandler(Button_Save_Click);
                Button_Cancel.Click += new RoutedEventHandler(Button_Cancel_Click);
                //初始化
                if (aData != null && !string.IsNullOrEmpty(aData.Content))
                {
                    // Content is treated as a JSON array of ListsType; a null or empty Content
                    // skips loading and leaves the control in its initial state.
                    List<ListsType> xFengWuListsList = Pro.Common.JsonHelper.Deserialize<List<ListsType>>(aData.Content);
                    // A null or empty list leaves the control untouched rather than clearing it.
                    if (xFengWuListsList != null && xFengWuListsList.Count > 0)
                    {
                        FengWuControl.SetControlValue(xFengWuListsList);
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
                // pData is not touched here, so on cancel it stays null; closing from the title
                // bar also leaves pResult at its default of false.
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
                List<ListsType> xFengWuListsList = FengWuControl.GetDataModel();
                // Validation uses the same key the control was given in Init, applied to the
                // entries the user has just edited.
                var validResult = FengWuListsValidate.Validate(pKey, xFengWuListsList, false);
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
                    // Returning here keeps the dialog open with pResult and pData unchanged, so
                    // the user can correct the entries.
                    return;
                }
                //设置返回对象
                pData = new FengWuEditModel();
                pData.FWType = Editor.Domain.CommEnum.EFWType.Lists;
                pData.Data = xFengWuListsList;
                // Unlike the windows editor, the lists result also carries the control's HasDesc
                // flag.
                pData.hasDesc = FengWuControl.HasDesc;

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
