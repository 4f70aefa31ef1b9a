/*
 * Adds a Clear extension for BlockingCollection that does nothing on null and otherwise empties
 * the collection by repeated non-blocking TryTake calls until Count reaches zero.
 */
using System.Collections.Concurrent;

namespace Report.Bll.BCommons
{
    public static class BlockingCollectionEx
    {
        public static void Clear<T>(this BlockingCollection<T> blockingCollection)
        {
            if (blockingCollection == null)
            {
                return;
            }
            while (blockingCollection!=null && blockingCollection.Count > 0)
            {
                T output;
                blockingCollection.TryTake(out output);
            }
        }
    }
}
