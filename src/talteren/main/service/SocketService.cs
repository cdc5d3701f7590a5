using UnityEngine;
using System.Net;
using System;
using System.Text;
using System.Net.Sockets;
using strange.extensions.context.api;
using MsgPack;
using MsgPack.Serialization;

using talteren.main.events;
using talteren.main.interfaces;
namespace talteren.main.service
{
	/// <summary>
	/// TCP client for MessagePack messages framed by a 4-byte big-endian length. Receiving loops: a
	/// length read, then a body read.
	/// </summary>
	public class SocketService
	{
		
		private Socket _socket;

		// Bytes read so far into the length or body buffer that is being filled.
		private int _received;
		
		public SocketService ()
		{
			_socket = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		}

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher {get;set;}
		
		/// <summary>
		/// host must be a numeric IPv4 address, since IPAddress.Parse does no name lookup. The
		/// caller blocks up to 5000 ms for the connect, and the socket is closed on timeout.
		/// </summary>
		public void initSocket(string host, int port){  
			
			IPAddress ipaddress = IPAddress.Parse (host);      
			IPEndPoint endpoint = new IPEndPoint (ipaddress, port);           
			
			 IAsyncResult cnctSuc = _socket.BeginConnect (endpoint, new AsyncCallback(connectCallback),_socket);  
			bool success = cnctSuc.AsyncWaitHandle.WaitOne(5000,true);
			if(!success){
				Closed();  
				Debug.Log("connect Time Out");
			}
			
		}        
		/// <summary>
		/// Starts the receive loop once the connect succeeds; a failed or closed connect ends here.
		/// </summary>
		private void connectCallback(IAsyncResult asyncConnect){   
			try {
				// The socket travels as the state object, since Closed may have nulled _socket.
				((Socket)asyncConnect.AsyncState).EndConnect(asyncConnect);
			} catch (Exception e){
				Debug.Log("Failed to clientSocket server." + e);
				return;
			}
			Debug.Log ("socket connectSuccess");
			ReceiveSorket ();
		} 
		/// <summary>
		/// 粘包拆包
		/// </summary>
		/// <param name="bytes">Bytes.</param>
		private void SplitPackage(byte[] bytes, int index){  
			// Each received body is dispatched whole as one message. Empty bodies are dropped.
			if (bytes.Length > 0) {
				dispatcher.Dispatch(AppEvent.SERVER_MSGPACK_RECIVE, bytes);
			}
		}  
		/// <summary>
		/// 解析帧长度
		/// </summary>
		private void ReceiveSorket() {  
			Debug.Log("ReceiveSorket");
			if (!_socket.Connected){  
				Debug.Log("Failed to clientSocket server.");
				_socket.Close();  
			}
			try {
				// 解析消息长度的缓冲区  
				byte[] frameLengthBytes = new byte[4];  
				// Reads the 4 length bytes first. The buffer travels as the state object so the
				// callback can get it back.
				_socket.BeginReceive(frameLengthBytes, 0, frameLengthBytes.Length, SocketFlags.None, new AsyncCallback(OnReceiveFrameLengthComplete), frameLengthBytes);  
			} catch (Exception e){  
				Debug.Log("Failed to clientSocket error." + e);
				_socket.Close();  
			}  
		}
		/// <summary>
		/// 大小端：不同的CPU有不同的字节序类型，这些字节序是指整数在内存中保存的顺序，这个叫做主机序。
		/// 最常见的有两种，Little endian和Big endian
		/// * Little endian：就是低位字节排放在内存的低端，高位字节排放在内存的高端。
		/// * Big endian：就是高位字节排放在内存的低端，低位字节排放在内存的高端。
		/// 你平时咋见的网络通信数据包里的地址信息都是Big endian的字节序，这就叫做网络字节序。而且BSD Socket API的一些变种函数，比如inet_ntonl(),inet_ntohl(),inet_pton(),inet_ntop()等等，均是用来解决主机序列和网络序列之间相互转换问题的
		/// </summary>
		/// <param name="ar">Ar.</param>
		private void OnReceiveFrameLengthComplete(IAsyncResult ar){  
			// 获得消息长度的缓冲区  
			byte[] frameLengthBytes = ar.AsyncState as byte[];  
			if (!bufferFilled(ar, frameLengthBytes, new AsyncCallback(OnReceiveFrameLengthComplete))) {
				return;
			}
			// The length arrives big-endian and is reversed on little-endian CPUs, then read as all
			// 4 bytes. Example: 00 00 01 2C reversed is 2C 01 00 00, giving 300.
			if(BitConverter.IsLittleEndian){  
				// 收到的网络字节序(BitEndian)转为小端字节序  
				Array.Reverse(frameLengthBytes);  
			}  
			// 解析当前数据包的实际长度  
			int frameLength =BitConverter.ToInt32 (frameLengthBytes,0);  
			byte[] readBuffer = new byte[frameLength];  
			Debug.Log(">>>>"+frameLength);
			_socket.BeginReceive(readBuffer, 0, frameLength, SocketFlags.None, new AsyncCallback(OnReceiveDataComplete), readBuffer);  
			
		}  
		/// <summary>
		/// 拼装数据包
		/// </summary>
		/// <param name="ar">Ar.</param>
		private void OnReceiveDataComplete(IAsyncResult ar){  
			// Each body is handed on before the next length read starts, so messages are handled
			// in arrival order.
			byte[] contentBytes = ar.AsyncState as byte[]; 
			if (!bufferFilled(ar, contentBytes, new AsyncCallback(OnReceiveDataComplete))) {
				return;
			}
			if (contentBytes.Length > 0) {
			
				SplitPackage(contentBytes,0);
			}
			
			// 继续接收下一个消息包  
			ReceiveSorket();
		} 
		/// <summary>
		/// Ends a receive into buffer and, while it is not full, receives the rest into it. True once
		/// it is full. A closed connection (no bytes read) or a failed receive ends the loop.
		/// </summary>
		private bool bufferFilled(IAsyncResult ar, byte[] buffer, AsyncCallback callback){
			try {
				int read = _socket.EndReceive (ar);
				if (read == 0 && buffer.Length > 0) {
					_socket.Close();
					return false;
				}
				_received += read;
				if (_received < buffer.Length) {
					_socket.BeginReceive(buffer, _received, buffer.Length - _received, SocketFlags.None, callback, buffer);
					return false;
				}
			} catch (Exception e){
				Debug.Log("Failed to clientSocket error." + e);
				return false;
			}
			_received = 0;
			return true;
		}
		/// <summary>
		/// 发送
		/// </summary>
		/// <param name="str">String.</param>
		public void SendMessageStr(string str){
			// Sends raw UTF-8 with no length prefix, unlike SendMessage.
			byte[] bytes = Encoding.UTF8.GetBytes (str);  
			if (_socket == null) {
				return;
			}
			if (!_socket.Connected) {  
				_socket.Close();  
				return;  
			}  
			try {  
				IAsyncResult iAsyncResult = _socket.BeginSend(bytes, 0 , bytes.Length, SocketFlags.None, new AsyncCallback(sendCallback) ,_socket);  
			}  
			catch   {
				Debug.Log("send message error");
			}  
		}

