/*
 * Builds simple-shape creatures under a character's animator in place of its skinned body. Build
 * hides the body's enabled skinned renderers and creates a root object on the animator's layer. It
 * then attaches a BeastRig and hands a Builder to one species method, chosen by a string. Each
 * species method puts spheres and tapered tubes together through the Builder, which records every
 * object it creates in the DressState parts list. The method then fills the rig's Body, Head,
 * Legs, Tail or Segments and its motion values. IsBeast checks the same species list, but Build
 * itself falls back to the sheep for any string it does not match.
 */
using System;
using UnityEngine;

namespace Custode.Art
{
    /// <summary>
    /// Costruttore delle bestie: ogni creatura e' fatta di forme semplici unite insieme, con una
    /// propria silhouette riconoscibile. Si sceglie la specie in un solo punto (<see cref="Build"/>).
    /// </summary>
    public static class BeastArt
    {
        /// <summary>
        /// These are the species strings IsBeast accepts. Build's switch matches all of them except
        /// "pecora", which reaches the default branch.
        /// </summary>
        static readonly string[] Kinds = { "lupo", "cinghiale", "cervo", "lepre",
            "granchio", "sanguisuga", "pecora" };

        /// <summary>Vero se la specie e' una di quelle che questa classe sa costruire.</summary>
        public static bool IsBeast(string sp) { return Array.IndexOf(Kinds, sp) >= 0; }

        /// <summary>
        /// Costruisce la bestia dentro l'animator: il corpo normale si nasconde e sotto
        /// l'animator nasce la creatura. <c>seed</c> decide se il cervo ha le corna.
        /// </summary>
        public static void Build(Animator a, DressState st, string sp, int seed)
        {
            // Only renderers that are enabled right now are switched off and added to HiddenBody,
            // so renderers that were already disabled never enter that list. The true argument
            // makes the search include inactive children.
            foreach (var r in a.GetComponentsInChildren<SkinnedMeshRenderer>(true))
                if (r.enabled) { r.enabled = false; st.HiddenBody.Add(r); }

            // The root of the creature goes into Parts, like every piece the Builder makes.
            var g = new GameObject("Bestia");
            // The beast takes the animator's layer, and Builder passes that layer to every part, so all
            // of it is drawn and culled like the normal body.
            g.layer = a.gameObject.layer;
            // Parenting with worldPositionStays false keeps the zero local position, so the beast
            // stands at the animator's origin as a child of it.
            g.transform.SetParent(a.transform, false);
            st.Parts.Add(g);
            // WeaponKind is set to 6 for every species, before the switch picks one.
            st.WeaponKind = 6;
            // The rig starts empty. Each species method assigns only the fields it uses, and the
            // rest are left as the rig has them.
            var rig = g.AddComponent<BeastRig>();
            // Builder carries the root, the dress state and the layer, so every helper registers and
            // layers its objects the same way.
            var b = new Builder { root = g.transform, st = st, layer = a.gameObject.layer };

            // Any string not matched here builds a sheep, including "pecora" and strings that
            // IsBeast would reject. Only the deer reads the seed.
            switch (sp)
            {
                case "lupo": Wolf(b, rig); break;
                case "cinghiale": Boar(b, rig); break;
                case "cervo": Deer(b, rig, seed); break;
                case "lepre": Hare(b, rig); break;
                case "granchio": Crab(b, rig); break;
                case "sanguisuga": Leech(b, rig); break;
                default: Sheep(b, rig); break;
            }
        }

