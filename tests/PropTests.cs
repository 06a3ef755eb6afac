/*
 * Builds props beside the example level's player, which the constructor loads for each test, and
 * walks the player into them. Trigger makes a box of size 2 at x -6, y 1 and the given z. Visit
 * moves the player to that spot and runs a tenth of a second so enter and leave handling can run.
 * Trigger spots lie 5 apart in z while each box reaches only 1 from its centre, so each Visit
 * leaves the previous box. Animated gives an object one animation clip and one audio clip named
 * after it, so its sound can be found by name in Host.Sounds.
 */
using UnityEngine;
using Xunit;
using static Program;

public class PropTests : TestScene
{
	public PropTests()
	{
		LoadExampleLevel();
	}

	static void Visit(float z)
	{
		Player.transform.position = new Vector3(-6, 1, z);
		Host.Run(0.1f);
	}

	static GameObject Trigger(float z)
	{
		return Box("Trigger" + z, new Vector3(-6, 1, z), new Vector3(2, 2, 2), true);
	}

	static GameObject Animated(string name)
	{
		GameObject go = new GameObject(name);
		Add<Animation>(go).clip = new AnimationClip { name = name + "_clip" };
		Add<AudioSource>(go).clip = new AudioClip { name = name + "_sound" };
		return go;
	}

	[Fact]
	public void PlayerTriggersOpenDoorsShowAndDestroyObjectsDropPlatformsAndHitTheHead()
	{
		GameObject door = Trigger(0);
		Add<Animation>(door);
		Add<DoorOpener>(door);
		// Hidden starts active. The enabler is expected to deactivate it on the first frame and
		// reactivate it when the player enters.
		GameObject hidden = new GameObject("Hidden");
		Add<EnableDisabledGameObject>(Trigger(5)).GameObjectToActivate = hidden.transform;
		GameObject doomed = new GameObject("Doomed");
		DistroyObjectsOnPlayerTrigger destroyer = Add<DistroyObjectsOnPlayerTrigger>(Trigger(10));
		// The doomed object must survive the entry itself and be gone 0.5 seconds later.
		destroyer.Delay = 0.5f;
		destroyer.GameObjectsToDistroy = new[] { doomed.transform };
		// The platform sits at height 3 above z 15 with no rigidbody. Two seconds after the player
		// visits, it is expected to have gained one and fallen below 2.
		GameObject platform = Box("Platform", new Vector3(-6, 3, 15), new Vector3(2, 1, 2), false);
		Add<FallDownDelayed>(platform);
		// The trigger at z -10 is expected to play the player's pitty animation.
		Add<PittyActivator>(Trigger(-10));
		Host.Frame(1f / 30);
		Assert.False(hidden.activeSelf);

		Visit(0);
		Assert.True(door.GetComponent<Animation>().IsPlaying("anim_door_1_right_open"));
		Visit(5);
		Assert.True(hidden.activeSelf);
		Visit(10);
		Assert.True(doomed);
		Host.Run(0.5f);
		Assert.False(doomed);
		Visit(15);
		Assert.Null(platform.rigidbody);
		Host.Run(2);
		Assert.NotNull(platform.rigidbody);
		Assert.True(platform.transform.position.y < 2);
		Visit(-10);
		Assert.True(Player.GetComponent<Animation>().IsPlaying("pitty"));
	}

