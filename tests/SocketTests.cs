/*
 * Checks two socket clients against a TcpListener on the loopback address. AsyncTcpClient delivers
 * its text on Connect, and a host that cannot be resolved makes Connect fail. SBSocket writes a
 * line and returns an answer that arrives split over two packets.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class SocketTests
{
	[Fact]
	public void AsyncTcpClientDeliversItsText()
	{
		// Port 0 lets the system pick a free port, read back from LocalEndpoint.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Task<string> received = Task.Run(() =>
		{
			using (TcpClient peer = listener.AcceptTcpClient())
			using (var reader = new StreamReader(peer.GetStream()))
			{
				return reader.ReadLine();
			}
		});

		var client = new AsyncTcpClient("127.0.0.1", port, "hello garden\n");
		client.Connect();

		Assert.True(received.Wait(5000));
		Assert.Equal("hello garden", received.Result);
		listener.Stop();
	}

	[Fact]
	public void AsyncTcpClientConnectFailsOnAHostThatDoesNotResolve()
	{
		var client = new AsyncTcpClient("no-such-host.invalid", 1, "hello garden\n");

		// Wait wraps the failure of Connect in an AggregateException; a run past 10 seconds would
		// not throw and fails the test.
		Assert.Throws<AggregateException>(() => Task.Run(() => client.Connect()).Wait(10000));
	}

	[Fact]
	public void SBSocketWritesALineAndReadsTheAnswer()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Task server = Task.Run(() =>
		{
			using (TcpClient peer = listener.AcceptTcpClient())
			{
				var reader = new StreamReader(peer.GetStream());
				var writer = new StreamWriter(peer.GetStream()) { AutoFlush = true };
				string line = reader.ReadLine();
				writer.Write("answer to ");
				Thread.Sleep(100); // the rest of the line comes in a second packet
				writer.WriteLine(line);
				// The connection is held open a while so the client can read the answer before the
				// peer closes.
				Thread.Sleep(500);
			}
		});

		var socket = new SBSocket();
		socket.init("127.0.0.1", port);
		socket.reset();
		Assert.True(socket.socketReady);
		socket.writeData("ping\n");
		string answer = string.Empty;
		// Polls up to 200 times at 10 ms apart until readData returns something.
		for (int i = 0; i < 200 && answer == string.Empty; i++)
		{
			Thread.Sleep(10);
			answer = socket.readData();
		}
		socket.closeSocket();

		// The full line, without its newline, shows readData returned nothing for the first packet
		// and waited for the rest.
		Assert.Equal("answer to ping", answer);
		Assert.False(socket.socketReady);
		server.Wait(5000);
		listener.Stop();
	}
}
