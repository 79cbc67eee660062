/*
 * Decides whether a stamp element applies to a page, either by a Destination choice or, for
 * Custom, by a PageRange; its setters report only real changes to the owning element.
 */
using System;
using System.Xml.Serialization;
using GarbeNo.Common.Util;

namespace GarbeNo.Stamp.Core
{
	public class PageDestination : StampElementChild, IPageRange
	{
		private Destination destination;
		private readonly PageRange range = new PageRange();

		public PageDestination() : base(null)
		{
		}

		public PageDestination(StampElement element) : base(element)
		{
		}

		public Destination Destination
		{
			get
			{
				return this.destination;
			}
			set
			{
				if (this.destination != value)
				{
					this.destination = value;
					this.FireStampChanged();
				}
			}
		}

		public string Range
		{
			get
			{
				return this.range.Range;
			}
			set
			{
				if (range.Range != value)
				{
					this.range.Range = value;
					this.FireStampChanged();
				}
			}
		}

		public bool Matches(int pageIndex, int pageCount)
		{
			switch (this.destination)
			{
				case Destination.All:
					return true;

				case Destination.Odd:
					// pageIndex is zero-based, so Odd matches indexes 0, 2 and 4, which are the
					// first, third and fifth pages, and Even matches the rest.
					return pageIndex % 2 == 0;

				case Destination.Even:
					return pageIndex % 2 != 0;

				case Destination.First:
					return pageIndex == 0;

				case Destination.Last:
					return pageIndex == (pageCount - 1);

				case Destination.Custom:
					return this.range.Matches(pageIndex, pageCount);

				default:
					return false;
			}
		}
	}
}