		private void sendBytesToServer(byte[] byteArray){
			// 发送的数据包必须进行编码，否则服务端无法进行正确的数据包拆分。  
			// 数据包的编码 = 数据长度(4bytes, BitEndian) + 数据内容  
			
			// 数据部分的长度  
			uint frameLength = (uint)byteArray.Length;  
			// 数据部分的长度(4bytes, LittleEndian)  
			byte[] frameLengthBytes =BitConverter.GetBytes(frameLength);  
			// 转为大端字节序，发送网络数据包时，必须使用网络通信标准字节序  
			if(BitConverter.IsLittleEndian){  
				
				Array.Reverse(frameLengthBytes);  
			}  
			byte[] bytes = new byte[frameLengthBytes.Length + frameLength];  
			// 放入store开头4字节的长度信息  
			Array.Copy(frameLengthBytes, 0, bytes, 0, frameLengthBytes.Length);  
			// 放入Payload  
			Array.Copy(byteArray, 0, bytes, frameLengthBytes.Length, frameLength);  
			Debug.Log("<<<<["+bytes.Length+"]");
			IAsyncResult iAsyncResult = _socket.BeginSend(bytes, 0, bytes.Length, SocketFlags.None, new AsyncCallback(sendCallback) ,bytes);  
		}

		/// <summary>
		/// The payload is a two-item MessagePack array: [cmd in lower case, obj]. If not connected,
		/// the socket is closed and nothing is sent; after Closed nothing is sent either.
		/// </summary>
		public void SendMessage(string cmd, object obj=null){  
			if (_socket == null) {
				return;
			}
			if (!_socket.Connected) {  
				_socket.Close();  
				return;  
			}
			try {
				object[] data = { cmd.ToLower(), obj };
				MessagePackSerializer<object> serializer = MessagePackSerializer.Get<object>(); 
				byte[] bytes = serializer.PackSingleObject(data);
				sendBytesToServer(bytes);
			}  catch(Exception e) {
				Debug.Log("send message error: " + e);
			}  
		}
		private void sendCallback(IAsyncResult asyncSend){  
			Debug.Log ("send msg success");
		}  

		
		/// <summary>
		/// _socket is null afterwards and no new one is made, so this instance cannot connect
		/// again.
		/// </summary>
		public void Closed() {  
			if (_socket != null) {  
				if (_socket.Connected) {
					_socket.Shutdown(SocketShutdown.Both);  
				}
				_socket.Close();  
			}  
			_socket = null;
		}  
	}
}
