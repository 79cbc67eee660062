/*
 * A WinForms control that shows one page of a PDF document with a stamp definition drawn onto it,
 * and lets the user select, move, resize and rotate the stamp's elements with the mouse. Changes
 * to the stamp, page or document bump a counter in a background Renderer. The Renderer clears the
 * page's underlay and overlay, reapplies the stamp to both, and then marshals back to the UI
 * thread to invalidate the viewer. The PDF viewer is created only on demand, by InitializeViewer
 * or by setting DocumentInfo after Document, and rendering runs only while the control is visible.
 * Mouse handlers convert client points to page coordinates and pick an action by hit-testing
 * element edges. While dragging they draw XOR previews in PostPaint, and on release they write the
 * change back into the element's position, size or rotation in its own units.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using GarbeNo.Common;
using GarbeNo.Common.Drawing;
using GarbeNo.Stamp.Controls.Attributes;
using GarbeNo.Stamp.Core;
using TallComponents.PDF;
using TallComponents.PDF.ReaderControls;
using SizeType = GarbeNo.Stamp.Core.SizeType;
using Rectangle = System.Drawing.Rectangle;

namespace GarbeNo.Stamp.Controls {
    /// <summary>
    /// The toolbar only switches the viewer's cursor and display mode, while stamp editing happens
    /// in the handlers hooked to the viewer in CreateViewer.
    /// </summary>
    public class PageViewer : System.Windows.Forms.UserControl {
        /// <summary>
        /// Builds only the toolbar and the empty pane; the PagesViewer is added to viewerPane later
        /// by CreateViewer.
        /// </summary>
        public PageViewer() {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
                // Ends the render thread of a control disposed while visible.
                if (renderer != null) {
                    renderer.Stop();
                }
            }
            base.Dispose( disposing );
        }

        #region Window Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageViewer));
            this.toolbarImageList = new System.Windows.Forms.ImageList(this.components);
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.tbbArrow = new System.Windows.Forms.ToolBarButton();
            this.tbbZoomIn = new System.Windows.Forms.ToolBarButton();
            this.tbbZoomOut = new System.Windows.Forms.ToolBarButton();
            this.tbbZoom = new System.Windows.Forms.ToolBarButton();
            this.tbbZoomFit = new System.Windows.Forms.ToolBarButton();
            this.viewerPane = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // toolbarImageList
            // 
            this.toolbarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImageList.ImageStream")));
            this.toolbarImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.toolbarImageList.Images.SetKeyName(0, "");
            this.toolbarImageList.Images.SetKeyName(1, "");
            this.toolbarImageList.Images.SetKeyName(2, "");
            this.toolbarImageList.Images.SetKeyName(3, "");
            this.toolbarImageList.Images.SetKeyName(4, "");
            // 
            // toolBar
            // 
            this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                       this.tbbArrow,
                                                                                       this.tbbZoomIn,
                                                                                       this.tbbZoomOut,
                                                                                       this.tbbZoom,
                                                                                       this.tbbZoomFit});
            this.toolBar.Divider = false;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolBar.DropDownArrows = true;
            this.toolBar.ImageList = this.toolbarImageList;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.Size = new System.Drawing.Size(24, 432);
            this.toolBar.TabIndex = 0;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // tbbArrow
            // 
            this.tbbArrow.ImageIndex = 0;
            this.tbbArrow.Name = "tbbArrow";
            this.tbbArrow.ToolTipText = "Edit stamp definition";
            // 
            // tbbZoomIn
            // 
            this.tbbZoomIn.ImageIndex = 3;
            this.tbbZoomIn.Name = "tbbZoomIn";
            this.tbbZoomIn.ToolTipText = "Zoom in";
            // 
            // tbbZoomOut
            // 
            this.tbbZoomOut.ImageIndex = 4;
            this.tbbZoomOut.Name = "tbbZoomOut";
            this.tbbZoomOut.ToolTipText = "Zoom out";
            // 
            // tbbZoom
            // 
            this.tbbZoom.ImageIndex = 1;
            this.tbbZoom.Name = "tbbZoom";
            this.tbbZoom.ToolTipText = "Zoom to selection";
            // 
            // tbbZoomFit
            // 
            this.tbbZoomFit.ImageIndex = 2;
            this.tbbZoomFit.Name = "tbbZoomFit";
            this.tbbZoomFit.ToolTipText = "Fit to screen";
            // 
            // viewerPane
            // 
            this.viewerPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewerPane.Location = new System.Drawing.Point(24, 0);
            this.viewerPane.Name = "viewerPane";
            this.viewerPane.Size = new System.Drawing.Size(376, 432);
            this.viewerPane.TabIndex = 3;
            // 
            // PageViewer
            // 
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Controls.Add(this.viewerPane);
            this.Controls.Add(this.toolBar);
            this.Name = "PageViewer";
            this.Size = new System.Drawing.Size(400, 432);
            this.VisibleChanged += new System.EventHandler(this.PageViewer_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Background loop that collapses any number of change notifications into as few renders as
        /// possible. StampChanged bumps lastChange, and Run renders whenever lastChange differs
        /// from lastRender, copying it first so that changes arriving mid-render cause one more
        /// pass.
        /// </summary>
        private class Renderer {
            private bool stop;
            /// <summary>
            /// Starts one ahead of lastRender, so a new Renderer draws once as soon as its thread
            /// runs without any signal; this picks up edits made while the control was hidden.
            /// </summary>
            private int lastChange = 1;
            private int lastRender;
            private readonly PageViewer viewer;

            public Renderer(PageViewer viewer) {
                this.viewer = viewer;
            }

            /// <summary>
            /// A Stop that comes before the thread runs ends it at once.
            /// </summary>
            public void Run() {
                while(!stop) {
                    bool renderChange = false;
                    // The comparison and the Wait happen under the same lock as StampChanged's
                    // increment, so a notification cannot slip in between them and be missed.
                    lock (this) {
                        if(lastChange != lastRender) {
                            renderChange = true;
                            lastRender = lastChange;
                        }
                        else {
                            // Releases the lock while waiting; both StampChanged and Stop pulse,
                            // after which the loop re-checks stop.
                            Monitor.Wait(this);
                        }
                    }
                    // stop is checked again because Stop may be what ended the wait; the render
                    // runs outside the lock so callers of StampChanged on the UI thread never wait
                    // for a render.
                    if(renderChange && !stop) {
                        try {
                            // Exceptions from a render are swallowed, so the thread keeps serving
                            // later changes.
                            viewer.DoRenderStamp();
                        }
                        catch(Exception) {
                        }
                    }
                }
            }

            /// <summary>
            /// Called from the UI thread through TriggerRenderer; it only records the change and
            /// wakes Run, never rendering itself.
            /// </summary>
            public void StampChanged() {
                lock (this) {
                    lastChange++;
                    Monitor.PulseAll(this);
                }
            }

            /// <summary>
            /// Sets the flag under the lock and wakes a waiting Run so the thread exits; a render
            /// already under way still finishes first.
            /// </summary>
            public void Stop() {
                lock (this) {
                    stop = true;
                    Monitor.PulseAll(this);
                }
            }
        }

        #region Events

        /// <summary>
        /// Raised from the CurrentElement setter, including when a new StampDefinition clears the
        /// selection.
        /// </summary>
        public event EventHandler CurrentElementChanged;
        /// <summary>
        /// Raised each time DocumentInfo is set to a different non-null value while a Document is
        /// present.
        /// </summary>
        public event EventHandler PreviewDocumentLoaded;

        #endregion

        #region Data members

        private delegate void DocumentInfoDelegate(DocumentInfo docInfo);
        private delegate void VoidDelegate();

        /// <summary>
        /// Subscribed to through StampChanged while assigned; see the StampDefinition setter.
        /// </summary>
        private StampDefinition stamp;
        /// <summary>
        /// Non-null only while the control is visible; PageViewer_VisibleChanged creates a fresh
        /// one each time the control is shown.
        /// </summary>
        private Renderer renderer;
        private StampElement currentElement;
        private bool editable = true;

        /// <summary>
        /// Decides which handles FindActionAt offers: Rotate enables the corner hits, Resize the
        /// side hits, and Move dragging the body.
        /// </summary>
        private ElementFlags flags = ElementFlags.Default;
        private PagesViewer viewer;
        /// <summary>
        /// The page the last render drew on, set on the render thread by DoRenderStamp and cleared
        /// when a new DocumentInfo arrives; while it is null, every mouse handler ignores input.
        /// </summary>
        private Page viewerPage;

        private DocumentInfo openDocumentInfo;
        private Document readerDocument;

        private readonly MemoryStream pageStream = new MemoryStream();

        /// <summary>
        /// Element grabbed at MouseDown, or null when the press hit empty space; the drag previews
        /// and MouseUp act on it.
        /// </summary>
        private StampElement mouseElement;
        /// <summary>
        /// Both mouse points are in viewer client pixels; GetMouseDiff and ClientToPage convert
        /// them when page units are needed.
        /// </summary>
        private PointF mouseStart = new PointF();
        private PointF mouseCurrent = new PointF();
        /// <summary>
        /// Action of the drag in progress; CursorAction.None means no drag is under way and
        /// MouseMove only updates the cursor.
        /// </summary>
        private MouseAction mouseAction = new MouseAction();

        /// <summary>
        /// Page index and count handed to ApplyStamp and GetElementEdges, so hit tests and previews
        /// use the same page as the render.
        /// </summary>
        private ProcessVariables viewerVars = new ProcessVariables();

        private readonly Pen mouseRectanglePen = new Pen(Color.Gray, 1);
        private readonly Pen currentElementPen = new Pen(Color.Blue, 2);
        /// <summary>
        /// Used only as a hit-test width: with a 10-unit pen, a point within about 5 document units
        /// of a side counts as on it.
        /// </summary>
        private readonly Pen outlineTestPen = new Pen(Color.Blue, 10);

        /// <summary>
        /// Half-size, in document units, of the square around each corner that starts a rotation.
        /// </summary>
        private const float ROTATE_DISTANCE = 5.0f;

        /// <summary>
        /// Loaded once, when the type is first used, from an embedded resource.
        /// </summary>
        private static readonly Cursor ROTATE_CURSOR = LoadCursor("Rotate.cur");

        private ImageList toolbarImageList;
        private ToolBar toolBar;
        private ToolBarButton tbbArrow;
        private ToolBarButton tbbZoom;
        private ToolBarButton tbbZoomFit;
        private ToolBarButton tbbZoomIn;
        private ToolBarButton tbbZoomOut;
        private Panel viewerPane;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Public properties

        /// <summary>
        /// A new value only takes effect once Document is set. It drops viewerPage so editing
        /// pauses until the next render, creates the viewer on first use and requests a render.
        /// Setting null marks the control as not open without rendering.
        /// </summary>
        public DocumentInfo DocumentInfo {
            get { return openDocumentInfo; }
            set {
                if(!ReferenceEquals(value, openDocumentInfo) && !ReferenceEquals(Document, null)) {
                    viewerPage = null;
                    openDocumentInfo = value;
                    if(!ReferenceEquals(value, null)) {
                        if(ReferenceEquals(viewer, null)) {
                            CreateViewer();
                        }
                        viewer.CursorMode = CursorMode.PassThrough;
                        TriggerRenderer();
                        ViewerDocumentLoaded(value);
                    }
                }
            }
        }

        /// <summary>
        /// Forwarded to the viewer when it exists; otherwise CreateViewer assigns it when the
        /// viewer is built.
        /// </summary>
        public Document Document {
            get { return readerDocument; }
            set {
                if(!ReferenceEquals(readerDocument, value)) {
                    readerDocument = value;
                    if(!ReferenceEquals(viewer, null)) {
                        viewer.Document = value;
                    }
                }
            }
        }

        /// <summary>
        /// True after a non-null DocumentInfo has been accepted.
        /// </summary>
        public bool IsOpen {
            get { return openDocumentInfo != null; }
        }

        /// <summary>
        /// Lets a host create the viewer before any DocumentInfo is given; later calls do nothing.
        /// </summary>
        public void InitializeViewer() {
            if(ReferenceEquals(viewer, null)) {
                CreateViewer();
            } 
        }

        /// <summary>
        /// Zero based page index
        /// </summary>
        public int CurrentPage {
            // Returns the index the last render used, which DoRenderStamp may have clamped to the
            // document's last page.
            get { return viewerVars.PageIndex; }
            set {
                // Stored in viewerVars so the next render draws this page, even while the viewer
                // does not exist yet.
                viewerVars.PageIndex = value;
                if(viewer != null) {
                    viewer.CurrentPage = value;
            	}
                TriggerRenderer();
            }
        }

        /// <summary>
        /// Page count, one based.
        /// </summary>
        public int PageCount {
            // Read from the reader document rather than viewerVars, so it needs Document to be
            // set.
            get { return readerDocument.Pages.Count; }
        }

        public bool Editable {
            get { return editable; }
            set {
                // Only the arrow button depends on this here; the mouse handlers check it on each
                // event.
                if(editable != value) {
                    editable = value;
                    UpdateToolbar();
                }
            }
        }

        public ElementFlags ElementFlags {
            get { return flags; }
            set { flags = value; }
        }

        [ReadOnly(true), Browsable(false)]
        public StampDefinition StampDefinition {
            get { return stamp; }
            set {
                // Detaches from the old stamp first, so its later changes no longer trigger
                // renders in this viewer.
                if (!ReferenceEquals(stamp, value)) {
                    if (stamp != null) {
                        stamp.StampChanged -= stamp_Changed;
                    }
                    stamp = value;
                    // A selected element belongs to the old stamp, so the selection is cleared and
                    // CurrentElementChanged is raised.
                    CurrentElement = null;

                    if (value != null) {
                        value.StampChanged += stamp_Changed;
                    }

                    TriggerRenderer();
                }
            }
        }

        [ReadOnly(true), Browsable(false)]
        public StampElement CurrentElement {
            get { return currentElement; }
            set {
                if(!ReferenceEquals(currentElement, value)) {
                    currentElement = value;
                    FireCurrentElementChanged();
                    // The viewer sits in viewerPane, and Mono passes Invalidate(true) on to direct
                    // children only.
                    viewerPane.Invalidate(true);
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Queues a fresh render of the stamp rather than only repainting; it does nothing while
        /// the control is hidden.
        /// </summary>
        public void Refresh() {
            TriggerRenderer();
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Runs on the render thread. It clamps the page index, clears both layers of that page and
        /// applies the stamp to the underlay and then the overlay. Then it blocks in Invoke until
        /// the UI thread has invalidated the viewer. For example, a PageIndex of 7 on a 3-page
        /// document becomes 2.
        /// </summary>
        private void DoRenderStamp() {
            // Leaves a count of 1 when no document is loaded.
            viewerVars.PageCount = 1;
            StampDefinition stamp = StampDefinition;
            if(stamp != null) {
                if(readerDocument.HasDocument) {
                    viewerVars.Initialize(readerDocument);
                    viewerVars.PageIndex = Math.Min(viewerVars.PageIndex, viewerVars.PageCount - 1);
                    
                    viewerPage = readerDocument.Pages[viewerVars.PageIndex];
                    // Clearing first keeps stamps from piling up across repeated renders of the
                    // same page.
                    viewerPage.Overlay.Clear();
                    viewerPage.Underlay.Clear();
                        
                    stamp.ApplyStamp(readerDocument.Pages[viewerVars.PageIndex], viewerVars, Layer.Underlay);
                    stamp.ApplyStamp(readerDocument.Pages[viewerVars.PageIndex], viewerVars, Layer.Overlay);
                }

                // Reached even without a loaded document, so the UI still repaints; Invoke runs
                // the invalidation on the control's thread.
                Invoke(new VoidDelegate(RenderStampCompleted));
            }
        }

        private void ViewerDocumentLoaded(DocumentInfo document) {
            FirePreviewDocumentLoaded();
        }

        /// <summary>
        /// Runs on the UI thread; the overlay and underlay are invalidated as well as the viewer so
        /// the new stamp content is drawn.
        /// </summary>
        private void RenderStampCompleted() {
            if(viewerPage != null) {
                viewerPage.Overlay.Invalidate();
                viewerPage.Underlay.Invalidate();
            }
            viewer.Invalidate(true);
        }

        /// <summary>
        /// Only StampChange.Content causes a re-render.
        /// </summary>
        private void stamp_Changed(object sender, StampChange change) {
            if(change == StampChange.Content) {
                TriggerRenderer();
            }
        }
        
        /// <summary>
        /// Only signals the background renderer. With the control hidden there is no renderer and
        /// the request is dropped, but the next showing renders anyway.
        /// </summary>
        private void TriggerRenderer() {
            if(renderer != null) {
                renderer.StampChanged();
            }
        }

        private void FireCurrentElementChanged() {
            if(CurrentElementChanged != null) {
                CurrentElementChanged(this, new EventArgs());
            }
        }

        private void FirePreviewDocumentLoaded() {
            if(PreviewDocumentLoaded != null) {
                PreviewDocumentLoaded(this, new EventArgs());
            }
        }

        /// <summary>
        /// Each time the control becomes visible, a new Renderer and background thread start and
        /// render once; hiding it stops the current thread and forgets it. Being a background
        /// thread, it does not keep the process alive.
        /// </summary>
        private void PageViewer_VisibleChanged(object sender, EventArgs e) {
            Renderer render = renderer;
            if(Visible) {
                render = new Renderer(this);
                Thread renderThread = new Thread(render.Run);
                renderThread.IsBackground = true;
                renderThread.Start();

                renderer = render;
            }
            else if(render != null) {
                render.Stop();
                renderer = null;
            }
        }

        #region Mouse handling of page 

        /// <summary>
        /// Records the press in client pixels and decides the drag from what lies under it in page
        /// units.
        /// </summary>
        private void viewer_MouseDown(object sender, MouseEventArgs e) {
            if(!ReferenceEquals(viewerPage, null) && Editable) {
                mouseStart.X = mouseCurrent.X = e.X;
                mouseStart.Y = mouseCurrent.Y = e.Y;

                StampElement element;

                MouseAction newAction = FindActionAt(ClientToPage(mouseCurrent), out element);
                if(newAction.Action == CursorAction.None) {
                    mouseAction.Action = CursorAction.Select;
                    // A press on empty page space selects no element on release.
                    mouseElement = null;
                }
                else {
                    // Replaces the object, so the side or corner found by FindActionAt travels
                    // with it to the preview and MouseUp.
                    mouseAction = newAction;
                    mouseElement = element;
                }
            }
        }

        /// <summary>
        /// With no drag under way, the cursor shows what a press would do at this point. During a
        /// drag the viewer is repainted so PostPaint can redraw the preview at the new point.
        /// </summary>
        private void viewer_MouseMove(object sender, MouseEventArgs e) {
            if(!ReferenceEquals(viewerPage, null) && Editable) {
                mouseCurrent.X = e.X;
                mouseCurrent.Y = e.Y;

                if(mouseAction.Action == CursorAction.None) {
                    StampElement element;

                    MouseAction action = FindActionAt(ClientToPage(mouseCurrent), out element);
                    SetCursor(action);
                }
                else {
                    SetCursor(mouseAction);

                    viewer.Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Commits the drag to the element in its own units, selects it, and returns to the idle
        /// state.
        /// </summary>
        private void viewer_MouseUp(object sender, MouseEventArgs e) {
            if(!ReferenceEquals(viewerPage, null) && Editable) {
                StampElement element = mouseElement;
                switch(mouseAction.Action) {
                    case CursorAction.Move:
                    {
                        // Page-unit delta, e.g. (30, 0) for a 30-unit drag to the right, converted
                        // per axis into the position's unit and anchor by DocumentToPosition.
                        SizeF pageDiff = GetMouseDiff();
                        SizeF pageSize = new SizeF(viewerPage.Width, viewerPage.Height);
                        Edges edges = element.GetElementEdges(viewerPage, viewerVars);
                        SizeF elementSize = edges.Size();
                    
                        element.HorizontalPosition.Value = DocumentToPosition(element.HorizontalPosition, pageSize.Width, pageDiff.Width, elementSize.Width);
                        element.VerticalPosition.Value = DocumentToPosition(element.VerticalPosition, pageSize.Height, pageDiff.Height, elementSize.Height);

                        CurrentElement = element;
                        break;                        
                    }
                    case CursorAction.Rotate:
                    {
                        Edges edges = element.GetElementEdges(viewerPage, viewerVars);
                        PointF center = edges.Center();
                        float rotation = Rotation(center, ClientToPage(mouseStart), ClientToPage(mouseCurrent));
                    
                        // Rotation is kept as whole degrees in [0, 360]: 350 + 25.7 = 375.7 folds
                        // to 15.7 and truncates to 15.
                        element.Rotation = (int) NormalizeRotation(element.Rotation + rotation);

                        CurrentElement = element;
                        break;
                    }
                    case CursorAction.Resize:
                    {
                        FinishResize();
                        CurrentElement = element;
                        break;
                    }
                    case CursorAction.Select:
                    {
                        // For a press on empty space mouseElement is null, which clears the
                        // selection.
                        CurrentElement = element;
                        break;
                    }
                }

                // Reset last, so the next MouseMove goes back to hover handling.
                mouseAction.Action = CursorAction.None;
            }
        }

        /// <summary>
        /// Draws the editing feedback on top of the rendered page in client pixels; when no drag is
        /// under way it outlines CurrentElement.
        /// </summary>
        private void viewer_PostPaint(object sender, PaintEventArgs e) {
            if(Editable) {
                switch(mouseAction.Action) {
                    case CursorAction.Select:
                    {
                        DrawMouseSelectionRectangle(e.Graphics);
                        break;
                    }
                    case CursorAction.Move:
                    {
                        DrawMovingSelection(e.Graphics);
                        break;
                    }
                    case CursorAction.Rotate:
                    {
                        DrawRotatingSelection(e.Graphics);
                        break;
                    }
                    case CursorAction.Resize:
                    {
                        DrawResizeSelection(e.Graphics);
                        break;
                    }
                    default:
                    {
                        DrawSelection(e.Graphics);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Hit-tests stamp elements in list order and returns the first match. For each element,
        /// corners come before sides and sides before the body, so a point near a corner rotates
        /// even though it also lies on two sides. A miss returns a default MouseAction and a null
        /// element.
        /// </summary>
        private MouseAction FindActionAt(PointF documentPoint, out StampElement foundElement) {
            StampDefinition stamp = StampDefinition;
            Page page = viewerPage;
            
            if(stamp != null && page != null) {
                foreach(StampElement element in stamp.Elements) {
                    // Set before testing, so it names the element that produced any early return.
                    foundElement = element;
                    Edges edges = element.GetElementEdges(viewerPage, viewerVars);

                    if(HasFlag(ElementFlags.Rotate)) {
                        if(IsClose(edges.TopLeft, documentPoint, ROTATE_DISTANCE)) {
                            return new MouseAction(CursorAction.Rotate, Edge.TopLeft);
                        }
                        if(IsClose(edges.BottomLeft, documentPoint, ROTATE_DISTANCE)) {
                            return new MouseAction(CursorAction.Rotate, Edge.BottomLeft);
                        }
                        if(IsClose(edges.TopRight, documentPoint, ROTATE_DISTANCE)) {
                            return new MouseAction(CursorAction.Rotate, Edge.TopRight);
                        }
                        if(IsClose(edges.BottomRight, documentPoint, ROTATE_DISTANCE)) {
                            return new MouseAction(CursorAction.Rotate, Edge.BottomRight);
                        }
                    }
                    if(HasFlag(ElementFlags.Resize)) {
                        // Each side segment is tested as a 10-unit-wide stroke, giving a band a
                        // few units either side of the edge.
                        if(edges.LeftSegment().IsOutlineVisible(documentPoint, outlineTestPen)) {
                            return new MouseAction(CursorAction.Resize, Side.Left);
                        }
                        if(edges.RightSegment().IsOutlineVisible(documentPoint, outlineTestPen)) {
                            return new MouseAction(CursorAction.Resize, Side.Right);
                        }
                        if(edges.TopSegment().IsOutlineVisible(documentPoint, outlineTestPen)) {
                            return new MouseAction(CursorAction.Resize, Side.Top);
                        }
                        if(edges.BottomSegment().IsOutlineVisible(documentPoint, outlineTestPen)) {
                            return new MouseAction(CursorAction.Resize, Side.Bottom);
                        }
                    }

                    using(GraphicsPath path = edges.ToPath()) {
                        if(path.IsVisible(documentPoint)) {
                            // Inside the body, the Move flag decides between dragging and plain
                            // selection.
                            if(HasFlag(ElementFlags.Move)) {
                                return new MouseAction(CursorAction.Move);
                            }

                            return new MouseAction(CursorAction.Select);
                        }
                    }
                    
                }
            }

            foundElement = null;
            return new MouseAction();
        }

        /// <summary>
        /// Tests a square box, not a circle: with maxDistance 5, (104, 96) is close to (100, 100)
        /// but (105, 100) is not.
        /// </summary>
        private static bool IsClose(PointF p1, PointF p2, float maxDistance) {
            float dx = Math.Abs(p1.X - p2.X);
            float dy = Math.Abs(p1.Y - p2.Y);

            return dx < maxDistance && dy < maxDistance;
        }
        

        /// <summary>
        /// Resize picks a horizontal or vertical arrow by side; any other side leaves the cursor
        /// unchanged.
        /// </summary>
        private void SetCursor(MouseAction action) {
            switch(action.Action) {
                case CursorAction.Move:
                    Cursor = Cursors.SizeAll;
                    break;

                case CursorAction.Resize:
                    switch(action.Side) {
						case Side.Left:
						case Side.Right:
							Cursor = Cursors.SizeWE;
							break;
						case Side.Bottom:
						case Side.Top:
							Cursor = Cursors.SizeNS;
							break;
					}
                    break;

                case CursorAction.Rotate:
                    Cursor = ROTATE_CURSOR;
                    break;

                case CursorAction.Select:
                    Cursor = Cursors.Hand;
                    break;

                default:
                    Cursor = Cursors.Default;
                    break;
            }
        }
        #endregion // Mouse handling of page

        #region Page element drawing
        /// <summary>
        /// Orders the two drag corners so any drag direction works: start (50, 80) and current (20,
        /// 100) give x 20, y 80, width 30, height 20.
        /// </summary>
        private void DrawMouseSelectionRectangle(Graphics g) {
            int x = (int) Math.Min(mouseStart.X, mouseCurrent.X);
            int y = (int) Math.Min(mouseStart.Y, mouseCurrent.Y);
            int width = (int) Math.Abs(mouseCurrent.X - mouseStart.X);
            int height = (int) Math.Abs(mouseCurrent.Y - mouseStart.Y);

            g.DrawRectangle(mouseRectanglePen, x, y, width, height);
        }

        /// <summary>
        /// Outlines the selected element by mapping its page-space corners to client pixels and
        /// drawing closed XOR lines. With Rotate enabled it also rings each corner with a 4-pixel
        /// circle to show the rotate handles.
        /// </summary>
        private void DrawSelection(Graphics g) {
            StampElement element = CurrentElement;
            Page page = viewerPage;
            
            if(element != null && viewerPage != null) {
                PointF[] points = element.GetElementEdges(page, viewerVars).ToPoints();
                
                PageToClientTransformation.TransformPoints(points);
                
                GdiPlus.DrawXORLines(g, points, true);
                
                if(HasFlag(ElementFlags.Rotate)) {
                    GraphicsPath path = new GraphicsPath();
                    foreach(PointF p in points) {
                        path.AddEllipse(p.X - 2.0f, p.Y - 2.0f, 4, 4);
                    }
                    g.DrawPath(currentElementPen, path);
                }
            }
        }

        /// <summary>
        /// Previews a move by shifting the element's corners by the mouse delta in page units
        /// before mapping them to client pixels, so the outline follows the cursor at any zoom.
        /// </summary>
        private void DrawMovingSelection(Graphics g) {
            StampElement element = mouseElement;
            Page page = viewerPage;

            if(element != null && viewerPage != null) {
                PointF[] points = element.GetElementEdges(page, viewerVars).ToPoints(); 

                SizeF diff = GetMouseDiff();
                Matrix diffTransformation = new Matrix();
                diffTransformation.Translate(diff.Width, diff.Height);

                diffTransformation.TransformPoints(points);

                PageToClientTransformation.TransformPoints(points);

                GdiPlus.DrawXORLines(g, points, true);
            }
        }

        /// <summary>
        /// Previews a resize as a one-axis scale that keeps the opposite edge fixed; nothing is
        /// written to the element until FinishResize.
        /// </summary>
        private void DrawResizeSelection(Graphics g) {
            StampElement element = mouseElement;
            Page page = viewerPage;

            if(element != null && viewerPage != null) {
                Edges edges = element.GetElementEdges(page, viewerVars);
                PointF[] points = edges.ToPoints(); 

                SizeF diff = GetMouseDiff();
                Matrix transformation = new Matrix();

                SizeF originalSize = edges.Size();
                switch(mouseAction.Side) {
                    case Side.Right:
                    {
                        // Scales about the left edge: with left 100, width 200 and a drag of 50,
                        // scaleX is 1.25, so x = 300 maps to 350 and x = 100 stays.
                        float newWidth = originalSize.Width + diff.Width;
                        float scaleX = newWidth/originalSize.Width;
                        float left = edges.Left();

                        transformation.Translate(-left, 0, MatrixOrder.Append);
                        transformation.Scale(scaleX, 1, MatrixOrder.Append);
                        transformation.Translate(left, 0, MatrixOrder.Append);
                        break;
                    }
                    case Side.Bottom:
                    {
                        float newHeight = originalSize.Height + diff.Height;
                        float scaleY = newHeight/originalSize.Height;
                        float top = edges.Top();

                        transformation.Translate(0, -top, MatrixOrder.Append);
                        transformation.Scale(1, scaleY, MatrixOrder.Append);
                        transformation.Translate(0, top, MatrixOrder.Append);
                        break;
                    }
                    case Side.Left:
                    {
                        // Dragging the left edge right shrinks the width, and the final shift by
                        // left + diff moves the left edge with the drag while the right edge
                        // stays. With left 100, width 200 and diff 50, scaleX is 0.75, x = 100
                        // maps to 150 and x = 300 stays at 300.
                        float newWidth = originalSize.Width - diff.Width;
                        float scaleX = newWidth/originalSize.Width;
                        float left = edges.Left();

                        transformation.Translate(-left, 0, MatrixOrder.Append);
                        transformation.Scale(scaleX, 1, MatrixOrder.Append);
                        transformation.Translate(left + diff.Width, 0, MatrixOrder.Append);
                        break;
                    }
                    case Side.Top:
                    {                        
                        // Same as Left on the vertical axis, so the bottom edge stays put.
                        float newHeight = originalSize.Height - diff.Height;
                        float scaleY = newHeight/originalSize.Height;
                        float top = edges.Top();

                        transformation.Translate(0, -top, MatrixOrder.Append);
                        transformation.Scale(1, scaleY, MatrixOrder.Append);
                        transformation.Translate(0, top + diff.Height, MatrixOrder.Append);
                        break;
                    }
                }

                transformation.TransformPoints(points);
                PageToClientTransformation.TransformPoints(points);
                GdiPlus.DrawXORLines(g, points, true);
            }
        }

        /// <summary>
        /// Writes the resize into the element's Width or Height in its SizeType unit, converting
        /// the page-unit delta with PointsToSize against the size before the change.
        /// </summary>
        private void FinishResize() {
            StampElement element = mouseElement;
            Page page = viewerPage;

            if(element != null && viewerPage != null) {
                Edges edges = element.GetElementEdges(page, viewerVars);

                SizeF pageDiff = GetMouseDiff();

                SizeF originalSize = edges.Size();
                switch(mouseAction.Side) {
                    case Side.Right:
                        element.Width += PointsToSize(element.SizeType, page.Width, edges.Size().Width, pageDiff.Width);
                        break;
                    case Side.Bottom:
                        element.Height += PointsToSize(element.SizeType, page.Height, edges.Size().Height, pageDiff.Height);
                        break;
                    case Side.Left:
                        // The left edge moves with the drag, so the width changes by the negated
                        // delta; the position is then shifted by the delta to keep the right edge
                        // in place.
                        element.Width += PointsToSize(element.SizeType, page.Width, edges.Size().Width, -pageDiff.Width);
                        // Edges are measured again after the size change because
                        // DocumentToPosition needs the new element size for right/bottom and
                        // centered anchors.
                        Edges newEdges = element.GetElementEdges(page, viewerVars);                        
                        originalSize = newEdges.Size();
                        element.HorizontalPosition.Value = DocumentToPosition(element.HorizontalPosition, (float) page.Width, pageDiff.Width, originalSize.Width);
                        break;
                    case Side.Top:                        
                        // Same as the Left case on the vertical axis, keeping the bottom edge in
                        // place.
                        element.Height += PointsToSize(element.SizeType, page.Height, edges.Size().Height, -pageDiff.Height);

                        newEdges = element.GetElementEdges(page, viewerVars);                        
                        originalSize = newEdges.Size();
                        element.VerticalPosition.Value = DocumentToPosition(element.VerticalPosition, (float) page.Height, pageDiff.Height, originalSize.Height);
                        break;
                }
            }
        }

        /// <summary>
        /// Converts a document-space length into the element's size unit. For example, a delta of
        /// 30 on a 600-wide page is 5 (percent) for PageRelative. With an element size of 200 it is
        /// 15 for ContentRelative. FitToWidth and FitToHeight are percentages of the page as well.
        /// </summary>
        private static float PointsToSize(SizeType type, double pageSize, float elementSize, float value) {
            switch(type) {
                case SizeType.Absolute:
                    return value;
                case SizeType.PageRelative:
                case SizeType.FitToWidth:
                case SizeType.FitToHeight:
                    return (float) (value * 100.0f / pageSize);
                case SizeType.ContentRelative:
                    return value * 100.0f / elementSize;
                default:
                    throw new ArgumentException("Unknown SizeType");
            }
        }

        /// <summary>
        /// Previews a rotation by the angle swept from mouseStart to mouseCurrent around the
        /// element's center. The page-space corners are turned about the center of the box given by
        /// Left, Top and Size.
        /// </summary>
        private void DrawRotatingSelection(Graphics g) {
            StampElement element = mouseElement;
            Page page = viewerPage;
            
            if(element != null && viewerPage != null) {
                Edges edges = element.GetElementEdges(page, viewerVars);

                PointF center = edges.Center();
                float rotation = Rotation(center, ClientToPage(mouseStart), ClientToPage(mouseCurrent));

                Matrix transformation = new Matrix();

                SizeF originalSize = edges.Size();
                PointF originalCenter = new PointF(originalSize.Width / 2.0f + edges.Left(), originalSize.Height / 2.0f + edges.Top());

                transformation.Translate(-originalCenter.X, -originalCenter.Y, MatrixOrder.Append);
                transformation.Rotate(rotation, MatrixOrder.Append);
                transformation.Translate(originalCenter.X, originalCenter.Y, MatrixOrder.Append);

                PointF[] points = edges.ToPoints();
                transformation.TransformPoints(points);

                PageToClientTransformation.TransformPoints(points);

                GdiPlus.DrawXORLines(g, points, true);
            }
        }

        /// <summary>
        /// Angle from p1 to p2 as seen from center, in degrees. It is the difference of two angles
        /// in [0, 360), so it lies in (-360, 360), and NormalizeRotation folds it later. For
        /// example, going from 350 to 10 gives -340, which added to a rotation of 0 normalizes to
        /// 20.
        /// </summary>
        private static float Rotation(PointF center, PointF p1, PointF p2) {
            p1 = Normalize(Subtract(p1, center));
            p2 = Normalize(Subtract(p2, center));

            float degrees1 = Degrees(p1);
            float degrees2 = Degrees(p2);

            return degrees2 - degrees1;
        }

        /// <summary>
        /// Angle of a unit vector in [0, 360), measured from the positive x axis toward positive y.
        /// The reference angle comes from acos when |x| &lt; |y| and from asin otherwise, so the
        /// inverse function always gets a value no larger than about 0.71, where it is well
        /// conditioned; the signs then pick the quadrant. (0.6, 0.8) gives 53.13, (-0.6, 0.8) gives
        /// 126.87 and (0.6, -0.8) gives 306.87.
        /// </summary>
        private static float Degrees(PointF p) {
            PointF abs = Abs(p);

            double radians;
            if(abs.X < abs.Y) {
                radians = Math.Acos(abs.X);
            }
            else {
                radians = Math.Asin(abs.Y);
            }

            float degrees = (float) RadiansToDegrees(radians);

            if(p.X >= 0) {
                if(p.Y >= 0) {
                    return degrees;
                }
                else {
                    return 360.0f - degrees;
                }
            }
            else {
                if(p.Y >= 0) {
                    return 180.0f - degrees;
                }
                else {
                    return degrees + 180.0f;
                }
            }
        }

        private static double RadiansToDegrees(double v) {
            return v * 180.0 / System.Math.PI;
        }

        /// <summary>
        /// Scales to unit length, as Degrees requires.
        /// </summary>
        private static PointF Normalize(PointF p) {
            double length = Math.Sqrt(p.X * p.X + p.Y * p.Y);

            return new PointF((float) (p.X / length), (float) (p.Y / length));
        }

        private static PointF Abs(PointF p) {
            return new PointF((float)Math.Abs(p.X), (float)Math.Abs(p.Y));
        }

        private static PointF Subtract(PointF p1, PointF p2) {
            return new PointF(p1.X - p2.X, p1.Y - p2.Y);
        }

        /// <summary>
        /// Folds into [0, 360] by whole turns: -30 becomes 330 and 400 becomes 40, while exactly
        /// 360 is left as is.
        /// </summary>
        private static float NormalizeRotation(float degrees) {
            while(degrees < 0) {
                degrees += 360;
            }

            while(degrees > 360) {
                degrees -= 360;
            }

            return degrees;
        }

        #endregion // Page element drawing

        #region Coordinate transformation with PDF Viewer

        /// <summary>
        /// Both points go through the viewer's client-to-document mapping, so any fixed offset
        /// cancels in the difference and the delta is in page units at any zoom.
        /// </summary>
        private SizeF GetMouseDiff() {
            PointF currentPageCoordinate = viewer.ClientToDocument(mouseCurrent);
            PointF startPageCoordinate = viewer.ClientToDocument(mouseStart);

            return new SizeF(currentPageCoordinate.X - startPageCoordinate.X, currentPageCoordinate.Y - startPageCoordinate.Y);
        }

        /// <summary>
        /// Maps page coordinates to client pixels. The offset of the first page rectangle is
        /// prepended, so it is applied to a point before the viewer's document-to-client mapping.
        /// </summary>
        private Matrix PageToClientTransformation {
            get {
                Matrix result = viewer.DocumentToClientTransformation;
                Rectangle pageRectangle = viewer.PageRectangles[0];
                result.Translate(pageRectangle.Left, pageRectangle.Top, MatrixOrder.Prepend);
                return result;
            } 
        }

        /// <summary>
        /// Inverse of PageToClientTransformation: the prepended multiply applies client-to-document
        /// first, then subtracts the page rectangle's offset.
        /// </summary>
        private Matrix ClientToPageTransformation {
            get {
                Matrix result = new Matrix();
                
                Rectangle pageRectangle = viewer.PageRectangles[0];
                result.Translate(-pageRectangle.Left, -pageRectangle.Top);

                result.Multiply(viewer.ClientToDocumentTransformation, MatrixOrder.Prepend);

                return result;
            } 
        }

        private PointF ClientToPage(PointF point) {
            PointF[] points = new PointF[] {point};

            ClientToPageTransformation.TransformPoints(points);
            return points[0];
        }

        private SizeF ClientToDocument(SizeF size) {
            PointF[] points = new PointF[] {new PointF(size.Width, size.Height)};

            viewer.ClientToDocumentTransformation.TransformPoints(points);

            return new SizeF(points[0].X, points[0].Y);
        }

        /// <summary>
        /// Turns the element's current position plus a page-unit delta into a new value in the
        /// position's own anchor and unit. Relative positions work in percent of the page, so a
        /// delta of 30 on a 600-unit page becomes 5. With an absolute position, page 600, element
        /// 100, a calculated 200 and a delta of 30, newValue is 230. LeftTop then returns 230,
        /// RightBottom 600 - 100 - 230 = 270, and Centered 460 - 500 = -40.
        /// </summary>
        private float DocumentToPosition(StampPosition position, float pageSize, float diffValue, float elementSize) {
            if(position.Relative) {
                diffValue = diffValue * 100.0f / pageSize;
                elementSize = elementSize * 100.0f / pageSize;
                pageSize = 100.0f;
            }

            float newValue = position.Calculate(pageSize, elementSize) + diffValue;
            switch(position.Anchor) {
                case GarbeNo.Stamp.Core.Anchor.LeftTop:
                    return newValue;
                case GarbeNo.Stamp.Core.Anchor.RightBottom:
                    return pageSize - elementSize - newValue;
                case GarbeNo.Stamp.Core.Anchor.Centered:
                    // Solves newValue = (pageSize - elementSize + v) / 2 for v, so a value of 0
                    // centers the element.
                    return newValue * 2 - (pageSize - elementSize);
                default:
                    return newValue;
            }
        }

        #endregion // Coordinate transformation with PDF Viewer

        #region Misc

        /// <summary>
        /// Builds the manifest resource name from the assembly's resource namespace and the given
        /// file name.
        /// </summary>
        private static Cursor LoadCursor(string name) {
            string resourceName = string.Format("GarbeNo.Stamp.Controls.Resources.{0}", name);
            Stream cursorStream = typeof(PageViewer).Assembly.GetManifestResourceStream(resourceName);
            return new Cursor(cursorStream);
        }

        #endregion // Misc

        /// <summary>
        /// Builds the viewer with a single-page, fit-width layout, hooks the paint and mouse
        /// handlers that drive stamp editing, and adopts its background colour. Callers invoke this
        /// only while viewer is null, so the handlers are hooked once. The document is assigned
        /// last, once the viewer is in the pane.
        /// </summary>
        private void CreateViewer() {
            viewer = new PagesViewer();
            viewer.CurrentPage = 0;
            viewer.CursorMode = CursorMode.PassThrough;
            viewer.DisplayMode = DisplayMode.FitHorizontally;
            viewer.Dock = DockStyle.Fill;
            viewer.Location = new Point(0, 0);
            viewer.MaxZoom = 64F;
            viewer.MinZoom = 0.125F;
            viewer.Name = "viewer";
            viewer.PageLayout = PageLayout.SinglePage;
            viewer.Size = new Size(400, 432);
            viewer.TabIndex = 0;
            viewer.Text = "pagesViewer1";
            viewer.ZoomFactor = 1F;

            viewer.PostPaint += viewer_PostPaint;
            viewer.MouseUp += viewer_MouseUp;
            viewer.MouseMove += viewer_MouseMove;
            viewer.MouseDown += viewer_MouseDown;

            BackColor = viewer.BackColor;
            viewerPane.Controls.Add(viewer);

            viewer.Document = readerDocument;
        }

        #endregion

        /// <summary>
        /// True only when every bit of flag is set: with flags Move | Resize, HasFlag(Rotate) is
        /// false.
        /// </summary>
        private bool HasFlag(ElementFlags flag) {
            return (flags & flag) == flag;
        }

        private void UpdateToolbar() {
            // Hides the edit-mode button when the control is read-only; the zoom buttons stay.
            tbbArrow.Visible = Editable;
        }

        /// <summary>
        /// Without an opened document there is no viewer yet, and the buttons do nothing.
        /// </summary>
        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
            if(ReferenceEquals(viewer, null)) {
                return;
            }
            if(ReferenceEquals(e.Button, tbbArrow)) {
                viewer.CursorMode = CursorMode.PassThrough;
            }
            else if(ReferenceEquals(e.Button, tbbZoomIn)) {
                viewer.CursorMode = CursorMode.ZoomIn;
            }
            else if(ReferenceEquals(e.Button, tbbZoomOut)) {
                viewer.CursorMode = CursorMode.ZoomOut;
            }
            else if(ReferenceEquals(e.Button, tbbZoom)) {
                viewer.CursorMode = CursorMode.ZoomSelect;
            }
            else if(ReferenceEquals(e.Button, tbbZoomFit)) {
                // Fit restores the fit-width display mode set in CreateViewer rather than changing
                // the cursor mode.
                viewer.DisplayMode = DisplayMode.FitHorizontally;
            }
        }
    }
}
