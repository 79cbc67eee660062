/*
 * Turns the element's text into a PDF text shape after expanding variables written between
 * Constants.VAR_START and VAR_END. CreateShape builds either a wrapped multi-line shape sized to
 * the available width or a single-line shape; with FontSize 0 the single line scales to fit.
 * Format and RequiresAllDocuments parse the variables the same way and look the keys up in
 * TextVariables.VARIABLES, the first to produce text and the second to report whether any variable
 * needs all documents loaded. The font is resolved lazily and cached until FontName or
 * EmbeddedFont changes. FooterStampElement reuses all of this with a bottom anchor.
 */
using System;
using System.Drawing;
using System.Text;
using System.Xml.Serialization;

using TallComponents.PDF;
using TallComponents.PDF.Fonts;
using TallComponents.PDF.Shapes;

using GarbeNo.Common.PdfKit;

namespace GarbeNo.Stamp.Core
{
	public class TextStampElement : StampElement
	{
		private Color textColor = Color.Black;

		private string fontName = "Courier";
		private int fontSize;
		private bool bold;
		private bool italic;
		private string text = "";
		private bool multiline;
		/// <summary>
		/// Font file data carried with the element; while it is null, the font is resolved by name
		/// through FontMapper.
		/// </summary>
		private EmbeddedData embeddedFont;
		/// <summary>
		/// Built by GetPdfFont on first use and reset whenever the font source changes.
		/// </summary>
		private TallComponents.PDF.Fonts.Font cachedFont;

		#region Properties
		[XmlIgnore]
		public System.Drawing.Color TextColor
		{
			get { return textColor; }
			set
			{
				if (textColor != value)
				{
					textColor = value;
					FireStampChanged();
				}
			}
		}

		/// <summary>
		/// String form of TextColor that is used for XML, since TextColor itself is excluded from
		/// serialization.
		/// </summary>
		public string TextColorARGB
		{
			get { return ToArgb(TextColor); }
			set { TextColor = FromArgb(value); }
		}

		public string FontName
		{
			get { return fontName; }
			set
			{
				if (fontName != value)
				{
					fontName = value; 
					// A new name invalidates both the embedded font data and the cached font, so
					// the new name gets resolved.
					embeddedFont = null;
					cachedFont = null;
					FireStampChanged();
				}
			}
		}

		public int FontSize
		{
			get { return fontSize; }
			set
			{
				if (fontSize != value)
				{
					fontSize = value;
					FireStampChanged();
				}
			}
		}

		public EmbeddedData EmbeddedFont
		{
			get { return embeddedFont; }
			// Only the cache is cleared here; no stamp change is raised.
			set
			{
				embeddedFont = value;
				cachedFont = null;
			}
		}
		
		public bool Bold
		{
			get { return bold; }
			set
			{
				if (bold != value)
				{
					bold = value;
					FireStampChanged();
				}
			}
		}
		
		public bool Italic
		{
			get { return italic; }
			set
			{
				if (italic != value)
				{
					italic = value;
					FireStampChanged();
				}
			}
		}
		
		public string Text
		{
			get { return text; }
			set
			{
				if (text != value)
				{
					text = value;
					FireStampChanged();
				}
			}
		}

		public bool MultiLine
		{
			get { return multiline; }
			set
			{
				if (multiline != value)
				{
					multiline = value;
					FireStampChanged();
				}
			}
		}
		#endregion

		/// <summary>
		/// Embeds font data only if none is held. If FontMapper has no path or the file is missing,
		/// the field stays null and GetPdfFont falls back to FontMapper.GetFont.
		/// </summary>
		internal override void EmbedData()
		{
			if (embeddedFont == null)
			{
				string fontPath = FontMapper.GetFontPath(FontName);
				if (fontPath != null)
				{
					if (System.IO.File.Exists(fontPath))
					{
						embeddedFont = new EmbeddedData(fontPath);
					}
				}
			}
		}

		internal override bool RequiresAllDocumentsLoaded()
		{
			return RequiresAllDocuments(Text);
		}

