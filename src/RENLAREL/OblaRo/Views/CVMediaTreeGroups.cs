/*
 * Holds the media tree groups in a CollectionBase and passes the lifecycle calls (clear, reset,
 * prepare, load, sort, text updates) on to every group in list order. Lookups go by media type or
 * by group node and return the first match or null. Range-checked accessors return null or do
 * nothing instead of throwing for a bad index. Results reported by the groups for Prepare and Load
 * are not collected.
 */
using System;

using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Controls;

namespace RENLAREL.OblaRo.Views
{
    public class CVMediaTreeGroups : System.Collections.CollectionBase
    {
        private COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

        public CVMediaTreeGroups()
            : base()
        {
            m_sysEventTrigger.Name = "Media Nodes Collection";
        }

        /// <summary>
        /// An index outside 0..Count-1 gives null instead of an exception; an item that is not a
        /// group also comes back as null.
        /// </summary>
        public CVMediaTreeGroup GetAt(int iIndex)
        {
            if (List != null && iIndex >= 0 && iIndex < this.Count)
            {
                return List[iIndex] as CVMediaTreeGroup;
            }

            return null;
        }

        /// <summary>
        /// Writes to an index outside the current range are ignored, so this cannot be used to grow
        /// the list.
        /// </summary>
        public void SetAt(int iIndex, CVMediaTreeGroup mediaNode)
        {
            if (List != null && iIndex >= 0 && iIndex < this.Count)
            {
                List[iIndex] = mediaNode;
            }
        }

        /// <summary>
        /// Hides the base indexer so reads and writes go through the range-checked GetAt and SetAt.
        /// </summary>
        public new CVMediaTreeGroup this[int iIndex]
        {
            get { return GetAt(iIndex); }
            set { SetAt(iIndex, value); }
        }

        /// <summary>
        /// Clears each group's nodes before removing the groups. This method hides the base Clear,
        /// so a call made through a CollectionBase reference skips the group clearing.
        /// </summary>
        public new void Clear()
        {
            if (List != null)
            {
                foreach (CVMediaTreeGroup mediaNode in List)
                {
                    mediaNode.Clear();
                }
                List.Clear();
            }
        }

        /// <summary>
        /// Resets every group but keeps the groups in the collection, so they can be attached to
        /// new group nodes later.
        /// </summary>
        public void Reset()
        {
            if (List != null)
            {
                foreach (CVMediaTreeGroup mediaNode in List)
                {
                    mediaNode.Reset();
                }
            }
        }

        public void SetL1TextMode(EOCTextModes eMode)
        {
            if (List != null)
            {
                foreach (CVMediaTreeGroup mediaNode in List)
                {
                    mediaNode.SetL1TextMode(eMode);
                }
            }
        }

        public void SetText(COCCaseTreeNode caseNode)
        {
            if (List != null)
            {
                foreach (CVMediaTreeGroup mediaNode in List)
                {
                    mediaNode.SetText(caseNode);
                }
            }
        }

        public void Prepare()
        {
            if (List != null)
            {
                foreach (CVMediaTreeGroup mediaNode in List)
                {
                    mediaNode.Prepare();
                }
            }
        }

        public void Load()
        {
            if (List != null)
            {
                foreach (CVMediaTreeGroup mediaNode in List)
                {
                    mediaNode.Load();
                }
            }
        }

        public void Sort()
        {
            if (List != null)
            {
                foreach (CVMediaTreeGroup mediaNode in List)
                {
                    mediaNode.Sort();
                }
            }
        }

        /// <summary>
        /// Returns false instead of throwing when the underlying list rejects the item.
        /// </summary>
        public bool Add(CVMediaTreeGroup mediaNode)
        {
            if (List != null)
            {
                try
                {
                    List.Add(mediaNode);
                    return true;
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Media types are not checked for uniqueness on add; with duplicates, the earliest group
        /// wins.
        /// </summary>
        public CVMediaTreeGroup Find(EOCMediaTypes eMediaType)
        {
            if (List != null)
            {
                foreach (CVMediaTreeGroup mediaNode in List)
                {
                    if (mediaNode.MediaType == eMediaType)
                    {
                        return mediaNode;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Compares by reference, so only the group whose own group node is this exact object is
        /// found.
        /// </summary>
        public CVMediaTreeGroup Find(COCCaseTreeNode caseNode)
        {
            if (List != null)
            {
                foreach (CVMediaTreeGroup mediaNode in List)
                {
                    if (mediaNode.CaseTreeNode == caseNode)
                    {
                        return mediaNode;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null both when no group has the type and when the matching group has no group
        /// node.
        /// </summary>
        public COCCaseTreeNode GetNode(EOCMediaTypes eMediaType)
        {
            if (List != null)
            {
                foreach (CVMediaTreeGroup mediaNode in List)
                {
                    if (mediaNode.MediaType == eMediaType)
                    {
                        return mediaNode.CaseTreeNode;
                    }
                }
            }

            return null;
        }

        public COCSysEventTrigger SysEventTrigger
        {
            get { return m_sysEventTrigger; }
        }
    }
}
