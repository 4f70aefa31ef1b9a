using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.GardeLio;
using Pro.QH360API.Model.Request.FengWuRequest;

namespace Editor.BLL.Validate
{
    /// <summary>
    /// 校验的共用部分: 长度按字节计(GBK, 汉字为2个字符), URL 格式, 错误结果(Error.resx 的错误码与消息)
    /// </summary>
    internal static class ValidHelper
    {
        /// <summary>
        /// GBK 编码(长度校验与读各平台导出的 CSV 共用)
        /// </summary>
        internal static readonly Encoding GBK = GetGBK();

        private static Encoding GetGBK()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding(936);
        }

        public static int Bytes(string aText)
        {
            return string.IsNullOrEmpty(aText) ? 0 : GBK.GetByteCount(aText);
        }

        public static bool IsEmpty(string aText)
        {
            return string.IsNullOrWhiteSpace(aText);
        }

        /// <summary>
        /// URL: http:// 或 https:// 开头, 无空白, 不超过1024个字符
        /// </summary>
        public static bool IsUrl(string aUrl)
        {
            return aUrl != null && Regex.IsMatch(aUrl, @"^https?://\S+$", RegexOptions.IgnoreCase) && Bytes(aUrl) <= 1024;
        }

        /// <summary>
        /// 可为空的 URL
        /// </summary>
        public static bool IsUrlOrEmpty(string aUrl)
        {
            return IsEmpty(aUrl) || IsUrl(aUrl);
        }

        public static ValidResult Error(long aCode, string aColumn = null, long aUuid = 0)
        {
            ValidResult _result = ErrorManager.GetValidationResult(aCode);
            _result.ColumnName = aColumn;
            _result.UUID = aUuid;
            return _result;
        }

