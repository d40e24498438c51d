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

		Host.RunSeconds(1f);
		Vector3 held = go.transform.position;
		Assert.True(held.y > 0.4f);
		Assert.NotEqual(0f, held.x);
		Assert.Equal(Color.clear, material.GetColor("_ColorTint"));

		Host.RunSeconds(1.25f);
		float alpha = material.GetColor("_ColorTint").a;
		Assert.InRange(alpha, 0.01f, 0.99f);
		Assert.True(go.transform.position.y > held.y);

		Host.RunSeconds(1f);
		Assert.True(go == null);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HarvestNotifyQueuesPopInThenPulseAndResetsWhenDisabled()
	{
		var go = new GameObject("btn_harvest_notify");
		go.SetActive(false);
		Animation animation = go.AddComponent<Animation>();
		go.AddComponent<btn_harvest_notify_play>();

		go.SetActive(true);
		Assert.True(animation.IsPlaying("btn_harvest_notify@popIn"));
		Assert.False(animation.IsPlaying("btn_harvest_notify@idlePulse"));
		Host.RunSeconds(1.1f);
		Assert.True(animation.IsPlaying("btn_harvest_notify@idlePulse"));

		animation.Play("btn_harvest_notify@popIn");
		Host.RunSeconds(0.5f);
		go.SetActive(false);
		Assert.Equal(0f, animation["btn_harvest_notify@popIn"].time);
		Assert.Equal(new Vector3(0f, 0f, 1f), go.transform.localScale);
		Assert.Empty(Host.exceptions);
	}
}
