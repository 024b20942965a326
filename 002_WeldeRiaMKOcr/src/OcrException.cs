/*
 * Serializable exception that carries a message and, optionally, the exception that caused it.
 */
using System;

namespace WeldeRia.MK.Ocr {
	[Serializable]
	public class OcrException : Exception {
		public OcrException( string message ) : base( message ) {
		}

		public OcrException( string message, Exception innerException ) : base( message, innerException ) {
		}
	}
}
