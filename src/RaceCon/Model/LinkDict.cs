/*
 * Keeps an undirected index of Link objects. Each added link is stored in the list of its source
 * id and in the list of its target id, so it can be found from either end. Adding and removing
 * update both lists. removeLinks drops an id and detaches its links from their other ends.
 * Enumeration flattens all lists and collapses the duplicate entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace RaceCon.Model
{
	/// <summary>
	/// Holds a dictionary for a linked list of Ids.
	/// </summary>
	[Serializable]
	public class LinkDict : ICloneable, IEnumerable<Link>
	{
		private readonly Dictionary<sId, List<Link>> Links;

		public LinkDict()
		{
			Links = new Dictionary<sId, List<Link>>();
		}

		private LinkDict(Dictionary<sId, List<Link>> links) : this()
		{
			foreach (var pair in links)
			{
				// Copies each list so a clone can change independently; the Link objects
				// themselves stay shared.
				var list = new List<Link>(pair.Value);
				this.Links.Add(pair.Key, list);
			}
		}

		#region IEnumerable

		public object Clone()
		{
			return new LinkDict(this.Links);
		}

		public bool Any()
		{
			// Counts every id that has an entry, including ids whose lists were emptied by
			// removeLink, which keeps empty lists.
			return Links.Any();
		}


		public IReadOnlyList<Link> getLinks(sId idCard)
		{
			List<Link> value;
		    Links.TryGetValue(idCard, out value);
            // Returns a copy, so callers cannot change the stored list; an unknown id gives an
            // empty list.
            var ret = value?.ToList();
            if(ret == null)
			    ret = new List<Link>();
			return ret;
		}

		public void removeLinks(sId idCard)
		{
			List<Link> linkList;
			if (Links.TryGetValue(idCard, out linkList))
			{
				Links.Remove(idCard);
				foreach(var link in linkList)
				{
                    // Each link also sits in its other end's list, so it is removed there too.
                    var id = link.getLinkedId(idCard);
				    List<Link> otherList;
				    if (Links.TryGetValue(id, out otherList))
				        otherList.Remove(link);
                }
			}
		}


		public bool addLink(sId src, sId target)
		{
			var link = new Link(src, target);
			List<Link> list;
			if(Links.TryGetValue(src, out list))
			{
				// Reversed links are equal, so adding 7 -> 3 after 3 -> 7 finds the existing link
				// in 7's list and returns false.
				if(list.Contains(link))
					return false;
			}
			else
			{
				list = new List<Link>();
				Links.Add(src, list);
			}
			list.Add(link);

			List<Link> listOther;
			// When src equals target this fetches the same list, so the link is added to it twice.
			if(!Links.TryGetValue(target, out listOther))
			{
				listOther = new List<Link>();
				Links.Add(target, listOther);
			}
			listOther.Add(link);

			return true;
		}

		public bool removeLink(sId src, sId target)
		{
			var link = new Link(src, target);
			bool removedAtSource, removedAtTarget;
			List<Link> sourceLinks;
			// List.Remove drops only the first equal entry, which may be the reversed link.
			removedAtSource = Links.TryGetValue(src, out sourceLinks) && sourceLinks.Remove(link);
			List<Link> targetLinks;
			removedAtTarget = Links.TryGetValue(target, out targetLinks) && targetLinks.Remove(link);
			return removedAtSource | removedAtTarget;
		}

	    public bool Contains(Link link)
	    {
	        List<Link> values;
	        // The source list is enough because every stored link is kept in the lists of both its
	        // ends.
	        return Links.TryGetValue(link.Source, out values) && values.Contains(link);
        }
        public void Add(Link link)
	    {
	        // The false result that addLink returns for a duplicate is discarded.
	        addLink(link.Source, link.Target);
	    }
        public bool Remove(Link link)
	    {
	        return removeLink(link.Source, link.Target);
	    }

        public void Clear()
	    {
	        Links.Clear();
	    }
        public IEnumerator<Link> GetEnumerator() {
		    // Each link appears in two lists; Distinct uses Link.Equals and GetHashCode to yield
		    // it once.
		    return Links.Values.SelectMany(x => x).Distinct().GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
