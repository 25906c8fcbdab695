/*
 * Plays longer sequences in a loaded level: the first talk with Mermos and his recovery over later
 * waves, the artifact cutscene that opens the armory, and a scene-by-scene check that animated
 * effects change over frames. Walking uses ShopTests.Walk and waves are finished with
 * Fight.ClearWave, so timings and directions assume the level's starting position. A cutscene is
 * detected through GameStates.isCutScene before and after fixed waits, and by the hero not moving
 * while it runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests
{
	[Fact]
	public void MermosTalkAfterWave1RunsTheStoryAndHisShieldRisesOnTheFinalWave()
	{
		Abdu abdu = Play.Level();
		InGameUIManager ui = InGameUIManager.instance;
		// The _Cutoff value on Mermos' body tracks his recovery: 1 after wave 1, 0.5 after wave 2,
		// 0 after wave 3, and 0.4 once souls are collected in wave 4.
		Material body = Object.FindObjectOfType<MermosRegainingLife>().renderer.material;
		Play.Press(KeyCode.N);
		Fight.ClearWave();
		Assert.Equal(1, WaveManager.currentWaveNumber);
		Assert.True(ui.talkToMermosMessage.renderer.enabled);
		Assert.Equal(1f, body.GetFloat("_Cutoff"));
		Play.Press(KeyCode.N);
		Assert.True(GameStates.isBetweenWaves);
		// Walking straight up for 1.5 seconds brings the hero close enough for the shop message to
		// appear.
		ShopTests.Walk(0f, 1f, 1.5f);
		Assert.True(ui.shopMessage.gameObject.activeSelf);
		Play.Press(KeyCode.E);
		Assert.Equal(1, GameManager.cutSceneNumber);
		Assert.True(GameStates.isCutScene);
		Assert.False(ui.talkToMermosMessage.renderer.enabled);
		Assert.False(ui.initialActiveCanvas.gameObject.activeSelf);
		Vector3 at = abdu.transform.position;
		// Input during the cutscene must not move the hero, while the same walk after it must.
		ShopTests.Walk(1f, 0f, 0.5f);
		Assert.Equal(at, abdu.transform.position);
		// Four seconds is enough for the talk cutscene to end, after which GlyphsEnabled is stored
		// as 1.
		Play.Seconds(4f);
		Assert.False(GameStates.isCutScene);
		Assert.True(ui.initialActiveCanvas.gameObject.activeSelf);
		Assert.True(ui.nextWaveMessage.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("GlyphsEnabled"));
		ShopTests.Walk(1f, 0f, 0.5f);
		Assert.NotEqual(at, abdu.transform.position);
		Play.Press(KeyCode.N);
		Fight.ClearWave();
		Assert.Equal(0.5f, body.GetFloat("_Cutoff"));
		Play.Press(KeyCode.N);
		Fight.ClearWave();
		Assert.Equal(0f, body.GetFloat("_Cutoff"));
		Mermos mermos = Object.FindObjectOfType<Mermos>();
		// The shield stays off through wave 3 and turns on when wave 4 starts.
		Assert.False(mermos.shield.gameObject.activeSelf);
		Play.Press(KeyCode.N);
		Assert.Equal(4, WaveManager.currentWaveNumber);
		Assert.True(mermos.shield.gameObject.activeSelf);
		// Collecting 6 souls in wave 4 shows Mermos' health as 9, sets the shield to 40 percent
		// and _Cutoff to 0.4, all read two frames later.
		abdu.CollectSouls(6);
		Play.Frames(2);
		Assert.True(mermos.mermosHP.gameObject.activeSelf);
		Assert.Equal(40f, mermos.shield.shieldPercentage, 3);
		Assert.Equal("9", ShopTests.Shown("MermosHealth", mermos.mermosHP));
		Assert.Equal(0.4f, body.GetFloat("_Cutoff"), 3);
		Play.NoErrors();
	}

	[Fact]
	public void ArtifactCutsceneOpensTheArmoryWhoseShrineTakesItBackAndBecomesAShop()
	{
		Abdu abdu = Play.Level();
		// The armory zone and the objective shrine are captured before the cutscenes change them.
		ChamberZone armory = Object.FindObjectsOfType<ChamberZone>().First(c => c.chamberName == ChamberNames.Armory);
		OfferingShrine shrine = Object.FindObjectsOfType<OfferingShrine>().First(s => s.poi == POI.Objective);
		// Walking left for 1.5 seconds reaches the artifact; during its cutscene the letterbox is
		// 0.12 wide and the armory is still closed.
		ShopTests.Walk(-1f, 0f, 1.5f);
		Play.Press(KeyCode.E);
		Play.Seconds(1f);
		Assert.True(GameStates.isCutScene);
		Assert.Equal(0.12f, CameraSystem.overlay.letterBoxWidth, 3);
		Assert.False(armory.isAccessible);
		// Afterwards the armory is open and stored in PlayerPrefs, one ShortMummy enemy exists,
		// the trap animation plays, and the return message shows.
		Play.Seconds(2.5f);
		Assert.False(GameStates.isCutScene);
		Assert.True(armory.isAccessible);
		Assert.Equal(1, PlayerPrefs.GetInt("Armory"));
		Assert.IsType<ShortMummy>(LevelManager.agents.Single().agentBrain);
		Assert.True(Object.FindObjectOfType<TrapAnimationController>().GetComponentInChildren<Animation>().isPlaying);
		Assert.True(InGameUIManager.instance.returnTheArtifactMessage.renderer.enabled);
		Fight.ClearWave();
		Play.Seconds(3f);
		// Once the wave is cleared and 3 seconds have passed, walking right and then up reaches
		// the objective shrine.
		ShopTests.Walk(1f, 0f, 2.5f);
		ShopTests.Walk(0f, 1f, 5.4f);
		Play.Press(KeyCode.E);
		Play.Seconds(1f);
		Assert.True(GameStates.isCutScene);
		// A Unity object converts to false when it is null or destroyed, so the shrine's item must
		// be gone during the return cutscene.
		Assert.False(shrine.item);
		Play.Seconds(2.5f);
		Assert.False(GameStates.isCutScene);
		Assert.False(InGameUIManager.instance.returnTheArtifactMessage.renderer.enabled);
		// With the artifact returned, E at the same shrine opens the Shop canvas.
		Play.Press(KeyCode.E);
		Play.Seconds(1f);
		Assert.Equal("Shop", UIManager.instance.activeUICanvas.name);
		Play.NoErrors();
	}

	/// <summary>
	/// Returns the first component of type T, or the first with the given name when one is passed;
	/// First throws if none matches.
	/// </summary>
	static T Find<T>(string name = null) where T : Component => Object.FindObjectsOfType<T>().First(c => name == null || c.name == name);

	/// <summary>
	/// Alpha of the material's _TintColor, which is the value the alpha and tint animators change.
	/// </summary>
	static float Alpha(Component c) => c.renderer.material.GetColor("_TintColor").a;

	[Fact]
	public void VisualEffectsDriveWhatTheyAreOnOverFrames()
	{
		Play.Scene(0);
		Play.Seconds(0.5f);
		// Each animated value is read after a short wait and must lie inside a band rather than at
		// a fixed end, which shows it is moving.
		Assert.InRange(Alpha(Find<AlphaAnimation>()), 0.3f, 0.7f);
		Play.Scene(1);
		Transform sun = Find<Rotater>().transform, title = Find<SinWaveScript>().transform;
		Quaternion turn = sun.rotation;
		float y = title.position.y;
		Play.Seconds(1f);
		Assert.NotEqual(turn, sun.rotation);
		Assert.NotEqual(y, title.position.y);
		// One step down and two Returns, two seconds apart, must end with a URL recorded in
		// Engine.lastURL.
		Play.Hold("Vertical", -1f, 0.1f);
		Play.Press(KeyCode.Return);
		Play.Seconds(2f);
		Play.Press(KeyCode.Return);
		Assert.Contains("indiedb", Engine.lastURL);
		Play.Scene(2);
		Play.Seconds(0.5f);
		Assert.InRange(Alpha(Find<TintAnimator>()), 0.3f, 0.8f);
		Play.Scene(4);
		Play.Seconds(1f);
		Assert.InRange(Find<AlphaCutoutAnimation>().renderer.material.GetFloat("_Cutoff"), 0.3f, 0.7f);

		Play.Level();
		Transform relic = Find<Rotater>("Relic").transform;
		turn = relic.rotation;
		y = relic.position.y;
		Light fire = Find<LightScaler>().GetComponent<Light>();
		Material trail = Find<TrailRenderTextureManager>("MeleeTrail").renderer.sharedMaterial;
		Vector2 frame = trail.mainTextureOffset;
		Camera outline = Find<CameraShaderRender>().replaceCamera;
		// The outline camera must clear depth only, draw at depth 1 and sit at the main camera's
		// position.
		Assert.Equal((CameraClearFlags.Depth, 1f, Camera.main.transform.position), (outline.clearFlags, outline.depth, outline.transform.position));
		Play.Seconds(0.5f);
		Assert.NotEqual(turn, relic.rotation);
		Assert.NotEqual(y, relic.position.y);
		// Within 0.5 seconds the relic turns and bobs, the fire light stays between 1.3 and 1.8,
		// and the melee trail's texture offset moves while its scale is 0.5 by 0.5.
		Assert.InRange(fire.intensity, 1.3f, 1.8f);
		Assert.Equal(new Vector2(0.5f, 0.5f), trail.mainTextureScale);
		Assert.NotEqual(frame, trail.mainTextureOffset);
		Material line = Find<DashedLineRenderer>().renderer.material;
		// The dashed line starts with an x texture scale of 28, and holding K for 0.3 seconds must
		// bring it down to between 1 and 27.
		Assert.Equal(28f, line.mainTextureScale.x, 3);
		Engine.SetKey(KeyCode.K, true);
		Play.Seconds(0.3f);
		Assert.InRange(line.mainTextureScale.x, 1f, 27f);
		Engine.SetKey(KeyCode.K, false);
		Play.Frames(3);
		// Three frames after K is released, a TimedDetachParent under a Projectile must exist; 1.2
		// seconds later it is detached, and 0.5 seconds after that it is destroyed.
		TimedDetachParent shot = Object.FindObjectsOfType<TimedDetachParent>().First(t => t.transform.parent && t.transform.parent.GetComponent<Projectile>());
		Play.Seconds(1.2f);
		Assert.Null(shot.transform.parent);
		Play.Seconds(0.5f);
		Assert.False(shot);
		TrapAnimationController trap = Find<TrapAnimationController>();
		trap.gameObject.SendMessage("StartAnimateTrap");
		Animation spikes = trap.GetComponentInChildren<Animation>();
		// Sending StartAnimateTrap must start a_TrapSpikes at speed 4.
		Assert.Equal((true, 4f), (spikes.isPlaying, spikes["a_TrapSpikes"].speed));
		// A mummy is spawned 4 units ahead of the origin; its fire light starts off and must turn
		// on within 150 frames.
		NPCController mummy = Object.Instantiate(WaveManager.instance.enemyReferences.mummy, new Vector3(0f, 0f, 4f), Quaternion.identity) as NPCController;
		Light breath = mummy.GetComponentInChildren<MummyFireEffect>().GetComponent<Light>();
		Play.Seconds(0.5f);
		Assert.InRange(Find<AlphaCutoutAnimation>().renderer.material.GetFloat("_Cutoff"), 0.3f, 0.7f);
		// The LookAtCamera object must face along the camera's forward direction to within 0.1
		// degrees.
		Assert.InRange(Vector3.Angle(Camera.main.transform.forward, Find<LookAtCamera>().transform.forward), 0f, 0.1f);
		Assert.False(breath.enabled);
		for (int i = 0; i < 150 && !breath.enabled; i++) Play.Frames(1);
		Assert.True(breath.enabled);
		Play.NoErrors();
	}
}
