/*
 * Exercises the effect scripts inside the example level that the constructor loads: barrels,
 * stars, missiles, particles gated by the player's distance, fog, foot sparkles, falling-object
 * sounds and the sky dome mesh. Each test builds its objects with TestScene's helpers, then
 * advances the host by frames or seconds and checks which clones exist, what was played or drawn,
 * and the menu's extraScore field.
 */
using UnityEngine;
using Xunit;
using static Program;

public class EffectTests : TestScene
{
	public EffectTests()
	{
		LoadExampleLevel();
	}

	static GameObject Effect(string name)
	{
		GameObject effect = Host.Prefab(name);
		return effect;
	}

	[Fact]
	public void AShotBarrelExplodesForABonusAndAGrabbedStarGivesOne()
	{
		GameObject barrel = Box("Barrel", new Vector3(0, 1.5f, 3), new Vector3(1, 2, 1), true);
		// The barrel stays inactive while the script is added, so that Effekt1 is already set when
		// the script's start-up runs as the object is switched on.
		barrel.SetActive(false);
		Add<BarelExplosion>(barrel).Effekt1 = Effect("Blast");
		barrel.SetActive(true);
		GameObject star = Box("Star", new Vector3(-6, 1, 0), new Vector3(1, 2, 1), true);
		Add<StarEffect>(star);
		Add<SM_MoveThisAdv>(star);
		// One frame with no shot must leave no blast clone.
		Host.Frame(1f / 30);
		Assert.False(GameObject.Find("Blast(Clone)"));

		// The shot blows up the barrel: the Blast clone appears, the barrel is destroyed and
		// extraScore becomes 500.
		Host.PressButton("Fire1");
		Host.Run(2);
		Assert.NotNull(GameObject.Find("Blast(Clone)"));
		Assert.False(barrel);
		Assert.Equal(500, Field(Menu, "extraScore"));

		// Standing on the star first shows the +200 label and then removes the star, so extraScore
		// reaches 500 + 200 = 700.
		Player.transform.position = new Vector3(-6, 1, 0);
		Host.Run(0.5f);
		Assert.Contains("<b>+200</b>", Labels());
		Host.Run(0.6f);
		Assert.False(star);
		Assert.Equal(700, Field(Menu, "extraScore"));
	}

	[Fact]
	public void AMissileExplodesOnATargetAndAMobileBuildDropsBarrelPhysics()
	{
		GameObject missile = new GameObject("Missile");
		missile.transform.position = new Vector3(-6, 1, 0);
		// Under a gravity of 9.81 the upward 4.905 peaks at 0.5 s and returns to y = 1 at 1 s, by
		// which time 5 units a second in z have carried it to z = 5, inside the target there; 1.2
		// seconds leaves time for the hit.
		Add<Rigidbody>(missile).velocity = new Vector3(0, 4.905f, 5);
		MissleExplosion explosion = Add<MissleExplosion>(missile);
		missile.GetComponent<BoxCollider>().isTrigger = true;
		explosion.ExplosionEffect = new[] { Effect("Boom") };
		explosion.explosionClip = new AudioClip { name = "boom" };
		Box("Target", new Vector3(-6, 1, 5), new Vector3(2, 2, 2), false).tag = "explosionTarget";
		Host.Run(1.2f);
		Assert.False(missile);
		Assert.NotNull(GameObject.Find("Boom(Clone)"));
		Assert.Contains("boom", Host.Sounds);

		GameObject barrel = new GameObject("MobileBarrel");
		Add<Rigidbody>(barrel);
		Add<Light>(barrel);
		Add<BarelExplosion>(barrel).Effekt1 = Effect("Blast");
		// After one frame the Rigidbody, the Light and the BarelExplosion must all be gone, as a
		// mobile build drops them.
		Add<DisableMobileRigidBody>(barrel);
		Host.Frame(1f / 30);
		Assert.Null(barrel.GetComponent<Rigidbody>());
		Assert.Null(barrel.GetComponent<Light>());
		Assert.Null(barrel.GetComponent<BarelExplosion>());
	}

