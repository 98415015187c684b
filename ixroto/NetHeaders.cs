using System.Collections.Generic;

namespace ixroto
{
    // Tipos de mensajes.	
	public enum NetHeaders : byte { connected, getList, List, disconnected, privateSend, addSpeed, name, start };

}
