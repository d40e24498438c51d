/*
 * Holds one blocking TCP connection with flushed text writes and line-based reads. Call init to
 * store host and port, then reset to connect; until a reset succeeds, and after closeSocket,
 * writes do nothing and reads return an empty string.
 */
using System;
using System.IO;
using System.Net.Sockets;

using UnityEngine;

public class SBSocket {

	public bool socketReady = false;

	private TcpClient _socket = null;
	private NetworkStream _stream = null;
	private StreamWriter _writer = null;
	private StreamReader _reader = null;

	private string _hostURL;
	private int    _port;

	public SBSocket(){
	}

	public void init(string hostURL, int port){
		_hostURL = hostURL;
		_port = port;
	}

	public void reset()
	{
		try
		{
			// If connecting throws, the error is only logged and socketReady keeps its previous
			// value.
			_socket = new TcpClient(_hostURL, _port);
			// Timeouts are in milliseconds: a line that arrives in several packets, or a write
			// larger than one send buffer, has five seconds to go through.
			_socket.SendTimeout = 5000;
			_socket.ReceiveTimeout = 5000;
			_stream = _socket.GetStream();
			_writer = new StreamWriter(_stream);
			_reader = new StreamReader(_stream);
			socketReady = true;

		}
		catch(Exception e)
		{
			Debug.Log("Socket error: " + e);
		}
	}

	public void writeData(string data){

		if(!socketReady){
			return;
		}
		_writer.Write(data);
		// Flush sends the buffered text immediately instead of leaving it in the writer.
		_writer.Flush();

	}

	public string readData(){

		if(!socketReady){
			return string.Empty;
		}

		// Checking DataAvailable first makes an idle socket return the empty string at once rather
		// than block.
		if(_stream.DataAvailable){
			return _reader.ReadLine();
		}
		return string.Empty;

	}

	public void closeSocket()
	{
		if(!socketReady){
			return;
		}

		_writer.Close();
		_reader.Close();
		_socket.Close();
		socketReady = false;
	}
}