	[Fact]
	public void ParticlesEmitOnlyWhileThePlayerIsNear()
	{
		// Worked distances from the player: the near object sits at z 25 and the far one at z 40.
		// With the player at z 0 neither emits (25 and 40); at z 10 only the far one emits (30
		// away), the near one still off at 15; at z 11 the near one comes on at 14; back at z 0
		// both go off.
		GameObject near = new GameObject("Near");
		near.transform.position = new Vector3(0, 1, 25);
		near.SetActive(false);
		ParticleSystem nearParticles = Add<ParticleSystem>(near);
		Add<ActivateParticleSystemOnPlayerAround>(near);
		near.SetActive(true);
		GameObject far = new GameObject("Far");
		far.transform.position = new Vector3(0, 1, 40);
		ParticleSystem farParticles = Add<ParticleSystem>(far);
		Add<ParticleSystemActivator>(far);
		Host.Run(0.6f);
		Assert.False(nearParticles.enableEmission);
		Assert.False(farParticles.enableEmission);

		Player.transform.position = new Vector3(0, 1, 10);
		Host.Run(0.6f);
		Assert.False(nearParticles.enableEmission);
		Assert.True(farParticles.enableEmission);
		Player.transform.position = new Vector3(0, 1, 11);
		Host.Run(0.6f);
		Assert.True(nearParticles.enableEmission);
		Player.transform.position = new Vector3(0, 1, 0);
		Host.Run(0.6f);
		Assert.False(nearParticles.enableEmission);
		Assert.False(farParticles.enableEmission);
	}

	[Fact]
	public void FogOnceEnabledTintsTheCameraAndThickens()
	{
		// The controller starts disabled and leaves fog density at 0; once enabled, ten seconds
		// must bring a solid colour camera background taken from the fog colour and a density
		// within 0.001 of the target.
		FogAnimationController fog = Add<FogAnimationController>(Camera.main.gameObject);
		fog.targetFogDensity = 0.05f;
		fog.FogColorToSet = new Color(0.5f, 0.5f, 0.5f, 1);
		Host.Run(1);
		Assert.False(fog.enabled);
		Assert.Equal(0, RenderSettings.fogDensity);
		fog.enabled = true;
		Host.Run(10);
		Assert.Equal(CameraClearFlags.SolidColor, Camera.main.clearFlags);
		Assert.Equal(0.5f, Camera.main.backgroundColor.r);
		Assert.InRange(RenderSettings.fogDensity, 0.05f, 0.051f);
	}

	[Fact]
	public void FootSparklesComeOnLandingAndOnTriggersDuringExtraSpeed()
	{
		// Jumping and landing spawns a Sparkles clone; it is then destroyed so that later checks
		// see only new ones.
		Host.Run(0.5f);
		Host.PressButton("Jump");
		Host.Run(1);
		Assert.NotNull(GameObject.Find("Sparkles(Clone)"));
		Destroy(GameObject.Find("Sparkles(Clone)"));
		Host.Frame(1f / 30);

		Box("Plain", new Vector3(0, 1, 3), new Vector3(1, 2, 1), true);
		// Entering a plain trigger without extra speed gives no sparkles; the player then steps
		// off so the next move into it counts as a fresh entry, this time with extra speed, which
		// does spawn them.
		Player.transform.position = new Vector3(0, 1, 3);
		Host.Run(0.2f);
		Assert.Null(GameObject.Find("Sparkles(Clone)"));
		Player.transform.position = new Vector3(0, 1, 0);
		Host.Run(0.2f);
		Player.GetComponent<ThirdPersonControllerAdvanced>().SetExtraSpeed(5);
		Player.transform.position = new Vector3(0, 1, 3);
		Host.Run(0.2f);
		Assert.NotNull(GameObject.Find("Sparkles(Clone)"));
	}

	static void Destroy(Object obj) { Object.Destroy(obj); }

	[Fact]
	public void AFallingObjectSoundsOnceOnItsTagAndTheSkyDomeTurnsInsideOut()
	{
		// The crate falls from y 3 onto the Floor-tagged box, and over two seconds the thud must
		// be played exactly once, however long it stays in contact.
		Box("Floor", new Vector3(-6, 0, 0), new Vector3(2, 1, 2), false).tag = "Floor";
		GameObject crate = Box("Crate", new Vector3(-6, 3, 0), new Vector3(1, 1, 1), false);
		Add<Rigidbody>(crate);
		FallingCollisionAudio audio = Add<FallingCollisionAudio>(crate);
		audio.PlayOnHitTag = "Floor";
		audio.SoundToPlayOnCollision = new AudioClip { name = "thud" };
		Host.Run(2);
		Assert.Single(Host.Sounds.FindAll(s => s == "thud"));

		GameObject dome = new GameObject("Dome");
		dome.SetActive(false);
		// One-element mesh to check the dome's inversion: the triangle's winding is reversed, the
		// u coordinate is mirrored (1 - 0.25 = 0.75) and the normal is flipped.
		Mesh mesh = new Mesh { triangles = new[] { 0, 1, 2 }, uv = new[] { new Vector2(0.25f, 1) }, normals = new[] { new Vector3(0, 1, 0) } };
		Add<MeshFilter>(dome).mesh = mesh;
		Add<QuickSkyDome>(dome);
		dome.SetActive(true);
		Host.Frame(1f / 30);
		Assert.Equal(new[] { 2, 1, 0 }, mesh.triangles);
		Assert.Equal(0.75f, mesh.uv[0].x);
		Assert.Equal(-1, mesh.normals[0].y);
	}
}
