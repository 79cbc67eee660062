using System;
using System.IO;

namespace GarbeNo.Stamp.Core {
	/// <summary>
	/// All the data to embed a document inside another document.
	/// </summary>
	public class EmbeddedData {
		private EmbeddingMethod method;
		private byte[] data;
		private string storedData = string.Empty;

		/// <summary>
		/// Create a new embedded data.
		/// </summary>
		public EmbeddedData() { }

		/// <summary>
		/// Create embedded data from the contents of a stream of bytes.
		/// </summary>
		/// <param name="stream">The stream from which to load data.</param>
		public EmbeddedData(Stream stream) {
			// Load encodes the bytes at once, so Data is ready to serialise right after
			// construction.
			Load(stream);
		}
		/// <summary>
		/// Create embedded data for some file.
		/// </summary>
		/// <param name="filePath">The path for the file on disk.</param>
		public EmbeddedData(string filePath) {
			// Read sharing lets the file be embedded while other readers have it open.
			using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read)) {
				Load(fileStream);
			}
		}

		/// <summary>
		/// Different encoding methods - currently just access to de whole document.
		/// </summary>
		public EmbeddingMethod Method {
			get { return method; }
			set
			{
			    if (method != value) {
			        method = value;
			        // Changing the method or the text drops the decoded bytes so DataStream
			        // decodes again from Data.
			        data = null;
			    }
			}
		}
		/// <summary>
		/// The actual embedded data in a string using the appropriate method.
		/// </summary>
		public string Data {
			get { return storedData; }
			set {
		        if (storedData != value) {
		            storedData = value;
		            data = null;
		        }
			}
		}
		/// <summary>
		/// Create a data stream that can be read instead of reading an actual file.
		/// </summary>
		internal Stream DataStream {
			get {
				Decode();
				// Each call returns a new stream over the same byte array, so callers should not
				// write to it.
				return new MemoryStream(data);
			}
		}

		private void Load(Stream stream) {
			if (stream is MemoryStream) {
				// A MemoryStream is copied whole from its start, ignoring its current position.
				Store(((MemoryStream) stream).ToArray());
				return;
			}
			MemoryStream buffer = new MemoryStream();
			byte[] chunk = new byte[4096];
			int read;
			while ((read = stream.Read(chunk, 0, chunk.Length)) > 0) {
				buffer.Write(chunk, 0, read);
			}
			Store(buffer.ToArray());
		}

		private void Store(byte[] data) {
			this.data = data;
			method = EmbeddingMethod.Stored;
			// Stored means plain base64 text of the bytes, which is what gets written into the
			// stamp definition.
			storedData = Convert.ToBase64String(data);
		}

		private void Decode() {
			if (data == null) {
				switch (method) {
					case EmbeddingMethod.Stored:
						data = Convert.FromBase64String(storedData);
						break;
					default:
						// Only Stored can be decoded; any other method throws when the data is
						// first read.
						throw new ArgumentException("Unknown method");
				}
			}
		}
	}
}
