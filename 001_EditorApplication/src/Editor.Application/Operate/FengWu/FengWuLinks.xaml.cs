namespace Editor.Application.Operate.FengWu
{
    using Editor.Application.Selector;
    using Editor.Domain.Common;
    using log4net;
    using Pro.Common;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Pro.QH360API.Model.Request.FengWuRequest;

    /// <summary>
    /// FengWuLinks.xaml 的交互逻辑
    /// </summary>
    public partial class FengWuLinks : UserControl
    {
        /// <summary>
        /// Handed unchanged to each PCDomainSelector opened from either link button.
        /// </summary>
        public DBKey mKey = new DBKey();
        public Window mOwner;

        public FengWuLinks()
        {
            InitializeComponent();
            InitEvent();

        }

        private void InitEvent()
        {
            try
            {
                // Each button writes only to its own URL box; the two handlers differ only in
                // which text box they target.
                Button_LinkURL1_Selector.Click += Button_LinkURL1_Selector_Click;
                Button_LinkURL2_Selector2.Click += Button_LinkURL2_Selector2_Click;
            }
            catch (Exception ex)
            {
                Privonex.Tracking.Tracking.Logger.Print.Error(ex);
            }
        }

        private void Button_LinkURL2_Selector2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PCDomainSelector o = new PCDomainSelector(mKey, mOwner);
                o.ShowDialog();
                if (o.ReturnResult)
                {
                    var src = o.ReturnData;
                    // Only a confirmed selection reaches the box; a cancelled dialog leaves the
                    // current URL unchanged.
                    HttpCheck(ref src);
                    TextBox_LinkURL2.Text = src;
                }

            }
            catch (Exception ex)
            {
                Privonex.Tracking.Tracking.Logger.Print.Error(ex);
            }
        }

        private void Button_LinkURL1_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PCDomainSelector o = new PCDomainSelector(mKey, mOwner);
                o.ShowDialog();
                if (o.ReturnResult)
                {
                    var src = o.ReturnData;
                    HttpCheck(ref src);
                    TextBox_LinkURL1.Text = src;
                }

            }
            catch (Exception ex)
            {
                Privonex.Tracking.Tracking.Logger.Print.Error(ex);
            }
        }

        /// <summary>
        /// 判断这个URL是否是这样的；http://，或者 https://
        /// </summary>
        /// <param name="aUrl"></param>
        private void HttpCheck(ref string aUrl)
        {
            try
            {
                if (!string.IsNullOrEmpty(aUrl))
                {
                    if (!aUrl.StartsWith("http://") && !aUrl.StartsWith("https://"))
                    {
                        aUrl = "http://" + aUrl;
                    }
                }

            }
            catch (Exception ex)
            {
                Privonex.Tracking.Tracking.Logger.Print.Error(ex);
            }
        }
        /// <summary>
        /// 获取FengWu的数据模型
        /// </summary>
        public List<LinksType> GetDataModel()
        {
            try
            {
                // Always builds exactly two entries, even when both pairs are blank; on an
                // exception the method returns null instead.
                List<LinksType> LinksData = new List<LinksType>();

                LinksType links1 = new LinksType();
                links1.text = TextBox_LinkText1.Text.Trim();
                var url1 = TextBox_LinkURL1.Text.Trim();
                HttpCheck(ref url1);
                links1.url = url1;
                LinksData.Add(links1);

                LinksType links2 = new LinksType();
                links2.text = TextBox_LinkText2.Text.Trim();
                var url2 = TextBox_LinkURL2.Text.Trim();
                HttpCheck(ref url2);
                links2.url = url2;
                LinksData.Add(links2);

                return LinksData;
            }
            catch (Exception ex)
            {
                Privonex.Tracking.Tracking.Logger.Print.Error(ex);
                return null;
            }
        }
        
        /// <summary>
        /// 设置控件值-链接设置
        /// </summary>
        /// <param name="aData"></param>
        public void SetControlValue(List<LinksType> aData)
        {
            try
            {
                // Null or empty input returns early without clearing the boxes, so earlier values
                // remain.
                if (aData == null || aData.Count == 0)
                    return;
                // Only indices 0 and 1 map to boxes. Later entries are ignored, and a one-item
                // list leaves the second pair unchanged. URLs are shown as stored, without
                // HttpCheck.
                for (int i = 0; i < aData.Count; i++)
                {
                    var linkdata = aData[i];
                    if (i == 0)
                    {
                        TextBox_LinkText1.Text = linkdata.text;
                        TextBox_LinkURL1.Text = linkdata.url;
                    }
                    if (i == 1)
                    {
                        TextBox_LinkText2.Text = linkdata.text;
                        TextBox_LinkURL2.Text = linkdata.url;
                    }
                }

            }
            catch (Exception ex)
            {
                Privonex.Tracking.Tracking.Logger.Print.Error(ex);
            }
        }
    }
}