        // ----- forme semplici --------------------------------------------------------------
        class Builder
        {
            /// <summary>
            /// The species methods use root as the parent of the body node and of the legs.
            /// </summary>
            public Transform root;
            public DressState st;
            public int layer;
            /// <summary>
            /// Node makes an empty pivot with no mesh that groups the parts created under it. The
            /// species methods hand these pivots to the rig as Body, Head, Tail and Legs.
            /// </summary>
            public Transform Node(string n, Transform parent, Vector3 lp)
            {
                var go = new GameObject(n);
                go.layer = layer;
                go.transform.SetParent(parent, false);
                go.transform.localPosition = lp;
                st.Parts.Add(go);
                return go.transform;
            }
            /// <summary>
            /// Blob is the only method that creates a visible part. It sets position, rotation and
            /// scale in the parent's local space, assigns the given mesh and material through the
            /// shared properties, and records the object in Parts.
            /// </summary>
            public Transform Blob(Transform parent, Mesh mesh, Material m, Vector3 lp, Vector3 ls, Quaternion lr)
            {
                var go = new GameObject("Parte");
                go.layer = layer;
                go.transform.SetParent(parent, false);
                go.transform.localPosition = lp;
                go.transform.localRotation = lr;
                go.transform.localScale = ls;
                go.AddComponent<MeshFilter>().sharedMesh = mesh;
                go.AddComponent<MeshRenderer>().sharedMaterial = m;
                st.Parts.Add(go);
                return go.transform;
            }
            public Transform Ball(Transform p, Material m, Vector3 lp, Vector3 ls)
            { return Blob(p, CharacterKit.Sphere(), m, lp, ls, Quaternion.identity); }
            public Transform Tube(Transform p, Material m, Vector3 lp, Vector3 dir, float len,
                float r, float taper, float flat = 1f)
            {
                // The frustum is scaled to r across, len along its up axis and r*flat in depth,
                // then turned so that up axis points along dir. Because dir is normalized, only
                // len sets the length. For example, r 0.08 with flat 0.5 gives a depth of 0.04.
                return Blob(p, CharacterKit.Frustum(taper), m, lp,
                    new Vector3(r, len, r * flat), Quaternion.FromToRotation(Vector3.up, dir.normalized));
            }
            /// <summary>Zampa verticale: un osso e una palla piatta in fondo, da appendere all'anca.</summary>
            public Transform Leg(Transform p, Material m, Material foot, Vector3 hip, float len, float r)
            {
                // The hip pivot is what ends up in rig.Legs. Bone and foot are its children, so
                // they follow any transform applied to it.
                var t = Node("Zampa", p, hip);
                Tube(t, m, Vector3.zero, Vector3.down, len, r, 0.7f);
                // The foot sits len below the hip, at the bottom of the downward bone, and is
                // pushed 0.02 forward. With r 0.055 the foot measures 0.121 by 0.077 by 0.154,
                // longest along z.
                Ball(t, foot, new Vector3(0, -len, 0.02f), new Vector3(r * 2.2f, r * 1.4f, r * 2.8f));
                return t;
            }
        }

        static void Eyes(Builder b, Transform head, Color c, float x, float y, float z, float size)
        {
            // The two values of s give a mirrored pair of glowing balls at -x and +x, with the
            // same height, depth and size.
            foreach (var s in new[] { -1f, 1f })
                b.Ball(head, CharacterKit.Glow(c), new Vector3(s * x, y, z), Vector3.one * size);
        }

        // ----- le sette bestie --------------------------------------------------------------

        static void Wolf(Builder b, BeastRig rig)
        {
            var fur = CharacterKit.Fur(new Color(0.50f, 0.50f, 0.54f));
            var mane = CharacterKit.Fur(new Color(0.80f, 0.79f, 0.76f));
            var nose = CharacterKit.Fur(new Color(0.16f, 0.16f, 0.18f));

            // The legs hang from the root, not from this body node, which is the pattern in every
            // legged species here.
            var body = b.Node("Corpo", b.root, Vector3.zero);
            rig.Body = body;
            b.Ball(body, fur, new Vector3(0, 0.62f, -0.05f), new Vector3(0.38f, 0.40f, 0.95f));
            b.Ball(body, mane, new Vector3(0, 0.60f, 0.30f), new Vector3(0.40f, 0.46f, 0.46f));

            var head = b.Node("Testa", body, new Vector3(0, 0.80f, 0.48f));
            rig.Head = head;
            b.Ball(head, fur, new Vector3(0, 0.04f, 0.08f), new Vector3(0.30f, 0.28f, 0.34f));
            b.Tube(head, fur, new Vector3(0, -0.01f, 0.18f), Vector3.forward, 0.24f, 0.08f, 0.5f, 0.8f);
            b.Ball(head, nose, new Vector3(0, 0, 0.43f), Vector3.one * 0.065f);
            // The sideways part of both the offset and the direction flips sign with s, so the two
            // ears lean outward symmetrically.
            foreach (var s in new[] { -1f, 1f })
                b.Tube(head, fur, new Vector3(s * 0.09f, 0.14f, 0.04f),
                    new Vector3(s * 0.25f, 1, -0.1f), 0.15f, 0.055f, 0.05f, 0.5f);
            Eyes(b, head, new Color(1f, 0.82f, 0.25f), 0.08f, 0.08f, 0.22f, 0.04f);

            // Legs are listed -x then +x, with the front hips (positive z) before the back ones.
            // The wolf's back pair is slightly thicker, 0.06 against 0.055.
            rig.Legs = new[] {
                b.Leg(b.root, fur, nose, new Vector3(-0.13f, 0.55f, 0.32f), 0.55f, 0.055f),
                b.Leg(b.root, fur, nose, new Vector3(0.13f, 0.55f, 0.32f), 0.55f, 0.055f),
                b.Leg(b.root, fur, nose, new Vector3(-0.14f, 0.55f, -0.36f), 0.55f, 0.06f),
                b.Leg(b.root, fur, nose, new Vector3(0.14f, 0.55f, -0.36f), 0.55f, 0.06f) };

            var tail = b.Node("Coda", body, new Vector3(0, 0.7f, -0.48f));
            rig.Tail = tail;
            // The tail points backward and slightly down, along (0, -0.35, -1).
            b.Tube(tail, fur, Vector3.zero, new Vector3(0, -0.35f, -1), 0.50f, 0.09f, 0.3f);
            rig.Swing = 32f; rig.Bob = 0.03f;
        }

