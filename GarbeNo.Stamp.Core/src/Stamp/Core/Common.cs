/*
 * Shared vocabulary for the stamping core: delegate signatures that report progress through a
 * stamping run (run start, each document loaded and started, each page, document finished, run
 * finished, log messages, stamp changes), and enums for sizing, positioning, anchoring, layering,
 * page destination and units. The internal loader interface turns a DocumentInfo plus its number
 * into a Document.
 */
using TallComponents.PDF.ReaderControls;

namespace GarbeNo.Stamp.Core {
    public delegate void StampStartDelegate(object sender, int documentCount);
    public delegate void StampStartDocumentDelegate(object sender, int documentIndex, string path, int pageCount);
    public delegate void StampLoadDocumentDelegate(object sender, int documentIndex, string path);
    public delegate void StampStartPageDelegate(object sender, int pageNumber);
    public delegate void StampFinishedDocumentDelegate(object sender, string path, string outputPath);
    /// <summary>
    /// Reports whether the run was canceled, with separate counts of documents that succeeded and
    /// documents that failed.
    /// </summary>
    public delegate void StampFinishedDelegate(object sender, bool canceled, int successDocumentCount, int errorDocumentCount);
    public delegate void StampLogDelegate(object sender, LogLevel level, string message);
    public delegate void StampChangedDelegate(object sender, StampChange change);

    public enum LogLevel { Warning, Error, Info }
    public enum StampChange { Content, MetaInfo }

    public enum SizeType { Absolute, PageRelative, ContentRelative, FitToWidth, FitToHeight }
    public enum PositionType { Absolute, Percentage }
    public enum Anchor { LeftTop, RightBottom, Centered }
    public enum Layer { Overlay, Underlay }
    public enum EmbeddingMethod { Stored }
    public enum Destination { All,
        Odd, Even, First, Last,
        Custom }

    public enum Unit { Inch, Cm }

    interface IDocumentLoader {
        Document Load(DocumentInfo documentInfo, int documentNumber);
    }
}
