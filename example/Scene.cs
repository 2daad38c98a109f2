/*
 * Builds the example's scene in code: a network manager with placeholder remote assets, a camera
 * rig, a player with its combat components, ground, a sun, UI objects, a tower portal, a brazier
 * and one enemy. Each Awake runs inside AddComponent, so the order of the AddComponent calls
 * matters. A value set after an AddComponent is seen only after that component's Awake.
 */
using Custode.CameraSystem;
using Custode.Combat;
using Custode.Network;
using Custode.Player;
using Custode.UI;
using Unity.Cinemachine;
using UnityEngine;

namespace Custode.Example
{
    /// <summary>
    /// The scene the game expects, built in code as the engine would load it: the components that nothing else adds.
    /// </summary>
    public static class Scene
    {
        public static void Build(string serverUri)
        {
            var net = new GameObject("NetworkManager").AddComponent<NetworkManager>();
            // A null or empty address keeps the NetworkManager's own server.
            if (!string.IsNullOrEmpty(serverUri)) net.SetServer(serverUri);
            // Blank placeholders for the character prefab, its avatar and animator controller.
            net.RemoteModel = new GameObject("ModelloRemoto");
            net.RemoteModel.SetActive(false);
            net.RemoteAvatar = new Avatar();
            net.RemoteAnimator = new RuntimeAnimatorController();

            // The engine runs Awake inside AddComponent: the camera comes first, so the player steers by it.
            var cam = new GameObject("Main Camera");
            // Camera.main finds the camera by this tag.
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(0f, 3f, -6f);
            // Its Follow target is set further down, once the player exists.
            var follow = cam.AddComponent<CinemachineCamera>();
            cam.AddComponent<CinemachineOrbitalFollow>();
            cam.AddComponent<CameraOrbitInput>();

            var player = new GameObject("Giocatore");
            var body = new GameObject("Corpo");
            // Passing false keeps local coordinates, so the body sits at the player's origin.
            body.transform.SetParent(player.transform, false);
            body.AddComponent<Animator>();
            // Each of these wakes as it is added, so one that looks up a sibling in Awake finds
            // only those added above it.
            player.AddComponent<PlayerMovement>();
            player.AddComponent<Health>();
            player.AddComponent<Mana>();
            player.AddComponent<MeleeAttack>();
            player.AddComponent<RuneCaster>();
            player.AddComponent<AbilityCaster>();
            player.AddComponent<PlayerRespawn>();
            player.AddComponent<HitFlash>();
            follow.Follow = player.transform;

            var ground = GameObject.CreatePrimitive(PrimitiveType.Cube);
            ground.name = "Terreno";
            // A cube 1 high centred at y −0.5 puts its top face at y 0.
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            ground.transform.localScale = new Vector3(400f, 1f, 400f);

            var sun = new GameObject("Sole").AddComponent<Light>();
            sun.type = LightType.Directional;
            sun.transform.rotation = Quaternion.Euler(50f, -30f, 0f);

            new GameObject("HUD").AddComponent<PlayerHUD>();
            new GameObject("Prestazioni").AddComponent<GamePerformance>();
            new GameObject("Aster").AddComponent<NpcDialogue>();
            var portal = new GameObject("PortaleTorre").AddComponent<TowerPortal>();
            portal.transform.position = new Vector3(8f, 0f, 8f);
            portal.targetFloor = 2;
            portal.label = "Sali al piano 2";

            var brazier = new GameObject("Braciere").AddComponent<BrazierView>();
            brazier.transform.position = new Vector3(3f, 0f, 5f);

            var enemy = new GameObject("Lupo");
            enemy.transform.position = new Vector3(-10f, 0f, -10f);
            // Faction is set after Health's Awake has already run, so that Awake sees the default
            // faction.
            enemy.AddComponent<Health>().Faction = Faction.Nemico;
            enemy.AddComponent<EnemyAI>();
            enemy.AddComponent<WorldHealthBar>();
        }
    }
}
