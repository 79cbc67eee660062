using System;


namespace GarbeNo.Common.Util
{
    /// <summary>
    /// Represents a page range - for example on a pdf document or worksheet
    /// </summary>
    /// <remarks>
    /// The range is expressed either as a string - for example "1, 2, 15-19, 34 - 24").
    /// There can be from 0 to 65536 pages. Range values can be defined in any order
    /// </remarks>
    public class PageRange : IPageRange
    {
        // the custom range
        private string range;

        // the range defined as an integer array
        private int[] intRange;

        public PageRange()
        {
        }

        // the range of the pages to be printed - expressed either as a string - 
        // for example "1, 2, 15-19, 34 - 24"). There can be from 0 to 65536 pages.
        // Range values can be defined in any order
        public string Range
        {
            get
            {
                return this.range;
            }
            
            set
            {
                this.range = value;
            }
        }

        // defines the range of pages, whose zero based indexes will be contained
        // in this array
        public int[] IntRange
        {
            get
            {
                return this.intRange;
            }

            set
            {
                this.intRange = value;
            }
        }

        // checks whether this page range match the specified page index
        public bool Matches(int pageIndex, int pageCount)
        {
            // custom range
            if (range != null)
            {
                // When a string range is set it takes precedence, and IntRange is ignored.
                // pageCount is not used.
                return MatchesCustomRange(pageIndex);
            }

            // integer range
            if (intRange != null)
            {
                // IntRange holds zero-based indexes, while the string range is one-based.
                foreach (int i in intRange)
                {
                    if (i == pageIndex)
                    {
                        // pageindex is in the integer range
                        return true;
                    }
                }
            }

            // no match
            return false;
        }

        // checks whether the page index is in the custom range
        private bool MatchesCustomRange(int pageIndex)
        {
            // split on commas
            string[] commaPieces = this.Range.Split(',');

            // the page index is zero-based - the range is one-based
            int oneBased = pageIndex + 1;

            // iterate all the comma pieces
            foreach (string commaPiece in commaPieces)
            {
                try
                {
                    // split on dashes
                    String[] dashPieces = commaPiece.Split('-');
                    // Pieces with more than one dash, such as "1-2-3", fall through to the
                    // single-number branch, where the parse fails and the piece matches nothing.
                    if (dashPieces.Length == 2)
                    {
                        // dash page range 
                        int i1 = Parse(dashPieces[0], 0);
                        // An open end means unbounded: "5-" matches page 5 onwards and "-3"
                        // matches pages 1 to 3.
                        int i2 = Parse(dashPieces[1], int.MaxValue);

                        // Reversed ranges are allowed, so "34-24" matches pages 24 to 34.
                        if (i1 > i2)
                        {
                            int swap = i1;
                            i1 = i2;
                            i2 = swap;
                        }

                        if (oneBased >= i1 && oneBased <= i2)
                        {
                            return true;
                        }

                    }
                    else
                    {
                        // single page number
                        int pageNumber = Parse(commaPiece, -1);
                        if (oneBased == pageNumber)
                        {
                            return true;
                        }
                    }
                }

                catch
                {
                    // no op - go on
                }
            }

            return false;
        }

        // parses the page number specification - returns the default
        // value if parse not possible
        private static int Parse(string v, int defaultValue)
        {
            v = v.Trim();

            if (v.Length == 0)
            {
                return defaultValue;
            }

            try
            {
                return int.Parse(v);
            }

            catch
            {
                return defaultValue;
            }
        }
    }
}
