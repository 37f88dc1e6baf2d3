/*
 * Checks menu scenes, level and secret data, saved progress and settings, the music player that
 * lasts across scenes, tutorial texts and short-lived effects. Most tests start a run through Menu
 * or Game.Level, change settings through SavingAndLoading, then start another run with keepPrefs
 * to see what reached the prefs file. Sound checks read the music player's private AudioSources by
 * reflection.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	// A new run of a menu scene with the music player the main menu keeps.
	static MusicPlayer Menu(string scene, bool keepPrefs = false)
	{
		// This uses the same prefs file as Game.Level, so values saved in one run are read in the
		// next, whichever helper starts it.
		System.Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Game.Prefs);
		if (!keepPrefs) File.Delete(Game.Prefs);
		Host.NewRun(scene);
		return Level1Scene.Music();
	}

	static AudioSource Source(MusicPlayer player, string name) => Game.Field<AudioSource>(player, name);

	[Fact]
	public void SecretIsRecordedWithSoundAndParticlesThenHidden()
	{
		Level1Scene s = Game.Level();
		// The first level's data lists secrets 1 and 2; the object built below carries number 2.
		Assert.Equal(new[] { 1, 2 }, s.levelStatus.currentLevelSecrets.ConvertAll(x => x.number));
		GameObject other = Game.Obj("Secret2", 30, 1);
		Level1Scene.Box<CircleCollider2D>(other, 1, 1);
		other.AddComponent<SecretController>().secretNumberInXML = 2;
		SecretRotate rotate = other.AddComponent<SecretRotate>();
		rotate.rotationTarget = other;
		rotate.Speed = 90;
		Host.Frame();
		// At Speed 90, one frame is enough to turn the secret away from zero around y.
		Assert.NotEqual(0, other.transform.eulerAngles.y);
		// A ground collider entering the trigger records nothing; only the player's collider
		// counts.
		Game.Trigger(other, s.ground);
		Assert.Empty(s.levelStatus.foundLevelSecrets);
		// Entering twice records the secret once, and the three effects are spawned once each,
		// since their product is 1 only when every count is 1.
		Game.Trigger(other, s.playerCollider);
		Game.Trigger(other, s.playerCollider);
		Assert.Equal("Old Map", Assert.Single(s.levelStatus.foundLevelSecrets).name);
		Assert.Equal(1, Game.Count("secretCollectedSound(Clone)") * Game.Count("secretCollectedParticles(Clone)") * Game.Count("myGoldenShower(Clone)"));
		Host.Frame();
		// A frame later the pickup has hidden itself and s.secret is active.
		Assert.False(other.activeSelf);
		Assert.True(s.secret.activeSelf);
	}

	[Fact]
	public void LevelStatusHoldsOnlyThePlayingScenesSecrets()
	{
		// Built by hand in Level2, so the loader and status read that scene's data.
		Host.NewRun("Level2");
		GameObject essentials = Game.Obj("Essentials", 0, 0);
		essentials.AddComponent<SecretLoader>();
		LevelStatus status = essentials.AddComponent<LevelStatus>();
		Host.Frame();
		// Three secrets load in all, but only the one belonging to Level2 is kept.
		Assert.Equal("Captain's Hat", Assert.Single(status.currentLevelSecrets).name);
		Assert.Equal(3, essentials.GetComponent<SecretLoader>().secretContainer.secrets.Count);
		// Resources.Load gives null for a name with no asset.
		Assert.Null(Resources.Load<TextAsset>("NoSuchData"));
	}

	[Fact]
	public void StoryMenuLoadsTheFirstLevelOrGoesBack()
	{
		MusicPlayer music = Menu("StoryMenu");
		GameObject menu = Game.Obj("StoryMenu", 0, 0);
		LevelLoader loader = menu.AddComponent<LevelLoader>();
		StartStoryMenuController story = menu.AddComponent<StartStoryMenuController>();
		Host.Frame();
		List<Level> levels = loader.levelContainer.levels;
		Assert.Equal(new[] { "Level1", "Level2" }, levels.ConvertAll(l => l.scene));
		Assert.Equal(new[] { 1, 2 }, levels.ConvertAll(l => l.number));
		Assert.Equal("Rum Beach", levels[0].name);
		Assert.Equal(2, levels[0].secrets);
		Assert.Equal("Level1Music", levels[0].music);
		Assert.Equal("MenuMusic", Source(music, "musicSource").clip.name);

		story.NextPressed();
		Assert.Equal("Level1", SceneManager.GetActiveScene().name);
		Assert.True(Source(music, "buttonSoundSource").isPlaying);
		// The button sound is stopped here so that isPlaying below proves BackPressed started it
		// again.
		Source(music, "buttonSoundSource").Stop();
		story.BackPressed();
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.True(Source(music, "buttonSoundSource").isPlaying);
	}

	[Fact]
	public void OptionsSlidersStartAtAndSaveTheVolumes()
	{
		Menu("Options");
		// Sets 0.3 and flushes it with PlayerPrefs.Save before the next run starts.
		new SavingAndLoading().SetMusicVolume(0.3f);
		PlayerPrefs.Save();
		MusicPlayer music = Menu("Options", keepPrefs: true);
		OptionsController options = Game.Obj("Options", 0, 0).AddComponent<OptionsController>();
		options.musicSlider = Game.Obj("MusicSlider", 0, 0);
		options.soundSlider = Game.Obj("SoundSlider", 0, 0);
		Slider musicSlider = options.musicSlider.AddComponent<Slider>(), soundSlider = options.soundSlider.AddComponent<Slider>();
		Host.Frame();
		// The music slider starts at the saved 0.3 and the sound slider at the default 1, and the
		// music source already plays at 0.3.
		Assert.Equal(0.3f, musicSlider.value);
		Assert.Equal(1, soundSlider.value);
		Assert.Equal(0.3f, Source(music, "musicSource").volume);

		musicSlider.value = 0.6f;
		// Nothing wires the sliders to the handlers here, so each change is followed by a direct
		// call.
		options.musicSliderValueChanged();
		soundSlider.value = 0.2f;
		options.soundSliderValueChanged();
		Assert.Equal(0.6f, Source(music, "musicSource").volume);
		Menu("Options", keepPrefs: true);
		// A fresh run reads 0.6 and 0.2 with no Save call in between, so the handlers store the
		// values themselves.
		Assert.Equal(new[] { 0.6f, 0.2f }, new[] { new SavingAndLoading().GetMusicVolume(), new SavingAndLoading().GetSoundVolume() });
	}

	[Fact]
	public void ProgressAndSettingsHaveDefaultsAndAreKeptAfterSave()
	{
		Menu("MainMenu");
		SavingAndLoading sl = new SavingAndLoading();
		// With no prefs file, flags read 0, unset totals and times read -1, volumes read 1, and
		// the keys are A, D, W, Space, W and S.
		Assert.Equal(new[] { 0, 0, -1 }, new[] { sl.GetLevelComplete(1), sl.GetSecretFound(1), sl.GetTotalSecrets() });
		Assert.Equal(new[] { -1f, -1f, 1f, 1f }, new[] { sl.GetBestTime(1), sl.GetTotalTime(), sl.GetMusicVolume(), sl.GetSoundVolume() });
		Assert.Equal(new[] { KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.Space, KeyCode.W, KeyCode.S },
			new[] { sl.GetMoveLeftKey(), sl.GetMoveRightKey(), sl.GetJumpKey(), sl.GetRopeJumpKey(), sl.GetRopeAscendKey(), sl.GetRopeDescendKey() });

		sl.SetLevelComplete(1);
		Menu("MainMenu", keepPrefs: true);
		// A set without SaveChanges is gone after a new run. The same sl object is reused, and its
		// reads follow the prefs of the current run.
		Assert.Equal(0, sl.GetLevelComplete(1));
		sl.SetLevelComplete(1);
		sl.SetSecretFound(2);
		sl.SetBestTime(1, 61.5f);
		sl.SetTotalTime(99.25f);
		sl.SetTotalSecrets(3);
		// Only two keys are given; MoveRight keeps its default D, as checked below.
		sl.SaveKeybinds(new Dictionary<string, KeyCode> { { "MoveLeft", KeyCode.LeftArrow }, { "RopeJump", KeyCode.E } });
		sl.SaveChanges();
		Menu("MainMenu", keepPrefs: true);
		// GetSecretFound(1) stays 0 because only secret 2 was set, and GetBestTime(2) stays -1.
		Assert.Equal(new[] { 1, 1, 0, 3 }, new[] { sl.GetLevelComplete(1), sl.GetSecretFound(2), sl.GetSecretFound(1), sl.GetTotalSecrets() });
		Assert.Equal(new[] { 61.5f, -1f, 99.25f }, new[] { sl.GetBestTime(1), sl.GetBestTime(2), sl.GetTotalTime() });
		Assert.Equal(new[] { KeyCode.LeftArrow, KeyCode.E, KeyCode.D }, new[] { sl.GetMoveLeftKey(), sl.GetRopeJumpKey(), sl.GetMoveRightKey() });
	}

	[Fact]
	public void OneMusicPlayerSurvivesSceneLoadsAndPlaysWhatItIsAsked()
	{
		MusicPlayer music = Menu("MainMenu");
		Host.Frame();
		AudioSource source = Source(music, "musicSource");
		MusicPlayer.PlayMenuMusic();
		Assert.Equal("MenuMusic", source.clip.name);
		Application.LoadLevel("Level1");
		MusicPlayer second = Level1Scene.Music();
		Host.Frame();
		// Level1 brings its own MusicPlayer. After a frame the first one is alive and the new one
		// is destroyed, since a destroyed Unity object tests false.
		Assert.True(music);
		Assert.False(second);
		// With the clip cleared in the level scene, PlayMenuMusic is expected to leave it empty.
		source.clip = null;
		MusicPlayer.PlayMenuMusic();
		Assert.Null(source.clip);

		// Each call below starts from the clip the previous one left, so their order fixes which
		// name each assert expects.
		MusicPlayer.ChangeLevelMusic("Level1Music");
		Assert.Equal("Level1Music", source.clip.name);
		MusicPlayer.PlayMenuMusic();
		Assert.Equal("MenuMusic", source.clip.name);
		MusicPlayer.PlayGameMusic();
		Assert.Equal("Level2Music", source.clip.name);
		MusicPlayer.StopGameMusic();
		Assert.False(source.isPlaying);
		MusicPlayer.PlayMenuMusic();
		Assert.Equal("MenuMusic", source.clip.name);
		Assert.True(source.isPlaying);

		SavingAndLoading sl = new SavingAndLoading();
		sl.SetMusicVolume(0.4f);
		sl.SetSoundVolume(0.5f);
		MusicPlayer.UpdateVolume();
		Assert.Equal(0.4f, source.volume);
		MusicPlayer.PlayButtonSound();
		Assert.True(Source(music, "buttonSoundSource").isPlaying);
		Assert.Equal(0.5f, Source(music, "buttonSoundSource").volume);
		AudioSource sfx = Game.Audio(Game.Obj("Sfx", 0, 0));
		sfx.volume = 0.8f;
		sfx.gameObject.AddComponent<SoundVolumeUpdater>();
		// These frames let SoundVolumeUpdater scale the source's own 0.8 by the saved sound
		// volume: 0.8 × 0.5 = 0.4.
		for (int i = 0; i < 5; i++)
			Host.Frame();
		Assert.Equal(0.4f, sfx.volume, 4);
		sl.SetSoundVolume(0.25f);
		Host.Frame();
		// The result is 0.8 × 0.25 = 0.2, not 0.4 × 0.25 = 0.1, so the updater scales the starting
		// volume rather than the current one.
		Assert.Equal(0.2f, sfx.volume, 4);
	}

	[Fact]
	public void TutorialTextsNameTheBoundKeysAndSlideInNearThePlayer()
	{
		Game.Level();
		// A first run saves two keys, and the second run, which keeps its prefs, builds the texts
		// from them.
		new SavingAndLoading().SaveKeybinds(new Dictionary<string, KeyCode> { { "Jump", KeyCode.Space }, { "RopeDescend", KeyCode.X } });
		PlayerPrefs.Save();
		Level1Scene s = Game.Level(keepPrefs: true);
		TextMesh jump = Game.Obj("JumpText", 0, 0).AddComponent<TextMesh>(), move = Game.Obj("MoveText", 0, 0).AddComponent<TextMesh>();
		TextMesh ropeJump = Game.Obj("RopeJumpText", 0, 0).AddComponent<TextMesh>(), rope = Game.Obj("RopeText", 0, 0).AddComponent<TextMesh>();
		jump.gameObject.AddComponent<JumpText>();
		move.gameObject.AddComponent<MovementText>();
		ropeJump.gameObject.AddComponent<RopeJumpText>();
		rope.gameObject.AddComponent<RopeText>();
		GameObject sign = Game.Obj("Sign", 0, 0);
		sign.AddComponent<MeshRenderer>();
		TextMesh signText = sign.AddComponent<TextMesh>();
		TextMovement movement = sign.AddComponent<TextMovement>();
		movement.start = Game.Obj("SignStart", 5, 5).transform;
		movement.end = Game.Obj("SignEnd", 5, 3).transform;
		Host.Seconds(2);
		// Jump shows the saved Space and move shows the defaults A and D. The rope text pairs the
		// default ascend key W with the saved descend key X.
		Assert.Equal("Press Space to jump", jump.text);
		Assert.Equal("Press A and D to move", move.text);
		Assert.Equal("Press Space to jump\nwhile swinging on rope", ropeJump.text);
		Assert.EndsWith("W and X to reel", rope.text);
		// With the player near the sign, it slides toward the end point at y 3 and fades in.
		Assert.InRange(sign.transform.position.y, 3, 3.5f);
		Assert.True(signText.color.a > 0.6f);

		// Sent far from the sign, which then slides back toward the start at y 5 and fades out.
		s.player.transform.position = new Vector3(-50, 1.2f, 0);
		Host.Seconds(2);
		Assert.InRange(sign.transform.position.y, 4.5f, 5);
		Assert.True(signText.color.a < 0.4f);
	}

	[Fact]
	public void EffectsAppearWhereAskedAndCleanThemselvesUp()
	{
		Level1Scene s = Game.Level();
		Host.Seconds(1.1f);
		s.effects.GetComponent<SoundEffectController>().PlayHookSound(new Vector2(3, 4));
		s.effects.GetComponent<ParticleEffectsController>().ShowPlayerDamagedParticles(new Vector2(5, 6));
		Host.Frame();
		GameObject sound = GameObject.Find("hookSound(Clone)"), particles = GameObject.Find("playerDamagedParticles(Clone)");
		// The Vector2 positions are placed with z 0.
		Assert.Equal(new Vector3(3, 4, 0), sound.transform.position);
		Assert.True(sound.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(new Vector3(5, 6, 0), particles.transform.position);
		SpriteRenderer splash = GameObject.Find("Essentials/Menus/InGameCanvas/DamageSplash").GetComponent<SpriteRenderer>();
		DamageSplash damageSplash = splash.GetComponent<DamageSplash>();
		Assert.True(damageSplash.lerpNow);
		Assert.True(splash.color.a > 0);
		// Waiting just past lerpDuration lets the damage splash fade to fully clear black.
		Host.Seconds(damageSplash.lerpDuration + 0.05f);
		Assert.False(damageSplash.lerpNow);
		Assert.Equal(new Color(0, 0, 0, 0), splash.color);
		Host.Seconds(0.5f);
		// Half a second later the sound clone is gone but the particles are not; another half
		// second removes the particles too.
		Assert.False(sound);
		Assert.True(particles);
		Host.Seconds(0.5f);
		Assert.False(particles);

		FootParticle foot = Game.Obj("Foot", 0, 0).AddComponent<FootParticle>();
		foot.dust = Level1Scene.ParticlePrefab("Dust").GetComponent<ParticleSystem>();
		foot.placeForDust = s.groundSensor.transform;
		foot.detectGround = s.groundSensor.GetComponent<DetectGround>();
		Host.Frame();
		// Dust spawns while the sensor is on the ground.
		foot.gameObject.SendMessage("launchDust", null);
		Assert.Equal(1, Game.Count("Dust(Clone)"));
		s.player.transform.position = new Vector3(0, 5, 0);
		Host.Frame(2);
		// Two frames after moving up into the air, no second dust spawns, so the count stays at
		// the first clone.
		foot.gameObject.SendMessage("launchDust", null);
		Assert.Equal(1, Game.Count("Dust(Clone)"));
	}
}
