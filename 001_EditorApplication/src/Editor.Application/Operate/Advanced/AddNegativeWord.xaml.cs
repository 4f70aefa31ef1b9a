/*
 * Lets the user edit two lists of negative words for the record named by a DBKey, one word per
 * line: a plain list and an exact list. On load, the word IDs in the passed model are turned into
 * text through NegativeWordFactory and written into the two editors. Each edit then rebuilds a
 * dictionary that maps every distinct cleaned line to the 1-based row where it first appears.
 * Saving checks both dictionaries for count, byte length and words shared between the lists. It
 * then converts the words back into IDs, publishes them through ReturnData and ReturnResult, and
 * closes. Each error is shown in the TextBox that belongs to the list that failed.
 */
using Editor.Domain.Common;
using Pro.ExControls.Controls;
using Pro.ExControls.UserControls;
using Pro.ExControls.Windows;
using Pro.QH360API;
using Pro.GardeLio;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Editor.BLL.Factory;
using ICSharpCode.AvalonEdit.Document;
using System.Windows.Documents;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// 「添加否定词」窗口
    /// </summary>
    public partial class AddNegativeWord : PopupWindow
    {
        /// <summary>
        /// 【公开】构造函数
        /// </summary>
        /// <param name="aKey">当前操作的本地数据ID</param>
        /// <param name="aNegativeWord">已有的否定词数据</param>
        public AddNegativeWord(DBKey aKey, AddNegativeWordModel aNegativeWord)
        {
            InitializeComponent();
            // The key and the model are stored here because Window_Loaded and btnSure_Click read
            // both fields later to turn IDs into text and text back into IDs.
            _CurrDBKey = aKey;
            _CurrAddNegativeWordModel = aNegativeWord;
            LoadData(aNegativeWord);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="aNegativeWord"></param>
        private void LoadData(AddNegativeWordModel aNegativeWord)
        {
            // Handler wiring and hiding of both error boxes are routed through InvokeHelper at
            // Normal priority. Window_Loaded is subscribed last, so the editors are filled only
            // after the window has loaded.
            InvokeHelper.Invoke(this, () =>
            {
                this.btnCancle.Click += new RoutedEventHandler(btnCancle_Click);
                this.btnSure.Click += new RoutedEventHandler(btnSure_Click);
                this.TextEditor_Negative.TextChanged += new EventHandler(TextEditor_Negative_TextChanged);
                this.TextEditor_ExactNegative.TextChanged += new EventHandler(TextEditor_ExactNegative_TextChanged);
                TextBox_NegativeError.Visibility = Visibility.Collapsed;
                TextBox_ExactNegativeError.Visibility = Visibility.Collapsed;
                this.Loaded += new RoutedEventHandler(Window_Loaded);
            },
            DispatcherPriority.Normal);
        }

        /// <summary>
        /// 【公开属性】用于给调用方获取返回数据的结果转换结果
        /// </summary>
        public AddNegativeWordModel ReturnData;

        /// <summary>
        /// 【公开属性】用于给调用方获取返回数据的结果操作结果
        /// </summary>
        public bool ReturnResult = false;

        /// <summary>
        /// Upper limit on distinct words per list; ToValidation rejects a list only when its count
        /// is strictly greater, so exactly 200 words pass.
        /// </summary>
        private int _MaxRed = 200;

        /// <summary>
        /// Maps each distinct cleaned line of the plain editor to the 1-based row of its first
        /// occurrence. It is rebuilt on every text change, and ToValidation and btnSure_Click read
        /// only this dictionary, not the editor text.
        /// </summary>
        private ConcurrentDictionary<string, int> _NegativesDic = new ConcurrentDictionary<string, int>();//否定词

        /// <summary>
        /// Same mapping as _NegativesDic for the exact editor. ToValidation also uses it to find
        /// words that appear in both lists.
        /// </summary>
        private ConcurrentDictionary<string, int> _ExactNegativesDic = new ConcurrentDictionary<string, int>();//否定精准

        /// <summary>
        /// 当前操作的本地数据ID
        /// </summary>
        private DBKey _CurrDBKey = null;

        /// <summary>
        /// 添加关键词减词的数据模型
        /// </summary>
        private AddNegativeWordModel _CurrAddNegativeWordModel = new AddNegativeWordModel();
        
        /// <summary>
        /// 界面加载后的事件处理程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Any exception from the lookups is logged and swallowed. The window stays open, and
            // the editors may stay empty or be partly filled.
            try
            {
                
                if (_CurrAddNegativeWordModel != null)
                {
                    // Negative and ExactNegative are read without a null check. The model passed
                    // to the constructor must therefore carry both lists, or the exception is
                    // caught below.
                    if (_CurrAddNegativeWordModel.Negative.Count > 0)
                    {
                        StringBuilder _Negativesb = new StringBuilder();
                        foreach (long item in _CurrAddNegativeWordModel.Negative)
                        {
                            // Every stored ID becomes one line of text, so the editor shows one
                            // word per line with a trailing line break.
                            _Negativesb.AppendLine(NegativeWordFactory.GetNegativeWord(_CurrDBKey, item));
                        }
                        InvokeHelper.Invoke(this, () =>
                        {
                            this.TextEditor_Negative.Text = _Negativesb.ToString();
                        },
                        DispatcherPriority.Normal);
                    }

                    if (_CurrAddNegativeWordModel.ExactNegative.Count > 0)
                    {
                        StringBuilder _ExactNegativesb = new StringBuilder();
                        foreach (long item in _CurrAddNegativeWordModel.ExactNegative)
                        {
                            _ExactNegativesb.AppendLine(NegativeWordFactory.GetNegativeWord(_CurrDBKey, item));
                        }
                        InvokeHelper.Invoke(this, () =>
                        {
                            this.TextEditor_ExactNegative.Text = _ExactNegativesb.ToString();                        
                        },
                        DispatcherPriority.Normal);
                    }
                }

            }
            catch (Exception ep)
            {
                LogHelper.Instance().Print.Error(ep);
            }
        }

        /// <summary>
        /// 界面右上角的关闭按钮被按下后的处理程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancle_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Closing here leaves ReturnResult false and ReturnData unset, which is how the caller
            // tells a cancel from a save.
            Close();
        }

        /// <summary>
        /// 保存按钮被按下后的处理程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSure_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Old error text is cleared before the checks run, but the boxes' visibility is
                // not reset. A box shown by an earlier failure stays visible, though empty, if the
                // new check passes.
                TextBox_NegativeError.Text = "";
                TextBox_ExactNegativeError.Text = "";
                // On a failed check the window stays open with the message shown, and ReturnData
                // and ReturnResult are left as they were.
                if (!ToValidation())
                {
                    return;
                }
                // New lists are built here, so the result does not reuse the lists of the model
                // that was passed in.
                ReturnData = new AddNegativeWordModel();
                ReturnData.Negative = new List<long>();
                ReturnData.ExactNegative = new List<long>();

                // Enumeration order of a ConcurrentDictionary is unspecified, so the returned IDs
                // need not follow row order. Empty keys are skipped, though the TextChanged
                // handlers never store one.
                foreach (string item in _NegativesDic.Keys)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        long txt = NegativeWordFactory.GetNegativeUUID(_CurrDBKey, item);
                        ReturnData.Negative.Add(txt);
                    }
                }

                foreach (string item in _ExactNegativesDic.Keys)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        long txt = NegativeWordFactory.GetNegativeUUID(_CurrDBKey, item);
                        ReturnData.ExactNegative.Add(txt);

                    }
                }
                // ReturnResult becomes true only after both lists have converted. If
                // GetNegativeUUID throws, the error is logged, the window stays open and
                // ReturnResult keeps its earlier value.
                ReturnResult = true;
                Close();
                
            }
            catch (Exception ep)
            {                    
                LogHelper.Instance().Print.Error(ep);
            }
        }

        /// <summary>
        /// 执行文字改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TextEditor_ExactNegative_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Changes made before the window has loaded are ignored, so they never reach the
                // dictionary.
                if (!this.IsLoaded) { return; }
                IList<DocumentLine> _Lines = this.TextEditor_ExactNegative.TextArea.Document.Lines;
                // Only CR, LF and tab are removed; spaces are kept, so "a b" and "a b " count as
                // two different words.
                string _CharsPattern = @"[\r\n\t]";//特殊字符正则            

                // Clearing and rebuilding on every change keeps the dictionary an exact image of
                // the current editor text, including deletions.
                _ExactNegativesDic.Clear();

                for (int i = 0; i < _Lines.Count; i++)
                {
                    DocumentLine _line = _Lines[i];
                    string _Row = this.TextEditor_ExactNegative.Document.GetText(_line.Offset, _line.Length);
                    //去除特殊字符
                    _Row = Regex.Replace(_Row, _CharsPattern, "");
                    if (!string.IsNullOrEmpty(_Row))
                    {
                        int _intRed = 0;
                        // Only the first occurrence is kept, so a repeated word keeps its earliest
                        // row. For example, rows "a", "", "b", "a" give {a:1, b:3} and a count of
                        // 2.
                        if (!_ExactNegativesDic.TryGetValue(_Row, out _intRed))
                        {
                            _ExactNegativesDic[_Row] = i + 1;
                        }
                    }

                }

                // The counter shows distinct non-empty words, not raw line count.
                this.Record_ExactNegative.RecordCountTextStr = (_ExactNegativesDic.Count).ToString();
            }
            catch (Exception ep)
            {

                LogHelper.Instance().Print.Error(ep);
            }

        }


        /// <summary>
        /// 执行文字改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TextEditor_Negative_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Follows the same rules as the exact-list handler: it runs only after load,
                // strips CR/LF/tab, skips empty rows and keeps each word's first 1-based row.
                if (!this.IsLoaded) { return; }
                IList<DocumentLine> _Lines = this.TextEditor_Negative.TextArea.Document.Lines;
                string _CharsPattern = @"[\r\n\t]";//特殊字符正则            

                _NegativesDic.Clear();

                for (int i = 0; i < _Lines.Count; i++)
                {
                    DocumentLine _line = _Lines[i];
                    string _Row = this.TextEditor_Negative.Document.GetText(_line.Offset, _line.Length);
                    //去除特殊字符
                    _Row = Regex.Replace(_Row, _CharsPattern, "");
                    if (!string.IsNullOrEmpty(_Row))
                    {
                        int _intRed = 0;
                        if (!_NegativesDic.TryGetValue(_Row, out _intRed))
                        {
                            _NegativesDic[_Row] = i + 1;
                        }
                    }

                }

                // The displayed count is the number of distinct words that ToValidation compares
                // against _MaxRed.
                this.Record_Negative.RecordCountTextStr = _NegativesDic.Count.ToString();
            }

            catch (Exception ep)
            {
                LogHelper.Instance().Print.Error(ep);
            }
        }

        /// <summary>
        /// 校验数据
        /// </summary>
        /// <returns></returns>
        public bool ToValidation()
        {
            try
            {
               

                // The count checks run first and stop at the first list over the limit. For
                // example, 201 distinct plain words fail here, before any length or overlap check.
                if (_NegativesDic.Count > _MaxRed)
                {
                    DisplayErrorLable(new List<ValidResult>() { ErrorManager.GetValidationResult((long)ValidationResultCode.EXCEED_AMOUNT) }, TextBox_NegativeError);
                    return false;
                }

                if (_ExactNegativesDic.Count > _MaxRed)
                {
                    DisplayErrorLable(new List<ValidResult>() { ErrorManager.GetValidationResult((long)ValidationResultCode.EXCEED_AMOUNT) }, TextBox_ExactNegativeError);
                    return false;
                }

                //如果有超过关键词超出长度，则提示
                foreach (string kw in _NegativesDic.Keys)
                {
                    // Length is measured in bytes of Encoding.Default rather than in characters,
                    // so how many characters fit depends on that encoding. The first word found
                    // over 40 bytes fails, and the message names its first row.
                    if (Encoding.Default.GetByteCount(kw) > 40)
                    {
                        DisplayTipLable(new List<ValidResult>() { ErrorManager.GetValidationResult((long)ValidationResultCode.INVALID_NOT_KEYWORD_TEXT_LENGTH) }, _NegativesDic[kw], TextBox_NegativeError);//关键词长度#ARG列，l因为超过 20 个字符而无效
                        return false;
                    }
                    else
                    {
                        int result = -1;
                        // A plain word that also appears in the exact list is rejected and
                        // reported with its row in each list. For example, "shoe" on plain row 3
                        // and exact row 5 gives a message with rows 3 and 5 in the plain list's
                        // error box.
                        if (_ExactNegativesDic.TryGetValue(kw, out result))
                        {
                            DisplayDupeValueErrorLable(new List<ValidResult>() { ErrorManager.GetValidationResult((long)ValidationResultCode.DUPLICATE_KEYWORD) }, _NegativesDic[kw], result, TextBox_NegativeError);//重复ARG列，ARG行
                            return false;
                        }
                    }
                }

                // The exact list only needs the length check, because overlap between the lists
                // was already tested from the plain side.
                foreach(string kw in _ExactNegativesDic.Keys)
                {
                    if (Encoding.Default.GetByteCount(kw) > 40)
                    {
                        DisplayTipLable(new List<ValidResult>() { ErrorManager.GetValidationResult((long)ValidationResultCode.INVALID_EXACT_NOT_KEYWORD_TEXT_LENGTH) }, _ExactNegativesDic[kw], TextBox_ExactNegativeError);
                        return false;
                    }
                }

                // True only when every rule passed. Any exception also counts as a failure, so
                // saving never proceeds after an error inside validation.
                return true;
            }
            catch (Exception ep)
            {
                LogHelper.Instance().Print.Error(ep);
                return false;
            }
        }

        /// <summary>
        /// 设置ErrorLable
        /// </summary>
        /// <param name="ErrorsList"></param>
        /// <param name="DisplayLable"></param>
        /// <returns></returns>
        private bool DisplayErrorLable(List<ValidResult> ErrorsList, TextBox DisplayLable)
        {
            try
            {
                // Shows only the first message and replaces any text already in the box. It
                // returns false whenever a message was shown, and the callers here ignore the
                // return value.
                if (ErrorsList.Count > 0)
                {
                    InvokeHelper.Invoke(this, () =>
                    {

                        if (DisplayLable.Visibility != Visibility.Visible)
                        {
                            DisplayLable.Visibility = Visibility.Visible;
                        }

                        foreach (ValidResult item in ErrorsList)
                        {
                            DisplayLable.Text = item.Message;
                            break;
                        }

                    },
                    DispatcherPriority.Normal);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ep)
            {
                LogHelper.Instance().Print.Error(ep);
                return false;
            }
        }

        /// <summary>
        /// 设置ErrorLable
        /// </summary>
        /// <param name="ErrorsList"></param>
        /// <param name="RowIndex"></param>
        /// <param name="DisplayLable"></param>
        /// <returns></returns>
        private bool DisplayTipLable(List<ValidResult> ErrorsList, int RowIndex, TextBox DisplayLable)
        {
            try
            {
                if (ErrorsList.Count > 0)
                {
                    InvokeHelper.Invoke(this, () =>
                    {
                        if (DisplayLable.Visibility != Visibility.Visible)
                        {
                            DisplayLable.Visibility = Visibility.Visible;
                        }
                        foreach (ValidResult item in ErrorsList)
                        {
                            // RowIndex is the 1-based row taken from the dictionary, and it is
                            // placed in front of the first message.
                            string message = string.Format("第{0}行,", RowIndex);
                            message = string.Format(message, RowIndex);                            
                            DisplayLable.Text = message + item.Message;
                            
                            break;
                        }

                    },
                    DispatcherPriority.Normal);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ep)
            {
                LogHelper.Instance().Print.Error(ep);
                return false;
            }
        }

        /// <summary>
        /// 重复关键词异常提示
        /// </summary>
        /// <param name="ErrorsList"></param>
        /// <param name="LeftIndex"></param>
        /// <param name="RightIndex"></param>
        /// <param name="DisplayLable"></param>
        /// <returns></returns>
        private bool DisplayDupeValueErrorLable(List<ValidResult> ErrorsList, int LeftIndex, int RightIndex, TextBox DisplayLable)
        {
            try
            {
                if (ErrorsList.Count > 0)
                {
                    InvokeHelper.Invoke(this, () =>
                    {
                        if (DisplayLable.Visibility != Visibility.Visible)
                        {
                            DisplayLable.Visibility = Visibility.Visible;
                        }
                        foreach (ValidResult item in ErrorsList)
                        {
                            // Unlike the other two helpers, this one appends every message with
                            // both row numbers and a line break. The text therefore builds up, and
                            // btnSure_Click clears the box before each validation.
                            string message = string.Format("第{0}行,第{1}行,", LeftIndex, RightIndex) + item.Message;
                            message += "\r\n";
                            DisplayLable.Text = DisplayLable.Text + message;
                        }

                    },
                    DispatcherPriority.Normal);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ep)
            {
                LogHelper.Instance().Print.Error(ep);
                return false;
            }
        }
    }
}
