/*
 * Serializable exception with no message; only its type carries meaning.
 */
using System;

namespace WeldeRia.MK.Ocr {
	[Serializable]
	public class ExternalRecognitionRequiredException : Exception {
		public ExternalRecognitionRequiredException() {
		}
	}
}
