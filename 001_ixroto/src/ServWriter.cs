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
			// Length - 1 leaves out the one byte reserved at the front by the constructor.
			this.Write(this.Length - 1);
			return (this.BaseStream as MemoryStream).ToArray();
		}
	}
}
