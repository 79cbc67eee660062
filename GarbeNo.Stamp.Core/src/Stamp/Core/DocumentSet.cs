/*
 * Caches documents keyed by DocumentInfo, giving each a fixed index on first request and holding
 * it only through a weak reference so it can be garbage collected. The indexer loads on a miss;
 * later hits go through DocumentRef, which reloads with the same info and index once the target
 * has been collected. A null load is remembered, so that entry keeps returning null until Remove
 * drops it.
 */
using System.Collections.Generic;
using TallComponents.PDF.ReaderControls;

namespace GarbeNo.Stamp.Core {
    internal class DocumentSet {
        private readonly IDocumentLoader loader;
        private readonly Dictionary<DocumentInfo, DocumentRef> documents;

        internal DocumentSet(IDocumentLoader loader) {
            this.loader = loader;
            documents = new Dictionary<DocumentInfo, DocumentRef>();
        }

        public Document this[DocumentInfo info] {
            get {
                DocumentRef docRef;
                if (documents.TryGetValue(info, out docRef)) {
                    return docRef.GetDocument(loader);
                }
                // The index is the entry count before insertion, so the first three distinct
                // requests get 0, 1 and 2.
                int index = documents.Count;
                Document document = loader.Load(info, index);
                docRef = new DocumentRef(index, document, info);
                documents[info] = docRef;
                return document;
            }
        }

        public void Remove(DocumentInfo docInfo) {
            documents.Remove(docInfo);
        }

        private class DocumentRef {
            private readonly DocumentInfo info;
            private readonly System.WeakReference document;
            private bool error;
            private readonly int index;

            public DocumentRef(int index, Document document, DocumentInfo info) {
                this.index = index;
                this.info = info;
                if (document == null) {
                    error = true;
                    this.document = null;
                } else {
                    this.document = new System.WeakReference(document);
                    error = false;
                }
            }

            public Document GetDocument(IDocumentLoader loader) {
                // After any failed load, no further load is tried.
                if (error) return null;
                Document doc = (Document)document.Target;
                if (doc != null) return doc;
                doc = loader.Load(info, index);
                if (doc == null) {
                    error = true;
                } else {
                    // The same weak reference is kept, so the document can be collected and
                    // reloaded again.
                    document.Target = doc;
                }
                return doc;
            }
        }
    }
}
