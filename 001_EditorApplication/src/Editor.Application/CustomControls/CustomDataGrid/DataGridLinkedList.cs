/*
 * Implements a doubly linked list whose nodes callers keep and later hand back for removal, with a
 * lazily built position-to-node map for indexed reads. Every AddFirst, AddLast, Clear and
 * RemoveNode marks the map dirty. The next GetByIndex rebuilds it by walking from head for count
 * steps, and later reads use the map until the next change. Insertions and Clear run under
 * listLock, and rebuilding runs under indexLock.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Pro.Common;

namespace  Editor.Application.CustomControls.CustomDataGrid
{
    public class DataGridLinkedNode <T>
    {
        private T data;
        private DataGridLinkedNode <T> previous, next;

        public DataGridLinkedNode (T data)
        {
            Data=data;
            Previous=null;
            Next=null;
        }

        public T Data
        {
            get
            {
                return this.data;
            }

            set
            {
                this.data=value;
            }
        }
        
        public DataGridLinkedNode <T> Next
        {
            get
            {
                return this.next;
            }

            set
            {
                this.next=value;
            }
        }

        public DataGridLinkedNode <T> Previous
        {
            get
            {
                return this.previous;
            }

            set
            {
                this.previous=value;
            }
        }
    }

    internal class DataGridLinkedList <T>
    {
        /// <summary>
        /// Position-to-node map, valid only while indexDirty is false.
        /// </summary>
        private ConcurrentDictionary<int, DataGridLinkedNode <T>> indexCache;
        private bool indexDirty;
        private int count;
        private DataGridLinkedNode <T> head;
        private object listLock;
        private object indexLock;
        private DataGridLinkedNode <T> tail;

        public DataGridLinkedList ()
        {
            indexCache=new ConcurrentDictionary<int, DataGridLinkedNode <T>>();
            // These are separate lock objects, so adds and Clear serialize with each other, and
            // index rebuilds serialize with each other.
            listLock=MyTools.NewGuid();
            indexLock=MyTools.NewGuid();
            count=0;
            head=null;
            tail=null;
        }

        public DataGridLinkedNode <T> AddFirst(T data)
        {
            indexDirty=true;
            lock (listLock)
            {
                DataGridLinkedNode <T> node=new DataGridLinkedNode <T>(data);
                // Either test treats the list as empty, making the new node both head and tail.
                if (count==0 || head==null)
                {
                    head=node;
                    tail=node;
                }
                else
                {
                    head.Previous=node;
                    node.Next=head;
                    node.Previous=null;
                    head=node;
                }
                count++;
                return node;
            }
        }

        public DataGridLinkedNode <T> AddLast(T data)
        {
            indexDirty=true;
            lock (listLock)
            {
                DataGridLinkedNode <T> node=new DataGridLinkedNode <T>(data);
                if (count==0 || head==null)
                {
                    head=node;
                    tail=node;
                }
                else
                {
                    tail.Next=node;
                    node.Previous=tail;
                    node.Next=null;
                    tail=node;
                }
                count++;
                return node;
            }
        }

        public void Clear()
        {
            indexDirty=true;
            lock (listLock)
            {
                DataGridLinkedNode <T> current=head;
                while (current!=null)
                {
                    // Each node's Data is reset to default as the walk passes it, so nodes still
                    // held by callers no longer carry their payload.
                    current.Data=default(T);
                    current=current.Next;
                    head=current;
                }
                head=null;
                tail=null;
                count=0;
            }
        }

        public int GetCount()
        {
            return count;
        }

        public DataGridLinkedNode <T> GetFirst()
        {
            return head;
        }

        public DataGridLinkedNode <T> GetLast()
        {
            return tail;
        }

        public List<DataGridLinkedNode <T>> GetRangeByIndex(int begin, int end)
        {
            // end is inclusive, and the walk follows Next from begin, stopping early at the tail.
            // For example, begin 3 and end 5 on a five-node list returns positions 3 and 4.
            DataGridLinkedNode <T> current=GetByIndex(begin);
            if (current==null)
            {
                return null;
            }
            List<DataGridLinkedNode <T>> nodes=new List<DataGridLinkedNode <T>>();
            for (int i=begin; i<=end; i++)
            {
                if (current==null)
                {
                    break;
                }
                nodes.Add(current);
                current=current.Next;
            }
            return nodes;
        }

        public DataGridLinkedNode <T> GetByIndex(int index)
        {
            lock (indexLock)
            {
                // Rebuild example: after AddFirst on a list of B,C, the walk maps 0 to the new
                // head, 1 to B and 2 to C.
                if (indexDirty)
                {
                    indexCache.Clear();
                    DataGridLinkedNode <T> current=head;
                    for (int i=0; i<count; i++)
                    {
                        indexCache[i]=current;
                        current=current.Next;
                    }
                    indexDirty=false;
                }
            }
            DataGridLinkedNode <T> node=null;
            // Positions outside 0 to count-1 have no entry and yield null.
            if (indexCache.ContainsKey(index))
            {
                node=indexCache[index];
            }
            return node;
        }

        public void RemoveNode(DataGridLinkedNode <T> node)
        {
            indexDirty=true;
            if (node!=null)
            {
                // A node with no Previous is the head, so head moves to its successor; otherwise
                // its predecessor skips over it. The tail case mirrors this.
                if (node.Previous==null || node==head)
                {
                    head=node.Next;
                }
                else
                {
                    node.Previous.Next=node.Next;
                }
                if (node.Next==null || node==tail)
                {
                    tail=node.Previous;
                }
                else
                {
                    node.Next.Previous=node.Previous;
                }
                // The removed node keeps its own Previous and Next links; only its neighbours and
                // head or tail change.
                count--;
            }
        }

        public void RemoveByIndex(int index)
        {
            // Goes through the map, so a dirty list is re-indexed before the node is unlinked.
            DataGridLinkedNode <T> node=GetByIndex(index);
            if (node!=null)
            {
                RemoveNode(node);
            }
        }
    }
}
