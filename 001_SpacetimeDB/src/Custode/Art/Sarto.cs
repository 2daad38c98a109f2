/*
 * Dresses a humanoid Animator rig in cosmetic geometry built from a Look description. Run caches
 * the humanoid bones, builds colours and materials, scales the root for race, sex and outfit, then
 * calls Head, Hair and Clothes in that order. Each piece is a new GameObject with a MeshFilter and
 * MeshRenderer, made through Part, parented to a bone or to the face sphere so it moves with the
 * animation, and added to the DressState's Parts list. Tube, Seg, Blob and Slab place pieces in
 * world space and scale them by the root's world scale, while HL and Strand place them in the face
 * sphere's local space. Every later method relies on the bone, size, material and face fields that
 * Run and Head fill.
 */
using UnityEngine;
using Custode.Combat;

namespace Custode.Art
{
    /// <summary>
    /// Veste qualunque umanoide (PC, NPC, nemici). Legge l'aspetto (Look), tinteggia la
    /// pelle, modula la corporatura, e applica elmi, capelli, barba, mantelli, armi, vestiti.
    /// Tutto parentato alle ossa per animarsi insieme a loro; cosmetico, nessun collider.
    /// </summary>
    class Sarto
    {
        /// <summary>
        /// st receives every created object, plus the root scale, head scale, follower, weapon kind
        /// and trail colour that this code records; root is the animator's own transform, and its
        /// axes drive Up, Fw and Rt.
        /// </summary>
        readonly Animator a; readonly DressState st; readonly Look L; readonly Transform root;

        // geometria/ossa
        float rs; float w, sh, hp;
        /// <summary>
        /// Humanoid bones cached by Run. Any of them can be null when the avatar does not map that
        /// bone, so most helpers check for null before use. Run itself only requires hips, neck and
        /// head.
        /// </summary>
        Transform hips, spine, chest, upper, neck, head;
        /// <summary>
        /// hs is the face sphere built in Head. HL and Strand parent to it, so Head must run before
        /// Hair and Headwear.
        /// </summary>
        Transform lUA, lLA, lH, rUA, rLA, rH, lUL, lLL, lF, lT, rUL, rLL, rF, rT, hs; // hs = volto
        /// <summary>
        /// Final tints chosen in Colors; skin may already be overridden by race or outfit when it
        /// is stored here.
        /// </summary>
        Color skin, hairC, cloth, cloth2;
        /// <summary>
        /// Materials built once per Run in Colors and shared by all the parts that use them.
        /// </summary>
        Material mSkin, mHair, mCloth, mCloth2, mLeather, mDarkLeather, mMetal, mMetalDark, mGold, mWhite, mWood, mTrousers;
        /// <summary>
        /// While true, Part also adds each new object to st.BackWeapons. Weapon builders set it
        /// before creating their pieces and clear it afterwards.
        /// </summary>
        bool weaponMode;

        /// <summary>
        /// Only stores references; no bone is read and nothing is created until Run is called.
        /// </summary>
        public Sarto(Animator anim, DressState state, Look look)
        {
            a = anim; st = state; L = look; root = anim.transform;
        }

        /// <summary>
        /// Unity's GetBoneTransform returns null for a humanoid bone the avatar does not map.
        /// </summary>
        Transform Bn(HumanBodyBones b) { return a.GetBoneTransform(b); }
        /// <summary>
        /// World-space axes of the root at dressing time; world placements use them, so pieces line
        /// up with the character's facing when Run executes.
        /// </summary>
        Vector3 Up => root.up;
        Vector3 Fw => root.forward;
        Vector3 Rt => root.right;

        public void Run()
        {
            hips = Bn(HumanBodyBones.Hips); spine = Bn(HumanBodyBones.Spine); chest = Bn(HumanBodyBones.Chest);
            upper = Bn(HumanBodyBones.UpperChest); neck = Bn(HumanBodyBones.Neck); head = Bn(HumanBodyBones.Head);
            lUA = Bn(HumanBodyBones.LeftUpperArm); lLA = Bn(HumanBodyBones.LeftLowerArm); lH = Bn(HumanBodyBones.LeftHand);
            rUA = Bn(HumanBodyBones.RightUpperArm); rLA = Bn(HumanBodyBones.RightLowerArm); rH = Bn(HumanBodyBones.RightHand);
            lUL = Bn(HumanBodyBones.LeftUpperLeg); lLL = Bn(HumanBodyBones.LeftLowerLeg); lF = Bn(HumanBodyBones.LeftFoot);
            lT = Bn(HumanBodyBones.LeftToes); rUL = Bn(HumanBodyBones.RightUpperLeg); rLL = Bn(HumanBodyBones.RightLowerLeg);
            rF = Bn(HumanBodyBones.RightFoot); rT = Bn(HumanBodyBones.RightToes);
            // Head, Hair and Clothes use hips, neck and head without checks. Returning here leaves
            // the root unscaled and creates nothing.
            if (hips == null || head == null || neck == null) return;
            // Torso, Tabard and Buttons need a chest bone, so a rig without one falls back to the
            // spine, then to the hips.
            if (chest == null) chest = spine != null ? spine : hips;

            // Must come first, because every later builder reads the material fields set here.
            Colors();

            // corporatura per razza/sesso + body-type; scalata sulla root (tutti i mesh la seguono)
            float r = Dresser.RaceScale(L.Race) * (L.Female ? 0.96f : 1f);
            // The outfit factor stacks on race and sex. Example: a female with race scale 1 in the
            // Folletto outfit gets 0.96 × 0.62 = 0.5952.
            if (L.Outfit == Outfit.Folletto) r *= 0.62f;
            // The pre-dress scale is saved in st.RootScale before multiplying, so DressState keeps
            // the original value. RootScaled records that the root now carries the extra factor.
            st.RootScale = root.localScale; root.localScale = st.RootScale * r; st.RootScaled = true;
            // rs is the root's world Y scale after the change above. World-space helpers multiply
            // offsets and sizes by it, so parts stay in proportion with the resized body.
            rs = root.lossyScale.y;
            // Five build widths. Build indexes this table, and w multiplies nearly every torso,
            // limb and belt radius.
            float[] bt = { 0.9f, 0.95f, 1f, 1.08f, 1.16f };
            // Clamping keeps out-of-range builds valid: Build −2 reads 0.9 and Build 9 reads 1.16.
            w = bt[Mathf.Clamp(L.Build, 0, 4)];
            // The race factors multiply the build width. Example: Build 4 with race 5 gives 1.16 ×
            // 1.25 = 1.45.
            if (L.Race == 5) w *= 1.25f;       // nano
            else if (L.Race == 4) w *= 1.08f;  // lupo
            else if (L.Race == 1) w *= 0.94f;  // goblino
            else if (L.Race == 8) w *= 1.1f;   // orso
            // For a female, sh narrows the chest and belly-top radii and hp widens the hips,
            // thighs, belt, skirt and apron offset.
            sh = L.Female ? 0.92f : 1f;
            hp = L.Female ? 1.07f : 1f;

            // The true argument includes inactive children, so every skinned mesh gets the final
            // skin colour, hidden ones too.
            foreach (var r0g in a.GetComponentsInChildren<SkinnedMeshRenderer>(true))
                VisualUtil.SetColor(r0g, skin);
            // GetComponentInParent also checks the animator's own object before walking up. When
            // no HitFlash is found, no tint is set.
            var el = a.GetComponentInParent<HitFlash>();   // lampeggio colpo nella tinta corretta
            if (el != null) el.SetTint(skin);

            // This order is required. Head creates hs and hides the head bone, Hair and Headwear
            // attach to hs, and Clothes comes last.
            Head();
            Hair();
            Clothes();
        }

        // ---------------- helpers (stessa tecnica di PartKit) ----------------

        GameObject Part(string name, Mesh mesh, Material mat, Transform parent)
        {
            // The new object takes the animator's layer. SetParent with false keeps a zero local
            // pose under the parent, and callers then set a world or local pose.
            var o = new GameObject(name);
            o.layer = a.gameObject.layer; o.transform.SetParent(parent, false);
            var f = o.AddComponent<MeshFilter>(); f.sharedMesh = mesh;
            var mr = o.AddComponent<MeshRenderer>(); mr.sharedMaterial = mat;
            // Every piece goes into st.Parts. While weaponMode is set, it also goes into
            // st.BackWeapons.
            st.Parts.Add(o);
            if (weaponMode) st.BackWeapons.Add(o);
            return o;
        }

        static void WorldScale(Transform t, Vector3 s)
        {
            // The parent's world X scale is used as one uniform factor. Example: a parent with
            // lossy scale 2 and a target size (0.3, 0.5, 0.3) gives a local scale of (0.15, 0.25,
            // 0.15).
            float ps = t.parent != null ? t.parent.lossyScale.x : 1f;
            // A near-zero parent scale falls back to 1, which avoids a division by zero.
            if (Mathf.Abs(ps) < 1e-6f) ps = 1f;
            t.localScale = s / ps;   // 1/ps propaga dipendenze non-uniformi lungo la catena
        }

        Quaternion AxisRot(Vector3 dir)
        {
            // The result has local Y along dir and local Z along the character's forward with its
            // dir component removed. When dir is almost parallel to forward, that projection is
            // nearly zero, so Up is projected instead and LookRotation never receives a zero
            // vector.
            Vector3 fwd = Vector3.ProjectOnPlane(Fw, dir);
            if (fwd.sqrMagnitude < 1e-4f) fwd = Vector3.ProjectOnPlane(Up, dir);
            return Quaternion.LookRotation(fwd.normalized, dir);
        }

