/*
 * Plain data holder for an action: its kind, from the nested enum, plus a page number and a URL;
 * nothing ties which fields are used to the kind.
 */
using System;
namespace GarbeNo.Stamp.Core
{
	public class Action
	{
		private ActionType type;
		private int pageNumber;
		private string url;

		public Action() {}

		public ActionType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		public int PageNumber
		{
			get
			{
				return this.pageNumber;
			}
			set
			{
				pageNumber = value;
			}
		}
 
		public string Url
		{
			get
			{
				return this.url;
			}
			set
			{
				this.url = value;
			}
		}

		public enum ActionType
		{
			GotoPage,
			OpenUrl
		}
	}
}
