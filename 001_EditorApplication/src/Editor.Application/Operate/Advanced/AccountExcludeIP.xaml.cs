/*
 * Shows a popup for editing an account's excluded IPs, one entry per line in a text editor, and
 * returns the validated list as a JSON string. The incoming JSON array seeds both the editor text
 * and mDicIP, whose keys are the distinct entries. Once the window is loaded, every text change
 * rebuilds that dictionary from the editor lines and refreshes the count label. On confirm, Check
 * validates the keys against maxCount and an IP pattern, then sorts and serializes them into
 * ReturnData, after which ReturnResult is set and the window closes. Validation errors are written
 * to Label_Error through ShowMessage.
 */
using Editor.Domain.Common;
using Pro.Common;
using Pro.ExControls.Windows;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using Pro.GardeLio;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// 账号排除IP管理
    /// </summary>
    public partial class AccountExcludeIP : PopupWindow
    {
        /// <summary>
        /// 数据最大个数限制
        /// </summary>
        public static int maxCount = 200;

        /// <summary>
        /// 单个屏蔽IP不能重复
        /// </summary>
        private ConcurrentDictionary<string, int> mDicIP = new ConcurrentDictionary<string, int>();

        //当前账户
        DBKey mKey;

        /// <summary>
        /// 返回值
        /// </summary>
        public bool ReturnResult = false;

        /// <summary>
        /// 存放屏蔽IP的值
        /// </summary>
        public string ReturnData = "";

        /// <summary>
        /// 初始化一个账户排除IP设置
        /// </summary>
        /// <param name="aKey"></param>
        public AccountExcludeIP(DBKey aKey, string aExcludeIps)
        {
            InitializeComponent();
            mKey = aKey;

            // Called after mKey is set and the controls exist; InitForm fills the editor, the
            // count label and the tip panel.
            InitForm(aExcludeIps);
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void InitForm(string aExcludeIps)
        {
            InvokeHelper.Invoke(this, () =>
            {
                var countstr = $"当前已录入0个，限制{AccountExcludeIP.maxCount}个。";
                this.Label_Count.Content = countstr;
                this.TextEditor_tExcludeIP.TextChanged += TextEditor_tExcludeIP_TextChanged;
                this.Button_Sure.Click += Button_Sure_Click;
                this.Button_Cancle.Click += Button_Cancle_Click;

                SetInputData(aExcludeIps);

                SetTipMessage();
            }, DispatcherPriority.Normal);

        }

        /// <summary>
        /// 输入内容变化时统计屏蔽IP个数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextEditor_tExcludeIP_TextChanged(object sender, EventArgs e)
        {
            // Before loading, mDicIP is filled by SetInputData; this guard keeps the initial
            // assignment of the editor text from rebuilding it.
            if (!this.IsLoaded) { return; }
            try
            {
                var regexip = @"(((?=((((2((5[0-5])|([0-4]\d)))|([0-1]?\d?\d))\.){3}((2((5[0-5])|([0-4]\d)))|([0-1]?\d?\d))(/([0-2]\d|[0-3][0-2]|((/d)?/d)))?)(?![.0-9]))).*$";
                // The dictionary is rebuilt from scratch on every change, so deleted lines drop
                // out of the count.
                mDicIP.Clear();
                var lines = this.TextEditor_tExcludeIP.TextArea.Document.Lines;
                for (int i = 0; i < lines.Count; i++)
                {
                    var documentLine = lines[i];
                    string lineText = this.TextEditor_tExcludeIP.Document.GetText(documentLine.Offset, documentLine.Length);
                    lineText = Regex.Replace(lineText, @"\s", "");
                    if (!string.IsNullOrEmpty(lineText))
                    {
                        mDicIP[lineText] = 0;
                    }
                }

                // The count is the number of distinct non-empty lines; for example, three lines
                // where two are equal show 2.
                var message = $"当前已录入{mDicIP.Count}个，限制{AccountExcludeIP.maxCount}个。";
                this.Label_Count.Content = message;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 绑定提示说明
        /// </summary>
        private void SetTipMessage()
        {
            try
            {
                //数据最大个数限制
                Run run = new Run($"说明：① 最多可录入{AccountExcludeIP.maxCount}个IP；");
                // The tip is built from a sequence of Run and plain string inlines, where the
                // carriage-return strings split it into lines and maxCount is interpolated into
                // the limit text and the example.
                TextBlock_TipMessage.Inlines.Add(run);

                //添加排除IP时，屏蔽IP不允许为空或者为错误格式
                TextBlock_TipMessage.Inlines.Add("② 输入的屏蔽IP不允许为空和输入错误");
                run = new Run("IP格式");
                TextBlock_TipMessage.Inlines.Add(run);
                TextBlock_TipMessage.Inlines.Add("；屏蔽IP");
                run = new Run("不允许重复");
                TextBlock_TipMessage.Inlines.Add(run);
                TextBlock_TipMessage.Inlines.Add("。\r请采用如下");

                run = new Run("换行");
                TextBlock_TipMessage.Inlines.Add(run);
                TextBlock_TipMessage.Inlines.Add("的方式输入\r");

                run = new Run("③ 排除IP如下：");
                TextBlock_TipMessage.Inlines.Add(run);
                TextBlock_TipMessage.Inlines.Add("188.188.188.188");
                TextBlock_TipMessage.Inlines.Add("\r");

                run = new Run("        ……");
                TextBlock_TipMessage.Inlines.Add(run);
                TextBlock_TipMessage.Inlines.Add("共录入屏蔽IP");
                TextBlock_TipMessage.Inlines.Add("\r");

                run = new Run($"        ……{AccountExcludeIP.maxCount}");
                TextBlock_TipMessage.Inlines.Add(run);
                TextBlock_TipMessage.Inlines.Add("行\r");
                TextBlock_TipMessage.Inlines.Add("每一行录入一个屏蔽IP\r");

                run = new Run("(格式正确的IP/子网掩码，任意IP可用0.0.0.0表示)");
                TextBlock_TipMessage.Inlines.Add(run);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置输入文本栏的内容
        /// </summary>
        /// <param name="aExcludeIps"></param>
        private void SetInputData(string aExcludeIps)
        {
            try
            {
                if (!string.IsNullOrEmpty(aExcludeIps))
                {
                    var strlist = string.Empty;
                    // The stored value is read as a JSON array of strings; an empty or null value
                    // leaves the editor empty and the label at its initial count of 0.
                    var resu = JsonHelper.Deserialize<List<string>>(aExcludeIps);
                    if (resu != null && resu.Count > 0)
                    {
                        //以防之前存在重复
                        resu = resu.Distinct().ToList();
                        // Entries are joined with carriage returns and recorded as mDicIP keys
                        // exactly as stored, without the whitespace stripping done on edit.
                        foreach (var item in resu)
                        {
                            strlist = strlist + item + "\r";
                            this.mDicIP[item] = 0;
                        }

                        if (strlist != "")
                        {
                            strlist = strlist.Remove(strlist.LastIndexOf('\r'));
                        }

                        this.TextEditor_tExcludeIP.Text = strlist;

                        // Uses the deduplicated count, which matches the number of keys seeded
                        // into mDicIP.
                        var countstr = $"当前已录入{resu.Count}个，限制{AccountExcludeIP.maxCount}个。";
                        this.Label_Count.Content = countstr;
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }


        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Sure_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only a passing Check sets ReturnResult; otherwise the window stays open showing
                // the error.
                if (Check())
                {
                    this.ReturnResult = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 数据验证检查
        /// </summary>
        private bool Check()
        {
            try
            {
                // The pattern is anchored at the start, and its lookahead requires four
                // dot-separated octets from 0 to 255, optionally followed by a slash and mask,
                // with no digit or dot directly after; the trailing .* then accepts the rest of
                // the entry.
                var regexip = @"^(((?=((((2((5[0-5])|([0-4]\d)))|([0-1]?\d?\d))\.){3}((2((5[0-5])|([0-4]\d)))|([0-1]?\d?\d))(/([0-2]\d|[0-3][0-2]|((/d)?/d)))?)(?![.0-9]))).*$";
                if (this.mDicIP.Count > 0)
                {
                    // Works on a snapshot of the keys, which are already distinct, so the limit
                    // below applies after duplicates are removed.
                    var ips = this.mDicIP.Keys.ToArray();
                    var reg = new Regex(regexip, RegexOptions.IgnoreCase);
                    var list = new List<string>();
                    // A count error is shown without a row prefix by passing -1.
                    if (ips.Length > AccountExcludeIP.maxCount)//排重后统计个数
                    {
                        var validResult = ErrorManager.GetValidationResult((long)QH_ErrorCode.ExcludeIPCountMax);
                        ShowMessage(validResult, -1);
                        return false;
                    }
                    // index counts the entries added to list and repeats the limit check as the
                    // list grows.
                    int index = 0;
                    for (int i = 0; i < ips.Length; i++)
                    {
                        //屏蔽IP不能为空
                        if (string.IsNullOrEmpty(ips[i]))
                        {
                            var validResult = ErrorManager.GetValidationResult((long)QH_ErrorCode.ExcludeIPNull);
                            // The row number shown is i + 1, the 1-based position in the key
                            // snapshot.
                            ShowMessage(validResult, i + 1);
                            return false;
                        }

                        //屏蔽IP格式错误
                        if (!reg.Match(ips[i]).Success)
                        {
                            // Validation stops at the first entry that fails the pattern.
                            var validResult = ErrorManager.GetValidationResult((long)QH_ErrorCode.ExcludeIPErr);
                            ShowMessage(validResult, i + 1);
                            return false;
                        }

                        if (!list.Contains(ips[i]))
                        {
                            index++;
                            list.Add(ips[i]);
                            if (index > AccountExcludeIP.maxCount)//排重后统计个数
                            {
                                var validResult = ErrorManager.GetValidationResult((long)QH_ErrorCode.ExcludeIPCountMax);
                                ShowMessage(validResult, -1);
                                return false;
                            }
                        }
                    }

                    var resu = "";
                    if (list.Count > 0)
                    {
                        //排个序吧
                        list.Sort((x, y) => x.CompareTo(y));
                        resu = JsonHelper.SerializeObject(list);
                    }
                    this.ReturnData = resu;
                }
                else
                {
                    // An empty list returns an empty string rather than an empty JSON array, and
                    // Check still succeeds, so the caller can clear the exclusions.
                    this.ReturnData = "";
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                // Exceptions count as a failed check, so the dialog is not confirmed.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 错误提示
        /// </summary>
        private void ShowMessage(ValidResult aValidResult, int index)
        {
            try
            {
                // -1 marks an error about the whole list; any other value prefixes the message
                // with a row text formatted with that number.
                if (index == -1)
                {
                    this.Label_Error.Content = aValidResult.Message;

                }
                else
                {
                    var con = "第{0}行意外错误，";
                    con = string.Format(con, index);
                    this.Label_Error.Content = con + aValidResult.Message;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }


    }
}