        /// <summary>Tubo tra due punti, asse locale Y. flat &gt; 1 lo comprime sull'asse frontale (nastro piatto).</summary>
        GameObject Tube(string name, Transform parent, Vector3 start, Vector3 dir, float len, float r0, float r1, Material m, float flat)
        {
            // Returns null with no object created for a missing parent, a length under 1e-3 or a
            // zero direction. Most callers ignore the return value.
            if (parent == null || len < 1e-3f || dir.sqrMagnitude < 1e-8f) return null;
            // r1 becomes the ratio of end radius to start radius, clamped to 0..3, and is passed
            // to Frustum. Example: Busto's 0.130 / 0.168 gives about 0.774. The Max guard avoids
            // dividing by a zero r0.
            dir.Normalize(); r1 = Mathf.Clamp(r1 / Mathf.Max(1e-4f, r0), 0f, 3f);
            var o = Part(name, CharacterKit.Frustum(r1), m, parent);
            // The start point and axis are in world space and the object stays a child of parent,
            // so the tube then follows that bone.
            o.transform.SetPositionAndRotation(start, AxisRot(dir));
            // Radii are multiplied by rs here, but len is not, so callers pass a length already in
            // world units. Z is the X radius times flat: Cape's flat of 0.14 makes the sheet 14%
            // as deep as it is wide.
            WorldScale(o.transform, new Vector3(r0 * rs, len, r0 * rs * flat));
            return o;
        }

        /// <summary>Tubo tra due giunture, spinto oltre si estende sulla giunta estrema.</summary>
        GameObject Seg(string name, Transform from, Transform to, float r0, float r1, Material m, float flat = 1f,
                       float t0 = 0f, float t1 = 1f, float extraEnd = 0f)
        {
            // A missing joint or joints closer than 1e-3 yield no part.
            if (from == null || to == null) return null;
            Vector3 d = to.position - from.position; float L0 = d.magnitude;
            if (L0 < 1e-3f) return null;
            Vector3 dir = d / L0;
            // t0 and t1 are fractions of the joint distance, so negative t0 starts before the
            // from-joint and t1 above 1 ends past the to-joint. extraEnd adds a fixed length
            // scaled by rs. Example: Collo with a neck-to-head distance of 0.1 starts 0.01 below
            // the neck and is 0.11 long. The tube is parented to the from-joint.
            return Tube(name, from, from.position + dir * (L0 * t0), dir, L0 * (t1 - t0) + extraEnd * rs, r0, r1, m, flat);
        }

        GameObject Blob(string name, Mesh mesh, Material m, Transform parent, Vector3 pos, Quaternion rot, Vector3 size)
        {
            // pos and rot are world values; the size is multiplied by rs before WorldScale
            // converts it to local.
            if (parent == null) return null;
            var o = Part(name, mesh, m, parent);
            o.transform.SetPositionAndRotation(pos, rot);
            WorldScale(o.transform, size * rs);
            return o;
        }

        // --- parenti ALLA TESTA: li posiamo in un punto del volto tramite coordinate locali,
        //     non in coordinate mondo, così non si rimpiccioliscono coi capelli che sono figli. ---

        GameObject HL(string name, Mesh mesh, Material m, Vector3 lp, Quaternion lr, Vector3 ls)
        {
            // Position, rotation and scale are local to hs, so the piece scales with the face
            // sphere (including the female and large-head factor fs) and is not multiplied by rs.
            var o = Part(name, mesh, m, hs);
            o.transform.localPosition = lp; o.transform.localRotation = lr; o.transform.localScale = ls;
            return o;
        }

        /// <summary>Ciocca/coda parentata alla testa. Il segmento è un cilindro con le
        /// estremità INCASATE nel cuoio capelluto: niente punte che spuntano nel vuoto.</summary>
        GameObject Strand(string name, Material m, Vector3 p, Vector3 dir, float len, float r, float flat, float taper, Vector3 face)
        {
            // All vectors here are in hs local space. The length and radius go straight into the
            // local scale (r, len, r·flat), and taper is passed to Frustum as the end-to-start
            // radius ratio.
            dir.Normalize();
            Vector3 fwd = Vector3.ProjectOnPlane(face, dir);
            // face sets which way the flattened side points. If face is nearly parallel to dir,
            // local forward is tried and then local right, so LookRotation always receives a
            // usable vector.
            if (fwd.sqrMagnitude < 1e-4f) fwd = Vector3.ProjectOnPlane(Vector3.forward, dir);
            if (fwd.sqrMagnitude < 1e-4f) fwd = Vector3.right;
            var o = Part(name, CharacterKit.Frustum(taper), m, hs);
            o.transform.localPosition = p;
            o.transform.localRotation = Quaternion.LookRotation(fwd.normalized, dir);
            o.transform.localScale = new Vector3(r, len, r * flat);
            return o;
        }

        /// <summary>Punto sul cranio: longitudine lungo la faccia, latitudine dall'alto.</summary>
        static Vector3 OnHead(float lonDeg, float latDeg, float radius)
        {
            // Longitude 0 and latitude 0 give (0, 0, r), the front of the face along +Z. Longitude
            // 90 gives +X, and latitude 90 gives the crown (0, r, 0).
            float lo = lonDeg * Mathf.Deg2Rad, la = latDeg * Mathf.Deg2Rad;
            return new Vector3(Mathf.Sin(lo) * Mathf.Cos(la), Mathf.Sin(la), Mathf.Cos(lo) * Mathf.Cos(la)) * radius;
        }

        // ---------------- pelle, colori ----------------

        void Colors()
        {
            // Pick selects from each palette table by the Look's index.
            skin = CharacterKit.Pick(CharacterKit.Skins, L.Skin);
            // Race 9 is blended 55% toward a pale blue-white, after the palette pick.
            if (L.Race == 9) skin = Color.Lerp(skin, new Color(0.84f, 0.9f, 1f), 0.55f);   // vampiro, pallidissimo
            hairC = CharacterKit.Pick(CharacterKit.HairColors, L.HairColor);
            cloth = CharacterKit.Pick(CharacterKit.Cloths, L.ClothColor);
            // cloth2 is cloth moved 55% toward dark grey for cloth colour 6 and toward cream
            // otherwise. It serves as the secondary trim colour for sashes, collars, capes and
            // puffs.
            cloth2 = Color.Lerp(cloth, L.ClothColor == 6 ? new Color(0.30f, 0.30f, 0.36f)
                                                         : new Color(0.93f, 0.90f, 0.82f), 0.55f);

            // Outfit skin overrides come after the race tint, so for these outfits they replace it
            // entirely.
            switch (L.Outfit)
            {
                case Outfit.Ombra: skin = new Color(0.12f, 0.12f, 0.15f); break;
                case Outfit.Rana: skin = new Color(0.42f, 0.62f, 0.32f); break;
                case Outfit.Folletto: skin = new Color(0.58f, 0.74f, 0.40f); break;
                case Outfit.Spaventapasseri: skin = new Color(0.68f, 0.56f, 0.36f); break;
            }
            // All materials are built from the final colours, so mSkin matches the tint applied to
            // the skinned meshes in Run.
            mSkin = CharacterKit.SkinMat(skin);
            mHair = CharacterKit.HairMat(hairC);
            mCloth = CharacterKit.Cloth(cloth);
            mCloth2 = CharacterKit.Cloth(cloth2);
            mLeather = CharacterKit.Leather(new Color(0.45f, 0.29f, 0.16f));
            mDarkLeather = CharacterKit.Leather(new Color(0.22f, 0.15f, 0.10f));
            mMetal = CharacterKit.Metal(new Color(0.74f, 0.76f, 0.80f));
            mMetalDark = CharacterKit.Metal(new Color(0.36f, 0.37f, 0.42f));
            mGold = CharacterKit.Metal(new Color(0.95f, 0.76f, 0.32f));
            mWhite = CharacterKit.Cloth(new Color(0.93f, 0.92f, 0.88f));
            mWood = CharacterKit.Leather(new Color(0.50f, 0.34f, 0.20f));
            // Trousers are cloth2 moved 60% toward a dark brown, so they always stay a little
            // darker than the trim.
            mTrousers = CharacterKit.Cloth(Color.Lerp(cloth2, new Color(0.30f, 0.25f, 0.20f), 0.6f));
        }

        // ---------------- volto, capelli, barba ----------------

        void Head()
        {
            st.HeadBone = head; st.HeadScale = head.localScale;
            var hf = new GameObject("TestaSegue");
            hf.layer = a.gameObject.layer;
            hf.transform.SetParent(root, false);
            hf.transform.SetPositionAndRotation(head.position, head.rotation);
            st.Parts.Add(hf);
            st.Follower = hf.transform;
            var hr = new GameObject("Testa");
            hr.layer = a.gameObject.layer;
            hr.transform.SetParent(hf.transform, false);
            // The head pivot is raised 0.085·rs and moved 0.015·rs forward from the head bone, and
            // takes the root's rotation rather than the head bone's.
            hr.transform.SetPositionAndRotation(head.position + Up * (0.085f * rs) + Fw * (0.015f * rs), root.rotation);

            // ---- volto: sfera di carne piantata DENTRO al cranio. Solo la punta sporge. ----
            float fs = L.Female ? 0.95f : 1f;
            // Example: a female of race 6 gets 0.95 × 1.12 = 1.064 as the face scale.
            if (L.Race == 6 || L.Race == 8 || L.Outfit == Outfit.Folletto) fs *= 1.12f; // nanerottolo/orso/folletto: testone
            // hs is assigned here. Every later HL and Strand call, including all hair, ears, beard
            // and headwear, parents to it.
            hs = Part("Volto", CharacterKit.Sphere(), mSkin, hr.transform).transform;
            hs.localPosition = Vector3.zero;
            hs.localRotation = Quaternion.identity;
            hs.localScale = new Vector3(0.235f, 0.262f, 0.245f) * fs;

            // occhi, bocca, naso, sopracciglia, lentiggini, rossotto, cicatrice; maschera se incappucciato
            int mask = L.Outfit == Outfit.Ombra ? 1 : L.Outfit == Outfit.Spaventapasseri ? 2 : L.Outfit == Outfit.Aster ? 3 : L.Outfit == Outfit.Rana ? 4 : 0;
            var fM = CharacterKit.FaceMat(L, hairC, mask);
            // FaceMat can give null, in which case no face patch is added and only the bare sphere
            // shows.
            if (fM != null)
            {
                var f = Part("Viso", CharacterKit.FacePatch(), fM, hs);
                f.transform.localPosition = Vector3.zero;
                f.transform.localRotation = Quaternion.identity;
                f.transform.localScale = Vector3.one;
            }

            // The head bone is scaled to 2% of its recorded size, so the skinned head collapses
            // under the built face. HeadHidden records this for DressState.
            head.localScale = st.HeadScale * 0.02f; st.HeadHidden = true;

            // collo e orecchie
            Seg("Collo", neck, head, 0.050f, 0.046f, mSkin, 1f, -0.1f, 1f, 0f);
            // Pointed ears are used for races 1, 2 and 3 and for the Folletto outfit; every other
            // case gets flat sphere ears.
            bool pointed = (L.Race == 1 || L.Race == 2 || L.Race == 3 || L.Outfit == Outfit.Folletto);
            foreach (float ear in new[] { -1f, 1f })
            {
                if (pointed)
                {
                    // cono molto più lungo e largo, inclinato all'indietro, incassato nel cranio
                    Strand("Orecchio", mSkin, new Vector3(ear * 0.45f, 0f, -0.04f),
                           new Vector3(ear, 0.55f, -0.40f), L.Race == 3 ? 0.30f : 0.46f, 0.10f, 0.40f, 0.08f,
                           new Vector3(ear, 0f, 0f));
                }
                else
                    HL("Orecchio", CharacterKit.Sphere(), mSkin,
                       new Vector3(ear * 0.48f, -0.03f, -0.03f), Quaternion.identity, new Vector3(0.09f, 0.20f, 0.14f));
                // Look marking 7 adds a gold stud below each ear, for both ear shapes.
                if (L.Marking == 7)
                    HL("Orecchino", CharacterKit.Sphere(), mGold, new Vector3(ear * 0.5f, -0.17f, -0.02f), Quaternion.identity, Vector3.one * 0.07f);
            }
        }

