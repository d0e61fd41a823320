using System.Security.Cryptography;

namespace ICSharpCode.SharpZipLib.Encryption
{
	internal partial class ZipAESStream : CryptoStream
	{
		/// <summary>
		/// Read is routed through TransformRead rather than the base CryptoStream read path.
		/// </summary>
		public override int Read(byte[] outBuffer, int offset, int count)
		{
			return TransformRead(outBuffer, offset, count);
		}

		/// <summary>
		/// Write likewise goes through TransformWrite, so writes never reach the base CryptoStream
		/// write directly.
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
			TransformWrite(buffer, offset, count);
		}
	}
}
