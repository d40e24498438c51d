using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;


using UnityEngine;

/// <summary>
/// Lightweight asynchronous single-client TCP client
/// </summary>
public class AsyncTcpClient
{
	private IPAddress[] addresses;
	private int port;
	/// <summary>
	/// Only set by the hostname constructor; Connect blocks on it until the DNS callback has filled
	/// addresses.
	/// </summary>
	private WaitHandle addressesSet;
	private TcpClient tcpClient;
	private int failedConnectionCount;

	public Encoding Encoding { get; set; }

	
	public AsyncTcpClient(IPAddress address, int port) : this(new[] { address }, port)
	{
	}

	public AsyncTcpClient(string address, int port, string dataToSend) : this(address, port)
	{
		_dataToSend = dataToSend;
	}
	
	public AsyncTcpClient(IPAddress[] addresses, int port) : this(port)
	{
		this.addresses = addresses;
	}

	public AsyncTcpClient(string hostNameOrAddress, int port) : this(port)
	{
		addressesSet = new AutoResetEvent(false);

		Dns.BeginGetHostAddresses(hostNameOrAddress, GetHostAddressesCallback, null);
	}

	

	/// <summary>
	/// A negative port leaves tcpClient and Encoding unset, so any later Connect or Write call
	/// fails.
	/// </summary>
	private AsyncTcpClient(int port)
	{
		if (port < 0)
			return;

		this.port = port;

		tcpClient = new TcpClient();

		Encoding = Encoding.UTF8;
	}

		
	
	

	public void Connect()
	{
		// An AutoResetEvent releases one waiter, so a second Connect on the same instance would
		// block forever.
		if (addressesSet != null)
			addressesSet.WaitOne();

		Interlocked.Exchange(ref failedConnectionCount, 0);

		// The TcpClient tries each address in turn; one callback reports success or the final
		// failure.
		tcpClient.BeginConnect(addresses, port, ConnectCallback, null);
	}

	public void Write(string data)
	{
		Write(Encoding.GetBytes(data));
	}

	public void Write(byte[] bytes)
	{
		var stream = tcpClient.GetStream();

		stream.BeginWrite(bytes, 0, bytes.Length, WriteCallback, stream);
		Debug.Log("*** bytes.length=" + bytes.Length);
	}

	private void WriteCallback(IAsyncResult result)
	{
		tcpClient.GetStream().EndWrite(result);
		Debug.Log("***^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ end writer!");
	}

		

	
	private string _dataToSend;
	/// <summary>
	/// Runs on a thread-pool thread, so the Debug.Log calls and Write here are off Unity's main
	/// thread.
	/// </summary>
	private void ConnectCallback(IAsyncResult result)
	{
		try
		{
			tcpClient.EndConnect(result);
		}
		catch
		{
			// BeginConnect over the address array reports its final failure once, after every
			// address was tried, so nothing is sent.
			Interlocked.Increment(ref failedConnectionCount);
			Debug.Log("***^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ failed");

			return;
		}

		Debug.Log("***^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ SENDING!   " + _dataToSend);
		if (_dataToSend != null)
			Write(_dataToSend);
	}

	private void ReadCallback(IAsyncResult result)
	{
		NetworkStream stream;

		int read;

		try
		{
			stream = tcpClient.GetStream();
			read = stream.EndRead(result);
		}
		catch
		{
			return;
		}

		if (read == 0)
			return;

		// The buffer travels as the async state, so the same array is reused for every read.
		var buffer = result.AsyncState as byte[];

		var data = Encoding.GetString(buffer, 0, read);

		// Start a new read using the same callback, essentially looping until all the sent data is read.
		stream.BeginRead(buffer, 0, buffer.Length, ReadCallback, buffer);
	}


	private void GetHostAddressesCallback(IAsyncResult result)
	{
		// A name that does not resolve leaves addresses unset, so Connect fails instead of
		// waiting forever.
		try
		{
			addresses = Dns.EndGetHostAddresses(result);
		}
		catch
		{
		}

		((AutoResetEvent)addressesSet).Set();
	}
}