        void Hair()
        {
            // The two knight helmets hide all hair and the beard, while the masked outfits hide
            // only the hair. The Predone and Ombra outfits are always hooded.
            bool helmet = L.Outfit == Outfit.CavaliereNero || L.Outfit == Outfit.CavaliereSoglia;
            bool maskedFace = L.Outfit == Outfit.Spaventapasseri || L.Outfit == Outfit.Rana || L.Outfit == Outfit.Ombra;
            bool hoodOn = L.HoodUp || L.Outfit == Outfit.Predone || L.Outfit == Outfit.Ombra;
            // Normalises any integer to 0..9, negatives included. Example: −3 gives ((−3 % 10) +
            // 10) % 10 = 7.
            int style = ((L.HairStyle % 10) + 10) % 10;

            // With a hood, the cap and back pieces are skipped, but the bangs are still placed so
            // they show under the hood edge.
            if (!maskedFace && !helmet)
            {
                if (!hoodOn) HairCap(style);
                switch (style)
                {
                    case 0: break;                 // rasato
                    case 6: break;                 // cresta tutta: non ha frangia
                    // Styles 0, 6 and 7 get no bangs; style 7 is filtered inside default because
                    // it shares that branch.
                    default: if (style != 7) Bangs(style); break;
                }
                if (!hoodOn) HairExtra(style);
            }

            // The beard is drawn even under a hood or a face mask; only a helmet suppresses it.
            // Males of race 5 always get one.
            if (!helmet)
            {
                bool dwarfMale = L.Race == 5 && !L.Female;
                if (L.Beard || dwarfMale || L.Outfit == Outfit.Aster || L.Outfit == Outfit.Re)
                    Beard();
            }

            if (hoodOn)
            {
                // The hood colour is fixed for three outfits and follows the main cloth for any
                // other hooded look.
                var cowlMat = L.Outfit == Outfit.Ombra ? CharacterKit.Cloth(new Color(0.06f, 0.06f, 0.08f))
                            : L.Outfit == Outfit.Predone ? CharacterKit.Cloth(new Color(0.2f, 0.2f, 0.23f))
                            : L.Outfit == Outfit.Ramingo ? CharacterKit.Cloth(new Color(0.20f, 0.33f, 0.22f))
                            : mCloth;
                Hood(cowlMat);
            }
            // Runs for every outfit; Headwear itself adds nothing for outfits without a case.
            Headwear();
        }

        void HairCap(int style)
        {
            // Style 8 uses the fullest cap (1.09), style 0 the tightest (1.015) and every other
            // style 1.07. Style 7 asks Cap for its variant.
            float cap = style == 8 ? 1.09f : (style == 0 ? 1.015f : 1.07f);
            HL("Capelli", CharacterKit.Cap(style == 7), mHair, new Vector3(0f, 0.03f, -0.015f), Quaternion.identity, Vector3.one * cap);
        }

        /// <summary>Frangia a ciocche sul volto.</summary>
        void Bangs(int style)
        {
            // frangia a ciocche corte, sottili e inclinate in fuori: restano in fronte,
            // leggibili come capelli e non come maschera.
            for (int i = 0; i < 7; i++)
            {
                // t goes from −1 to 1 in steps of 1/3, so the seven strands span longitudes −62°
                // to 62° at latitude 30.
                float t = i / 6f * 2f - 1f;                       // -1..1 lungo la tempia
                Vector3 p = OnHead(t * 62f, 30f, 0.50f);
                // Alternating lengths, longer toward the temples. Example: i = 0 gives 0.34 + 0.12
                // = 0.46 (0.506 for a female), and the middle strand i = 3 gives 0.27.
                float len = (i % 2 == 0 ? 0.34f : 0.27f) + Mathf.Abs(t) * 0.12f;
                if (L.Female) len *= 1.1f;
                // The direction leans outward with t and down and forward. face is the scalp point
                // itself, so each strand's flat side faces out from the head.
                Strand("Frangia", mHair, p, new Vector3(t * 0.35f, -1f, 0.30f), len, 0.12f, 0.40f, 0.05f, p);
            }
            // ciuffi ai lati
            if (L.Female || style == 2 || style == 4 || style == 5 || style == 9)
                foreach (float s in new[] { -1f, 1f })
                    Strand("Ciuffo", mHair, OnHead(s * 78f, 12f, 0.49f), new Vector3(s * 0.1f, -1f, 0.12f),
                           style == 4 || L.Female ? 0.8f : 0.55f, 0.15f, 0.45f, 0.12f, new Vector3(s, 0f, 0.3f));
        }

        void HairExtra(int style)
        {
            switch (style)
            {
                case 1: // lunghi sciolti lungo la nuca e le spalle: una corona di ciocche
                    for (int i = 0; i < 9; i++)
                    {
                        // Nine strands from longitude 90 to 270, covering the back of the head, at
                        // latitudes 35, 49 and 63 in turn. The direction passed is p plus an
                        // offset, which Strand normalises.
                        Vector3 p = OnHead(90f + i * 22.5f, 35f + (i % 3) * 14f, 0.5f);
                        Strand("Punta", mHair, p * 0.98f, p + new Vector3(0, 0.25f, -0.35f), 0.26f, 0.16f, 0.55f, 0.04f, p);
                    }
                    break;
                case 2:
                    HL("Laccio", CharacterKit.Sphere(), mCloth2, new Vector3(0, 0.30f, -0.44f), Quaternion.identity, Vector3.one * 0.16f);
                    // The second tail segment starts where the first ends, at a + d·0.6, and then
                    // drops almost straight down.
                    Vector3 a = new Vector3(0f, 0.30f, -0.46f);
                    Vector3 d = new Vector3(0f, -0.4f, -1f).normalized;
                    Strand("Coda", mHair, a, d, 0.6f, 0.17f, 0.8f, 0.85f, Vector3.up);
                    Strand("Coda", mHair, a + d * 0.6f, new Vector3(0, -1f, -0.25f), 1.1f, 0.15f, 0.8f, 0.12f, Vector3.back);
                    break;
                case 3:
                    // Two braids of eight beads each, dropping 0.15 per bead and shrinking 5% per
                    // bead, so the last bead is 0.65 of the first.
                    foreach (float s in new[] { -1f, 1f })
                        for (int i = 0; i < 8; i++)
                            HL("Treccia", CharacterKit.Sphere(), mHair, new Vector3(s * (0.34f + i * 0.01f), -0.05f - i * 0.15f, -0.28f - i * 0.03f),
                               Quaternion.identity, new Vector3(0.17f, 0.20f, 0.17f) * (1f - i * 0.05f));
                    break;
                case 4:
                    // A single wide, flattened mane down the back, 1.9 long for females and 1.5
                    // otherwise.
                    Strand("Chioma", mHair, new Vector3(0, 0.12f, -0.36f), new Vector3(0, -1f, -0.2f), L.Female ? 1.9f : 1.5f, 0.44f, 0.38f, 0.65f, Vector3.back);
                    break;
                case 5:
                    HL("Nodo", CharacterKit.Sphere(), mHair, new Vector3(0, 0.28f, -0.42f), Quaternion.identity, new Vector3(0.40f, 0.36f, 0.36f));
                    HL("Spillone", CharacterKit.Frustum(1f), mGold, new Vector3(-0.28f, 0.22f, -0.42f), Quaternion.Euler(0, 0, -70f), new Vector3(0.025f, 0.60f, 0.025f));
                    break;
                case 6:
                    for (int i = 0; i < 8; i++)
                    {
                        // Eight strands in the head's YZ plane, from 50° to 190°, running from the
                        // front over the crown to the back. Length peaks in the middle: i = 3
                        // gives 0.31 and i = 0 gives 0.25.
                        float t = (50f + i * 20f) * Mathf.Deg2Rad;
                        Vector3 p = new Vector3(0, Mathf.Sin(t), Mathf.Cos(t)) * 0.5f;
                        Strand("Cresta", mHair, p * 0.98f, p, 0.32f - Mathf.Abs(i - 3.5f) * 0.02f, 0.13f, 0.35f, 0.05f, Vector3.right);
                    }
                    break;
                case 8:
                    // buzzcut: un po' di pioli corti per gli angoli scoperti della calotta (spesso nascosti dal collo)
                    for (int i = 0; i < 26; i++)
                        HL("Riccio", CharacterKit.Sphere(), mHair, OnHead(70f + i * 47f % 220f, -10f + i * 29f % 85f, 0.53f), Quaternion.identity, Vector3.one * (0.20f + i % 3 * 0.03f));
                    break;
                case 9:
                    // One braid down the back of the head, ten beads each 4% smaller than the
                    // last, with a tie placed just below the bottom bead.
                    for (int i = 0; i < 10; i++)
                        HL("Treccia", CharacterKit.Sphere(), mHair, new Vector3(0f, -0.02f - i * 0.15f, -0.47f - i * 0.02f), Quaternion.identity,
                           new Vector3(0.18f, 0.21f, 0.18f) * (1f - i * 0.04f));
                    HL("Laccio", CharacterKit.Sphere(), mCloth2, new Vector3(0, -1.55f, -0.66f), Quaternion.identity, Vector3.one * 0.12f);
                    break;
            }
        }

