using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace SqlServer.Tests
{
	/// <summary>Answers one TDS login on 127.0.0.1 with the given SQL Server error, as a server refusing the login would.</summary>
	internal sealed class FakeTdsServer : IDisposable
	{
		private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

		public FakeTdsServer(int errorNumber)
		{
			listener.Start();
			Task.Run(() => ServeAsync(errorNumber));
		}

		public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

		private async Task ServeAsync(int errorNumber)
		{
			using (TcpClient client = await listener.AcceptTcpClientAsync())
			using (NetworkStream stream = client.GetStream())
			{
				await ReadPacketAsync(stream); // PRELOGIN
				// VERSION 15.0, ENCRYPTION = not supported
				await WritePacketAsync(stream, new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0, 0, 0, 0, 2 });
				await ReadPacketAsync(stream); // LOGIN7
				var tokens = new MemoryStream();
				var writer = new BinaryWriter(tokens, Encoding.Unicode);
				byte[] message = Encoding.Unicode.GetBytes("refused");
				writer.Write((byte)0xAA);
				writer.Write((ushort)(4 + 1 + 1 + 2 + message.Length + 1 + 1 + 4));
				writer.Write(errorNumber);
				writer.Write((byte)1);
				writer.Write((byte)14);
				writer.Write((ushort)(message.Length / 2));
				writer.Write(message);
				writer.Write((byte)0);
				writer.Write((byte)0);
				writer.Write(1);
				writer.Write((byte)0xFD);
				writer.Write((ushort)2);
				writer.Write((ushort)0);
				writer.Write(0L);
				await WritePacketAsync(stream, tokens.ToArray());
				await ReadPacketAsync(stream);
			}
		}

		private static async Task ReadPacketAsync(Stream stream)
		{
			var header = new byte[8];
			await ReadExactlyAsync(stream, header);
			await ReadExactlyAsync(stream, new byte[((header[2] << 8) | header[3]) - 8]);
		}

		private static async Task ReadExactlyAsync(Stream stream, byte[] buffer)
		{
			for (int read = 0, n; read < buffer.Length; read += n)
			{
				if ((n = await stream.ReadAsync(buffer, read, buffer.Length - read)) == 0)
				{
					return;
				}
			}
		}

		private static Task WritePacketAsync(Stream stream, byte[] payload)
		{
			int length = payload.Length + 8;
			var packet = new byte[length];
			packet[0] = 0x04;
			packet[1] = 0x01;
			packet[2] = (byte)(length >> 8);
			packet[3] = (byte)length;
			payload.CopyTo(packet, 8);
			return stream.WriteAsync(packet, 0, length);
		}

		public void Dispose() => listener.Stop();
	}
}
