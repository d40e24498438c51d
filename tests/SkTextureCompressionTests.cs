/*
 * Checks that skTextureCompression writes nothing for a fresh instance of each listed type.
 * Reading that empty stream back for the same type still yields a new object of that type.
 */
using System;
using System.IO;
using skCollisionDetectors;
using Xunit;

public class SkTextureCompressionTests
{
	[Theory]
	[InlineData(typeof(LocalState))]
	[InlineData(typeof(CDNParser))]
	[InlineData(typeof(SocialIdentity))]
	[InlineData(typeof(SocialDeviceIdentity))]
	[InlineData(typeof(SocialTTIdentity))]
	[InlineData(typeof(SocialTTDeviceIdentity))]
	[InlineData(typeof(StarUp))]
	[InlineData(typeof(StarDown))]
	public void EachTypeIsAnEmptyMessageReadBackAsNewInstance(Type type)
	{
		var model = new skTextureCompression();
		object value = Activator.CreateInstance(type);
		var stream = new MemoryStream();

		model.Serialize(stream, value);
		Assert.Equal(0, stream.Length);
		stream.Position = 0;
		// The stream is rewound to its start and is still empty, so this read sees no input at
		// all.
		object read = model.Deserialize(stream, null, type);

		Assert.IsType(type, read);
		Assert.NotSame(value, read);
	}
}