	[Fact]
	public void TriggersSwitchCollidersGravityEffectsAndAnimationsWhileThePlayerIsInside()
	{
		GameObject wall = Box("Wall", new Vector3(20, 0, 0), new Vector3(1, 1, 1), false);
		GameObject gate = Animated("Gate");
		// While the player is inside, the wall's collider is off and the gate plays open on first
		// entry. Moving on to z 5 turns the collider back on.
		TriggerColliderEnableDisable switcher = Add<TriggerColliderEnableDisable>(Trigger(0));
		switcher.ManipulateColliders = new[] { wall.transform };
		switcher.startAnimationOnFirstEnter = gate.transform;
		switcher.AnimationNameToStartOnFirstEnter = "open";

		// The gravity activator is given the container and is expected to reach the stone's
		// rigidbody beneath it. The stone stays at the origin with gravity off until entry and
		// then falls below 0.
		GameObject container = new GameObject("Container");
		GameObject stone = new GameObject("Stone");
		stone.transform.parent = container.transform;
		Rigidbody stoneBody = Add<Rigidbody>(stone);
		Add<UseGravityActivator>(Trigger(5)).rigidBodyListContainer = new[] { container.transform };

		GameObject particles = new GameObject("Particles");
		GameObject rock = new GameObject("Rock");
		Rigidbody rockBody = Add<Rigidbody>(rock);
		rockBody.useGravity = false;
		GameObject mill = Animated("Mill");
		mill.GetComponent<Animation>().AddClip(new AnimationClip(), "turn");
		// Inside this trigger, the particles turn on, the rock stops being kinematic and the turn
		// animation's speed goes from 0 to 1. On leaving, the particles and the rock switch back.
		Scene14FXActivatorTrigger fx = Add<Scene14FXActivatorTrigger>(Trigger(10));
		fx.ParticlesToActivate = new[] { particles.transform };
		fx.RigidBodiesToActivate = new[] { rock.transform };
		fx.AnimationsToActivate = new[] { mill.transform };
		fx.AnimationNamesToStartStop = new[] { "turn" };

		// The lever plays down on entry and up once the player has left.
		TriggerAnimationActivator lever = Add<TriggerAnimationActivator>(Trigger(15));
		Add<Animation>(lever.gameObject);
		lever.TriggerEnterAnimation = "down";
		lever.TriggerLeaveAnimation = "up";
		Host.Frame(1f / 30);
		Assert.False(stoneBody.useGravity);
		Assert.Equal(Vector3.zero, stoneBody.velocity);
		Assert.False(particles.activeSelf);
		Assert.True(rockBody.isKinematic);
		Assert.Equal(0, mill.GetComponent<Animation>()["turn"].speed);

		Visit(0);
		Assert.False(wall.GetComponent<Collider>().enabled);
		Assert.True(gate.GetComponent<Animation>().IsPlaying("open"));
		Assert.Equal(Vector3.zero, stone.transform.position);
		Visit(5);
		Assert.True(wall.GetComponent<Collider>().enabled);
		Assert.True(stoneBody.useGravity);
		Assert.True(stone.transform.position.y < 0);
		Visit(10);
		Assert.True(particles.activeSelf);
		Assert.False(rockBody.isKinematic);
		Assert.Equal(1, mill.GetComponent<Animation>()["turn"].speed);
		Visit(15);
		Assert.False(particles.activeSelf);
		Assert.True(rockBody.isKinematic);
		Assert.True(lever.animation.IsPlaying("down"));
		Visit(20);
		Assert.True(lever.animation.IsPlaying("up"));
	}

