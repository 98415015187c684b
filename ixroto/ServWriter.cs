using System;
using System.IO;

namespace ixroto
{
	public class ServWriter : BinaryWriter
	{
		public ServWriter()
			: base(new MemoryStream())
		{
			this.Seek(1, SeekOrigin.Begin);
		}
		public Int32 Length
		{
			get
			{
				return (Int32)this.BaseStream.Length;
			}
		}
		public byte[] ToArray()
		{
			this.Seek(0, SeekOrigin.Begin);
			// The byte reserved at the front by the constructor takes the payload's length, Length - 1,
			// as the one-byte length that the Tcp Listener reads.
			this.Write((byte)(this.Length - 1));
			return (this.BaseStream as MemoryStream).ToArray();
		}
	}
}
