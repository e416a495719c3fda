/*
 * Opens a TCP connection in its constructor. Work starts a background thread that polls the
 * stream, and SendMessage filters, trims and UTF-8 encodes text before writing it. The TcpClient
 * is static, so every Client shares one connection: a new Client overwrites it for all, and Close
 * on any instance closes it.
 */
using System.Collections.Generic;
using System.Net ;
using System.Net.Sockets ;
using System.Threading ;
using System.Text ;
using UnityEngine ;
using GameUtils;

public class Client : MonoBehaviour
{
	static TcpClient client ;
	
	public Client( int Port, string connectIp)
	{
		GameDebug.Log("init client") ;
		
		client = new TcpClient();
		
		// A failed connection is only logged. The client object stays set but unconnected, so
		// SendMessage returns without sending.
		try	{
			
			client.Connect(IPAddress.Parse( connectIp), Port) ;
		}
		catch (SocketException e) {
			GameDebug.Log( "TcpClient SocketException:" + e.Message) ;
		}
		catch (System.Exception e) {
			GameDebug.Log( "TcpClient Exception:" + e.Message) ;
		}

	}

	public void Work()
	{
		// 메시지를 메세지를 받는 스레드 시작
		Thread thread = new Thread( Reader ) ;
		thread.IsBackground = true ;
		thread.Start() ;

	}
	
	public void SendMessage( string message)
	{
		// A message that fails the filter shows a localized box and is dropped before any
		// connection check.
		if (!ProfanityFilter.validate (message)) {
			GameDebug.Log ("비속어 등장");
			string SysMsg = SmartLocalization.LanguageManager.Instance.GetTextValue ("code.486");
			MsgBox.show (SysMsg, "null");
			return ;
		}
		message = message.Trim () ;

		byte[] buf = Encoding.UTF8.GetBytes( message.ToCharArray()) ;
		if( client == null || !client.Connected) return ;
		client.GetStream().Write( buf, 0, buf.Length) ;
	}
	
	static void Reader()
	{
		// Runs on the worker thread until the connection is closed.
		while( client != null && client.Connected)
		{
			NetworkStream stream = client.GetStream() ;
			List<byte> lstBuf = new List<byte>() ;
			
			while( stream.DataAvailable)
			{
				int nRet = stream.ReadByte() ;
				if( nRet > -1)
				{
					lstBuf.Add( (byte)nRet) ;
				}

			}
			
			if( lstBuf.Count > 0)
			{
			}
		}
		
	}
	
	// Called by the owner at its destroy: a Client made with new gets no OnDestroy of its own.
	public void Close()
	{
		if( client != null)
		{
			client.Close() ;
		}
	}
	
	~Client()
	{
		if( client != null)
		{
			client.Close() ;
		}
	}
}