	[Fact]
	public void PlatformsSinkLaunchersFireWhileStoodOnAndTurretsTurnToThePlayer()
	{
		// Entering is expected to lower the trigger's own object below 0 and start the engine's
		// animation and its Engine_sound.
		GameObject engine = Animated("Engine");
		ActivateMovingObjects sinking = Add<ActivateMovingObjects>(Trigger(0));
		sinking.objectsToAnimate = new[] { engine.transform };

		GameObject launcher = new GameObject("Launcher");
		Add<FireRigidBodies>(launcher).RigidBodyPrefab = Host.Prefab("Boulder");
		// The button launches boulders only while the player stands on it. The object count taken
		// after leaving must not grow over the next second.
		ActivateMovingObjectsAndRBLaunchers button = Add<ActivateMovingObjectsAndRBLaunchers>(Box("Button", new Vector3(-6, 1, 10), new Vector3(2, 2, 2), true));
		button.RigidBodyLaunchersToActivate = new[] { launcher.transform };

		GameObject turret = new GameObject("Turret");
		turret.transform.position = new Vector3(-6, 1, 30);
		// The turret at z 30 is expected to face the player last placed at z 20, so its forward
		// points along -z.
		Add<iTweenRotateToPlayer>(turret);
		GameObject swinger = new GameObject("Swinger");
		// The swinger is expected to start between x 2.5 and 3 and to be near -3 after another 1.4
		// seconds.
		Add<LeftAndRight>(swinger);
		Host.Frame(1f / 30);
		Assert.InRange(swinger.transform.position.x, 2.5f, 3);
		Host.Run(1.4f);
		Assert.Equal(-3, swinger.transform.position.x, 0);

		Visit(0);
		Host.Run(2.5f);
		Assert.True(sinking.transform.position.y < 0);
		Assert.True(engine.GetComponent<Animation>().isPlaying);
		Assert.Contains("Engine_sound", Host.Sounds);

		Visit(10);
		Host.Run(1.2f);
		int boulders = GameObject.FindObjectsOfType(typeof(GameObject)).Length;
		Visit(20);
		Host.Run(1);
		Assert.Equal(boulders, GameObject.FindObjectsOfType(typeof(GameObject)).Length);
		Assert.NotNull(GameObject.Find("Boulder(Clone)"));
		Assert.Equal(-1, turret.transform.forward.z, 1);
	}

	[Fact]
	public void StartDoorsOpenAndAHillBoxThrowsItsRocksForFifteenSeconds()
	{
		GameObject left = Animated("Left"), right = Animated("Right");
		GameStartingController start = Add<GameStartingController>(Trigger(0));
		start.DoorLeftToAnimate = left.transform;
		start.DoorRightToAnimate = right.transform;

		GameObject wall = new GameObject("HillWall");
		// The rock is expected to start kinematic, be freed when the hill box is entered, and
		// become kinematic again after fifteen seconds.
		Rigidbody rock = Add<Rigidbody>(new GameObject("HillRock"));
		// Inactive until its fields are set, as a scene's objects are when they wake.
		GameObject hillTrigger = Trigger(5);
		hillTrigger.SetActive(false);
		HillBoxDistroy hill = Add<HillBoxDistroy>(hillTrigger);
		hill.objectsToDistroy = new[] { wall.transform };
		hill.RigidBodiesToActivate = new[] { rock };
		hillTrigger.SetActive(true);
		Host.Frame(1f / 30);
		Assert.True(rock.isKinematic);

		Visit(0);
		Assert.True(left.GetComponent<Animation>().isPlaying && right.GetComponent<Animation>().isPlaying);
		Assert.Contains("Left_sound", Host.Sounds);
		Visit(5);
		Assert.False(wall);
		Assert.False(rock.isKinematic);
		Host.Run(15.5f);
		Assert.True(rock.isKinematic);
	}

	[Fact]
	public void PathHelperLineLeadsToTheNearestHelperButNotToTheEndingBeforeAllKeys()
	{
		GameObject line = new GameObject("Line");
		LineRenderer lineRenderer = Add<LineRenderer>(line);
		Add<PathRenderer>(Player);
		// The ending helper at z 2 is the nearest, but it must be skipped while keys remain, so
		// the line runs to the helper at z 12 and not the one at 25.
		foreach (var helper in new[] { ("path_helper_ending", 2f), ("far", 25f), ("near", 12f) })
		{
			GameObject go = new GameObject(helper.Item1);
			go.tag = "PathFinderHelper";
			go.transform.position = new Vector3(0, 1, helper.Item2);
		}
		Host.Run(0.2f);
		// Point 1 is the chosen helper and point 0 follows the player.
		Assert.Equal(12, lineRenderer.GetPosition(1).z);
		Assert.Equal(Player.transform.position.z, lineRenderer.GetPosition(0).z);
	}
}
