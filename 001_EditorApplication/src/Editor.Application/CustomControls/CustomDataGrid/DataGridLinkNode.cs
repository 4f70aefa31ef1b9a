/*
 * Payload for each position-list node: the row uuid in Index, plus the dicTag that DataGridIndex
 * assigns.
 */
using System;
using System.Collections.Concurrent;
using Pro.Common;

namespace  Editor.Application.CustomControls.CustomDataGrid
{
    public class DataGridLinkNode 
    {
        public int dicTag=0;
        public long Index;
        public DataGridLinkNode(long index,int tag=0)
        {
            Index = index;
            dicTag = tag;
        }
    }
}
