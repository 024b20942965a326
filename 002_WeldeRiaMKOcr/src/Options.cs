/*
 * Settings holder; Compress can be set only from inside this assembly.
 */
namespace WeldeRia.MK.Ocr {
	public class Options {
		public PageHandling PageHandling { get; set; }

		public bool AllowExternalRecognition { get; set; }

		public bool Diagnostics { get; set; }

		public bool Compress { get; internal set; }
	}
}
