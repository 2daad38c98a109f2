using System.Collections.Generic;
using Custode.Network;
using Custode.UI;
using UnityEngine;

namespace Custode.Art
{
    /// <summary>
    /// Paesani: poche comparse che passeggiano per le piazze dei borghi, solo per dare vita alle
    /// vie. Non parlano e il server non le conosce; le radici si chiamano "Paesano_&lt;nome&gt;".
    /// They wear the remote body dressed by the tailor when the scene has one, otherwise a simple
    /// figure of primitives.
    /// </summary>
    public class Townsfolk : MonoBehaviour
    {
        static readonly string[] Names = { "Bettina", "Gualtiero", "Nerina", "Ottone", "Mirella", "Tancredi", "Ginevra", "Anselmo" };
        static readonly bool[] Women = { true, false, true, false, true, false, true, false };
        /// <summary>Index into Minimap.PlacePos of each one's square: Kermas, the Colle, Borgomarino, Pietralta, Vallechiara.</summary>
        static readonly int[] Homes = { 0, 0, 4, 7, 7, 8, 9, 9 };
        static readonly Outfit[] Trades = { Outfit.Contadino, Outfit.Mercante, Outfit.Nobile, Outfit.Fabbro, Outfit.Oste, Outfit.Contadino, Outfit.Tunica, Outfit.Contadino };

        /// <summary>Metres from the square's centre a villager may wander.</summary>
        const float Roam = 9f;
        const float WalkSpeed = 1.1f;

        class Folk
        {
            public Transform root;
            public Animator anim;
            public Vector3 home, target;
            public float waitUntil;
            public bool walking;
        }

        readonly List<Folk> folk = new List<Folk>();
        bool spawned;

        static readonly int SpeedId = Animator.StringToHash("Speed");
        static readonly int MotionSpeedId = Animator.StringToHash("MotionSpeed");
        static readonly int GroundedId = Animator.StringToHash("Grounded");

        void Update()
        {
            // They appear once the player is in the world, so the login screen stays empty.
            if (!spawned)
            {
                if (HudKit.Player == null) return;
                Spawn();
            }
            float dt = Time.deltaTime;
            foreach (Folk f in folk)
            {
                if (f.root == null) continue;
                if (!f.walking)
                {
                    if (Time.time < f.waitUntil) { Animate(f, 0f); continue; }
                    // A new spot on the square, at least 2 m away so the walk is worth seeing.
                    Vector2 c = Random.insideUnitCircle * Roam;
                    f.target = f.home + new Vector3(c.x, 0f, c.y);
                    if ((f.target - f.root.position).magnitude < 2f) f.target = f.home;
                    f.walking = true;
                }
                Vector3 d = f.target - f.root.position;
                d.y = 0f;
                if (d.magnitude < 0.1f)
                {
                    // Pause for a chat or a look around, 3 to 9 seconds.
                    f.walking = false;
                    f.waitUntil = Time.time + Random.Range(3f, 9f);
                    Animate(f, 0f);
                    continue;
                }
                f.root.position = Vector3.MoveTowards(f.root.position, f.target, WalkSpeed * dt);
                f.root.rotation = Quaternion.Slerp(f.root.rotation, Quaternion.LookRotation(d.normalized),
                    1f - Mathf.Exp(-5f * dt));
                Animate(f, WalkSpeed);
            }
        }

        void Spawn()
        {
            spawned = true;
            NetworkManager nm = NetworkManager.Instance;
            for (int i = 0; i < Names.Length; i++)
            {
                Vector3 home = Minimap.PlacePos[Homes[i]];
                Vector2 c = Random.insideUnitCircle * Roam * 0.5f;
                // Y stays 0: the squares are on the flat plane at ground level, as TownLife's
                // villagers are.
                var go = new GameObject("Paesano_" + Names[i]);
                go.transform.SetPositionAndRotation(home + new Vector3(c.x, 0f, c.y), Quaternion.Euler(0f, Random.Range(0f, 360f), 0f));
                var f = new Folk { root = go.transform, home = home, waitUntil = Time.time + Random.Range(0f, 4f) };
                f.target = go.transform.position;
                if (nm != null && nm.RemoteModel != null) f.anim = Body(nm, go, i);
                else Figure(go, i);
                folk.Add(f);
            }
        }

        /// <summary>The remote body, set up as TownLife sets up its villagers, and dressed once.</summary>
        Animator Body(NetworkManager nm, GameObject go, int i)
        {
            GameObject body = Instantiate(nm.RemoteModel, go.transform);
            body.name = "Modello";
            body.transform.localPosition = Vector3.zero;
            body.transform.localRotation = Quaternion.identity;
            Animator a = body.GetComponent<Animator>();
            if (a == null) a = body.AddComponent<Animator>();
            if (a.avatar == null && nm.RemoteAvatar != null) a.avatar = nm.RemoteAvatar;
            if (nm.RemoteAnimator != null) a.runtimeAnimatorController = nm.RemoteAnimator;
            a.applyRootMotion = false;
            body.AddComponent<Player.AnimationEventReceiver>();
            var look = new Look
            {
                Female = Women[i], Outfit = Trades[i], Seed = i * 37,
                HairStyle = (i * 3 + 1) % 10, HairColor = i % 8, Skin = (i * 5) % 6,
                Eyes = i % 8, Build = (i * 2) % 5, ClothColor = (i * 3) % 8, Beard = !Women[i] && i % 3 == 1
            };
            Dresser.Dress(a, look);
            return a;
        }

        /// <summary>
        /// Without a body model: a cloth-coloured trunk and a head. The trunk keeps its collider,
        /// as the camera expects of "Paesano_" roots.
        /// </summary>
        static void Figure(GameObject go, int i)
        {
            Color cloth = CharacterKit.Pick(CharacterKit.Cloths, i * 3);
            GameObject trunk = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
            trunk.name = "Corpo";
            trunk.transform.SetParent(go.transform, false);
            // The cylinder primitive is 2 tall: scale 0.62 makes it 1.24, centred at 0.62.
            trunk.transform.localPosition = new Vector3(0f, 0.62f, 0f);
            trunk.transform.localScale = new Vector3(0.42f, 0.62f, 0.34f);
            Material m = CharacterKit.Cloth(cloth);
            if (m != null) trunk.GetComponent<Renderer>().sharedMaterial = m;

            GameObject head = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            head.name = "Testa";
            head.transform.SetParent(go.transform, false);
            head.transform.localPosition = new Vector3(0f, 1.42f, 0f);
            head.transform.localScale = Vector3.one * 0.3f;
            Destroy(head.GetComponent<Collider>());
            Material s = CharacterKit.SkinMat(CharacterKit.Pick(CharacterKit.Skins, i));
            if (s != null) head.GetComponent<Renderer>().sharedMaterial = s;
        }

        static void Animate(Folk f, float speed)
        {
            if (f.anim == null || !f.anim.isActiveAndEnabled) return;
            f.anim.SetFloat(SpeedId, speed);
            f.anim.SetFloat(MotionSpeedId, 1f);
            f.anim.SetBool(GroundedId, true);
        }
    }
}
