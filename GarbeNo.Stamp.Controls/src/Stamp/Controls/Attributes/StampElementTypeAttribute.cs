/*
 * Attribute that records one or more Type objects and always exposes them as an array, whichever
 * constructor is used.
 */
using System;
using GarbeNo.Stamp.Controls;

namespace GarbeNo.Stamp.Controls.Attributes {
	public class StampElementTypeAttribute : Attribute {

		readonly Type[] stampElementTypes;
		
		public StampElementTypeAttribute(Type stampElementType) {
			stampElementTypes = new Type[] {stampElementType};
		}

		/// <summary>
		/// The array is stored as passed, not copied.
		/// </summary>
		public StampElementTypeAttribute(Type[] stampElementTypes) {
			this.stampElementTypes = stampElementTypes;
		}

		public Type[] StampElementTypes {
			get { return stampElementTypes;}
		}
	}
}
