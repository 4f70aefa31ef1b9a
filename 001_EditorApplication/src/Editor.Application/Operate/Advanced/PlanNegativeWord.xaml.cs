/*
 * Shows a popup that loads the negative words shared by a set of selected plans and lets the user
 * edit them as two line-per-word lists, one ordinary and one exact. The constructor wires the
 * handlers and starts a BackgroundWorker. Its DoWork disables the inputs, fetches the shared UUIDs
 * through BPlan.GetSameNegativeWord, turns them back into words and fills both editors. The
 * completion handler re-enables the inputs unless loading threw. Each TextChanged rebuilds a
 * word-to-row dictionary, and the confirm button validates those dictionaries before building
 * ReturnData, either as a full replacement list or as additions and deletions relative to the
 * loaded UUIDs.
 */
using Editor.BLL;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.DalInterface;
using Editor.Domain.Common;
using Pro.ExControls.Controls;
using Pro.GardeLio;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;


namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// 计划否词自定义窗口
    /// </summary>
    public partial class PlanNegativeWord : Pro.ExControls.Windows.PopupWindow
    {
        /// <summary>
        /// 计划否词返回数据
        /// </summary>
        public NegativeWordModel ReturnData;
        /// <summary>
        /// 计划原有精确否词UUID
        /// </summary>
        private List<long> _ExactNegativeUuids = new List<long>();
        /// <summary>
        /// 计划原有否词UUID
        /// </summary>
        private List<long> _NegativeUuids = new List<long>();
        /// <summary>
        /// 一个计划下添加否词最多限制数量
        /// </summary>
        private int _MaxNegativeCount = 200;
        /// <summary>
        /// 点确定按钮时是否保存数据
        /// </summary>
        public bool ReturnResult;

        /// <summary>
        /// 后台线程
        /// </summary>
        private BackgroundWorker _Worker = new BackgroundWorker();
        /// <summary>
        /// Key为精确否定词，int为行号
        /// </summary>
        private ConcurrentDictionary<string, int> _ExactNegativeRows = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Database key passed to every BPlan and NegativeWordFactory call; it is set once in the
        /// constructor.
        /// </summary>
        private DBKey _DbKey;

        /// <summary>
        /// Key为否定词，int为行号
        /// </summary>
        private ConcurrentDictionary<string, int> _NegativeRows
            = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Plans whose common negative words are loaded; when null or empty, loading is skipped and
        /// both editors start blank.
        /// </summary>
        private List<long> _SelectedUuid;
        /// <summary>
        /// 计划否词自定义
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aSelectedUuid"></param>
        public PlanNegativeWord(DBKey aKey, List<long> aSelectedUuid)
        {
            // Controls must exist before the handlers below are attached to them.
            InitializeComponent();

            _DbKey = aKey;
            // The worker is started only after every handler is attached, so DoWork, TextChanged
            // and RunWorkerCompleted are all wired before any loading happens.
            InvokeHelper.Invoke(this, () =>
            {
                _SelectedUuid = aSelectedUuid;
                this.btnCancle.Click += btnCancle_Click;
                this.btnSure.Click += BtnSure_Click;
                this.TextEditor_Negative.TextChanged += TextEditor_Negative_TextChanged;
                this.TextEditor_ExactNegative.TextChanged += TextEditor_ExactNegative_TextChanged;
                _Worker.ProgressChanged += Worker_ProgressChanged;
                _Worker.DoWork += Worker_DoWork;
                _Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
                _Worker.WorkerSupportsCancellation = true;
                _Worker.WorkerReportsProgress = true;
                _Worker.RunWorkerAsync();


            });
        }

        #region  方法
        /// <summary>
        /// Closing here leaves ReturnResult false and ReturnData null, which tells the caller
        /// nothing is to be saved.
        /// </summary>
        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Error boxes are cleared first because the two-row error display appends to the existing
        /// text rather than replacing it.
        /// </summary>
        private void BtnSure_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBox_NegativeError.Text = "";
                TextBox_ExactNegativeError.Text = "";
                // On a validation failure the window stays open with the message shown, and
                // ReturnData is not created.
                if (!ToValidation())
                {
                    return;
                }
                ReturnData = new NegativeWordModel();
                // Replace mode sends the UUIDs of every word currently in the editors, with no
                // comparison against the loaded words.
                if (this.CheckBox_Replace.IsChecked == true)
                {
                    ReturnData.EditType = NegativeWordEditType.Replace;
                    ReturnData.ReplaceNegative = new List<long>();
                    ReturnData.ReplaceExactNegative = new List<long>();
                    foreach (string _Key in _NegativeRows.Keys)
                    {
                        // Guard only; the TextChanged handlers never store empty keys.
                        if (!string.IsNullOrEmpty(_Key))
                        {
                            // Converts the word text to its UUID under the current database key.
                            long uuid = NegativeWordFactory.GetNegativeUUID(_DbKey, _Key);
                            ReturnData.ReplaceNegative.Add(uuid);
                        }
                    }
                    foreach (string _ExactKey in _ExactNegativeRows.Keys)
                    {
                        if (!string.IsNullOrEmpty(_ExactKey))
                        {
                            long uuid = NegativeWordFactory.GetNegativeUUID(_DbKey, _ExactKey);
                            ReturnData.ReplaceExactNegative.Add(uuid);
                        }
                    }
                }
                else
                {
                    // Change mode sends set differences against the loaded baseline, e.g. loaded
                    // {1,2,3} and edited {2,3,4} give delete {1} and add {4}; unchanged words are
                    // not sent.
                    ReturnData.EditType = NegativeWordEditType.Change;
                    List<long> _NegativeList = new List<long>();
                    foreach (string _Key in _NegativeRows.Keys)
                    {
                        if (!string.IsNullOrEmpty(_Key))
                        {
                            long uuid = NegativeWordFactory.GetNegativeUUID(_DbKey, _Key);
                            _NegativeList.Add(uuid);
                        }
                    }
                    // GetSameNegativeWord may leave the baseline null; treating it as empty turns
                    // every current word into an addition.
                    if (_NegativeUuids == null)
                    {
                        _NegativeUuids = new List<long>();
                    }

                    if (ReturnData.CommonNegativeDelete == null)
                    {
                        ReturnData.CommonNegativeDelete = new List<long>();
                    }
                    // Baseline UUIDs missing from the edited list become deletions; Contains is a
                    // linear scan, so this is one scan per baseline item.
                    foreach (long item in _NegativeUuids)
                    {
                        if (!_NegativeList.Contains(item))
                        {
                            ReturnData.CommonNegativeDelete.Add(item);
                        }
                    }

                    if (ReturnData.CommonNegativeAdd == null)
                    {
                        ReturnData.CommonNegativeAdd = new List<long>();
                    }
                    // Edited UUIDs missing from the baseline become additions.
                    foreach (long item in _NegativeList)
                    {
                        if (!_NegativeUuids.Contains(item))
                        {
                            ReturnData.CommonNegativeAdd.Add(item);
                        }
                    }

                    // The exact-negative list gets the same baseline diff as the ordinary list
                    // above, using its own baseline _ExactNegativeUuids.
                    List<long> _ExactNegativeList = new List<long>();
                    foreach (string _ExactKey in _ExactNegativeRows.Keys)
                    {
                        if (!string.IsNullOrEmpty(_ExactKey))
                        {
                            long uuid = NegativeWordFactory.GetNegativeUUID(_DbKey, _ExactKey);
                            _ExactNegativeList.Add(uuid);
                        }
                    }
                    if (_ExactNegativeUuids == null)
                    {
                        _ExactNegativeUuids = new List<long>();
                    }

                    if (ReturnData.CommonExactNegativeDelete == null)
                    {
                        ReturnData.CommonExactNegativeDelete = new List<long>();
                    }
                    foreach (long item in _ExactNegativeUuids)
                    {
                        if (!_ExactNegativeList.Contains(item))
                        {
                            ReturnData.CommonExactNegativeDelete.Add(item);
                        }
                    }

                    if (ReturnData.CommonExactNegativeAdd == null)
                    {
                        ReturnData.CommonExactNegativeAdd = new List<long>();
                    }
                    foreach (long item in _ExactNegativeList)
                    {
                        if (!_ExactNegativeUuids.Contains(item))
                        {
                            ReturnData.CommonExactNegativeAdd.Add(item);
                        }
                    }
                }
                // ReturnResult becomes true only on this path, after ReturnData is fully built.
                ReturnResult = true;
                this.Close();
            }
            catch (System.Exception er)
            {
                // An exception here is logged and the window stays open with ReturnResult
                // unchanged.
                LogHelper.Instance().Print.Error(er);
            }
        }

        /// <summary>
        /// Rebuilds the exact-word dictionary from scratch on every edit, keyed by cleaned line
        /// text with the 1-based row of its first occurrence.
        /// </summary>
        private void TextEditor_ExactNegative_TextChanged(object sender, EventArgs e)
        {
            try
            {
                var _Lines = TextEditor_ExactNegative.TextArea.Document.Lines;
                // Runs of carriage returns or line feeds are removed from each line; tabs and
                // spaces are kept as part of an exact word.
                string _Pattern = @"\r+|\n+";
                _ExactNegativeRows.Clear();
                for (int i = 0; i < _Lines.Count; i++)
                {
                    var _Line = _Lines[i];
                    var _KeywordStr = TextEditor_ExactNegative.Document.GetText(_Line.Offset, _Line.Length);
                    _KeywordStr = Regex.Replace(_KeywordStr, _Pattern, "");
                    if (!string.IsNullOrEmpty(_KeywordStr))
                    {
                        int _Row = 0;
                        // A duplicate keeps its first row, e.g. lines "a", "b", "a" give {a:1,
                        // b:2} and a count of 2.
                        if (!_ExactNegativeRows.TryGetValue(_KeywordStr, out _Row))
                        {
                            _ExactNegativeRows[_KeywordStr] = i + 1;
                        }
                    }
                }
                // The displayed count is the number of distinct non-empty words, not the number of
                // lines.
                Record_ExactNegative.RecordCountTextStr = _ExactNegativeRows.Count.ToString();
            }
            catch (System.Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        /// <summary>
        /// Same rebuild as the exact-word handler, except that only tab characters are stripped
        /// from each line.
        /// </summary>
        private void TextEditor_Negative_TextChanged(object sender, EventArgs e)
        {
            try
            {
                var _Lines = TextEditor_Negative.TextArea.Document.Lines;
                string _Pattern = @"[\t]";
                _NegativeRows.Clear();
                for (int i = 0; i < _Lines.Count; i++)
                {
                    var _Line = _Lines[i];
                    var _KeywordStr = TextEditor_Negative.Document.GetText(_Line.Offset, _Line.Length);
                    _KeywordStr = Regex.Replace(_KeywordStr, _Pattern, "");
                    if (!string.IsNullOrEmpty(_KeywordStr))
                    {
                        int _Row = 0;
                        // Only the first row of a repeated word is kept, so later duplicates are
                        // silently merged.
                        if (!_NegativeRows.TryGetValue(_KeywordStr, out _Row))
                        {
                            _NegativeRows[_KeywordStr] = i + 1;
                        }
                    }
                }
                Record_Negative.RecordCountTextStr = _NegativeRows.Count.ToString();
            }
            catch (System.Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        #region  BackgroundWorker多线程
        /// <summary>
        /// Runs on the worker thread; every control access below goes through InvokeHelper.Invoke.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Inputs and the confirm button are disabled first so nothing can be edited or
                // confirmed while the baseline is loading.
                ToValidationBegin();
                if (_SelectedUuid == null || _SelectedUuid.Count == 0)
                {
                    // Returning here leaves both baselines as their initial empty lists, and the
                    // completion handler still re-enables the inputs.
                    return;
                }
                // The out parameters overwrite both baseline fields, which BtnSure_Click later
                // diffs against in Change mode.
                BPlan.GetSameNegativeWord(
                     _DbKey,
                     _SelectedUuid,
                     out _NegativeUuids,
                     out _ExactNegativeUuids);
                if (_NegativeUuids != null && _NegativeUuids.Count > 0)
                {
                    var _Negativesb = new StringBuilder();
                    foreach (var item in _NegativeUuids)
                    {
                        // Each UUID is mapped back to its word, one per line; the trailing newline
                        // yields an empty last line that the TextChanged handlers skip.
                        _Negativesb.AppendLine(
                            NegativeWordFactory.GetNegativeWord(_DbKey, item)
                            );
                    }
                    // Setting Text must happen on the UI thread.
                    InvokeHelper.Invoke(this, () =>
                    {
                        TextEditor_Negative.Text = _Negativesb.ToString();
                    });
                }
                if (_ExactNegativeUuids != null && _ExactNegativeUuids.Count > 0)
                {
                    var _ExactNegativesb = new StringBuilder();
                    foreach (var item in _ExactNegativeUuids)
                    {
                        _ExactNegativesb.AppendLine(
                            NegativeWordFactory.GetNegativeWord(_DbKey, item)
                            );
                    }
                    InvokeHelper.Invoke(this, () =>
                    {
                        TextEditor_ExactNegative.Text = _ExactNegativesb.ToString();
                    });
                }
            }
            catch (System.Exception err)
            {
                LogHelper.Instance().Print.Error(err);
                // Rethrowing puts the exception into RunWorkerCompleted's e.Error.
                throw;
            }
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After a load failure the inputs stay disabled and the tips stay visible, so only
            // Cancel remains usable.
            if (e.Error != null)
            {
                return;
            }
            ToValidationCompleted();
        }

        /// <summary>
        /// 完成时的回调
        /// </summary>
        private void ToValidationCompleted()
        {
            InvokeHelper.Invoke(this, () =>
            {
                // Reverses every change made by ToValidationBegin except the error boxes, which
                // stay hidden until a validation error shows them.
                this.Border_Negative.IsEnabled = true;
                Label_NegativeTip.Visibility = Visibility.Hidden;
                this.Border_ExactNegative.IsEnabled = true;
                Label_ExactNegativeTip.Visibility = Visibility.Hidden;
                CheckBox_Replace.IsEnabled = true;
                btnSure.IsEnabled = true;
            });
        }
        /// <summary>
        /// 开始时的回调
        /// </summary>
        private void ToValidationBegin()
        {
            InvokeHelper.Invoke(this, () =>
                 {
                     // Error boxes are hidden as well, so stale messages are not visible during
                     // loading.
                     this.Border_Negative.IsEnabled = false;
                     Label_NegativeTip.Visibility = Visibility.Visible;
                     this.Border_ExactNegative.IsEnabled = false;
                     Label_ExactNegativeTip.Visibility = Visibility.Visible;
                     CheckBox_Replace.IsEnabled = false;
                     btnSure.IsEnabled = false;
                     TextBox_NegativeError.Visibility = Visibility.Hidden;
                     TextBox_ExactNegativeError.Visibility = Visibility.Hidden;
                 });
        }
        #endregion

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        public bool ToValidation()
        {
            try
            {
                // The count limit applies to distinct words per list and is checked before any
                // per-word rule; the first failing rule returns false and stops all further
                // checks.
                if (_NegativeRows.Count > _MaxNegativeCount)
                {
                    //超过数量限制
                    var ErrorsList = new List<ValidResult>() { ErrorManager.GetValidationResult(40405L) };
                    ValidationDisplay(ErrorsList, TextBox_NegativeError);
                    return false;
                }
                if (_ExactNegativeRows.Count > _MaxNegativeCount)
                {
                    //超过数量限制
                    var ErrorsList = new List<ValidResult>() { ErrorManager.GetValidationResult(40405L) };
                    ValidationDisplay(ErrorsList, TextBox_ExactNegativeError);
                    return false;
                }

                foreach (string item in _NegativeRows.Keys)
                {
                    // The 40-byte limit is measured with Encoding.Default, so how many characters
                    // fit depends on that encoding.
                    if (System.Text.Encoding.Default.GetByteCount(item) > 40)
                    {
                        //字节长度超过限制
                        var ErrorsList = new List<ValidResult>() { ErrorManager.GetValidationResult(1025L) };
                        ValidationDisplay(ErrorsList, _NegativeRows[item], TextBox_NegativeError);
                        return false;
                    }
                    int row = -1;
                    // A word in both lists is rejected; checking only from the ordinary side is
                    // enough because an overlap shows up from either side.
                    if (_ExactNegativeRows.TryGetValue(item, out row))
                    {
                        //否词与精确否词重复
                        var ErrorsList = new List<ValidResult>() { ErrorManager.GetValidationResult(1029L) };
                        // The message names the word's row in the ordinary list and its row in the
                        // exact list.
                        ValidationDisplay(ErrorsList, _NegativeRows[item], row, TextBox_NegativeError);
                        return false;
                    }
                }
                // Exact words get only the length check, reported through a different message code
                // and in the exact-word error box.
                foreach (string item in _ExactNegativeRows.Keys)
                {
                    if (System.Text.Encoding.Default.GetByteCount(item) > 40)
                    {
                        //字节长度超过限制
                        var ErrorsList = new List<ValidResult>() { ErrorManager.GetValidationResult(1026L) };
                        ValidationDisplay(ErrorsList, _ExactNegativeRows[item], TextBox_ExactNegativeError);
                        return false;
                    }
                }
                return true;
            }
            catch (System.Exception er)
            {
                LogHelper.Instance().Print.Error(er);
                return false;
            }
        }
        #region 验证控件
        /// <summary>
        /// 一般验证错误显示
        /// </summary>
        /// <param name="ErrorsList"></param>
        /// <param name="DisplayLable"></param>
        /// <returns></returns>
        private bool ValidationDisplay(List<ValidResult> ErrorsList, TextBox DisplayLable)
        {
            try
            {
                // Only the first message is shown; the loop breaks after setting it.
                if (ErrorsList.Count > 0)
                {
                    InvokeHelper.Invoke(this, () =>
                    {
                        if (DisplayLable.Visibility != System.Windows.Visibility.Visible)
                        {
                            DisplayLable.Visibility = Visibility.Visible;
                        }
                        foreach (var err in ErrorsList)
                        {
                            DisplayLable.Text = err.Message;
                            break;
                        }
                    });
                    return false;
                }
                return true;
            }
            catch (System.Exception er)
            {
                LogHelper.Instance().Print.Error(er);
                return false;
            }
        }
        /// <summary>
        /// 某行验证错误标识
        /// </summary>
        /// <param name="ErrorsList"></param>
        /// <param name="aRowIndex">行号</param>
        /// <param name="DisplayLable"></param>
        /// <returns></returns>
        private bool ValidationDisplay(List<ValidResult> ErrorsList, int aRowIndex, TextBox DisplayLable)
        {
            try
            {
                if (ErrorsList.Count > 0)
                {
                    InvokeHelper.Invoke(this, () =>
                    {
                        if (DisplayLable.Visibility != System.Windows.Visibility.Visible)
                        {
                            DisplayLable.Visibility = Visibility.Visible;
                        }
                        foreach (var err in ErrorsList)
                        {

                            // Prefixes the message with the word's 1-based row, as stored by the
                            // TextChanged handlers.
                            string tempErr = string.Format("第{0}行；", aRowIndex);
                            tempErr = string.Format(tempErr, aRowIndex);
                            DisplayLable.Text = tempErr + err.Message;
                            break;
                        }
                    });
                    return false;
                }
                return true;
            }
            catch (System.Exception er)
            {
                LogHelper.Instance().Print.Error(er);
                return false;
            }
        }

        /// <summary>
        /// 两行验证错误标识
        /// </summary>
        /// <param name="ErrorsList"></param>
        /// <param name="aLeftRowIndex">否词所在行号</param>
        /// <param name="aRightRowIndex">精确否词所在行号</param>
        /// <param name="DisplayLable"></param>
        /// <returns></returns>
        private bool ValidationDisplay(List<ValidResult> ErrorsList, int aLeftRowIndex, int aRightRowIndex, TextBox DisplayLable)
        {
            try
            {
                if (ErrorsList.Count > 0)
                {
                    InvokeHelper.Invoke(this, () =>
                    {
                        if (DisplayLable.Visibility != System.Windows.Visibility.Visible)
                        {
                            DisplayLable.Visibility = Visibility.Visible;
                        }
                        foreach (var err in ErrorsList)
                        {

                            // Unlike the other overloads, every error is appended to the box's
                            // existing text, which is why BtnSure_Click clears it before
                            // validating.
                            string tempErr = string.Format("第{0}行与第{1}行；", aLeftRowIndex, aRightRowIndex) + err.Message;
                            tempErr += "请修改后重新设置！";
                            DisplayLable.Text += tempErr;
                        }
                    });
                    return false;
                }
                return true;
            }
            catch (System.Exception er)
            {
                LogHelper.Instance().Print.Error(er);
                return false;
            }
        }
        #endregion

        #endregion
    }
}
