using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The icon textures by name, loaded once and kept while in use. The art is not part of these
/// scripts: each texture is a blank one named after its id.
/// </summary>
public class TextureManager : MonoSingleton<TextureManager>
{
	private Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();
	private Dictionary<string, int> _users = new Dictionary<string, int>();

	public Texture2D GetTextureWithID(string inID)
	{
		Texture2D texture;
		if (!_textures.TryGetValue(inID, out texture))
		{
			texture = new Texture2D(64, 64);
			texture.name = inID;
			_textures[inID] = texture;
			_users[inID] = 0;
		}
		_users[inID]++;
		return texture;
	}

	public void UnloadTextureWithID(string inID)
	{
		int users;
		if (!_users.TryGetValue(inID, out users))
			return;
		if (users > 1)
		{
			_users[inID] = users - 1;
			return;
		}
		_users.Remove(inID);
		_textures.Remove(inID);
	}
}
