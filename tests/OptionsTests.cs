/*
 * Checks option widgets and the settings they save in PlayerPrefs. Each test resets the harness,
 * seeds PlayerPrefs, builds objects with the components wired by Harness.add or Harness.make, and
 * steps one frame so they start. It then checks widget values, mixer levels in dB and the settings
 * applied to scene components. One static mixer is shared by every test and read back through
 * volume().
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Water;
using Xunit;
using static Xunit.Assert;

public class OptionsTests
{
	/// <summary>
	/// volume() always reads the "SfxVolume" parameter; both the SFX slider test and the music
	/// toggle test take their expected dB from it.
	/// </summary>
	static AudioMixer mixer = new AudioMixer();

	static float volume()
	{
		float db;
		// GetFloat returns false when the parameter cannot be read, so asserting it stops a
		// missing parameter from reading as 0 dB.
		True(mixer.GetFloat("SfxVolume", out db));
		return db;
	}

	// A saved volume returns on its slider and reaches the mixer in dB; changes are saved.
	[Fact]
	public void aSavedVolumeIsRestoredSentToTheMixerAndChangesAreSaved()
	{
		Harness.fresh();
		PlayerPrefs.SetFloat("SFX", 0.5f);
		SliderSetter s = Harness.add<SliderSetter>("Sfx", w =>
		{
			w.tog = w.GetComponent<Slider>();
			w.property = "SFX";
			w.text0 = w.GetComponent<Text>();
			w.GetComponent<AudioMixerChanger>().mixer = mixer;
		}, typeof(Slider), typeof(Text), typeof(AudioMixerChanger));
		Host.step(Match.FRAME);
		// A saved 0.5 is expected to show as "SFX:50 %" and to reach the mixer as -40 dB, matching
		// -80 + 0.5 * 80.
		Equal(new object[] { 0.5f, "SFX:50 %", -40f }, new object[] { s.tog.value, s.text0.text, volume() });
		s.tog.value = 0.257f;
		s.toggleProperty(s.tog);
		// 0.257 is expected to show as 25 % rather than 26 %, so the percentage is cut down, not
		// rounded.
		Equal(new object[] { 0.257f, "SFX:25 %" }, new object[] { PlayerPrefs.GetFloat("SFX", 0), s.text0.text });
		// -80 + 0.257 * 80 = -59.44 dB, compared to three decimal places.
		Equal(-80f + 0.257f * 80f, volume(), 3);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void togglesAndDropdownsShowSavedOrDefaultValuesAndSave(bool saved)
	{
		Harness.fresh();
		if (saved)
		{
			PlayerPrefs.SetInt("MUSIC", 1);
			PlayerPrefs.SetInt("TERRAIN", 0);
		}
		OptionToggle toggle = Harness.add<OptionToggle>("Music", w =>
		{
			w.tog = w.GetComponent<Toggle>();
			w.property = "MUSIC";
			w.defaultValue = 0;
			w.GetComponent<AudioMixerChanger>().mixer = mixer;
		}, typeof(Toggle), typeof(AudioMixerChanger));
		OptionDropToggle drop = Harness.add<OptionDropToggle>("Terrain", w => w.property = "TERRAIN", typeof(Dropdown));
		Host.step(Match.FRAME);
		// With nothing saved, the toggle falls back to defaultValue 0 (off, -80 dB) and the
		// dropdown to 2. With values saved, MUSIC 1 shows on at 0 dB and TERRAIN shows 0.
		Equal(new object[] { saved, saved ? 0f : -80f, saved ? 0 : 2 }, new object[] { toggle.tog.isOn, volume(), drop.m_drop.value });
		toggle.tog.isOn = !saved;
		toggle.toggleProperty(toggle.tog);
		drop.m_drop.value = 1;
		drop.toggleProperty(drop.m_drop);
		// GetInt's fallback of 9 makes an unsaved key fail the check instead of passing as 0.
		Equal(new object[] { saved ? 0 : 1, saved ? -80f : 0f, 1 }, new object[] { PlayerPrefs.GetInt("MUSIC", 9), volume(), PlayerPrefs.GetInt("TERRAIN", 9) });
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void savedQualitySettingsApplyWhenTheirObjectsStart(bool saved)
	{
		Harness.fresh();
		foreach (string key in saved ? new[] { "SHAHDOWS", "BLOOM", "TERRAIN" } : new string[0])
		{
			PlayerPrefs.SetInt(key, 0);
		}
		PlayerPrefs.SetInt("BLEED", 1);
		// BLEED is always 1. WATER 1 is expected to give Medium quality and 2 High.
		PlayerPrefs.SetInt("WATER", saved ? 1 : 2);
		GameObject go = Harness.make("World", null, null, typeof(Light), typeof(LightDisabler), typeof(BleedBehavior), typeof(BloomOptimized),
			typeof(ScriptDisabler), typeof(Terrain), typeof(TerrainDetailQuality), typeof(WaterBase), typeof(WaterSetter));
		Host.step(Match.FRAME);
		// Saved zeros are expected to turn off shadows, remove the bloom component and cut terrain
		// detail distance from 150 to 15. The bleed component stays because BLEED is 1.
		Equal(new object[] { saved ? LightShadows.None : LightShadows.Soft, !saved, true, saved ? 15f : 150f, saved ? WaterQuality.Medium : WaterQuality.High },
			new object[] { go.GetComponent<Light>().shadows, go.GetComponent<BloomOptimized>() != null, go.GetComponent<BleedBehavior>() != null,
				go.GetComponent<Terrain>().detailObjectDistance, go.GetComponent<WaterBase>().waterQuality });
	}

	[Fact]
	public void thePauseOverlayFreezesTheCampaignWithDepthOfField()
	{
		Harness.race(0);
		PUNRaceManager.SINGLE_PLAYER_CAMPAIGN = true;
		DepthOfField dof = Camera.main.GetComponent<DepthOfField>();
		GameObject overlay = new GameObject("Pause", typeof(DepthOfFieldOnEnable));
		// Creating the overlay in the campaign is expected to freeze time and turn on depth of
		// field; deactivating it undoes both.
		True(Time.timeScale == 0 && dof.enabled);
		overlay.SetActive(false);
		True(Time.timeScale == 1 && !dof.enabled);
		PlayerPrefs.SetInt("DOF", 0);
		new GameObject("Pause", typeof(DepthOfFieldOnEnable));
		// With the DOF preference at 0, a new overlay is expected to leave depth of field off.
		False(dof.enabled);
	}
}