        static void Boar(Builder b, BeastRig rig)
        {
            var skin = CharacterKit.Fur(new Color(0.32f, 0.23f, 0.17f));
            var dark = CharacterKit.Fur(new Color(0.15f, 0.11f, 0.09f));
            var snout = CharacterKit.Fur(new Color(0.58f, 0.40f, 0.35f));
            var ivory = CharacterKit.Cloth(new Color(0.95f, 0.92f, 0.82f));

            var body = b.Node("Corpo", b.root, Vector3.zero);
            rig.Body = body;
            b.Ball(body, skin, new Vector3(0, 0.56f, 0), new Vector3(0.52f, 0.52f, 1.02f));
            // Six bristles stand 0.12 apart along the back, from z 0.30 to z -0.30.
            for (int i = 0; i < 6; i++)                      // la spina di setole
                b.Tube(body, dark, new Vector3(0, 0.80f, 0.30f - i * 0.12f), new Vector3(0, 1, -0.3f),
                    0.14f, 0.05f, 0.1f, 0.4f);

            var head = b.Node("Testa", body, new Vector3(0, 0.55f, 0.55f));
            rig.Head = head;
            b.Ball(head, skin, new Vector3(0, 0, 0.05f), new Vector3(0.40f, 0.38f, 0.42f));
            b.Tube(head, snout, new Vector3(0, -0.05f, 0.18f), Vector3.forward, 0.2f, 0.11f, 0.9f);
            // A Frustum(1f) only 0.01 along its up axis, rotated 90 degrees about x so that axis
            // faces forward, caps the snout tip.
            b.Blob(head, CharacterKit.Frustum(1f), dark, new Vector3(0, -0.05f, 0.38f),
                new Vector3(0.10f, 0.01f, 0.10f), Quaternion.Euler(90, 0, 0));   // muso
            foreach (var s in new[] { -1f, 1f })
            {
                // Le zanne: due coni d'avorio che spuntano verso l'alto.
                b.Tube(head, ivory, new Vector3(s * 0.08f, -0.09f, 0.3f),
                    new Vector3(s * 0.3f, 1, 0.6f), 0.16f, 0.025f, 0.1f);
                // These are the ears, mirrored by s in the same way as the tusks above them.
                b.Tube(head, skin, new Vector3(s * 0.12f, 0.16f, 0), new Vector3(s * 0.6f, 1, -0.2f),
                    0.12f, 0.05f, 0.1f, 0.5f);
            }
            Eyes(b, head, new Color(1f, 0.25f, 0.15f), 0.10f, 0.06f, 0.2f, 0.035f);

            rig.Legs = new[] {
                b.Leg(b.root, skin, dark, new Vector3(-0.15f, 0.40f, 0.33f), 0.38f, 0.07f),
                b.Leg(b.root, skin, dark, new Vector3(0.15f, 0.40f, 0.33f), 0.38f, 0.07f),
                b.Leg(b.root, skin, dark, new Vector3(-0.15f, 0.40f, -0.33f), 0.38f, 0.07f),
                b.Leg(b.root, skin, dark, new Vector3(0.15f, 0.40f, -0.33f), 0.38f, 0.07f) };
            var tail = b.Node("Coda", body, new Vector3(0, 0.65f, -0.52f));
            rig.Tail = tail;
            b.Tube(tail, dark, Vector3.zero, new Vector3(0, -1, -0.4f), 0.22f, 0.02f, 0.3f);
            rig.Swing = 28f; rig.Bob = 0.025f;
        }

