/*
 * Contract for a page selection described by a range string.
 */
namespace GarbeNo.Common.Util {
    public interface IPageRange {
        bool Matches(int pageIndex, int pageCount);

        string Range {
            get;
            set;
        }
    }
}