		/// <summary>
		/// The shape is built for the whole box and then placed using its measured size; that size
		/// is returned to the caller.
		/// </summary>
		protected override SizeF AddElementToShapes(ShapeCollection box, ProcessVariables vars)
		{
			SizeF size;
			Shape shape = CreateShape(box.Width, box.Height, out size, vars);

			PointF pos = GetElementPositionInBox(box, size);
			shape.X = pos.X;
			shape.Y = pos.Y;

			box.Add(shape);
			return size;
		}
	
		/// <summary>
		/// Measurement only: if building the shape throws for any reason, the size is reported as 0
		/// by 0 instead of propagating the error.
		/// </summary>
		protected override SizeF GetContentSize(SizeF pageSize, VisualPage page, ProcessVariables vars)
		{
			SizeF size;
			try
			{
				CreateShape(pageSize.Width, pageSize.Height, out size, vars);
			}
			catch (Exception)
			{
				size = new SizeF(0,0);
			}
			return size;
		}

		/// <summary>
		/// Reports the occupied size through size; the returned shape still needs its position set.
		/// </summary>
		private Shape CreateShape(double width, double height, out SizeF size, ProcessVariables vars)
		{
			if (MultiLine)
			{
				// multi line text will never autosize
				TallComponents.PDF.Shapes.MultilineTextShape multilineText = new
					TallComponents.PDF.Shapes.MultilineTextShape();
				Fragment fragment = new Fragment();
				fragment.PreserveWhiteSpace = true; 
				fragment.Text = Format(Text, vars);
				fragment.Bold = Bold;
				fragment.Italic = Italic;
				fragment.Font = GetPdfFont();
				fragment.FontSize = FontSize;
				fragment.TextColor = TextColor;
				multilineText.Fragments.Add(fragment);
				multilineText.HorizontalAlignment = GetHAlign(HorizontalContentAnchor);
				// The width is fixed and the height is replaced by the measured height of the
				// wrapped text, so the reported size is the full width by the text height.
				multilineText.Width = width; 
				multilineText.Height = height;
				height = multilineText.MeasuredHeight; 
				multilineText.Y = height;
				size = new SizeF((float)(width), (float)(height));
				ShapeCollection shapes = new ShapeCollection();
				shapes.Width = multilineText.Width;
				shapes.Height = height;
				shapes.Add(multilineText);
				return shapes;
			}
			else
			{
				// single line text will be autoscaled
				TallComponents.PDF.Shapes.TextShape text = new
					TallComponents.PDF.Shapes.TextShape();
				text.Text = Format(Text, vars); 	
				text.Bold = Bold;
				text.Italic = Italic;
				text.TextColor = TextColor;
				text.Font = GetPdfFont();
				text.FontSize = FontSize;
				// A FontSize of 0 means fit to the box: the text is measured at size 1 and then
				// given the smaller of the width and height ratios. For example, a 200 by 20 box
				// with text measuring 40 by 1.2 gives ratios 5 and about 16.7, so the font size
				// becomes 5.
				if (FontSize == 0)
				{													   
					text.FontSize = 1;
					double pWidth = width / text.Width;
					double pHeight = height / text.Height;
					text.FontSize = Math.Min(pWidth, pHeight);
				}         
				size = new SizeF((float)(text.Width), (float)(text.Height));				
				return text;
			}
		}

		/// <summary>
		/// The embedded font data takes precedence over the mapped font.
		/// </summary>
		private TallComponents.PDF.Fonts.Font GetPdfFont()
		{
			if (cachedFont == null)
			{
				if (embeddedFont != null)
				{
					cachedFont = TallComponents.PDF.Fonts.Font.TrueType(
						embeddedFont.DataStream, FontName);
				}
				else
				{
					cachedFont = FontMapper.GetFont(FontName);
				}
			}
			return cachedFont;
		}