        public static ValidResult NoError
        {
            get { return ErrorManager.GetValidationResult(); }
        }
    }

    /// <summary>
    /// 计划及其下数据的校验(B*.ToValid): 按列检查, 返回错误(没有错误为空列表)
    /// </summary>
    internal static class ItemValidate
    {
        public static List<ValidResult> Validate(MBase aModel, ICollection<string> aColumns, bool aCheckPrice)
        {
            List<ValidResult> _errors = new List<ValidResult>();
            Action<string, bool, long> _check = (c, bad, code) =>
            {
                if (bad && (aColumns == null || aColumns.Contains(c)) && !_errors.Any(e => e.ColumnName == c)) _errors.Add(ValidHelper.Error(code, c, aModel.UUID));
            };
            MAccount _account = aModel as MAccount;
            if (_account != null)
            {
                _check("Budget", _account.Budget != 0 && (_account.Budget < 30 || _account.Budget > 1000000), 1001);
            }
            MPlan _plan = aModel as MPlan;
            if (_plan != null)
            {
                _check("Name", ValidHelper.IsEmpty(_plan.Name), 1020);
                _check("Name", ValidHelper.Bytes(_plan.Name) > 30, 1021);
                _check("Budget", _plan.Budget != 0 && (_plan.Budget < 30 || _plan.Budget > 1000000), 1022);
                _check("EndDate", _plan.EndDate.Date < _plan.StartDate.Date, 1023);
                _check("StartDate", _plan.EndDate.Date < _plan.StartDate.Date, 1023);
                _check("Regions", ValidHelper.IsEmpty(_plan.Regions), 1027);
            }
            MGroup _group = aModel as MGroup;
            if (_group != null)
            {
                _check("Name", ValidHelper.IsEmpty(_group.Name), 1040);
                _check("Name", ValidHelper.Bytes(_group.Name) > 30, 1041);
                _check("Price", aCheckPrice && (_group.Price < 0.3 || _group.Price > 999.99), 1042);
            }
            MKeyword _keyword = aModel as MKeyword;
            if (_keyword != null)
            {
                ValidResult _word = KeywordWordValidate.Validate(_keyword.Word);
                _check("Word", _word.IsError, _word.ErrorCode);
                _check("Price", aCheckPrice && _keyword.Price != 0 && (_keyword.Price < 0.3 || _keyword.Price > 999.99), 1053);
                _check("VisitUrl", !ValidHelper.IsUrlOrEmpty(_keyword.VisitUrl), 1054);
                _check("MobileVisitUrl", !ValidHelper.IsUrlOrEmpty(_keyword.MobileVisitUrl), 1055);
            }
            MIdea _idea = aModel as MIdea;
            if (_idea != null)
            {
                _check("Title", ValidHelper.IsEmpty(_idea.Title), 1060);
                _check("Title", ValidHelper.Bytes(_idea.Title) > 50, 1061);
                _check("Desc1", ValidHelper.IsEmpty(_idea.Desc1), 1062);
                _check("Desc1", ValidHelper.Bytes(_idea.Desc1) > 80, 1063);
                _check("Desc2", ValidHelper.Bytes(_idea.Desc2) > 80, 1064);
                _check("VisitUrl", ValidHelper.IsEmpty(_idea.VisitUrl), 1065);
                _check("VisitUrl", !ValidHelper.IsUrl(_idea.VisitUrl), 1054);
                _check("MobileVisitUrl", !ValidHelper.IsUrlOrEmpty(_idea.MobileVisitUrl), 1055);
            }
            MSublink _sublink = aModel as MSublink;
            if (_sublink != null)
            {
                _check(DDSublink.Description, ValidHelper.IsEmpty(_sublink.Desc), 11001);
                _check(DDSublink.Description, ValidHelper.Bytes(_sublink.Desc) > 16, 11002);
                _check(DDSublink.DescriptionURL, ValidHelper.IsEmpty(_sublink.DescUrl), 11003);
                _check(DDSublink.DescriptionURL, !ValidHelper.IsUrl(_sublink.DescUrl), 11004);
            }
            MPhone _phone = aModel as MPhone;
            if (_phone != null)
            {
                _check("Num", ValidHelper.IsEmpty(_phone.Num), 12001);
                _check("Num", !Regex.IsMatch(_phone.Num ?? "", @"^\d[\d\-]{4,19}$"), 12002);
            }
            return _errors;
        }
    }

    /// <summary>
    /// 关键词文字: 不能为空, 不超过40个字符
    /// </summary>
    public static class KeywordWordValidate
    {
        public static ValidResult Validate(string aWord)
        {
            if (ValidHelper.IsEmpty(aWord)) return ValidHelper.Error(1051, "Word");
            if (ValidHelper.Bytes(aWord) > 40) return ValidHelper.Error(1052, "Word");
            return ValidHelper.NoError;
        }
    }

    /// <summary>
    /// 否定词与精确否定词(UUID): 各不超过200个, 每个不超过40个字符, 两者不能重复
    /// </summary>
    internal static class NegativeWordValidate
    {
        public static ValidResult Validate(DBKey aKey, List<long> aNegative, List<long> aExactNegative)
        {
            if (aNegative.Count > 200 || aExactNegative.Count > 200) return ValidHelper.Error(40405);
            if (aNegative.Any(u => ValidHelper.Bytes(NegativeWordFactory.GetNegativeWord(aKey, u)) > 40)) return ValidHelper.Error(1025);
            if (aExactNegative.Any(u => ValidHelper.Bytes(NegativeWordFactory.GetNegativeWord(aKey, u)) > 40)) return ValidHelper.Error(1026);
            if (aNegative.Intersect(aExactNegative).Any()) return ValidHelper.Error(1029);
            return ValidHelper.NoError;
        }
    }

    /// <summary>
    /// 凤舞内容的共同检查: 个数, 文字不能为空, URL 格式
    /// </summary>
    internal static class FengWuValidate
    {
        public static ValidResult Validate(int aCount, int aMin, int aMax, IEnumerable<string> aTexts, IEnumerable<string> aUrls)
        {
            if (aCount < aMin || aCount > aMax) return ValidHelper.Error(13001);
            if (aTexts.Any(ValidHelper.IsEmpty)) return ValidHelper.Error(13002);
            if (!aUrls.All(ValidHelper.IsUrl)) return ValidHelper.Error(13003);
            return ValidHelper.NoError;
        }
    }

    /// <summary>
    /// 凤舞橱窗: 3至4个商品, 标题、描述、URL、图片
    /// </summary>
    public static class FengWuWindowsValidate
    {
        public static ValidResult Validate(DBKey aKey, List<WindowsType> aData)
        {
            aData = aData ?? new List<WindowsType>();
            ValidResult _result = FengWuValidate.Validate(aData.Count, 3, 4, aData.SelectMany(w => new[] { w.title, w.description }), aData.Select(w => w.url));
            if (!_result.IsError && aData.Any(w => ValidHelper.IsEmpty(w.image))) return ValidHelper.Error(13004);
            return _result;
        }
    }

    /// <summary>
    /// 凤舞导航: 3组, 每组标题与1至10个链接
    /// </summary>
    public static class FengWuGuidesValidate
    {
        public static ValidResult Validate(DBKey aKey, List<GuidesType> aData)
        {
            aData = aData ?? new List<GuidesType>();
            List<LinksType> _links = aData.SelectMany(g => g.links ?? new List<LinksType>()).ToList();
            if (aData.Any(g => g.links == null || g.links.Count < 1 || g.links.Count > 10)) return ValidHelper.Error(13001);
            return FengWuValidate.Validate(aData.Count, 3, 3, aData.Select(g => g.title).Concat(_links.Select(l => l.text)), _links.Select(l => l.url));
        }
    }

    /// <summary>
    /// 凤舞链接: 1至10个, 文字与URL
    /// </summary>
    public static class FengWuLinksValidate
    {
        public static ValidResult Validate(DBKey aKey, List<LinksType> aData)
        {
            aData = aData ?? new List<LinksType>();
            return FengWuValidate.Validate(aData.Count, 1, 10, aData.Select(l => l.text), aData.Select(l => l.url));
        }
    }

    /// <summary>
    /// 凤舞列表: 4至6项, 标题、文字、URL; 带描述时描述也不能为空
    /// </summary>
    public static class FengWuListsValidate
    {
        public static ValidResult Validate(DBKey aKey, List<ListsType> aData, bool aHasDesc)
        {
            aData = aData ?? new List<ListsType>();
            ValidResult _result = FengWuValidate.Validate(aData.Count, 4, 6, aData.SelectMany(l => new[] { l.title, l.text }), aData.Select(l => l.url));
            if (!_result.IsError && aHasDesc && aData.Any(l => ValidHelper.IsEmpty(l.description))) return ValidHelper.Error(13005);
            return _result;
        }
    }
}