        void Beard()
        {
            // si poggia sulla faccia, centrata proprio sotto la bocca
            bool dwarf = L.Race == 5, sq = L.Outfit == Outfit.Aster || L.Outfit == Outfit.Re;
            // The first match wins: Aster 1.2, then race 5 gives 0.8, then Re 0.7, and any other
            // beard 0.34.
            float blen = L.Outfit == Outfit.Aster ? 1.2f : dwarf ? 0.8f : L.Outfit == Outfit.Re ? 0.7f : 0.34f;
            // Aster and Re get a white beard material regardless of hair colour; everyone else
            // uses the hair material.
            Material bm = sq ? CharacterKit.HairMat(new Color(0.94f, 0.94f, 0.97f)) : mHair;
            Strand("Barba", bm, new Vector3(0, -0.30f, 0.30f), new Vector3(0, -1f, 0.35f), blen, dwarf ? 0.30f : 0.25f, 0.6f, 0.25f, new Vector3(0, 0.2f, 1f));
            foreach (float s in new[] { -1f, 1f })
            {
                Strand("Basette", bm, new Vector3(s * 0.40f, -0.05f, 0.2f), new Vector3(s * 0.15f, -1f, 0.2f), 0.30f, 0.10f, 0.6f, 0.4f, new Vector3(s, 0f, 0.3f));
                Strand("Baffo", bm, new Vector3(s * 0.05f, -0.17f, 0.46f), new Vector3(s, -0.6f, 0.15f), 0.2f, 0.05f, 0.6f, 0.3f, Vector3.forward);
            }
            // Two gold rings for race 5 only, stacked 0.18 apart down the beard.
            if (dwarf) // anelli di bronzo nella barba
                for (int i = 0; i < 2; i++)
                    HL("Anello", CharacterKit.Frustum(1f), mGold, new Vector3(0f, -0.62f - i * 0.18f, 0.50f + i * 0.06f), Quaternion.Euler(20, 0, 0), new Vector3(0.12f, 0.06f, 0.10f));
        }

        /// <summary>Cappuccio/cuffia vera, calata giù e con coda sulla schiena.</summary>
        void Hood(Material m)
        {
            // At 1.24 the hood cap is larger than any hair cap (1.09 at most), so it encloses the
            // hair.
            HL("Cappuccio", CharacterKit.Cap(false), m, new Vector3(0f, 0.05f, -0.06f), Quaternion.identity, Vector3.one * 1.24f);
            Strand("Mantellina", m, new Vector3(0f, -0.15f, -0.48f), new Vector3(0f, -1f, -0.35f), 0.7f, 0.5f, 0.35f, 1.3f, Vector3.back);
        }

        void Headwear()
        {
            // Only the outfits listed get headwear, and each adds its own pieces to the face
            // sphere.
            switch (L.Outfit)
            {
                case Outfit.Guardia:
                    HL("Elmo", CharacterKit.Cap(false), mMetal, new Vector3(0, 0.07f, -0.01f), Quaternion.identity, Vector3.one * 1.13f);
                    HL("Tesa", CharacterKit.Frustum(1f), mMetal, new Vector3(0, 0.20f, 0f), Quaternion.identity, new Vector3(0.66f, 0.03f, 0.66f));
                    break;
                case Outfit.CavaliereNero:
                case Outfit.CavaliereSoglia:
                    bool nero = L.Outfit == Outfit.CavaliereNero;
                    var helm = nero ? CharacterKit.Metal(new Color(0.14f, 0.14f, 0.17f)) : mMetal;
                    HL("Elmo", CharacterKit.Sphere(), helm, new Vector3(0, 0.02f, 0f), Quaternion.identity, new Vector3(1.16f, 1.12f, 1.18f));
                    HL("Visiera", CharacterKit.Cube(), CharacterKit.Glow(nero ? new Color(1f, 0.15f, 0.1f) : new Color(0.4f, 0.8f, 1f)), new Vector3(0, 0.0f, 0.58f), Quaternion.identity, new Vector3(0.62f, 0.06f, 0.04f));
                    HL("Cresta", CharacterKit.Cube(), helm, new Vector3(0, 0.5f, -0.02f), Quaternion.identity, new Vector3(0.07f, 0.30f, 0.95f));
                    if (nero)
                        foreach (float s in new[] { -1f, 1f })
                            Strand("Corno", helm, new Vector3(s * 0.5f, 0.3f, 0f), new Vector3(s, 0.9f, -0.2f), 0.45f, 0.1f, 1f, 0.05f, Vector3.forward);
                    break;
                case Outfit.Re:
                    HL("Corona", CharacterKit.Frustum(1.05f), mGold, new Vector3(0, 0.22f, 0f), Quaternion.identity, new Vector3(0.5f, 0.14f, 0.5f));
                    // Six points spaced 60° apart by rotating one offset about local Y.
                    for (int i = 0; i < 6; i++)
                        HL("Punta", CharacterKit.Frustum(0.02f), mGold, Quaternion.Euler(0, i * 60f, 0) * new Vector3(0, 0.36f, 0.48f), Quaternion.identity, new Vector3(0.07f, 0.2f, 0.07f));
                    HL("Gemma", CharacterKit.Sphere(), CharacterKit.Glow(new Color(0.9f, 0.2f, 0.3f)), new Vector3(0, 0.29f, 0.51f), Quaternion.identity, Vector3.one * 0.08f);
                    break;
                case Outfit.Cantastorie:
                    HL("Tesa", CharacterKit.Frustum(1f), mCloth2, new Vector3(0, 0.34f, 0f), Quaternion.Euler(-8, 0, 6), new Vector3(0.85f, 0.035f, 0.85f));
                    HL("Cappello", CharacterKit.Frustum(0.85f), mCloth, new Vector3(0, 0.35f, 0f), Quaternion.Euler(-8, 0, 6), new Vector3(0.48f, 0.30f, 0.48f));
                    // piuma colorata da parte
                    Strand("Piuma", CharacterKit.Cloth(new Color(0.9f, 0.2f, 0.2f)), new Vector3(0.38f, 0.50f, -0.1f), new Vector3(0.35f, 1f, -0.7f), 0.7f, 0.08f, 0.3f, 0.05f, Vector3.right);
                    break;
                case Outfit.Contadino:
                case Outfit.Spaventapasseri:
                {
                    var hat = CharacterKit.Cloth(new Color(0.88f, 0.76f, 0.42f));
                    HL("Tesa", CharacterKit.Frustum(1f), hat, new Vector3(0, 0.3f, 0f), Quaternion.Euler(-5, 0, 0), new Vector3(1f, 0.03f, 1f));
                    HL("Cappello", CharacterKit.Frustum(0.8f), hat, new Vector3(0, 0.3f, 0f), Quaternion.identity, new Vector3(0.46f, 0.24f, 0.46f));
                    break;
                }
                case Outfit.Mercante:
                    HL("Berretto", CharacterKit.Sphere(), mCloth2, new Vector3(0.05f, 0.36f, -0.03f), Quaternion.Euler(0, 0, -8), new Vector3(1.0f, 0.40f, 1.0f));
                    break;
                case Outfit.Mago:
                case Outfit.Incantatore:
                    HL("Diadema", CharacterKit.Frustum(1f), mGold, new Vector3(0, 0.18f, 0f), Quaternion.Euler(-14, 0, 0), new Vector3(0.505f, 0.045f, 0.505f));
                    var gem = CharacterKit.Glow(L.Outfit == Outfit.Mago ? new Color(0.35f, 0.85f, 1f) : new Color(0.75f, 0.4f, 1f));
                    HL("Gemma", CharacterKit.Sphere(), gem, new Vector3(0, 0.26f, 0.50f), Quaternion.identity, Vector3.one * 0.08f);
                    break;
                case Outfit.Druido:
                {
                    var leaf = CharacterKit.Cloth(new Color(0.30f, 0.58f, 0.25f));
                    for (int i = 0; i < 10; i++)
                        HL("Foglia", CharacterKit.Sphere(), leaf, Quaternion.Euler(0, i * 36f, 0) * new Vector3(0, 0.24f, 0.47f), Quaternion.Euler(0, i * 36f, 0), new Vector3(0.16f, 0.06f, 0.1f));
                    foreach (float s in new[] { -1f, 1f })
                        Strand("Ramo", mWood, new Vector3(s * 0.3f, 0.32f, -0.05f), new Vector3(s * 0.5f, 1f, -0.2f), 0.4f, 0.04f, 1f, 0.3f, Vector3.forward);
                    break;
                }
                case Outfit.Folletto:
                    HL("Cappello", CharacterKit.Frustum(0.02f), CharacterKit.Cloth(new Color(0.8f, 0.15f, 0.15f)), new Vector3(0, 0.25f, -0.05f), Quaternion.Euler(-20, 0, 0), new Vector3(0.5f, 0.95f, 0.5f));
                    break;
                case Outfit.Predone:
                    HL("Sciarpa", CharacterKit.Sphere(), CharacterKit.Cloth(new Color(0.45f, 0.12f, 0.12f)), new Vector3(0, -0.27f, 0.25f), Quaternion.identity, new Vector3(0.98f, 0.42f, 0.62f));
                    break;
                case Outfit.Lama:
                    HL("Sciarpa", CharacterKit.Sphere(), mCloth, new Vector3(0, -0.42f, 0.05f), Quaternion.identity, new Vector3(0.95f, 0.30f, 0.85f));
                    break;
            }
        }

