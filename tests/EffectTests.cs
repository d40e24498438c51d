/*
 * Tests for visual effect components, built on bare GameObjects with no game booted. The
 * constructor resets the host; each test then adds components, advances simulated time with
 * RunSeconds or RunFrame, and checks transforms, material tint, animation state and particle
 * emission. The tests cover floating text, the harvest notify button, FXManager's dropped effects
 * and ZLayerManager's lookup by name.
 */
using UnityEngine;
using Xunit;

public class EffectTests
{
	public EffectTests()
	{
		Host.Reset();
	}

	[Fact]
	public void FloatingTextRisesWobblesFadesAndDestroysItself()
	{
		var go = new GameObject("FloatingText");
		go.AddComponent<MeshRenderer>();
		go.AddComponent<FloatingText>();
		Material material = go.GetComponent<Renderer>().material;

		// One second in, the text must have risen above 0.4, moved off x = 0, and still have a
		// fully clear tint.
		Host.RunSeconds(1f);
		Vector3 held = go.transform.position;
		Assert.True(held.y > 0.4f);
		Assert.NotEqual(0f, held.x);
		Assert.Equal(Color.clear, material.GetColor("_ColorTint"));

		// At 2.25 seconds the alpha must be strictly between 0.01 and 0.99, and the text must
		// still be rising.
		Host.RunSeconds(1.25f);
		float alpha = material.GetColor("_ColorTint").a;
		Assert.InRange(alpha, 0.01f, 0.99f);
		Assert.True(go.transform.position.y > held.y);

		Host.RunSeconds(1f);
		// Unity's overloaded == reports a destroyed object as null, so this checks that the text
		// destroyed itself by 3.25 seconds.
		Assert.True(go == null);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HarvestNotifyQueuesPopInThenPulseAndResetsWhenDisabled()
	{
		var go = new GameObject("btn_harvest_notify");
		// The object is kept inactive while the component is added, so that the later
		// SetActive(true) is the activation under test.
		go.SetActive(false);
		Animation animation = go.AddComponent<Animation>();
		go.AddComponent<btn_harvest_notify_play>();

		go.SetActive(true);
		Assert.True(animation.IsPlaying("btn_harvest_notify@popIn"));
		Assert.False(animation.IsPlaying("btn_harvest_notify@idlePulse"));
		// After 1.1 seconds the idle pulse must have taken over from the pop-in.
		Host.RunSeconds(1.1f);
		Assert.True(animation.IsPlaying("btn_harvest_notify@idlePulse"));

		animation.Play("btn_harvest_notify@popIn");
		Host.RunSeconds(0.5f);
		// Disabling the object in the middle of the pop-in must rewind that clip to time 0 and set
		// the scale to (0, 0, 1).
		go.SetActive(false);
		Assert.Equal(0f, animation["btn_harvest_notify@popIn"].time);
		Assert.Equal(new Vector3(0f, 0f, 1f), go.transform.localScale);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DroppedEffectIsTintedEmitsForItsTimeThenIsDestroyed()
	{
		var prefab = new GameObject("DustCloud");
		prefab.SetActive(false);
		var puff = prefab.AddComponent<ParticleSystem>();
		var sparks = new GameObject("Sparks").AddComponent<ParticleSystem>();
		sparks.transform.parent = prefab.transform;
		// Emission starts off on both systems so the test can watch the dropped effect switch it
		// on after its delay.
		foreach (ParticleSystem system in new[] { puff, sparks })
		{
			ParticleSystem.EmissionModule emission = system.emission;
			emission.enabled = false;
		}
		var fx = new GameObject("FXManager").AddComponent<FXManager>();
		fx.fxList.Add(new FXEffectItem { name = "Bunny_Dust_Cloud", particleSystemPrefab = prefab, colorize = true, colorizeColor = Color.red });
		// A frame runs before the manager is reached through its singleton accessor below.
		Host.RunFrame();

		// The timing is traced below. Emission stays off at first, is on at 0.6 s, is off again at
		// 1.6 s while the object still exists, and by 2.6 s the object is destroyed.
		GameObject dust = MonoSingleton<FXManager>.instance.CreateDroppedEffect("Bunny_Dust_Cloud", 0.5f, 1f, 1f, new Vector3(1f, 2f, 3f), Quaternion.Euler(0f, 0f, 90f));
		ParticleSystem[] systems = dust.GetComponentsInChildren<ParticleSystem>();
		Assert.Equal(2, systems.Length);
		Assert.True(dust.transform.position == new Vector3(1f, 2f, 3f));
		Assert.True(dust.transform.rotation == Quaternion.Euler(0f, 0f, 90f));
		// Colorize must tint the start colour of the prefab's child system as well as the root
		// system.
		Assert.All(systems, s => Assert.Equal(Color.red, s.main.startColor.color));
		Assert.All(systems, s => Assert.False(s.emission.enabled));
		Host.RunSeconds(0.6f);
		Assert.All(systems, s => Assert.True(s.emission.enabled));
		Host.RunSeconds(1f);
		Assert.All(systems, s => Assert.False(s.emission.enabled));
		Assert.True(dust != null);
		Host.RunSeconds(1f);
		Assert.True(dust == null);

		// A name that is not in fxList gives null rather than an object.
		Assert.Null(fx.CreateDroppedEffect("Smoke", 0f, 1f, 1f, Vector3.zero, Quaternion.identity));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ZLayerIsFoundByNameFirstMatchFirst()
	{
		var zLayers = new GameObject("ZLayerManager").AddComponent<ZLayerManager>();
		var ground = new ZLayerItem { name = "Ground" };
		// The leading null entry checks that empty slots are skipped. The two "Ground" entries
		// check that the first match is returned.
		zLayers.layers = new[] { null, ground, new ZLayerItem { name = "Ground" } };

		Assert.Same(ground, ZLayerManager.instance.GetLayerWithName("Ground"));
		Assert.Null(ZLayerManager.instance.GetLayerWithName("Sky"));
		// With no layer array at all, the lookup gives null.
		zLayers.layers = null;
		Assert.Null(ZLayerManager.instance.GetLayerWithName("Ground"));
	}
}
