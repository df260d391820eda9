// The game world of "GameLaunch": GameManager1's pools, lanes, ball, camera, water and scenery, and the platform, item
// and burst prefabs a run spawns. The GameLaunch builder calls BuildWorld right after adding GameManager1.
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// GameLaunch's builder depends on names made here: it finds "PlayerParent" and "Player"
		/// with GameObject.Find, and "Tail" and "SpeedLine" by name under the ball and the camera,
		/// so renaming any of them breaks that wiring.
		/// </summary>
		static partial void BuildWorld(GameManager1 gm)
		{
			// Scene values of the run (the ones GameManager1.IsRestart puts back) and the five lanes 1.7 apart.
			gm.StartZ = 160f;
			gm.EndZ = 0f;
			gm.DisappearZ = -15f;
			// 3.4 is two lane steps of 1.7.
			gm.TransformOffset1 = 3.4f;
			gm.TransformOffset2 = 1.7f;
			gm.easeup = Ease.OutCubic;
			gm.easedown = Ease.InCubic;

			// Pools, lanes, water and the old water all hang under this root; the ball, shadow,
			// camera and background stay at the scene root.
			Transform world = new GameObject("World").transform;
			gm.PanelPool = W.Node("PanelPool", world);
			gm.SkyRewardPool = W.Node("SkyRewardPool", world);
			gm.FinishiPool = W.Node("FinishPool", world);
			gm.FishPool = W.Node("FishPool", world);
			gm.ShipPool = W.Node("ShipPool", world);
			gm.BGPool = W.Node("BGPool", world);
			gm.FinalPlatformPool = W.Node("FinalPlatformPool", world);
			gm.TreasurePool = W.Node("TreasurePool", world);
			// Lanes holds single Start, End and Disappear transforms beside the indexed ones that
			// Lane makes (Start0 to Start4 and so on).
			Transform lanes = W.Node("Lanes", world);
			gm.StartTransform = W.Node("Start", lanes);
			gm.EndTransform = W.Node("End", lanes);
			gm.DisappearTransform = W.Node("Disappear", lanes);
			gm.StartTransformList = W.Lane("Start", lanes);
			gm.EndTransformList = W.Lane("End", lanes);
			gm.DisappearTransformList = W.Lane("Disappear", lanes);
			gm.BoxTransformList = W.Lane("Box", lanes);
			gm.water = W.Mesh("Water", world);
			gm.water_old = W.Mesh("WaterOld", world);

			// The ball: Movemanager moves "PlayerParent" sideways and "Player" follows it; the hops move "Player/Ball".
			new GameObject("PlayerParent");
			Transform ball = W.Node("Ball", new GameObject("Player").transform);
			gm.BallTransform = ball.gameObject;
			// Soccer sits 0.5 above Ball; the GameLaunch builder adds BallAvatar to it, so the
			// chosen ball model is made under Soccer.
			gm.SoccerTransform = W.Mesh("Soccer", ball);
			gm.SoccerTransform.transform.localPosition = new Vector3(0f, 0.5f, 0f);
			W.Node("Tail", ball);
			// The shadow is made at the scene root, not under the ball, so it does not inherit
			// Ball's movement.
			gm.playerShadow = W.Mesh("Shadow", null).transform;

			GameObject camera = new GameObject("Main Camera");
			// The MainCamera tag is what Camera.main looks for.
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			SmoothCamera2D smooth = camera.AddComponent<SmoothCamera2D>();
			smooth.target = ball;
			smooth.water = gm.water;
			smooth.water_old = gm.water_old;
			gm.GameCamera = camera.GetComponent<Camera>();
			W.Node("SpeedLine", camera.transform);
			GameObject push = new GameObject("SpeedUpPush");
			push.transform.SetParent(camera.transform, false);
			gm.SpeedUpPush = push.AddComponent<SpeedUpPush>();
			gm.SpeedUpPush.MainPush = W.Node("Push", push.transform).gameObject;
			// Lines and Glow are separate nodes because a GameObject can hold only one
			// ParticleSystem; both play once for one second.
			gm.SpeedUpPush.Push = new[] { W.Particles(W.Node("Lines", gm.SpeedUpPush.MainPush.transform).gameObject, 1f), W.Particles(W.Node("Glow", gm.SpeedUpPush.MainPush.transform).gameObject, 1f) };
			gm.SpeedUpPush.MainPush.SetActive(false);

			GameObject background = W.Mesh("Background", null);
			gm.gradientBackground = background.AddComponent<GradientBackground>();
			gm.gradientBackground.background = background.GetComponent<MeshRenderer>();
			gm.gradientBackground.sceneColor_0 = new[] { new Color(0.33f, 0.78f, 0.93f), new Color(0.98f, 0.62f, 0.55f), new Color(0.6f, 0.55f, 0.95f), new Color(0.45f, 0.85f, 0.6f) };

			// The floating hit texts: TextMeshProMove takes its children in turn.
			Transform texts = new GameObject("HitTexts").transform;
			// Alpha 0 keeps each text invisible until shown.
			for (int i = 0; i < 5; i++)
				W.Node("Text" + i, texts).gameObject.AddComponent<TextMeshPro>().alpha = 0f;
			gm.TextMeshPool = texts;
			gm.TextMeshProMove = texts.gameObject.AddComponent<TextMeshProMove>();

			// Prefabs. A platform: [0] Table with the Up/Down meshes, [1] PS for the landing bubble, [2] what lies on it.
			gm.BallPanel = W.Panel("Panel");
			gm.BallPanel1 = W.Panel("PanelBonus");
			gm.StartPanel = W.Panel("StartPanel");
			// The final platform has TableColor, not PanelColor, and no Table node or Down mesh:
			// Up is child 0, so PS is still child 1 as in a Panel.
			GameObject final = new GameObject("FinalPlatform");
			final.AddComponent<Platform>();
			final.AddComponent<TableColor>().Up = W.Mesh("Up", final.transform);
			W.Node("PS", final.transform);
			gm.FinalPlatform = W.Asset(final);
			gm.PSbai = W.Bubble("BubbleWhite");
			gm.PShei = W.Bubble("BubbleBlack");
			gm.Baidian = W.Asset(W.Mesh("Baidian", null));
			gm.Boune = W.Asset(W.Mesh("Boune", null));
			gm.Stage1 = W.Asset(W.Mesh("Stage1", null));
			gm.Stage2 = W.Asset(W.Mesh("Stage2", null));
			GameObject obstacle = W.Mesh("Obstacle", null);
			obstacle.AddComponent<SphereCollider>();
			gm.Obstacle = W.Asset(obstacle);
			GameObject box = W.Mesh("TreasureBox", null);
			box.AddComponent<BoxCollider>();
			gm.TreasureBox = W.Asset(box);
			// Diamonds and sky awards: the collider is the first child, the pooled root is its parent.
			gm.Diamond = W.Pickup("Diamond", null);
			gm.SkyDiamon = W.Pickup("SkyDiamond", SkyAwardType.SkyDiamond);
			gm.SkyBouns = W.Pickup("SkyBonus", SkyAwardType.SkyBouns);
			GameObject tmp = new GameObject("TextMeshBaidian");
			tmp.AddComponent<TextMeshPro>();
			gm.TextMeshBaidian = W.Asset(tmp);
			gm.FinishPoint = W.Asset(W.Mesh("FinishPoint", null));
			gm.FailBOX = W.Asset(W.Mesh("FailBox", null));
			gm.ship = W.Asset(W.Mesh("Ship", null));
			GameObject whale = new GameObject("Whale");
			whale.AddComponent<jiongyuanimation>().animator = W.Mesh("Model", whale.transform).AddComponent<Animator>();
			gm.Halobios_jingyu = W.Asset(whale);
			GameObject tile = W.Mesh("BGTile", null);
			tile.transform.localScale = new Vector3(20f, 1f, 60f);
			// BGPerFab holds one tile; BGPosition gets two spots mirrored at x -30 and 30.
			gm.BGPerFab = new[] { W.Asset(tile) };
			gm.BGPosition.Add(new Vector3(-30f, -14f, 60f));
			gm.BGPosition.Add(new Vector3(30f, -14f, 60f));
			// One-shot bursts, recycled by their ParticleSystemDestroyer when done.
			gm.BouneBomb = W.Burst("BouneBomb");
			gm.ObstacleBomb = W.Burst("ObstacleBomb");
			gm.BaidianBomb = W.Burst("BaidianBomb");
			gm.NotesParticles = W.Burst("NotesParticles");
			gm.CrakeParticles = W.Burst("CrakeParticles");
			gm.DiamondBomb = W.Burst("DiamondBomb");
			gm.TreasureBomb = W.Burst("TreasureBomb");
			gm.Stage1PS = W.Burst("Stage1PS");
			gm.Stage2PS = W.Burst("Stage2PS");
			gm.Halobios_jingyuPS = W.Burst("WhaleSplash");
			gm.Halobios_jingyu_upPS = W.Burst("WhaleSplashUp");
		}

		/// <summary>Small makers for the world's objects.</summary>
		static class W
		{
			/// <summary>
			/// SetParent with false keeps the new object's local position at zero under the parent;
			/// a null parent leaves it at the scene root.
			/// </summary>
			public static Transform Node(string name, Transform parent)
			{
				Transform t = new GameObject(name).transform;
				t.SetParent(parent, false);
				return t;
			}

			/// <summary>
			/// Every call makes its own Material, so no two meshes share one; shown false only
			/// disables the renderer, and the object stays active.
			/// </summary>
			public static GameObject Mesh(string name, Transform parent, bool shown = true)
			{
				GameObject go = Node(name, parent).gameObject;
				MeshRenderer renderer = go.AddComponent<MeshRenderer>();
				renderer.sharedMaterial = new Material((Shader)null);
				renderer.enabled = shown;
				return go;
			}

			public static GameObject Asset(GameObject go)
			{
				return EngineLoop.MarkAsset(go);
			}

			/// <summary>
			/// Always five transforms, named by the prefix and index, for example Box0 to Box4.
			/// </summary>
			public static Transform[] Lane(string name, Transform parent)
			{
				var lane = new Transform[5];
				for (int i = 0; i < 5; i++)
					lane[i] = Node(name + i, parent);
				return lane;
			}

			/// <summary>
			/// This sets the copy of the main module, which in Unity writes through to the system.
			/// </summary>
			public static ParticleSystem Particles(GameObject go, float duration)
			{
				ParticleSystem ps = go.AddComponent<ParticleSystem>();
				var main = ps.main;
				main.loop = false;
				main.duration = duration;
				return ps;
			}

			public static GameObject Burst(string name)
			{
				GameObject go = new GameObject(name);
				// Ps holds just the root's own system.
				go.AddComponent<ParticleSystemDestroyer>().Ps = new[] { Particles(go, 0.5f) };
				return Asset(go);
			}

			/// <summary>A platform or bubble: PanelColor with the Up mesh shown and the Down mesh hidden.</summary>
			static PanelColor Colored(GameObject go, Transform meshes)
			{
				PanelColor color = go.AddComponent<PanelColor>();
				color.Up = Mesh("Up", meshes);
				color.Down = Mesh("Down", meshes, false);
				return color;
			}

			/// <summary>
			/// The Table node is made before PS, since C# evaluates the receiver before the right
			/// side; this keeps Table at child 0 and PS at child 1.
			/// </summary>
			public static GameObject Panel(string name)
			{
				GameObject go = new GameObject(name);
				go.AddComponent<Platform>();
				Colored(go, Node("Table", go.transform)).PS = Node("PS", go.transform).gameObject;
				return Asset(go);
			}

			public static GameObject Bubble(string name)
			{
				GameObject go = new GameObject(name);
				// A bubble keeps its Up and Down meshes directly under its root, with no Table
				// node.
				Colored(go, go.transform);
				return Asset(go);
			}

			public static GameObject Pickup(string name, SkyAwardType? award)
			{
				GameObject go = new GameObject(name);
				if (award.HasValue)
					go.AddComponent<SkyAwardContrl>().AwardType = award.Value;
				// Gem, the only child, holds the SphereCollider, so the collider is the root's
				// first child.
				Mesh("Gem", go.transform).AddComponent<SphereCollider>();
				return Asset(go);
			}
		}
	}
}
