// The host's part for one level scene: the objects as Unity would load them, named as the scripts look them up.
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>Loads the level scene with GamePlayController.LevelNo set; every Level slot holds one layout.</summary>
    public static void Load(int levelNo)
    {
        // Building inside Engine.Load holds back every Awake until the lambda returns, so scripts
        // wake with all the references below already set; Awake then runs on each active object,
        // with its children right after it.
        Engine.Load(() =>
        {
            var gpc = Make("GamePlay").AddComponent<GamePlayController>();
            gpc.LevelNo = levelNo;
            // Both result screens start inactive, and Program's status line shows LEVEL FAILED or
            // LEVEL COMPLETE only once one of them is set active.
            gpc.LevelFailed = Make("LevelFailed", null, false);
            gpc.LevelComplete = Make("LevelComplete", null, false);
            // GameUp sits on the inactive screen, so its Awake waits until the screen is set
            // active.
            gpc.LevelComplete.AddComponent<GameUp>();

            var player = Make("FPS Player");
            player.AddComponent<FPSPlayer>();
            player.AddComponent<LeanColliderDamage>();
            Make("Main Camera").AddComponent<Camera>();

            // Six enemies in five waves; the second enemy runs a path, the others stand.
            var enemies = Make("Enemies");
            // Waves adds up to 6, one spawn for each enemy, and the four player positions lie at
            // (0,0,3), (3,0,3), (3,0,6) and (6,0,6).
            var layout = new EnemyNo
            {
                Enemy = Enumerable.Range(1, 6).Select(i => Enemy(i, enemies)).ToArray(),
                Waves = new[] { 2, 1, 1, 1, 1 },
                Paths = new PathManager[6],
                Props = new[] { Make("Props", null, false) },
                Passengers = new[] { Make("Passenger", null, false) },
                Player_Positions = new[] { (0, 3), (3, 3), (3, 6), (6, 6) }
                    .Select(p => Make("PlayerPosition", null, true, new Vector3(p.Item1, 0, p.Item2))).ToArray(),
            };
            layout.Passengers[0].AddComponent<Animator>();
            var path = Make("Path");
            // Only slot 1 gets a path, matching the second enemy; the other five slots stay null.
            layout.Paths[1] = path.AddComponent<PathManager>();
            // Three waypoints under Path at x = 3k - 3, that is -3, 0 and 3, all at z = 10.
            layout.Paths[1].waypoints = Enumerable.Range(0, 3)
                .Select(k => Make("Waypoint" + k, path, true, new Vector3(3 * k - 3, 0, 10)).transform).ToArray();

            var controller = Make("SceneController");
            controller.AddComponent<AudioSource>();
            var ec = controller.AddComponent<Enemy_Controller>();
            // Repeat copies the reference, so all 30 slots share one EnemyNo, and a change made
            // through one slot shows in every other.
            ec.Level = Enumerable.Repeat(layout, 30).ToArray();
            ec.Passenger_Hit_Msg = Make("PassengerHitMessage", null, false);
            ec.BlackScreen = Make("BlackScreen", null, false);
            // GetFields() without flags returns only public fields, so each public AudioClip field
            // gets a clip named after the field and none is left null.
            foreach (var f in typeof(Enemy_Controller).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
                f.SetValue(ec, new AudioClip { name = f.Name });

            var intro = Make("Intro");
            var camera = Make("IntroCamera", intro, true, new Vector3(0, 5, -10));
            camera.AddComponent<Camera>();
            camera.AddComponent<AudioSource>();
            var starter = camera.AddComponent<SceneStarter>();
            starter._parentObj = intro;
            starter.typingSound = new AudioClip { name = "Typing" };
            starter.Objective = Make("Objective", intro).AddComponent<Text>();
            starter.FadeOutImage = Make("FadeOut", intro).AddComponent<Image>();

            // The popup prefab lies outside the scene, under an inactive holder.
            var popup = Make("PopUp", Make("Prefabs", null, false));
            // Under the inactive Prefabs holder the popup is not live: Find and FindObjectOfType
            // skip it, and no Awake, Start or Update runs on it.
            var p = popup.AddComponent<PopUp>();
            p.Title = Make("Title", popup).AddComponent<Text>();
            p.Message = Make("Message", popup).AddComponent<Text>();
            p.ButtonText = Make("Button", popup).AddComponent<Text>();
            Make("Canvas").AddComponent<GameController>().popup = popup;

            var ads = Make("AllAds");
            ads.AddComponent<AllAds>();
            ads.AddComponent<GoogleAnalyticsV4>();
        });
    }

    static GameObject Enemy(int i, GameObject holder)
    {
        // Enemies 1 to 6 stand inactive in a row at z = 12, at x = 2i - 7, that is -5, -3, -1, 1,
        // 3 and 5.
        var g = Make("Enemy" + i, holder, false, new Vector3(2 * i - 7, 0, 12));
        g.AddComponent<Animator>();
        g.AddComponent<AudioSource>();
        g.AddComponent<BoxCollider>();
        var e = g.AddComponent<Enemy>();
        e.EnemySounds = Enumerable.Range(0, 6).Select(n => new AudioClip { name = "EnemySound" + n }).ToArray();
        // (i + 1) % 3 gives the states 2, 0, 1, 2, 0, 1 for enemies 1 to 6.
        e.CurrentState = (Enemy.AttackingState)((i + 1) % 3);
        // (i - 1) % 4 cycles the covers: enemies 1 and 5 get Forward, 2 and 6 Backward, 3 Right
        // and 4 Left.
        e.Cover = new[] { "Forward", "Backward", "Right", "Left" }[(i - 1) % 4];
        e.Muzzle = Make("Muzzle", g, false);
        // The health bar is the chain Health, HealthBox, H, with the Image on the innermost child.
        Make("H", Make("HealthBox", Make("Health", g))).AddComponent<Image>();
        return g;
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, Vector3 position = default)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent?.transform);
        g.transform.position = position;
        g.SetActive(active);
        return g;
    }
}
