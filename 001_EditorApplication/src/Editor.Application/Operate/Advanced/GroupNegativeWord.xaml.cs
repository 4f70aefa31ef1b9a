/*
 * Lets the user edit the negative and exact-negative keywords of a set of selected groups, then
 * hands the edit back to the caller through ReturnData and ReturnResult. On construction a
 * BackgroundWorker loads the keyword IDs that BGroup.GetSameNegativeWord returns for the selected
 * groups and writes their words into two text editors, with the inputs disabled while it runs.
 * Every text change re-parses its editor line by line into a dictionary of cleaned keyword to
 * first line number. That dictionary drives the counters, the validation and the result. On
 * confirm the dictionaries are validated and turned into IDs, either returned whole (replace mode)
 * or compared with the loaded lists to give add and delete sets (change mode).
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Editor.Domain;
using ICSharpCode.AvalonEdit.Document;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Pro.GardeLio;
using Pro.ExControls.Controls;
using ICSharpCode.AvalonEdit;
using Editor.Domain.Common;
using Editor.BLL;
using Editor.BLL.Factory;
using Editor.BLL.EditorDB;


namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// GroupNegativeWord.xaml 的交互逻辑
    /// </summary>
    public partial class GroupNegativeWord : Pro.ExControls.Windows.PopupWindow
    {



        #region 属性
        /// <summary>
        /// 返回的数据
        /// </summary>
        public NegativeWordModel ReturnData;
        /// <summary>
        /// 返回的结果; true确定， false取消
        /// </summary>
        public bool ReturnResult = false;


        /// <summary>
        /// 可以用于编辑的当前原始组否定关键词
        /// </summary>
        List<long> _SuperCommonNegativeList = new List<long>();

        /// <summary>
        /// 可以用于编辑的当前原始组精确否定关键词
        /// </summary>
        List<long> _SuperCommonExactNegativeList = new List<long>();
        /// <summary>
        /// 对于单行数据来说最大长度
         /// </summary>
        int _DefuaultLineMaxLength = 200;

        /// <summary>
        /// 后台线程搜索共同排除词
        /// </summary>
        BackgroundWorker _BackGroundWorker = new BackgroundWorker();

        /// <summary>
        /// Maps each cleaned, non-empty line of the exact-negative editor to the 1-based line where
        /// it first appears. ExactNegative_TextChanged rebuilds it on every edit, and ToValidation
        /// and btnSure_Click read it. Keys use the default ordinal comparison, so "Shoe" and "shoe"
        /// are separate entries.
        /// </summary>
        private ConcurrentDictionary<string, int> _UserExactNegativeDic = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// 当前文本框中的排除的关键词，用来 检查 统计行数
        /// </summary>
        private ConcurrentDictionary<string, int> _UserNegativeDic = new ConcurrentDictionary<string, int>();

        /// <summary>
        /// 数据库标识
        /// </summary>
        private DBKey _key;


        /// <summary>
        /// 已选择的组
        /// </summary>
        private List<long> _SelectedGroupUuid;

        #endregion

        #region 初始化
        /// <summary>
        /// The caller reads ReturnResult and ReturnData after the window closes; ReturnResult stays
        /// false unless confirm passed validation.
        /// </summary>
        public GroupNegativeWord(DBKey aKey, List<long> aSelectedUuid)
        {
            InitializeComponent();
            _key = aKey;

            // The selected group list is only stored inside InitControls, just before the loading
            // worker starts, so DoWork sees it.
            InitControls(aSelectedUuid);
            
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        /// <param name="aSelectedUuid">选中的组</param>
        private void InitControls(List<long> aSelectedUuid)
        {
            // The text-changed handlers are attached before RunWorkerAsync. When DoWork later
            // assigns the loaded words to the editors, those handlers fire and fill the keyword
            // dictionaries, so confirm works even if the user never types.
            Action aInited = delegate
            {
                // Kept as the same list instance the caller passed in; DoWork reads it to pick
                // which groups to query.
                _SelectedGroupUuid = aSelectedUuid;
                //事件初始化
                this.btnCancle.Click += new RoutedEventHandler(btnCancle_Click);
                this.btnSure.Click += new RoutedEventHandler(btnSure_Click);
                TextEditor_Negative.TextChanged += new EventHandler(Negative_TextChanged);
                TextEditor_ExactNegative.TextChanged += new EventHandler(ExactNegative_TextChanged);

                //  代码多线程
                _BackGroundWorker.ProgressChanged += new ProgressChangedEventHandler(_BackGroundWorker_ProgressChanged);
                _BackGroundWorker.DoWork += new DoWorkEventHandler(_BackGroundWorker_DoWork);
                _BackGroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_BackGroundWorker_RunWorkerCompleted);
                // Cancellation and progress are switched on, but DoWork never checks
                // CancellationPending and never reports progress.
                _BackGroundWorker.WorkerSupportsCancellation = true;
                _BackGroundWorker.WorkerReportsProgress = true;
                // Starts loading at once, so the controls are locked from the first moment the
                // window is usable until RunWorkerCompleted.
                _BackGroundWorker.RunWorkerAsync();
            };
            InvokeHelper.Invoke(this, aInited);
        }



        /// <summary>
        /// Closes without touching ReturnData or ReturnResult, so the caller sees ReturnResult
        /// false.
        /// </summary>
        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Validates the editor contents, builds ReturnData according to the replace checkbox, sets
        /// ReturnResult and closes. On a validation failure the window stays open with an error
        /// shown.
        /// </summary>
        private void btnSure_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                //清空2个错误textblock控件
                TextBox_NegativeError.Text = "";
                // Both error boxes are cleared first because the two-row DisPlay overload appends
                // to the box text rather than replacing it.
                TextBox_ExactNegativeError.Text = "";

                //验证是否规范化
                if (!ToValidation())
                {
                    return;
                }

                //构建返回数据
                ReturnData = new NegativeWordModel();

                //替换模式
                if (CheckBox_Replace.IsChecked == true)
                {
                    // Replace mode returns the full keyword set as IDs. Whatever the groups held
                    // before is meant to be overwritten by exactly these lists.
                    ReturnData.EditType = NegativeWordEditType.Replace;
                    ReturnData.ReplaceNegative = new List<long>();
                    ReturnData.ReplaceExactNegative = new List<long>();
                    foreach (string keyWord in _UserNegativeDic.Keys)
                    {
                        // Skips empty keys as a guard; the text-changed handlers only insert
                        // non-empty keys.
                        if (string.IsNullOrEmpty(keyWord))
                            continue;
                        // Turns each keyword text into its ID for this database through
                        // NegativeWordFactory.GetNegativeUUID.
                        long aUUID = NegativeWordFactory.GetNegativeUUID(_key, keyWord);
                        ReturnData.ReplaceNegative.Add(aUUID);
                    }

                    foreach (string keyWord in _UserExactNegativeDic.Keys)
                    {
                        if (string.IsNullOrEmpty(keyWord))
                            continue;
                        long aUUID = NegativeWordFactory.GetNegativeUUID(_key, keyWord);
                        ReturnData.ReplaceExactNegative.Add(aUUID);
                    }
                }
                else
                {// 变化模式下

                    // Change mode returns only the difference from the loaded common lists.
                    // Example: loaded {1,2,3} and edited {2,3,4} give CommonNegativeDelete {1} and
                    // CommonNegativeAdd {4}.
                    ReturnData.EditType = NegativeWordEditType.Change;

                    List<long> userNegativeUUIDs = new List<long>();
                    foreach (string keyWord in _UserNegativeDic.Keys)
                    {
                        if (string.IsNullOrEmpty(keyWord))
                            continue;
                        long aUUID = NegativeWordFactory.GetNegativeUUID(_key, keyWord);
                        userNegativeUUIDs.Add(aUUID);
                    }

                    //编辑后删除的共同排除词
                    if (_SuperCommonNegativeList == null)
                        _SuperCommonNegativeList = new List<long>();
                    if (ReturnData.CommonNegativeDelete == null)
                        ReturnData.CommonNegativeDelete = new List<long>();
                    foreach (long uuid in _SuperCommonNegativeList)
                    {
                        // Uses List.Contains, a linear scan, so each comparison pass grows with
                        // the product of both list sizes.
                        if (!userNegativeUUIDs.Contains(uuid))
                            ReturnData.CommonNegativeDelete.Add(uuid);
                    }
                    //编辑后添加的共同排除词
                    if (ReturnData.CommonNegativeAdd == null)
                        ReturnData.CommonNegativeAdd = new List<long>();
                    foreach (long uuid in userNegativeUUIDs)
                    {
                        if (!_SuperCommonNegativeList.Contains(uuid))
                            ReturnData.CommonNegativeAdd.Add(uuid);

                    }

                    // Repeats the same ID conversion and two-way comparison for the exact-negative
                    // editor against _SuperCommonExactNegativeList.
                    List<long> userExactNegativeUUIDs = new List<long>();
                    foreach (string keyWord in _UserExactNegativeDic.Keys)
                    {
                        if (string.IsNullOrEmpty(keyWord))
                            continue;
                        long aUUID = NegativeWordFactory.GetNegativeUUID(_key, keyWord);
                        userExactNegativeUUIDs.Add(aUUID);
                    }
                    //编辑后删除的共同排除词
                    if (_SuperCommonExactNegativeList == null)
                        _SuperCommonExactNegativeList = new List<long>();
                    if (ReturnData.CommonExactNegativeDelete == null)
                        ReturnData.CommonExactNegativeDelete = new List<long>();
                    foreach (long uuid in _SuperCommonExactNegativeList)
                    {
                        if (!userExactNegativeUUIDs.Contains(uuid))
                            ReturnData.CommonExactNegativeDelete.Add(uuid);
                    }
                    //编辑后添加的共同排除词
                    if (ReturnData.CommonExactNegativeAdd == null)
                        ReturnData.CommonExactNegativeAdd = new List<long>();

                    foreach (long uuid in userExactNegativeUUIDs)
                    {
                        if (!_SuperCommonExactNegativeList.Contains(uuid))
                            ReturnData.CommonExactNegativeAdd.Add(uuid);

                    }


                }
                // Set only here, after every list has been built, so a caller seeing true always
                // has a complete ReturnData.
                ReturnResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                // An exception is logged and the window stays open with ReturnResult unchanged.
                LoggerHelper.GetLogger().Print.Error(ex);
            }

        }

        private void ExactNegative_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Rebuilds the whole dictionary from every document line on each change, instead
                // of tracking only the edited lines.
                IList<DocumentLine> lines = TextEditor_ExactNegative.TextArea.Document.Lines;
                // Removes every character that is not a digit, an ASCII letter, a space or a CJK
                // ideograph in U+4E00–U+9FA5. For example, "red-shoes!" becomes "redshoes". Spaces
                // are kept, so a line holding only spaces stays non-empty and becomes a key.
                string strRegex = @"[^0-9 a-z A-Z \u4e00-\u9fa5]";
                _UserExactNegativeDic.Clear();
                for (int i = 0; i < lines.Count; i++)
                {
                    DocumentLine line = lines[i];
                    string strRowbuff = TextEditor_ExactNegative.Document.GetText(line.Offset, line.Length);
                    strRowbuff = Regex.Replace(strRowbuff, strRegex, "");
                    if (!string.IsNullOrEmpty(strRowbuff))
                    {
                        //检查重复性
                        int TempIndex = 0;
                        // On a duplicate the first line number is kept, so later error messages
                        // point at the earliest occurrence. The counter below shows distinct
                        // keywords, not raw lines.
                        if (_UserExactNegativeDic.TryGetValue(strRowbuff, out TempIndex) == false)
                        {
                            _UserExactNegativeDic[strRowbuff] = i + 1;
                        }
                    }

                }

                //统计
                Record_ExactNegative.RecordCountTextStr = _UserExactNegativeDic.Count.ToString();
            }
            catch (Exception ex)
            {
                LoggerHelper.GetLogger().Print.Error(ex);
            }

        }

        /// <summary>
        /// Does the same parsing as ExactNegative_TextChanged, but for the negative editor, filling
        /// _UserNegativeDic and its counter.
        /// </summary>
        private void Negative_TextChanged(object sender, EventArgs e)
        {

            try
            {
                IList<DocumentLine> lines = TextEditor_Negative.TextArea.Document.Lines;
                string strRegex = @"[^0-9 a-z A-Z \u4e00-\u9fa5]";
                _UserNegativeDic.Clear();
                for (int i = 0; i < lines.Count; i++)
                {
                    DocumentLine line = lines[i];
                    string strRowbuff = TextEditor_Negative.Document.GetText(line.Offset, line.Length);
                    strRowbuff = Regex.Replace(strRowbuff, strRegex, "");
                    if (!string.IsNullOrEmpty(strRowbuff))
                    {
                        //检查重复性 
                        int TempIndex = 0;
                        // Duplicates keep the first 1-based line number; the empty trailing line
                        // left by the loader's AppendLine is dropped by the check above.
                        if (_UserNegativeDic.TryGetValue(strRowbuff, out TempIndex) == false)
                            _UserNegativeDic[strRowbuff] = i + 1;
                    }

                }

                //统计
                Record_Negative.RecordCountTextStr = _UserNegativeDic.Count.ToString();
            }
            catch (Exception ex)
            {
                LoggerHelper.GetLogger().Print.Error(ex);
            }
        }




        #endregion


        #region 查找共同部分

        /// <summary>
        /// 后台线程搜索共同排除词
        /// </summary>
        /// <param name="sender">线程</param>
        /// <param name="e"></param>
        void _BackGroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a background thread. It locks the UI, fetches the common keyword IDs, maps
            // them to words, and writes the words into the editors through InvokeHelper.
            try
            {
                UI_StarExecute();
                // With no selected groups it returns early, leaving both editors empty;
                // RunWorkerCompleted still runs and unlocks the controls.
                if (_SelectedGroupUuid == null || _SelectedGroupUuid.Count == 0) return;

                // Both lists are passed by ref, so the call can replace the field instances that
                // btnSure_Click later compares against.
                Editor.BLL.EditorDB.BGroup.GetSameNegativeWord(this._key, _SelectedGroupUuid, ref _SuperCommonNegativeList, ref _SuperCommonExactNegativeList);
                //原始关键词
                if (_SuperCommonNegativeList != null && _SuperCommonNegativeList.Count > 0)
                {
                    StringBuilder _Negativesb = new StringBuilder();
                    foreach (long suuid in _SuperCommonNegativeList)
                    {
                        // Writes one word per line. The final AppendLine leaves a trailing empty
                        // line, which the text-changed handlers skip.
                        _Negativesb.AppendLine(NegativeWordFactory.GetNegativeWord(this._key, suuid));
                    }
                    // The editor is assigned through InvokeHelper because this code runs off the
                    // UI thread. Assigning Text replaces the contents and fires
                    // Negative_TextChanged.
                    InvokeHelper.Invoke(this, () =>
                    {
                        this.TextEditor_Negative.Text = _Negativesb.ToString();
                    });
                }

                //原始否定关键词
                if (_SuperCommonExactNegativeList != null && _SuperCommonExactNegativeList.Count > 0)
                {
                    StringBuilder _ExactNegativesb = new StringBuilder();
                    foreach (long suuid in _SuperCommonExactNegativeList)
                    {
                        _ExactNegativesb.AppendLine(NegativeWordFactory.GetNegativeWord(this._key, suuid));
                    }
                    InvokeHelper.Invoke(this, () =>
                    {
                        this.TextEditor_ExactNegative.Text = _ExactNegativesb.ToString();
                    });
                }
            }
            catch (Exception aMsg)
            {
                // Errors are only logged. The worker still completes normally, so the controls are
                // unlocked with whatever was loaded.
                LoggerHelper.GetLogger().Print.Error(aMsg);
            }

        }

        void _BackGroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Unlocks the controls whether DoWork returned early, finished, or caught an exception.
        /// </summary>
        void _BackGroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UI_UndoExecute();
        }

        /// <summary>
        /// 线程执行消息：线程开始
        /// </summary>
        private void UI_StarExecute()
        {
            #region 控件更改
            // Disables both editor areas, the replace checkbox and the confirm button, shows the
            // loading tips, and hides both error boxes. Cancel stays usable during loading.
            InvokeHelper.Invoke(this, delegate
            {
                //排除区域
                this.Border_Negative.IsEnabled = false;
                this.Label_NegativeTip.Visibility = System.Windows.Visibility.Visible;
                //精确排除区域
                this.Border_ExactNegative.IsEnabled = false;
                this.Label_ExactNegativeTip.Visibility = System.Windows.Visibility.Visible;

                this.CheckBox_Replace.IsEnabled = false;

                this.btnSure.IsEnabled = false;
                this.TextBox_NegativeError.Visibility = System.Windows.Visibility.Collapsed;
                this.TextBox_ExactNegativeError.Visibility = System.Windows.Visibility.Collapsed;
                
            });

            #endregion

        }


        /// <summary>
        /// 线程执行消息：线程结束
        /// </summary>
        private void UI_UndoExecute()
        {

            {
                #region 控件更改
                // Undoes UI_StarExecute, except that the error boxes stay hidden until a DisPlay
                // call makes one visible again.
                InvokeHelper.Invoke(this, delegate
                {
                    //排除区域
                    this.Border_Negative.IsEnabled = true;
                    this.Label_NegativeTip.Visibility = System.Windows.Visibility.Collapsed;
                    //精确排除区域
                    this.Border_ExactNegative.IsEnabled = true;
                    this.Label_ExactNegativeTip.Visibility = System.Windows.Visibility.Collapsed;

                    this.CheckBox_Replace.IsEnabled = true;

                    this.btnSure.IsEnabled = true;
                   
                });
                #endregion
            }
        }
        #endregion


        #region 验证格式化

        /// <summary>
        /// 检查验证
        /// </summary>
        /// <returns></returns>
        public bool ToValidation()
        {
            // Checks, in order: negative count, exact count, each negative keyword's length and
            // whether it also appears in the exact list, then each exact keyword's length. The
            // first failure shows one message and returns false; any exception also returns false,
            // which blocks confirm.
            try
            {

                // The 200 limit applies to distinct cleaned keywords, not raw lines. For example,
                // 250 lines holding 60 duplicates give 190 keys and pass.
                if (_UserNegativeDic.Count > _DefuaultLineMaxLength)
                {
                    //文档总行数不能超过 200 行
                    ValidResult aresult = ErrorManager.GetValidationResult(40405L);
                    List<ValidResult> aValids = new List<ValidResult>();
                    aValids.Add(aresult);
                    DisPlay(aValids, TextBox_NegativeError);
                    return false;
                }

                if (_UserExactNegativeDic.Count > _DefuaultLineMaxLength)
                {
                    //文档总行数不能超过 200 行
                    ValidResult aresult = ErrorManager.GetValidationResult(40405L);
                    List<ValidResult> aValids = new List<ValidResult>();
                    aValids.Add(aresult);
                    DisPlay(aValids, TextBox_ExactNegativeError);
                    return false;
                }



                foreach (string keyWord in this._UserNegativeDic.Keys)
                {
                    //单词长度
                    if (System.Text.Encoding.Default.GetByteCount(keyWord) > 40)
                    {
                        List<ValidResult> aValids = new List<ValidResult>();
                        aValids.Add(ErrorManager.GetValidationResult(1025L));
                        DisPlay(aValids, _UserNegativeDic[keyWord], TextBox_NegativeError);
                        return false;
                    }

                    //用户重复性检查
                    int TempIndex = -1;
                    // A keyword present in both editors is rejected, and the message names its
                    // line in each editor.
                    if (_UserExactNegativeDic.TryGetValue(keyWord, out TempIndex))
                    {
                        List<ValidResult> aValids = new List<ValidResult>();
                        aValids.Add(ErrorManager.GetValidationResult(1029L));
                        DisPlay(aValids, _UserNegativeDic[keyWord], TempIndex, TextBox_NegativeError);
                        return false;
                    }
                }


                // Exact keywords only get the byte-length check; their overlap with the negative
                // list is already covered by the loop above.
                foreach (string keyWord in this._UserExactNegativeDic.Keys)
                {
                    //单词长度
                    if (System.Text.Encoding.Default.GetByteCount(keyWord) > 40)
                    {
                        List<ValidResult> aValids = new List<ValidResult>();
                        aValids.Add(ErrorManager.GetValidationResult(1026L));
                        DisPlay(aValids, _UserExactNegativeDic[keyWord], TextBox_ExactNegativeError);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LoggerHelper.GetLogger().Print.Error(ex);
                return false;
            }

        }
        /// <summary>
        /// Shows only the first message, replacing the box text, and makes the box visible. It
        /// returns true only for an empty list; callers here ignore the return value.
        /// </summary>
        private bool DisPlay(List<ValidResult> ErrorsList, TextBox DisplayLable)
        {
            try
            {
                if (ErrorsList.Count <= 0)
                {
                    return true;
                }

                InvokeHelper.Invoke(this, delegate
                {
                    if (DisplayLable.Visibility != Visibility.Visible)
                    {
                        DisplayLable.Visibility = Visibility.Visible;
                    }
                    foreach (ValidResult validResult in ErrorsList)
                    {
                        DisplayLable.Text = validResult.Message;
                        break;
                    }
                });

                return false;
            }
            catch (Exception ex)
            {
                LoggerHelper.GetLogger().Print.Error(ex);
                return false;
            }

        }

        /// <summary>
        /// Like the plain overload, but prefixes the first message with the 1-based row number
        /// stored in the keyword dictionary.
        /// </summary>
        private bool DisPlay(List<ValidResult> ErrorsList, int RowIndex, TextBox DisplayLable)
        {
            try
            {
                if (ErrorsList.Count <= 0)
                {
                    return true;
                }

                InvokeHelper.Invoke(this, delegate
                {
                    if (DisplayLable.Visibility != Visibility.Visible)
                    {
                        DisplayLable.Visibility = Visibility.Visible;
                    }
                    foreach (ValidResult validResult in ErrorsList)
                    {
                        string strTemp = "第" + RowIndex + "行;";
                        strTemp = string.Format(strTemp, RowIndex);
                        DisplayLable.Text = strTemp + validResult.Message;
                        break;
                    }
                });

                return false;
            }
            catch (Exception ex)
            {
                LoggerHelper.GetLogger().Print.Error(ex);
                return false;
            }

        }

        /// <summary>
        /// Appends every message, each followed by a newline, with both row numbers. Because it
        /// uses +=, btnSure_Click clears the boxes before validating so old text does not build up.
        /// </summary>
        private bool DisPlay(List<ValidResult> ErrorsList, int LeftIndex, int RightIndex, TextBox DisplayLable)
        {
            try
            {
                if (ErrorsList.Count <= 0)
                {
                    return true;
                }

                InvokeHelper.Invoke(this, delegate
                {
                    if (DisplayLable.Visibility != Visibility.Visible)
                    {
                        DisplayLable.Visibility = Visibility.Visible;
                    }
                    foreach (ValidResult validResult in ErrorsList)
                    {
                        string strTemp = "第" + LeftIndex + "行和第" + RightIndex + "行";
                        strTemp += validResult.Message;
                        strTemp += "\n";
                        DisplayLable.Text += strTemp;
                    }
                });

                return false;
            }
            catch (Exception ex)
            {
                LoggerHelper.GetLogger().Print.Error(ex);
                return false;
            }

        }
        #endregion










    }
}