        // ---------------- corpo, vestiti, armature ----------------

        void Torso(Material top, Material belly)
        {
            // The chest runs from 15% below the chest bone up to the neck, the belly from 25%
            // below the hips to 5% past the chest. Example at w 1 for a female: chest start radius
            // 0.168 × 0.92 ≈ 0.155, belly start 0.158 × 1.07 ≈ 0.169. Flat values of 0.72 and 0.74
            // make both tubes shallower front to back.
            Seg("Busto", chest, neck, 0.168f * w * sh, 0.130f * w * sh, top, 0.72f, -0.15f, 1f, 0f);
            Seg("Ventre", hips, chest, 0.158f * w * hp, 0.165f * w * sh, belly, 0.74f, -0.25f, 1.05f, 0f);
            // spalle tonde
            foreach (var t in new[] { lUA, rUA })
                if (t != null) Blob("Spalla", CharacterKit.Sphere(), top, t, t.position, root.rotation, Vector3.one * 0.13f * w);
        }

        /// <summary>Maniche lungo tutto il braccio; senza `full` coprono solo la spalla e il bicipite.</summary>
        void Sleeves(Material m, bool full, float cuff)
        {
            // Upper sleeves start 5% above the shoulder and pass 2% beyond the elbow, so they
            // overlap the forearm piece.
            Seg("Manica", lUA, lLA, 0.062f * w, 0.054f * w, m, 1f, -0.05f, 1.02f, 0f);
            Seg("Manica", rUA, rLA, 0.062f * w, 0.054f * w, m, 1f, -0.05f, 1.02f, 0f);
            if (!full) return;
            // cuff scales only the wrist radius. Mago's 2.2 gives 0.1056·w against a 0.054·w
            // start, a flare of about 1.96, under the clamp of 3 in Tube.
            Seg("Avambraccio", lLA, lH, 0.054f * w, 0.048f * w * cuff, m, 1f, -0.02f, 0.92f, 0f);
            Seg("Avambraccio", rLA, rH, 0.054f * w, 0.048f * w * cuff, m, 1f, -0.02f, 0.92f, 0f);
        }

        void Legs(Material m)
        {
            // hp widens only the top of the thighs; each segment starts a little above its joint
            // to hide the seam.
            Seg("Coscia", lUL, lLL, 0.094f * w * hp, 0.072f * w, m, 1f, -0.08f, 1.02f, 0f);
            Seg("Coscia", rUL, rLL, 0.094f * w * hp, 0.072f * w, m, 1f, -0.08f, 1.02f, 0f);
            Seg("Gamba", lLL, lF, 0.072f * w, 0.060f * w, m, 1f, -0.02f, 1.00f, 0f);
            Seg("Gamba", rLL, rF, 0.072f * w, 0.060f * w, m, 1f, -0.02f, 1.00f, 0f);
        }

        /// <summary>Stivale alto con suola corta. `h` 0..1 quanto sale su per la gamba.</summary>
        void Boots(Material m, float h)
        {
            // h sets how much of the shin the boot covers, counted from the foot. Example: h 0.6
            // starts at 40% of the knee-to-foot distance and ends 3% past the ankle.
            Seg("Stivale", lLL, lF, 0.071f * w, 0.066f * w, m, 1f, 1f - h, 1.03f, 0f);
            Seg("Stivale", rLL, rF, 0.071f * w, 0.066f * w, m, 1f, 1f - h, 1.03f, 0f);
            // puntale sporge in avanti, base tronca: altrimenti elle invertite
            Seg("Piede", lF, lT, 0.066f * w, 0.058f * w, m, 0.7f, -0.25f, 1f, 0.07f);
            Seg("Piede", rF, rT, 0.066f * w, 0.058f * w, m, 0.7f, -0.25f, 1f, 0.07f);
        }

        void Bracers(Material m)
        {
            // Covers only the part of the forearm from 45% to 95%, toward the wrist.
            Seg("Bracciale", lLA, lH, 0.058f * w, 0.054f * w, m, 1f, 0.45f, 0.95f, 0f);
            Seg("Bracciale", rLA, rH, 0.058f * w, 0.054f * w, m, 1f, 0.45f, 0.95f, 0f);
        }

        void Skirt(Material m, float len, float flare)
        {
            // Starts 0.07·rs above the hips and runs down len·rs, the hem radius growing by flare.
            // Example: flare 0.2 at w 1 takes the radius from 0.17 to 0.37 times hp.
            var d = -Up;
            Tube("Gonna", hips, hips.position + Up * (0.07f * rs), d, len * rs, 0.17f * w * hp, (0.17f + flare) * w * hp, m, 0.86f);
        }

        void Belt(Material m, Material buckle)
        {
            // The band is 0.06·rs tall and centred on c. The buckle sits at the band's front
            // radius times 0.8, matching the belt's flat value of 0.8, so it rests on the front
            // surface.
            Vector3 c = hips.position + Up * (0.075f * rs);
            Tube("Cintura", hips, c - Up * (0.030f * rs), Up, 0.060f * rs, 0.176f * w * hp, 0.176f * w * hp, m, 0.8f);
            Blob("Fibbia", CharacterKit.Cube(), buckle, hips, c + Fw * (0.176f * w * hp * 0.8f * rs), root.rotation, new Vector3(0.06f, 0.05f, 0.02f));
        }

        Transform BackBone()
        {
            // Capes, weapons and other back pieces hang from the upper chest when the rig has one,
            // and from the chest (or its fallback) otherwise.
            return upper != null ? upper : chest;
        }

        void Cape(Material m, float len)
        {
            // ATTACCATO dietro al collo e lungo la spina, stretto, senza esplodere a ventaglio
            var b = BackBone();
            // Anchored 0.04·rs below the neck and 0.14·rs·w behind it. It then hangs down and
            // slightly backward, and flat 0.14 makes it a thin sheet.
            Vector3 p = neck.position - Up * (0.04f * rs) - Fw * (0.14f * rs * w);
            Tube("Mantello", b, p, (-Up - Fw * 0.14f).normalized, len * rs, 0.180f * w, 0.28f * w, m, 0.14f);
            // collarino che lo fissa alle spalle
            Blob("Bavero", CharacterKit.Sphere(), m, b, neck.position - Up * (0.05f * rs), root.rotation,
                 new Vector3(0.36f * w, 0.12f, 0.30f * w));
        }

        void Pauldrons(Material m, float size)
        {
            // The shoulder plates sit 0.035·rs above each upper-arm joint and are parented to the
            // arm, so they follow its swing.
            foreach (var t in new[] { lUA, rUA })
                if (t != null) Blob("Spallaccio", CharacterKit.Sphere(), m, t, t.position + Up * (0.035f * rs),
                                    root.rotation, new Vector3(0.17f, 0.11f, 0.17f) * size * w);
        }

        /// <summary>Lastra generica da un'estremità: top = dov'è fissata, scende per `len`.</summary>
        void Slab(string name, Transform parent, Vector3 top, float len, float r0, float r1, Material m, float flat)
        {
            // Only len is scaled by rs here; Tube scales the radii itself.
            Tube(name, parent, top, -Up, len * rs, r0, r1, m, flat);
        }

        /// <summary>Tabarro: pannelli davanti e dietro al petto, fissati alle spalle, pendono fino alle ginocchia. Attaccato al TORSO.</summary>
        void Tabard(Material m, Material trim)
        {
            // Front and back panels sit 0.13·w out from the chest, start 0.12·rs above it and hang
            // 0.85·rs. The trim strip goes 0.012 further out on the front only, so it shows over
            // the front panel.
            var b = BackBone();
            float off = 0.13f * w;     // poco fuori dal busto, così l'involto sta incollato
            Slab("Tabarro", b, chest.position + Fw * (off * rs) + Up * (0.12f * rs), 0.85f, 0.12f * w, 0.14f * w, m, 0.10f);
            Slab("Tabarro", b, chest.position - Fw * (off * rs) + Up * (0.12f * rs), 0.85f, 0.12f * w, 0.14f * w, m, 0.10f);
            Slab("Bordo", b, chest.position + Fw * ((off + 0.012f) * rs) + Up * (0.12f * rs), 0.85f, 0.025f, 0.025f, trim, 0.2f);
        }

        /// <summary>Grembiule sul davanti, appeso alla vita.</summary>
        void Apron(Material m)
        {
            // Hangs from 0.15·rs above the hips, pushed forward by the hip radius so it clears the
            // belly tube.
            Slab("Grembiule", hips, hips.position + Fw * (0.15f * w * hp * rs) + Up * (0.15f * rs), 0.70f, 0.14f * w, 0.17f * w, m, 0.08f);
        }

        /// <summary>Fascia in vita: cintura dello stesso tessuto più un lembo pendente sul davanti.</summary>
        void Sash(Material m)
        {
            // Belt is called with the same material for band and buckle, then a single flap is
            // offset to the right front.
            Belt(m, m);
            Slab("Fascia", hips, hips.position + Rt * (0.1f * w * rs) + Fw * (0.14f * w * rs) + Up * (0.05f * rs), 0.45f, 0.04f, 0.045f, m, 0.25f);
        }

        /// <summary>Colletto rialzato sulla nuca.</summary>
        void Collar(Material m)
        {
            // A short upright tube starting 0.06·rs below the neck, widening slightly toward the
            // top.
            Tube("Colletto", BackBone(), neck.position - Up * (0.06f * rs), Up, 0.13f * rs, 0.085f * w, 0.1f * w, m, 0.9f);
        }