        static void Deer(Builder b, BeastRig rig, int seed)
        {
            var fur = CharacterKit.Fur(new Color(0.62f, 0.43f, 0.27f));
            var belly = CharacterKit.Fur(new Color(0.90f, 0.84f, 0.72f));
            var hoof = CharacterKit.Fur(new Color(0.20f, 0.15f, 0.12f));
            var horn = CharacterKit.Cloth(new Color(0.86f, 0.80f, 0.66f));

            var body = b.Node("Corpo", b.root, Vector3.zero);
            rig.Body = body;
            b.Ball(body, fur, new Vector3(0, 0.98f, 0), new Vector3(0.36f, 0.42f, 0.90f));
            b.Ball(body, belly, new Vector3(0, 0.88f, 0), new Vector3(0.30f, 0.26f, 0.70f));
            // The neck rises forward from the front of the body toward the head node at height
            // 1.5.
            b.Tube(body, fur, new Vector3(0, 1.08f, 0.34f), new Vector3(0, 1, 0.55f),
                0.48f, 0.11f, 0.7f);

            var head = b.Node("Testa", body, new Vector3(0, 1.5f, 0.6f));
            rig.Head = head;
            b.Ball(head, fur, new Vector3(0, 0, 0.05f), new Vector3(0.18f, 0.20f, 0.30f));
            b.Ball(head, hoof, new Vector3(0, -0.04f, 0.20f), Vector3.one * 0.06f);
            foreach (var s in new[] { -1f, 1f })
            {
                b.Tube(head, fur, new Vector3(s * 0.08f, 0.08f, -0.02f), new Vector3(s, 0.4f, -0.2f),
                    0.14f, 0.045f, 0.2f, 0.4f);              // orecchio
                // seed % 2 is 0 for every even seed, negative ones included (-4 % 2 == 0). Odd
                // negative seeds give -1, so those deer are hornless as well.
                if (seed % 2 == 0)                           // palco di corna: solo per seed pari
                {
                    // Each side gets three horn tubes, thinning from 0.02 to 0.012, with each one
                    // starting higher and further back than the last.
                    b.Tube(head, horn, new Vector3(s * 0.05f, 0.10f, -0.02f),
                        new Vector3(s * 0.4f, 1, -0.3f), 0.42f, 0.02f, 0.4f);
                    b.Tube(head, horn, new Vector3(s * 0.12f, 0.28f, -0.1f),
                        new Vector3(s * 0.2f, 1, 0.5f), 0.20f, 0.014f, 0.3f);
                    b.Tube(head, horn, new Vector3(s * 0.15f, 0.38f, -0.14f),
                        new Vector3(s * 0.7f, 1, -0.1f), 0.18f, 0.012f, 0.3f);
                }
            }
            Eyes(b, head, new Color(0.15f, 0.10f, 0.08f), 0.075f, 0.03f, 0.12f, 0.03f);

            // The deer's legs are the longest here at 0.88, and the hips at height 0.90 put the
            // hooves near the ground.
            rig.Legs = new[] {
                b.Leg(b.root, fur, hoof, new Vector3(-0.11f, 0.90f, 0.32f), 0.88f, 0.042f),
                b.Leg(b.root, fur, hoof, new Vector3(0.11f, 0.90f, 0.32f), 0.88f, 0.042f),
                b.Leg(b.root, fur, hoof, new Vector3(-0.11f, 0.90f, -0.32f), 0.88f, 0.045f),
                b.Leg(b.root, fur, hoof, new Vector3(0.11f, 0.90f, -0.32f), 0.88f, 0.045f) };
            var tail = b.Node("Coda", body, new Vector3(0, 1.08f, -0.44f));
            rig.Tail = tail;
            // The deer's tail is a small pale ball, not a tube.
            b.Ball(tail, belly, Vector3.zero, new Vector3(0.08f, 0.12f, 0.06f));
            rig.Swing = 26f; rig.Bob = 0.035f;
        }

