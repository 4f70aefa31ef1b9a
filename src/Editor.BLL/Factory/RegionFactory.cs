using System.Collections.Generic;
using System.IO;
using System.Linq;
using Editor.Domain.Common;

namespace Editor.BLL.Factory
{
    /// <summary>
    /// 地域: 省与城市(行政区划代码), 随程序发布在 Schema\Regions.txt
    /// </summary>
    public static class RegionFactory
    {
        /// <summary>
        /// 全部省与城市
        /// </summary>
        public static List<RegionItem> GetAllRegion()
        {
            return RegionDataSource.Regions.ToList();
        }

        /// <summary>
        /// 编码的地域(地区、省或城市), 没有为 null
        /// </summary>
        public static RegionItem GetRegionByAreaCode(long aAreaCode)
        {
            return RegionDataSource.Regions.Concat(RegionDataSource.AreaList).FirstOrDefault(r => r.areacode == aAreaCode);
        }
    }

    /// <summary>
    /// 地域数据: 地区(华北 …)及其省份, 省与城市
    /// </summary>
    public static class RegionDataSource
    {
        /// <summary>
        /// 全国的编码
        /// </summary>
        public const long AllAreaCode = -99;

        private static readonly List<RegionItem> mAreas = new List<RegionItem>();
        private static readonly List<RegionItem> mRegions = new List<RegionItem>();
        private static readonly Dictionary<string, List<string>> mAreaProvince = new Dictionary<string, List<string>>();

        static RegionDataSource()
        {
            using (Stream _stream = typeof(RegionDataSource).Assembly.GetManifestResourceStream("Editor.BLL.Schema.Regions.txt"))
            using (StreamReader _reader = new StreamReader(_stream))
            {
                string _line;
                while ((_line = _reader.ReadLine()) != null)
                {
                    string[] _parts = _line.Split(',');
                    if (_parts.Length != 4) continue;
                    if (_parts[0] == "A")
                    {
                        mAreas.Add(new RegionItem() { areacode = long.Parse(_parts[1]), areaname = _parts[2], parentareacode = AllAreaCode });
                        mAreaProvince[_parts[2]] = _parts[3].Split(' ').ToList();
                    }
                    else if (_parts[0] == "R")
                    {
                        mRegions.Add(new RegionItem() { areacode = long.Parse(_parts[1]), areaname = _parts[2], parentareacode = long.Parse(_parts[3]) });
                    }
                }
            }
        }

        /// <summary>
        /// 地区
        /// </summary>
        public static IEnumerable<RegionItem> AreaList
        {
            get { return mAreas; }
        }

        /// <summary>
        /// 地区名 → 省份名
        /// </summary>
        public static Dictionary<string, List<string>> AreaProvinceDic
        {
            get { return mAreaProvince; }
        }

        internal static IEnumerable<RegionItem> Regions
        {
            get { return mRegions; }
        }
    }
}
