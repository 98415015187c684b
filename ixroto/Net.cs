using System;
using System.Diagnostics;
using System.Net;

namespace ixroto {
	public static class Net {
		public static string NetLogWrite( byte[] buffer, bool isReading, System.Net.IPEndPoint remoteEndPoint,
			System.Net.IPEndPoint localEndPoint, StackFrame stackFrame ) {
			string bufferStr = Arrays.convertToString( buffer );
			// A frame without debug symbols has no file name: it is written empty.
			string fileName = stackFrame.GetFileName() ?? "";
			// Keeps only the text after the last backslash. With no backslash, LastIndexOf returns
			// -1 and the whole name is kept.
			fileName = fileName.Substring( fileName.LastIndexOf( "\\" ) + 1 );
			string appName = AppDomain.CurrentDomain.FriendlyName;
			int fileLineNumber = stackFrame.GetFileLineNumber();
			return string.Format( "F:{6} {7}:{8}  {2}:{3} {5} {0}:{1} msg:{4}", remoteEndPoint.Address.ToString(),
								remoteEndPoint.Port.ToString(), localEndPoint.Address.ToString(), localEndPoint.Port.ToString(), bufferStr, ( isReading ) ? "<=" : "=>", appName, fileName, fileLineNumber );
		}
	}
}