        static void Hare(Builder b, BeastRig rig)
        {
            var fur = CharacterKit.Fur(new Color(0.62f, 0.52f, 0.40f));
            var pale = CharacterKit.Fur(new Color(0.95f, 0.94f, 0.92f));

            var body = b.Node("Corpo", b.root, Vector3.zero);
            rig.Body = body;
            b.Ball(body, fur, new Vector3(0, 0.20f, 0), new Vector3(0.22f, 0.24f, 0.36f));

            var head = b.Node("Testa", body, new Vector3(0, 0.33f, 0.18f));
            rig.Head = head;
            b.Ball(head, fur, Vector3.zero, new Vector3(0.16f, 0.16f, 0.19f));
            foreach (var s in new[] { -1f, 1f })
                b.Tube(head, fur, new Vector3(s * 0.04f, 0.06f, -0.02f), new Vector3(s * 0.15f, 1, -0.4f),
                    0.24f, 0.035f, 0.5f, 0.4f);
            Eyes(b, head, new Color(0.10f, 0.06f, 0.05f), 0.06f, 0.02f, 0.06f, 0.025f);

            rig.Legs = new[] {
                b.Leg(b.root, fur, pale, new Vector3(-0.05f, 0.14f, 0.10f), 0.14f, 0.03f),
                b.Leg(b.root, fur, pale, new Vector3(0.05f, 0.14f, 0.10f), 0.14f, 0.03f),
                b.Leg(b.root, fur, pale, new Vector3(-0.07f, 0.14f, -0.12f), 0.14f, 0.04f),
                b.Leg(b.root, fur, pale, new Vector3(0.07f, 0.14f, -0.12f), 0.14f, 0.04f) };
            var tail = b.Node("Coda", body, new Vector3(0, 0.24f, -0.18f));
            rig.Tail = tail;
            b.Ball(tail, pale, Vector3.zero, Vector3.one * 0.08f);
            // The hare sets Hop and leaves Bob unset, unlike the other species.
            rig.Swing = 40f; rig.Hop = 0.08f;
        }

        static void Crab(Builder b, BeastRig rig)
        {
            var shell = CharacterKit.Fur(new Color(0.85f, 0.32f, 0.18f));
            var belly = CharacterKit.Fur(new Color(0.95f, 0.6f, 0.4f));
            var dark = CharacterKit.Fur(new Color(0.10f, 0.08f, 0.08f));

            var body = b.Node("Corpo", b.root, Vector3.zero);
            rig.Body = body;
            b.Ball(body, shell, new Vector3(0, 0.32f, 0), new Vector3(0.75f, 0.28f, 0.55f));
            b.Ball(body, belly, new Vector3(0, 0.28f, 0.02f), new Vector3(0.60f, 0.20f, 0.45f));
            foreach (var s in new[] { -1f, 1f })
            {
                // Occhi su fusti corti.
                b.Tube(body, shell, new Vector3(s * 0.12f, 0.40f, 0.22f), Vector3.up, 0.14f, 0.02f, 1);
                b.Ball(body, dark, new Vector3(s * 0.12f, 0.55f, 0.22f), Vector3.one * 0.05f);
                // Chele: un braccio che corre avanti e una pinza piegata al termine.
                b.Tube(body, shell, new Vector3(s * 0.3f, 0.30f, 0.22f), new Vector3(s * 0.6f, 0.10f, 1),
                    0.35f, 0.06f, 0.8f);
                // The arm's end is its start plus its normalized direction times its length of
                // 0.35, so the claw ball and pincer sit where the arm reaches. For s = 1 the
                // direction (0.6, 0.1, 1) has a length of about 1.170, which puts the tip near
                // (0.479, 0.330, 0.519).
                var tip = new Vector3(s * 0.3f, 0.30f, 0.22f)
                    + new Vector3(s * 0.6f, 0.1f, 1).normalized * 0.35f;
                b.Ball(body, shell, tip, new Vector3(0.16f, 0.12f, 0.20f));
                b.Tube(body, belly, tip + new Vector3(0, 0.02f, 0.06f), new Vector3(s * 0.2f, 0.3f, 1),
                    0.16f, 0.04f, 0.1f);
            }
            // The list collects three legs per side, -x side first, with hips at z 0.1, -0.05 and
            // -0.2.
            var legs = new System.Collections.Generic.List<Transform>();
            foreach (var s in new[] { -1f, 1f })
                for (int i = 0; i < 3; i++)                  // le sei zampe a lato, piegate in giù
                {
                    var hip = b.Node("Zampa", b.root, new Vector3(s * 0.32f, 0.30f, 0.1f - i * 0.15f));
                    // Each crab leg is only a hip pivot and one tube angled outward and down. It
                    // has no foot ball, unlike Leg.
                    b.Tube(hip, shell, Vector3.zero, new Vector3(s, -0.9f, 0), 0.40f, 0.035f, 0.4f);
                    legs.Add(hip);
                }
            // The crab assigns no Head and no Tail, only Body and these six legs.
            rig.Legs = legs.ToArray();
            rig.Crab = true;                                 // cammina di traverso
            rig.Swing = 18f; rig.Bob = 0.01f;
        }

