// Stand-in of the Unity engine (no Unity on this machine): Texture2D (keeps the image bytes; size from a PNG header).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		internal byte[] data;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// The bytes the texture was loaded from (no encoder here).
		public byte[] EncodeToPNG()
		{
			return data ?? new byte[0];
		}

		public bool LoadImage(byte[] data)
		{
			this.data = data;
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return data != null && data.Length > 0;
		}
	}
}