        /// <summary>Stola liturgica: due bande che scendono davanti.</summary>
        void Stole(Material m)
        {
            // Two bands 0.07·w to either side of the neck, in front of the chest, hanging 0.95·rs.
            foreach (var s in new[] { -1f, 1f })
                Slab("Stola", BackBone(), neck.position + Rt * (s * 0.07f * w * rs) + Fw * (0.135f * w * rs) - Up * (0.03f * rs), 0.95f, 0.035f, 0.040f, m, 0.2f);
        }

        /// <summary>Spalle ricoperte di pelliccia.</summary>
        void Fur()
        {
            // Three blobs per shoulder, at −0.06, 0 and +0.06 forward, parented to the back bone
            // rather than the arm, so they stay on the shoulders when the arm moves.
            var m = CharacterKit.Fur(new Color(0.62f, 0.55f, 0.45f));
            foreach (var t in new[] { lUA, rUA })
            {
                if (t == null) continue;
                for (int i = 0; i < 3; i++)
                    Blob("Pelliccia", CharacterKit.Sphere(), m, BackBone(), t.position + Up * (0.05f * rs) + Fw * ((i - 1) * 0.06f * rs),
                         root.rotation, new Vector3(0.13f, 0.10f, 0.13f) * w);
            }
        }

        /// <summary>Corona di foglie sulla spalla, intorno a tutto il busto.</summary>
        void Leaves()
        {
            var m = CharacterKit.Cloth(new Color(0.30f, 0.55f, 0.24f));
            for (int i = 0; i < 12; i++)
            {
                // Twelve leaves every 30° on an ellipse 0.17 wide and 0.13 deep, scaled by rs·w.
                // Each is turned by the same angle and tilted 20°.
                float t = i * 30f * Mathf.Deg2Rad;
                Vector3 p = neck.position - Up * (0.10f * rs) + (Rt * Mathf.Cos(t) * 0.17f + Fw * Mathf.Sin(t) * 0.13f) * (rs * w);
                Blob("Foglia", CharacterKit.Sphere(), m, BackBone(), p, root.rotation * Quaternion.Euler(0, i * 30f, 20f),
                     new Vector3(0.13f, 0.05f, 0.09f));
            }
        }

        /// <summary>Borsellini appesi in vita (oltre la cintura).</summary>
        void Pouches()
        {
            // One pouch on each side, 0.18·w out and slightly behind the hips.
            foreach (var s in new[] { -1f, 1f })
                Blob("Borsello", CharacterKit.Cube(), mLeather, hips, hips.position + Rt * (s * 0.18f * w * rs) - Fw * (0.05f * rs) + Up * (0.03f * rs),
                     root.rotation, new Vector3(0.06f, 0.09f, 0.08f));
        }

        /// <summary>Maniche gonfie da giullare: tondeggianti e sorrette da giuntura a giuntura.</summary>
        void Puffs(Material m)
        {
            // Each puff sits 35% of the way from shoulder to elbow and is parented to the upper
            // arm; a side with a missing bone gets none.
            var swells = new[] { new[] { lUA, lLA }, new[] { rUA, rLA } };
            foreach (var pair in swells)
                if (pair[0] != null && pair[1] != null)
                    Blob("Sbuffo", CharacterKit.Sphere(), m, pair[0], Vector3.Lerp(pair[0].position, pair[1].position, 0.35f),
                         root.rotation, Vector3.one * 0.15f * w);
        }

        void Purse()
        {
            // borsa grossa appesa lateralmente alla cintura
            Blob("Borsa", CharacterKit.Sphere(), mLeather, hips, hips.position + Rt * (0.19f * w * rs) - Up * (0.02f * rs),
                 root.rotation, new Vector3(0.10f, 0.12f, 0.07f));
        }

        void Buttons()
        {
            // Four buttons on the chest front, starting 0.06·rs above the chest and stepping down
            // 0.08·rs each, so the lowest sits 0.18·rs below.
            for (int i = 0; i < 4; i++)
                Blob("Bottone", CharacterKit.Sphere(), mGold, chest, chest.position + Fw * (0.126f * w * rs) - Up * (i * 0.08f * rs) + Up * (0.06f * rs),
                     root.rotation, Vector3.one * 0.025f);
        }

        void HoodDown(Material m)
        {
            // cappuccio calato dietro la testa
            Blob("Cappuccio", CharacterKit.Sphere(), m, BackBone(), neck.position - Fw * (0.10f * rs) - Up * (0.03f * rs),
                 root.rotation, new Vector3(0.30f, 0.16f, 0.20f));
        }

        void Pocket()
        {
            // A front pocket plate plus two thin white cords hanging from the neck.
            Blob("Tasca", CharacterKit.Cube(), CharacterKit.Cloth(new Color(0.48f, 0.49f, 0.53f)), hips, hips.position + Fw * (0.13f * w * rs) + Up * (0.12f * rs),
                 root.rotation, new Vector3(0.20f, 0.09f, 0.02f));
            foreach (var s in new[] { -1f, 1f })
                Slab("Laccetto", BackBone(), neck.position + Rt * (s * 0.04f * rs) + Fw * (0.10f * rs) - Up * (0.04f * rs), 0.16f, 0.006f, 0.006f, mWhite, 1f);
        }

        /// <summary>Rune luminose appuntate intorno alla vita.</summary>
        void Runes(Color c)
        {
            for (int i = 0; i < 4; i++)
            {
                // The angles (i − 1.5)·30 give −45°, −15°, 15° and 45°, spreading the four runes
                // across the front of the waist on an ellipse 0.15 deep and 0.17 wide.
                float t = (i - 1.5f) * 30f * Mathf.Deg2Rad;
                var p = hips.position + Up * (0.075f * rs) + (Fw * Mathf.Cos(t) * 0.15f + Rt * Mathf.Sin(t) * 0.17f) * (rs * w);
                Blob("Runa", CharacterKit.Cube(), CharacterKit.Glow(c), hips, p, root.rotation * Quaternion.Euler(0, i * 30f - 45f, 45f), Vector3.one * 0.030f);
            }
        }

        void Straw(Material m)
        {
            // ciuffi che sporgono dalle maniche, come fosse imbottito di paglia
            var swells = new[] { new[] { lLA, lH }, new[] { rLA, rH } };
            foreach (var pair in swells)
                if (pair[0] != null && pair[1] != null)
                    for (int i = 0; i < 3; i++)
                    {
                        // Each wrist gets three tufts along the forearm direction, tilted by −0.3,
                        // 0 and +0.3 of Up. The sum is not unit length, so Tube normalises it.
                        Vector3 dir = (pair[1].position - pair[0].position).normalized + Up * ((i - 1) * 0.3f);
                        Tube("Paglia", pair[1], pair[1].position, dir, 0.13f * rs, 0.035f, 0.002f, m, 1f);
                    }
        }

        // ---------------- armi ----------------

        Vector3 BackPoint()
        {
            // A point 0.17·w·rs behind the back bone, shared by all back-carried weapons so they
            // sit clear of the torso.
            return BackBone().position - Fw * (0.17f * w * rs);
        }

        void Sword(Material blade, float size, float tilt)
        {
            weaponMode = true;
            var b = BackBone();
            Vector3 p = BackPoint();
            // tilt rolls the weapon about the character's forward axis. All four pieces share this
            // rotation and are offset along its up vector, scaled by size.
            Quaternion rot = root.rotation * Quaternion.Euler(0, 0, tilt);
            Vector3 up = rot * Vector3.up;
            Blob("Lama", CharacterKit.Cube(), blade, b, p + up * (0.18f * size * rs), rot, new Vector3(0.07f, 0.85f, 0.018f) * size);
            Blob("Elsa", CharacterKit.Cube(), mGold, b, p - up * (0.26f * size * rs), rot, new Vector3(0.26f, 0.045f, 0.05f) * size);
            Blob("Impugnatura", CharacterKit.Cube(), mDarkLeather, b, p - up * (0.37f * size * rs), rot, new Vector3(0.04f, 0.20f, 0.04f) * size);
            Blob("Pomo", CharacterKit.Sphere(), mGold, b, p - up * (0.48f * size * rs), rot, Vector3.one * 0.065f * size);
            weaponMode = false;
            // WeaponKind is set after the pieces. Paladino calls Sword last, so its value is the
            // one that remains.
            st.WeaponKind = 0;
        }

        void Axe()
        {
            weaponMode = true;
            var b = BackBone();
            // The axe hangs from the back point rolled −30°, with the head 0.38 up the haft and
            // 0.12 to its side.
            Vector3 p = BackPoint(); Quaternion rot = root.rotation * Quaternion.Euler(0, 0, -30f);
            Vector3 up = rot * Vector3.up; Vector3 side = rot * Vector3.right;
            Blob("Manico", CharacterKit.Cube(), mWood, b, p, rot, new Vector3(0.045f, 0.95f, 0.045f));
            Blob("Scure", CharacterKit.Cube(), mMetal, b, p + up * (0.38f * rs) + side * (0.12f * rs), rot, new Vector3(0.24f, 0.22f, 0.02f));
            weaponMode = false;
            st.WeaponKind = 3;
        }

        void Staff(Color crystal)
        {
            // corto e sobrio
            weaponMode = true;
            var b = BackBone();
            Vector3 p = BackPoint(); Quaternion rot = root.rotation * Quaternion.Euler(0, 0, 18f);
            Vector3 up = rot * Vector3.up;
            // The shaft starts 0.80·rs below the back point and runs 1.7·rs, so its top is 0.90·rs
            // above. The crystal at 0.95 and the cage at 0.86 then sit on and just below that top.
            Tube("Bastone", b, p - up * (0.80f * rs), up, 1.7f * rs, 0.022f, 0.018f, mWood, 1f);
            // gemma piccola incastonata in una gabbia dorata
            Blob("Cristallo", CharacterKit.Sphere(), CharacterKit.Glow(crystal), b, p + up * (0.95f * rs), rot, Vector3.one * 0.11f);
            Blob("Gabbia", CharacterKit.Frustum(1f), mGold, b, p + up * (0.86f * rs), rot, new Vector3(0.05f, 0.05f, 0.05f));
            weaponMode = false;
            st.WeaponKind = 1;
            // The trail colour matches the crystal glow.
            st.TrailColor = crystal;
        }