		/// <summary>
		/// Centered maps to Middle and RightBottom to Right; every other anchor aligns left.
		/// </summary>
		private static TallComponents.PDF.HorizontalAlignment GetHAlign(Anchor anchor)
		{
			switch(anchor)
			{
				case Anchor.Centered:
					return TallComponents.PDF.HorizontalAlignment.Middle;
				case Anchor.RightBottom:
					return TallComponents.PDF.HorizontalAlignment.Right;
				default:
					return TallComponents.PDF.HorizontalAlignment.Left;
			}
		}

		/// <summary>
		/// Copies the text character by character and replaces each start marker that has a later
		/// end marker with the variable's output. For example, a start marker, " date ", the
		/// separator, "p" and an end marker yield the key DATE with the parameter p. An unknown key
		/// expands to nothing, and a start marker without an end marker is copied literally.
		/// </summary>
		private string Format(string text, ProcessVariables vars)
		{
			int len = text.Length;
			StringBuilder builder = new StringBuilder(len);
			int varStartLen = Constants.VAR_START.Length;
			for (int i = 0; i < len; i++)
			{
				if (StartsWith(text, i, Constants.VAR_START))
				{
					int varEnd = text.IndexOf(Constants.VAR_END, i + varStartLen);
					if (varEnd >= 0)
					{
						string varAndParam = text.Substring(
							i + varStartLen,
							varEnd - i - varStartLen);

						// variable ends with the closing ']' since it is not empty
						i = varEnd;
						
						// A separator in the first position is not treated as one, so the whole
						// content becomes the key.
						int paramStart = varAndParam.IndexOf(Constants.SEPARATOR);
						string varKey, varParam;
						if (paramStart > 0)
						{
							varKey = varAndParam.Substring(0, paramStart);
							varParam = varAndParam.Substring(paramStart + 1);
						}
						else
						{
							varKey = varAndParam;
							varParam = string.Empty;
						}
						// Keys are trimmed and upper-cased, so only upper-case keys in VARIABLES
						// can match.
						varKey = varKey.Trim().ToUpper();
						foreach (Variable variable in TextVariables.VARIABLES)
						{
							if (varKey.Equals(variable.Key))
							{
								// The first variable with a matching key wins.
								builder.Append(variable.Formatter(varParam, this, vars));
								break;
							}
						}
						continue;
					}
				}
				builder.Append(text[i]);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Uses the same parsing as Format and returns true at the first known variable flagged
		/// RequiresAllDocuments; unknown keys are skipped.
		/// </summary>
		private bool RequiresAllDocuments(string text)
		{
			int len = text.Length;
			
			int varStartLen = Constants.VAR_START.Length;
			
			for (int i = 0; i < len; i++)
			{
				if (StartsWith(text, i, Constants.VAR_START))
				{
					int varEnd = text.IndexOf(Constants.VAR_END, i + varStartLen);
					if (varEnd >= 0)
					{
						string varAndParam = text.Substring(
							i + varStartLen,
							varEnd - i - varStartLen);

						// variable ends with the closing ']' since it is not empty
						i = varEnd;
						
						int paramStart = varAndParam.IndexOf(Constants.SEPARATOR);
						string varKey;
						if (paramStart > 0)
						{
							varKey = varAndParam.Substring(0, paramStart);
						}
						else
						{
							varKey = varAndParam;
						}
						varKey = varKey.Trim().ToUpper();
						foreach (Variable variable in TextVariables.VARIABLES)
						{
							if (varKey.Equals(variable.Key))
							{
								if (variable.RequiresAllDocuments)
								{
									return true;
								}
								break;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Ordinal comparison of s against str at index. It returns false when s would run past the
		/// end of str and true for an empty s.
		/// </summary>
		private static bool StartsWith(string str, int index, string s)
		{
			int len = s.Length;
			if (index + len <= str.Length)
			{
				for (int i = 0; i < len; i++)
				{
					if (str[index + i] != s[i])
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Text stamp element whose vertical anchor defaults to the bottom right.
	/// </summary>
	public class FooterStampElement : TextStampElement
	{
		public FooterStampElement()
		{
			VerticalPosition.Anchor = Anchor.RightBottom;
		}
	}
}