        static void Leech(Builder b, BeastRig rig)
        {
            var flesh = CharacterKit.Fur(new Color(0.28f, 0.30f, 0.20f));
            var mouth = CharacterKit.Fur(new Color(0.45f, 0.10f, 0.12f));

            // Il corpo è una fila di segmenti che si ondula: niente zampe, niente coda.
            var body = b.Node("Corpo", b.root, Vector3.zero);
            rig.Body = body;
            // Eight segments run back from z 0.45 to z -0.53 in steps of 0.14. They narrow from
            // 0.30 to 0.16 wide and from 0.26 to 0.19 tall.
            var segs = new Transform[8];
            for (int i = 0; i < segs.Length; i++)
                segs[i] = b.Ball(body, flesh, new Vector3(0, 0.16f, 0.45f - i * 0.14f),
                    new Vector3(0.30f - i * 0.02f, 0.26f - i * 0.01f, 0.24f));

            // The head node sits at z 0.55, just ahead of the first segment. The rig gets Segments
            // in place of Legs and Tail, which the leech never assigns.
            var head = b.Node("Testa", body, new Vector3(0, 0.18f, 0.55f));
            rig.Head = head;
            // Quella che sembra una testa non ha occhi: solo la bocca ventosa, larga.
            b.Ball(head, mouth, Vector3.zero, new Vector3(0.24f, 0.22f, 0.08f));

            rig.Segments = segs;
            rig.Swing = 0f;
            rig.Bob = 0.01f;
        }

        static void Sheep(Builder b, BeastRig rig)
        {
            var wool = CharacterKit.Fur(new Color(0.95f, 0.94f, 0.90f));
            var face = CharacterKit.Fur(new Color(0.16f, 0.17f, 0.20f));

            var body = b.Node("Corpo", b.root, Vector3.zero);
            rig.Body = body;
            // Il vello è un ammasso di sfere chiare disposte in cerchio.
            for (int i = 0; i < 9; i++)
            {
                // Nine steps of 40 degrees close a full circle. The ring is an ellipse with radius
                // 0.16 on x and 0.28 on z, and i % 3 sets each ball's height to 0.62, 0.68 or 0.74
                // in turn. For i = 2, the 80-degree angle gives about (0.028, 0.74, 0.276).
                float a = i * 40f * Mathf.Deg2Rad;
                b.Ball(body, wool, new Vector3(Mathf.Cos(a) * 0.16f, 0.62f + (i % 3) * 0.06f, Mathf.Sin(a) * 0.28f),
                    Vector3.one * 0.38f);
            }
            var head = b.Node("Testa", body, new Vector3(0, 0.72f, 0.48f));
            rig.Head = head;
            b.Ball(head, face, Vector3.zero, new Vector3(0.18f, 0.20f, 0.26f));
            b.Ball(head, wool, new Vector3(0, 0.1f, -0.03f), new Vector3(0.18f, 0.10f, 0.16f));
            // The ears are short, flattened tubes pointing sideways and slightly down.
            foreach (var s in new[] { -1f, 1f })
                b.Tube(head, face, new Vector3(s * 0.08f, 0.04f, -0.02f), new Vector3(s, -0.2f, 0),
                    0.12f, 0.035f, 0.4f, 0.4f);
            Eyes(b, head, new Color(0.9f, 0.75f, 0.3f), 0.06f, 0.03f, 0.1f, 0.025f);

            // The legs and feet both use the dark face material, and the sheep assigns no Tail.
            rig.Legs = new[] {
                b.Leg(b.root, face, face, new Vector3(-0.12f, 0.45f, 0.24f), 0.45f, 0.04f),
                b.Leg(b.root, face, face, new Vector3(0.12f, 0.45f, 0.24f), 0.45f, 0.04f),
                b.Leg(b.root, face, face, new Vector3(-0.12f, 0.45f, -0.24f), 0.45f, 0.04f),
                b.Leg(b.root, face, face, new Vector3(0.12f, 0.45f, -0.24f), 0.45f, 0.04f) };
            rig.Swing = 24f; rig.Bob = 0.02f;
        }
    }
}