        void Bow()
        {
            // lungo il busto, piegato in avanti: l'arma di chi tiene a distanza
            weaponMode = true;
            var b = BackBone();
            Vector3 p = BackPoint() - Fw * (0.02f * rs);
            Quaternion rot = root.rotation * Quaternion.Euler(0, 0, 25f);
            Vector3 up = rot * Vector3.up; Vector3 side = rot * Vector3.right;
            // arco: spezzata di tubi sottili
            Vector3 prev = Vector3.zero; Vector3 first = Vector3.zero;
            for (int i = 0; i <= 6; i++)
            {
                // Seven nodes on an arc from −55° to 55°. Node 3 (angle 0) sits at p, and the ends
                // sit about 0.085·rs to the side and 0.508·rs up or down, giving a curved bow.
                float t = Mathf.Lerp(-55f, 55f, i / 6f) * Mathf.Deg2Rad;
                Vector3 node = p + (side * (Mathf.Cos(t) - 1f) * 0.2f + up * Mathf.Sin(t) * 0.62f) * rs;
                if (i == 0) first = node;
                else { Vector3 dd = node - prev; Tube("Arco", b, prev, dd, dd.magnitude, 0.016f, 0.016f, mWood, 1f); }
                prev = node;
            }
            // The string joins the first and last nodes in a straight line.
            Tube("Corda", b, first, prev - first, (prev - first).magnitude, 0.004f, 0.004f, mWhite, 1f);
            // faretra
            Quaternion rq = root.rotation * Quaternion.Euler(0, 0, -20f);
            Vector3 ru = rq * Vector3.up;
            // The quiver is offset 0.10·rs to the right of the back point and rolled −20°, with
            // four plume cards spread 0.02·rs apart at its top.
            Vector3 cq = BackPoint() + Rt * (0.10f * rs);
            Tube("Faretra", b, cq - ru * (0.30f * rs), ru, 0.6f * rs, 0.060f, 0.065f, mLeather, 1f);
            var plume = CharacterKit.Cloth(new Color(0.85f, 0.2f, 0.2f));
            for (int i = 0; i < 4; i++)
                Blob("Piuma", CharacterKit.Cube(), plume, b, cq + ru * (0.34f * rs) + Rt * ((i - 1.5f) * 0.02f * rs), rq, new Vector3(0.012f, 0.08f, 0.03f));
            weaponMode = false;
            st.WeaponKind = 5;
        }

        void Daggers()
        {
            // uno per parte, dietro in vita
            weaponMode = true;
            // The daggers are anchored behind the hips and crossed, each rolled 65° to one side.
            Vector3 fromY = hips.position - Fw * (0.18f * w * rs) + Up * (0.03f * rs);
            foreach (var s in new[] { -1f, 1f })
            {
                Quaternion rot = root.rotation * Quaternion.Euler(0, 0, s * 65f);
                Vector3 up = rot * Vector3.up;
                Blob("Pugnale", CharacterKit.Cube(), mMetal, hips, fromY + up * (0.08f * rs), rot, new Vector3(0.035f, 0.28f, 0.012f));
                Blob("Impugnatura", CharacterKit.Cube(), mDarkLeather, hips, fromY - up * (0.10f * rs), rot, new Vector3(0.03f, 0.10f, 0.03f));
            }
            weaponMode = false;
            st.WeaponKind = 2;
        }

        void Lute()
        {
            var b = BackBone();
            // The lute body sits below the back point and the neck above it, both rolled −25°.
            Vector3 p = BackPoint() - Fw * (0.03f * rs);
            Quaternion rot = root.rotation * Quaternion.Euler(0, 0, -25f);
            Vector3 up = rot * Vector3.up;
            Blob("Liuto", CharacterKit.Sphere(), CharacterKit.Leather(new Color(0.70f, 0.48f, 0.26f)), b, p - up * (0.12f * rs), rot, new Vector3(0.32f, 0.42f, 0.12f));
            Blob("Manico", CharacterKit.Cube(), mDarkLeather, b, p + up * (0.25f * rs), rot, new Vector3(0.05f, 0.42f, 0.025f));
            st.WeaponKind = 2;
        }

        void Hammer()
        {
            // Hangs head-down on the right hip, parented to the hips.
            var p = hips.position + Rt * (0.20f * w * rs) - Up * (0.05f * rs);
            Blob("Manico", CharacterKit.Cube(), mWood, hips, p, root.rotation, new Vector3(0.035f, 0.38f, 0.035f));
            Blob("Testa", CharacterKit.Cube(), mMetalDark, hips, p - Up * (0.20f * rs), root.rotation, new Vector3(0.09f, 0.08f, 0.16f));
            st.WeaponKind = 6;
        }

        void Spear()
        {
            // lungo il busto, come gli archi e i bastoni: appesa e piegata in avanti,
            // non più una picca dritta che si alza dalla spalla rasentando il muro
            weaponMode = true;
            var b = BackBone();
            Vector3 p = BackPoint();
            // A 12° roll; the shaft runs from 0.85·rs below to 1.05·rs above the back point, where
            // the tip tube starts.
            Vector3 up = root.rotation * Quaternion.Euler(0, 0, 12f) * Vector3.up;
            Tube("Asta", b, p - up * (0.85f * rs), up, 1.9f * rs, 0.018f, 0.016f, mWood, 1f);
            // The tip tapers to 5% of its base radius, and flat 0.3 makes it a flattened blade.
            Tube("Punta", b, p + up * (1.05f * rs), up, 0.22f * rs, 0.04f, 0.002f, mMetal, 0.3f);
            weaponMode = false;
            st.WeaponKind = 4;
        }

        void Shield()
        {
            var b = BackBone();
            Vector3 p = BackPoint() - Fw * (0.05f * rs);
            // A tube only 0.03·rs long along −Fw with radius 0.30 forms a disc on the back; the
            // boss sits just behind it.
            Tube("Scudo", b, p, -Fw, 0.030f * rs, 0.30f, 0.30f, mMetal, 1f);
            Blob("Umbone", CharacterKit.Sphere(), mGold, b, p - Fw * (0.035f * rs), root.rotation, Vector3.one * 0.10f);
        }

        // ---------------- il cuore: il vestito di ogni mestiere ----------------

