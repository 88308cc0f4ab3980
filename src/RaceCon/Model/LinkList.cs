/*
 * Holds links between sId values and offers lookups, removals and renaming of an endpoint. Each
 * method scans the whole list and compares an id with each link's Source and Target. The methods
 * that change the list walk from the end, so RemoveAt and Insert do not shift entries still to be
 * visited.
 */
using System.Collections.Generic;
using RaceCon.Common;

namespace RaceCon.Model
{
    public sealed class LinkList : List<Link>, System.ICloneable
    {
        public LinkList()
        {
        }

        public LinkList(Link[] links) : base(links)
        {
        }

        /// <summary>
        /// The new list holds the same entries, so adding to or removing from one list leaves the
        /// other unchanged.
        /// </summary>
        public object Clone()
        {
            var clone = new LinkList();
            clone.AddRange(this);
            return clone;
        }

        /// <summary>
        /// Returns links that have idCard at either end.
        /// </summary>
        public List<Link> getLinks(sId idCard)
        {
            var result = new List<Link>();
            for(int i = 0; i < Count; i++)
            {
                Link link = this[i];
                if(idCard == link.Source || idCard == link.Target) result.Add(link);
            }
            return result;
        }

        /// <summary>
        /// Matches links that join the two ids in either direction.
        /// </summary>
        public LinkList getLinks(sId channelId, sId targetId)
        {
            var result = new LinkList();

            for(int i = 0; i < Count; i++)
            {
                Link link = this[i];
                if(link.Source == channelId && link.Target == targetId ||
                   link.Source == targetId && link.Target == channelId) result.Add(link);
            }
            return result;
        }

        public void removeLinks(sId idCard)
        {
            for(int i = Count - 1; i >= 0; i--)
            {
                //if the id is found, delete it
                Link link = this[i];
                if(idCard == link.Source || idCard == link.Target)
                {
                    RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Unlike the pair query above, this removes every link that touches either id, not only
        /// links between the two.
        /// </summary>
        public void removeLinks(sId channelId, sId targetId)
        {
            for(int i = Count - 1; i >= 0; i--)
            {
                Link link = this[i];
                if(channelId == link.Source || channelId == link.Target || targetId == link.Target ||
                   targetId == link.Source) RemoveAt(i);
            }
        }

        /// <summary>
        /// Each link with oldLink as source or target gets a copy with that end replaced. The copy
        /// is inserted at i, which moves the original to i + 1, where removeOldId deletes it. For
        /// example, [Link(a,b)] with oldLink a and newLink c becomes [Link(c,b), Link(a,b)], or
        /// [Link(c,b)] when removeOldId is true.
        /// </summary>
        public void updateLink(sId oldLink, sId newLink, bool removeOldId)
        {
            for(int i = Count - 1; i >= 0; i--)
            {
                Link link = this[i];
                // If old Id is found insert a new Link with the new Id
                // and optionally delete the old one
                if(oldLink == link.Source)
                {
                    var newSourceLink = new Link(newLink, link.Target);
                    Insert(i, newSourceLink);
                    if(removeOldId) RemoveAt(i + 1);
                }
                if(oldLink == link.Target)
                {
                    var newTargetLink = new Link(link.Source, newLink);
                    Insert(i, newTargetLink);
                    if(removeOldId) RemoveAt(i + 1);
                }
            }
        }
    }
}
