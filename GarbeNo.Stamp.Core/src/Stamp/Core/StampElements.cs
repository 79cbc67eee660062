/*
 * Ordered, ArrayList-backed list of the stamp elements owned by one StampDefinition; list order is
 * the order in which elements are stamped and hit-tested. Add and Insert attach the element to the
 * owning definition and, like both removals, raise a Content change.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Xml.Serialization;

using TallComponents.PDF;
using TallComponents.PDF.Fonts;
using TallComponents.PDF.Colors;
using TallComponents.PDF.Shapes;

namespace GarbeNo.Stamp.Core
{
	public class StampElements : StampChild, System.Collections.IEnumerable
	{
		private readonly ArrayList elements = new ArrayList();

		internal StampElements(StampDefinition stamp) : base(stamp)
		{
		}

		public void Add(StampElement element)
		{
			this.elements.Add(element);
			element.SetStamp(this.StampDefinition);
			this.FireStampChanged(StampChange.Content);
		}

		/// <summary>
		/// Object overload: XmlSerializer needs a public Add on an IEnumerable type to refill the
		/// list. A value that is not a StampElement throws InvalidCastException.
		/// </summary>
		public void Add(object element)
		{
			this.Add((StampElement) element);
		}

		public void Insert(int index, StampElement element)
		{
			this.elements.Insert(index, element);
			element.SetStamp(this.StampDefinition);
			this.FireStampChanged(StampChange.Content);
		}

		public void Remove(StampElement element)
		{
			this.elements.Remove(element);
			this.FireStampChanged(StampChange.Content);
		}

		public void RemoveAt(int index)
		{
			this.elements.RemoveAt(index);
			this.FireStampChanged(StampChange.Content);
		}

		public int Count
		{
			get
			{
				return this.elements.Count;
			}
		}
 
		// embed data in each element
		internal void EmbedData()
		{
			foreach (StampElement element in elements)
			{
				element.EmbedData();
			}
		}

		public StampElement this[int index]
		{
			get
			{
				return (StampElement) this.elements[index];
			}
		}

		public StampElement GetElementAt(Page page, ProcessVariables vars, float x, float y)
		{
			// The first match in list order wins, so an earlier element hides later overlapping
			// ones; returns null when no element contains the point.
			foreach (StampElement element in elements)
			{
				if (element.Contains(page, vars, x, y)) 
				{
					return element;
				}
			}
			
			return null;
		}

        public StampElement GetElementAt(Page page, ProcessVariables vars, PointF location)
		{
			return GetElementAt(page, vars, location.X, location.Y);
		}

		public IEnumerator GetEnumerator()
		{
			return this.elements.GetEnumerator();
		}
	}
}