        void Clothes()
        {
            // 6 is the default weapon kind; each weapon builder called below replaces it, so
            // outfits without one keep 6.
            st.WeaponKind = 6;
            switch (L.Outfit)
            {
                // ---------- armature ----------
                case Outfit.Guerriero:
                    Torso(mMetal, mMetalDark); Sleeves(mCloth, true, 1.0f); Pauldrons(mMetal, 1.0f); Skirt(mLeather, 0.42f, 0.07f);
                    Belt(mDarkLeather, mGold); Legs(mTrousers); Boots(mMetal, 0.6f); Bracers(mLeather);
                    // The warrior outfit is built with the same layering order as most cases
                    // below: torso, sleeves, shoulders and skirt, then belt, legs, boots and
                    // weapon.
                    Sword(mMetal, 1.0f, 35f);
                    break;
                case Outfit.Kalingar:
                    Torso(CharacterKit.Fur(new Color(0.46f, 0.34f, 0.22f)), mSkin); Fur(); Skirt(mLeather, 0.40f, 0.09f);
                    Belt(mDarkLeather, mMetal); Legs(mDarkLeather); Boots(CharacterKit.Fur(new Color(0.55f, 0.45f, 0.35f)), 0.55f);
                    Bracers(mLeather); Axe();
                    break;
                case Outfit.Paladino:
                    Torso(mMetal, mMetalDark); Sleeves(mMetalDark, true, 1f); Pauldrons(mGold, 1.1f);
                    Tabard(mWhite, mGold); Cape(mCloth, 1.05f);
                    Belt(mDarkLeather, mGold); Legs(mMetalDark); Boots(mMetal, 0.65f);
                    // Shield adds back pieces without setting a weapon kind, so Sword's 0 is what
                    // WeaponKind keeps.
                    Shield(); Sword(mMetal, 1.0f, -30f);
                    break;
                case Outfit.Ramingo:
                    Torso(mLeather, mCloth); Sleeves(mCloth, true, 1f);
                    Cape(CharacterKit.Cloth(new Color(0.20f, 0.33f, 0.22f)), 0.95f);
                    // The lowered hood is added only when the Look's hood is down; with HoodUp,
                    // Hair has already built a raised hood.
                    if (!L.HoodUp) HoodDown(CharacterKit.Cloth(new Color(0.20f, 0.33f, 0.22f)));
                    Belt(mDarkLeather, mMetal); Legs(mTrousers); Boots(mLeather, 0.7f); Bracers(mLeather);
                    Bow();
                    break;
                // ---------- magia e sacro ----------
                case Outfit.Mago:
                    Torso(mCloth, mCloth); Sleeves(mCloth, true, 2.2f); Skirt(mCloth, 0.95f, 0.18f);
                    Sash(mCloth2); Collar(mCloth2);
                    Cape(mCloth2, 0.45f); Legs(mCloth); Boots(mDarkLeather, 0.3f);
                    Runes(new Color(0.35f, 0.85f, 1f));
                    // Staff also sets TrailColor to the crystal colour, the same blue as the
                    // runes.
                    Staff(new Color(0.35f, 0.85f, 1f));
                    break;
                case Outfit.Incantatore:
                    Torso(mCloth, mCloth); Sleeves(mCloth, true, 1.8f); Skirt(mCloth, 0.9f, 0.14f);
                    Sash(mGold); Collar(mCloth2); Legs(mCloth); Boots(mDarkLeather, 0.3f);
                    Staff(new Color(0.75f, 0.4f, 1f));
                    break;
                case Outfit.Sacerdote:
                    Torso(mWhite, mWhite); Sleeves(mWhite, true, 1.7f); Skirt(mWhite, 0.95f, 0.15f);
                    Stole(mGold); Sash(mCloth); Legs(mWhite); Boots(mLeather, 0.3f);
                    Staff(new Color(1f, 0.85f, 0.4f));
                    break;
                case Outfit.Druido:
                {
                    var leaf = CharacterKit.Cloth(new Color(0.36f, 0.42f, 0.26f));
                    Torso(leaf, leaf); Sleeves(leaf, true, 1.5f); Skirt(leaf, 0.8f, 0.14f);
                    Leaves(); Sash(mLeather); Legs(leaf); Boots(mLeather, 0.4f);
                    Staff(new Color(0.45f, 1f, 0.45f));
                    break;
                }
                // ---------- strada e spada alla cintura ----------
                case Outfit.Lama:
                {
                    var dark = CharacterKit.Cloth(new Color(0.16f, 0.16f, 0.20f));
                    Torso(mDarkLeather, dark); Sleeves(dark, true, 1f);
                    Belt(mDarkLeather, mMetal); Pouches(); Legs(dark); Boots(mDarkLeather, 0.75f);
                    Bracers(mDarkLeather);
                    Daggers();
                    break;
                }
                case Outfit.Cantastorie:
                    Torso(mCloth, mCloth); Puffs(mCloth2); Sleeves(mCloth2, true, 1.2f); Skirt(mCloth, 0.32f, 0.08f);
                    Cape(mCloth2, 0.55f);
                    Belt(mLeather, mGold); Legs(mTrousers); Boots(mLeather, 0.55f);
                    Lute();
                    break;
                // ---------- lavoro e città ----------
                case Outfit.Fabbro:
                {
                    var s = CharacterKit.Cloth(new Color(0.58f, 0.52f, 0.44f));
                    // false gives upper sleeves only, leaving bare forearms under the bracers.
                    Torso(s, s); Sleeves(s, false, 1f); Apron(mDarkLeather);
                    Belt(mDarkLeather, mMetal); Legs(mTrousers); Boots(mLeather, 0.5f); Bracers(mLeather);
                    Hammer();
                    break;
                }
                case Outfit.Oste:
                    Torso(mCloth, mWhite); Sleeves(mWhite, false, 1f); Apron(mWhite);
                    Belt(mLeather, mMetalDark);
                    // Only Skirt depends on L.Female; Legs and Boots run for every innkeeper.
                    if (L.Female) Skirt(mCloth, 0.9f, 0.20f); Legs(mTrousers); Boots(mLeather, 0.4f);
                    break;
                case Outfit.Guardia:
                    Torso(mMetalDark, mMetalDark); Sleeves(mMetalDark, true, 1f);
                    Tabard(CharacterKit.Cloth(new Color(0.62f, 0.14f, 0.15f)), mGold);
                    Pauldrons(mMetal, 0.9f); Belt(mDarkLeather, mGold); Legs(mTrousers); Boots(mMetal, 0.6f);
                    Spear();
                    break;
                case Outfit.Mercante:
                    Torso(mCloth, mCloth); Sleeves(CharacterKit.Cloth(new Color(0.88f, 0.85f, 0.78f)), true, 1.1f);
                    Belt(mLeather, mGold); Purse(); Skirt(mCloth, L.Female ? 0.9f : 0.30f, L.Female ? 0.2f : 0.05f);
                    Legs(mTrousers); Boots(mLeather, 0.4f);
                    break;
                case Outfit.Contadino:
                {
                    var cl = CharacterKit.Cloth(new Color(0.82f, 0.76f, 0.62f));
                    Torso(cl, cl); Sleeves(cl, true, 1.0f);
                    Belt(CharacterKit.Leather(new Color(0.70f, 0.60f, 0.40f)), mWood);
                    if (L.Female) Skirt(mCloth, 0.88f, 0.18f);
                    Legs(mTrousers); Boots(mLeather, 0.35f);
                    break;
                }
                case Outfit.Nobile:
                    Torso(mCloth, mCloth); Sleeves(mCloth, true, 1.2f); Collar(mGold); Buttons();
                    Skirt(mCloth, L.Female ? 1.0f : 0.72f, L.Female ? 0.26f : 0.10f);
                    Belt(mGold, mGold); Cape(mCloth2, 0.95f);
                    Legs(CharacterKit.Cloth(new Color(0.15f, 0.15f, 0.20f))); Boots(CharacterKit.Leather(new Color(0.12f, 0.10f, 0.10f)), 0.7f);
                    break;
                case Outfit.Elia:
                    var tt = CharacterKit.Cloth(new Color(0.55f, 0.56f, 0.60f));
                    Torso(tt, tt); Sleeves(tt, true, 1.0f); HoodDown(tt); Pocket();
                    Legs(CharacterKit.Cloth(new Color(0.22f, 0.33f, 0.55f)));
                    Boots(CharacterKit.Cloth(new Color(0.95f, 0.95f, 0.95f)), 0.12f);
                    break;
                // ---------- trono ed eresia ----------
                case Outfit.Aster:
                    var ar = CharacterKit.Cloth(new Color(0.14f, 0.20f, 0.44f));
                    Torso(ar, ar); Sleeves(ar, true, 2f); Skirt(ar, 1f, 0.22f);
                    Sash(mGold); Collar(mGold);
                    Cape(CharacterKit.Cloth(new Color(0.08f, 0.10f, 0.22f)), 1.10f);
                    Legs(ar); Boots(mDarkLeather, 0.3f);
                    Staff(new Color(0.75f, 0.92f, 1f));
                    break;
                case Outfit.CavaliereNero:
                case Outfit.CavaliereSoglia:
                {
                    bool nero = L.Outfit == Outfit.CavaliereNero;
                    var arm = nero ? CharacterKit.Metal(new Color(0.14f, 0.14f, 0.17f)) : mMetal;
                    var cloak = CharacterKit.Cloth(nero ? new Color(0.32f, 0.05f, 0.07f) : new Color(0.18f, 0.30f, 0.60f));
                    Torso(arm, arm); Sleeves(arm, true, 1.1f); Pauldrons(arm, 1.35f); Skirt(arm, 0.42f, 0.08f);
                    Belt(mDarkLeather, nero ? CharacterKit.Metal(new Color(0.6f, 0.1f, 0.1f)) : mGold);
                    Cape(cloak, 1.10f); Legs(arm); Boots(arm, 0.8f);
                    Sword(nero ? CharacterKit.Metal(new Color(0.3f, 0.3f, 0.36f)) : mMetal, 1.25f, 30f);
                    // Set after Sword, so the knights' trail colour differs from the blade tint.
                    st.TrailColor = nero ? new Color(1f, 0.3f, 0.25f) : new Color(0.5f, 0.85f, 1f);
                    break;
                }
                case Outfit.Predone:
                {
                    var pel = CharacterKit.Cloth(new Color(0.22f, 0.20f, 0.18f));
                    Torso(mDarkLeather, pel); Sleeves(pel, true, 1f);
                    Belt(mDarkLeather, mMetal); Pouches(); Legs(pel); Boots(mDarkLeather, 0.6f);
                    Daggers();
                    break;
                }
                case Outfit.Ombra:
                {
                    var black = CharacterKit.Cloth(new Color(0.06f, 0.06f, 0.08f));
                    // Ombra: alta, sottilissima, ondeggia come un fantasma
                    Torso(black, black); Sleeves(black, true, 1.9f); Skirt(black, 1.05f, 0.32f);
                    Cape(black, 1.05f); Legs(black);
                    st.TrailColor = new Color(0.55f, 0.75f, 1f);
                    break;
                }
                case Outfit.Re:
                {
                    var bl = CharacterKit.Cloth(new Color(0.38f, 0.12f, 0.42f));
                    Torso(mGold, mMetalDark); Sleeves(bl, true, 1.2f); Pauldrons(mGold, 1.4f); Skirt(bl, 0.7f, 0.14f);
                    Belt(mGold, mGold); Cape(bl, 1.15f);
                    Legs(mMetalDark); Boots(mGold, 0.7f);
                    Sword(mMetal, 1.35f, 30f);
                    st.TrailColor = new Color(1f, 0.85f, 0.4f);
                    break;
                }
                // ---------- le figure d'acqua ----------
                case Outfit.Rana:
                    // Rana adds no torso or sleeves, so the body shows as the skinned mesh in the
                    // green skin tint from Colors.
                    Skirt(mLeather, 0.3f, 0.10f);
                    Belt(mLeather, CharacterKit.Cloth(new Color(0.92f, 0.9f, 0.82f))); Bracers(mLeather);
                    Staff(new Color(0.5f, 1f, 0.4f));
                    break;
                case Outfit.Spaventapasseri:
                {
                    var tattered = CharacterKit.Cloth(new Color(0.5f, 0.42f, 0.32f));
                    var straw = CharacterKit.Cloth(new Color(0.9f, 0.78f, 0.42f));
                    Torso(tattered, tattered); Sleeves(tattered, true, 1.3f);
                    Legs(CharacterKit.Cloth(new Color(0.34f, 0.30f, 0.26f)));
                    // Straw tufts stick out at the wrists, in the same material as the belt.
                    Belt(straw, straw); Straw(straw);
                    break;
                }
                case Outfit.Folletto:
                {
                    var gr = CharacterKit.Cloth(new Color(0.25f, 0.50f, 0.22f));
                    Torso(gr, gr);
                    Skirt(gr, 0.35f, 0.12f);
                    Sleeves(gr, false, 1f);
                    Legs(CharacterKit.Cloth(new Color(0.4f, 0.3f, 0.2f)));
                    Boots(mLeather, 0.4f);
                    break;
                }
                // Any outfit without a case gets plain clothes, with a long skirt for females and
                // a short one otherwise.
                default: // gente comune
                    Torso(mCloth, mCloth); Sleeves(mCloth, true, 1.05f); Belt(mLeather, mMetalDark);
                    Skirt(mCloth, L.Female ? 0.9f : 0.4f, L.Female ? 0.2f : 0.06f);
                    Legs(mTrousers); Boots(mLeather, 0.5f);
                    break;
            }
        }
    }
}
