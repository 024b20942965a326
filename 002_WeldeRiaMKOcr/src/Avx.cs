// ReSharper disable InconsistentNaming

namespace WeldeRia.MK.Ocr {
	public static class Avx {
		public static bool HasAvxSupport() {
			try {
				// Get a mask representing the set of features enabled by the OS.
				ulong mask = NativeMethods.GetEnabledXStateFeatures();

				// Test if the AVX mask is set or not
				return (mask & 4) != 0;
			} catch {
				// ignored
			}
			return false;
		}
	}
}
