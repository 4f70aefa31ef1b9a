/*
 * Keeps an ordered set of grid rows keyed by a long uuid, pairing a ConcurrentDictionary for
 * lookup by uuid with a DataGridLinkedList for lookup by position. AddFirst and AddLast put a
 * DataGridLinkNode carrying the uuid into the list and a DataGridDicData into the dictionary, and
 * that entry points back at the list node so Remove can unlink a row without walking the list.
 * Duplicate uuids are ignored on insert, and Clear empties both structures together.
 */
using Editor.Domain.Common;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Editor.Application.CustomControls.CustomDataGrid
{
    /// <summary>
    /// Dictionary entry for one row: the row object, the list node holding its uuid, and the row's
    /// key. Keeping Node here is what lets Remove unlink the row in constant time.
    /// </summary>
    public class DataGridDicData
    {
        public object Data;
        public DataGridLinkedNode<DataGridLinkNode> Node;
        public DBKey Key;
        public DataGridDicData(DBKey aKey, ref DataGridLinkedNode<DataGridLinkNode> aNode, object aData)
        {
            Node = aNode;
            Data = aData;
            Key = aKey;
        }
    }

    public class DataGridIndex
    {
        /// <summary>
        /// Keyed by uuid. Each add, remove and Clear below changes this map and CacheList together,
        /// so GetAll and GetCount describe the same rows.
        /// </summary>
        private ConcurrentDictionary<long, DataGridDicData> CacheDictionary;
        private DataGridLinkedList<DataGridLinkNode> CacheList;
        public DBKey indexKey;
        /// <summary>
        /// Returns the uuids at positions begin through end, both inclusive, in list order; see
        /// GetOne(int, int) for the null and swap cases.
        /// </summary>
        public List<long> this[int begin, int end]
        {
            get
            {
                return GetOne(begin, end);
            }
        }

        /// <summary>
        /// Returns the uuid at list position post, or 0 when there is none. An int argument selects
        /// this overload, while a long argument selects the uuid lookup below.
        /// </summary>
        public long this[int post]
        {
            get
            {
                return GetOne(post);
            }
        }
        public DataGridIndexData this[long uuid]
        {
            get
            {
                DataGridDicData cacheData = null;
                if (CacheDictionary.TryGetValue(uuid, out cacheData))
                {
                    if (cacheData.Data == null)
                    {
                        return null;
                    }
                    else
                    {
                        return cacheData.Data as DataGridIndexData;
                    }
                }
                else
                {
                    return null;
                }
            }
        }
        public DataGridIndex()
        {
            indexKey = new DBKey();
            CacheDictionary = new ConcurrentDictionary<long, DataGridDicData>();
            CacheList = new DataGridLinkedList<DataGridLinkNode>();
        }

        public void AddFirst(List<DataGridIndexData> datas)
        {
            if (datas != null && datas.Count > 0)
            {
                // Reverse changes the caller's list in place. Inserting the reversed items one by
                // one at the head leaves them at the front in their original order: [A,B,C] is
                // added as C, then B, then A, and ends as A,B,C.
                datas.Reverse();
                foreach (DataGridIndexData item in datas)
                {
                    AddFirst(item);
                }
            }
        }
        /// <summary>
        /// Count of head insertions since the last Clear; AddFirst tags its nodes -1, -2, -3 and so
        /// on from it.
        /// </summary>
        int plusTag = 0;
        private void AddFirst(DataGridIndexData a)
        {
            DataGridDicData cacheData = null;
            if (CacheDictionary.TryGetValue(a.Uuid, out cacheData))
            {
                return;
            }

            plusTag++;
            int dicTag = 0 - plusTag;
            DataGridLinkNode node = new DataGridLinkNode(a.Uuid, dicTag);
            DataGridLinkedNode<DataGridLinkNode> linkedNode = CacheList.AddFirst(node);
            if (a.Key != null)
            {
                // indexKey follows the most recently added row that carries a key, compared by
                // string form.
                if (indexKey == null || indexKey.ToString() != a.Key.ToString())
                {
                    indexKey = a.Key;
                }
            }
            cacheData = new DataGridDicData(a.Key, ref linkedNode, a);
            CacheDictionary.TryAdd(a.Uuid, cacheData);
        }
        public void AddLast(DataGridIndexData data)
        {
            DataGridDicData cacheData = null;
            if (CacheDictionary.TryGetValue(data.Uuid, out cacheData))
            {
                return;
            }

            // The tag for a tail insertion is the list count before adding, for example 0 for the
            // first row of an empty list. Head insertions use negative tags instead.
            int tempDicTag = CacheList.GetCount();


            DataGridLinkNode node = new DataGridLinkNode(data.Uuid, tempDicTag);
            DataGridLinkedNode<DataGridLinkNode> linkedNode = CacheList.AddLast(node);
            if (data.Key != null)
            {
                if (indexKey == null || indexKey.ToString() != data.Key.ToString())
                {
                    indexKey = data.Key;
                }
            }
            cacheData = new DataGridDicData(data.Key, ref linkedNode, data);
            CacheDictionary.TryAdd(data.Uuid, cacheData);

        }
        public void Clear()
        {
            CacheDictionary.Clear();
            CacheList.Clear();

            plusTag = 0;
        }
        public List<long> GetAll()
        {
            if (CacheDictionary != null && CacheDictionary.Count > 0)
            {
                return CacheDictionary.Keys.ToList();
            }
            else
            {
                return new List<long>();
            }
        }
        public int GetCount()
        {
            return CacheList.GetCount();
        }

        private long GetOne(int post)
        {
            DataGridLinkNode node = null;

            // A post equal to the count passes this check, but the list has no node at that
            // position, so the result is still 0.
            if (CacheList == null || post < 0 || post > CacheList.GetCount())
            {
                return 0;
            }

            DataGridLinkedNode<DataGridLinkNode> retNode = CacheList.GetByIndex(post);
            if (retNode != null && retNode.Data != null)
            {
                node = retNode.Data;
            }
            return node != null ? node.Index : 0;
        }

        private List<long> GetOne(int a, int b)
        {
            List<long> lists = new List<long>();

            // Out-of-range bounds give null rather than an empty list. Bounds given high to low
            // are swapped, so (5,2) reads positions 2 to 5.
            if (CacheList == null || a < 0 || a > CacheList.GetCount() || b < 0 || b > CacheList.GetCount())
            {
                return null;
            }
            if (a > b)
            {
                int temp = b;
                b = a; a = temp;
            }


            List<DataGridLinkedNode<DataGridLinkNode>> retNodes = CacheList.GetRangeByIndex(a, b);
            if (retNodes != null)
            {
                foreach (var item in retNodes)
                {
                    if (item.Data != null)
                    {
                        lists.Add(item.Data.Index);
                    }
                }
                return lists;
            }
            else
            {
                return null;
            }
        }

        public void Remove(List<long> uuidList)
        {
            DataGridDicData cacheData = null;
            foreach (long uuid in uuidList)
            {
                if (CacheDictionary.TryGetValue(uuid, out cacheData))
                {
                    // The stored node lets the list unlink it directly. The dictionary entry is
                    // removed afterwards, even when it has no node.
                    DataGridLinkedNode<DataGridLinkNode> node = cacheData.Node;
                    if (node != null)
                    {
                        CacheList.RemoveNode(node);
                    }
                    DataGridDicData retData = null;
                    CacheDictionary.TryRemove(uuid, out retData);
                }
            }
        }
        public void Remove(long uuid)
        {
            DataGridDicData cacheData = null;
            if (CacheDictionary.TryGetValue(uuid, out cacheData))
            {
                DataGridLinkedNode<DataGridLinkNode> node = cacheData.Node;
                if (node != null)
                {
                    CacheList.RemoveNode(node);
                }
                DataGridDicData retData = null;
                CacheDictionary.TryRemove(uuid, out retData);
            }
        }

    }
}
