/*
 * Each half second this reads the shared game tables and turns them into scene objects: tombs, the
 * legends obelisk, a cage and two guardian knights for jailed players, and per-player auras,
 * titles and name colours. Scan writes the state (jailedMe, myJailEnd, stunEnd, guardEnd,
 * levelFlashAt, lastLevel), and Update and OnGUI read it every frame. With that state, Update
 * freezes local movement, moves the cage with the player and raises or removes the knights, while
 * OnGUI draws the jail countdown and the level-up flash. Built objects are cached by tomb id or
 * player key, so each scan creates only what is missing. When HudKit.Net is null, Update does
 * nothing.
 */
using System.Collections.Generic;
using Custode.Network;
using Custode.Player;
using Custode.UI;
using SpacetimeDB.Types;
using UnityEngine;

namespace Custode.Art
{
    // Tutto cio' che il mondo rende visibile e che dipende dallo stato condiviso:
    // tombe dei caduti con il loro epitaffio, le leggende impresse sull'obelisco,
    // la gabbia e i cavalieri attorno a chi e' finito nella Prigione, e
    // l'estetica dei giocatori (aura, titolo, colore del nome). Lo stato
    // viene letto ogni mezzo secondo.
    public class WorldMarks : MonoBehaviour
    {
        /// <summary>
        /// Tomb objects keyed by the tomb row's Id; every scan adds missing rows and destroys
        /// objects whose row is gone.
        /// </summary>
        readonly Dictionary<ulong, GameObject> tombs = new Dictionary<ulong, GameObject>();
        /// <summary>
        /// Last LastTick seen for each jailed player's identity string; a different value marks a
        /// new or renewed sentence.
        /// </summary>
        readonly Dictionary<string, ulong> jailSeen = new Dictionary<string, ulong>();
        /// <summary>
        /// Local unscaled time at which each player's sentence ends, derived from the tick counts.
        /// </summary>
        readonly Dictionary<string, float> jailEnd = new Dictionary<string, float>();
        /// <summary>
        /// Knights currently summoned; they are all destroyed together once guardEnd has passed.
        /// </summary>
        readonly List<GameObject> guardians = new List<GameObject>();
        /// <summary>
        /// Aura objects keyed by "io" for the local player or by the remote player's name.
        /// </summary>
        readonly Dictionary<string, GameObject> auras = new Dictionary<string, GameObject>();
        /// <summary>
        /// Title labels keyed by remote player name; the local player never gets one.
        /// </summary>
        readonly Dictionary<string, TextMesh> titles = new Dictionary<string, TextMesh>();
        /// <summary>
        /// Reused buffer that HudKit.Roots fills each scan.
        /// </summary>
        readonly List<Transform> remotes = new List<Transform>();
        GameObject obelisk;
        TextMesh obeliskText;
        GameObject cage;
        /// <summary>
        /// levelFlashAt starts at -10 so the flash age is already past its 3.2 s window when the
        /// game starts.
        /// </summary>
        float scanAt, guardEnd, stunEnd, levelFlashAt = -10f;
        /// <summary>
        /// Zero means no level has been read yet, so the first reading sets the value without a
        /// flash.
        /// </summary>
        uint lastLevel;
        /// <summary>
        /// held stores the last value pushed to PlayerMovement.enabled, so the component is written
        /// only when the frozen state changes.
        /// </summary>
        bool jailedMe, held;
        float myJailEnd;

        // Materiale "toon": un colore solo, con contorno. Le tombe e il
        // monumento sono parte del mondo del gioco, non un testo aggiunto sopra.
        static Material toon;
        /// <summary>
        /// Loads the shader once into a static template, then returns a fresh copy tinted with c on
        /// each call. It returns null when the shader is missing, and Part then keeps the
        /// primitive's default material.
        /// </summary>
        static Material Toon(Color c)
        {
            if (toon == null)
            {
                var sh = Shader.Find("Custode/Toon");
                if (sh != null) toon = new Material(sh);
            }
            if (toon == null) return null;
            var m = new Material(toon);
            m.SetColor("_BaseColor", c);
            // Contorno sottile per tombe, cavalieri e obelisco.
            if (m.HasProperty("_OutlineWidth")) m.SetFloat("_OutlineWidth", 0.006f);
            return m;
        }

        // Quota del terreno, per non far galleggiare niente sui pendii.
        static float Ground(float x, float z)
        {
            // Casts from y=200 straight down for 400 units on all layers, ignoring triggers, so it
            // finds ground between +200 and -200. A miss gives 0.
            if (Physics.Raycast(new Vector3(x, 200f, z), Vector3.down, out var h, 400f, -1, QueryTriggerInteraction.Ignore)) return h.point.y;
            return 0f;
        }

        /// <summary>
        /// Builds one decorative primitive in the parent's local space; pos, scale and euler are
        /// all local values.
        /// </summary>
        static GameObject Part(PrimitiveType t, Transform parent, Vector3 pos, Vector3 scale, Material m, Vector3 euler = default)
        {
            var g = GameObject.CreatePrimitive(t);
            // The collider is removed so that decorations neither block players nor catch the
            // Ground raycasts.
            Object.Destroy(g.GetComponent<Collider>());
            g.transform.SetParent(parent, false);
            g.transform.localPosition = pos;
            g.transform.localScale = scale;
            g.transform.localEulerAngles = euler;
            if (m != null) g.GetComponent<Renderer>().sharedMaterial = m;
            return g;
        }

        void Update()
        {
            var nm = HudKit.Net;
            if (nm == null) return;

            // Unscaled time keeps the half-second scan and all timers running when the time scale
            // is 0.
            if (Time.unscaledTime >= scanAt)
            {
                scanAt = Time.unscaledTime + 0.5f;
                Scan(nm);
            }

            // In prigione o stordito il tuo avatar resta fermo.
            bool imm = jailedMe && Time.unscaledTime < myJailEnd || Time.unscaledTime < stunEnd;
            var pl = HudKit.Player;
            if (pl != null)
            {
                var mov = pl.GetComponent<PlayerMovement>();
                if (mov != null && held != imm) { mov.enabled = !imm; held = imm; }
                if (cage != null)
                {
                    // The cage follows the player every frame and is only hidden, not destroyed,
                    // when the sentence ends.
                    cage.SetActive(jailedMe && Time.unscaledTime < myJailEnd);
                    cage.transform.position = pl.position;
                }
            }

            // Every summon resets the shared guardEnd, so older knights stay until the latest
            // deadline and then go together.
            if (Time.unscaledTime > guardEnd && guardians.Count > 0)
            {
                foreach (var g in guardians) if (g != null) Destroy(g);
                guardians.Clear();
            }
            foreach (var g in guardians)
            {
                if (g == null) continue;
                var p = g.transform.position;
                // Knights start 5 units under the ground and rise at 6 units per second, about
                // 0.83 s to the surface. They are never pushed above ground level.
                float ly = Ground(p.x, p.z);
                if (p.y < ly) g.transform.position = new Vector3(p.x, Mathf.MoveTowards(p.y, ly, Time.deltaTime * 6f), p.z);
            }
        }

        void Scan(NetworkManager nm)
        {
            var conn = nm.Conn;

            // Collect the ids present now, so that any cached tomb missing from this set can be
            // removed.
            var seenTomb = new HashSet<ulong>();
            foreach (var t in conn.Db.Tomb.Iter())
            {
                seenTomb.Add(t.Id);
                if (!tombs.ContainsKey(t.Id)) tombs[t.Id] = MakeTomb(t);
            }
            // The keys are copied first, because removing from a Dictionary while enumerating it
            // throws.
            foreach (var id in new List<ulong>(tombs.Keys))
                if (!seenTomb.Contains(id)) { Destroy(tombs[id]); tombs.Remove(id); }

            // Recomputed from scratch each scan, so a deleted or expired row releases the local
            // player.
            jailedMe = false;
            foreach (var jl in conn.Db.Jail.Iter())
            {
                // Until == 0 marks an inactive row, which is ignored.
                if (jl.Until == 0) continue;
                string key = jl.Player.ToString();
                // Until e LastTick sono in tick, 10 al secondo.
                if (!jailSeen.TryGetValue(key, out var seen) || seen != jl.LastTick)
                {
                    jailSeen[key] = jl.LastTick;
                    // Example: Until 1250 and LastTick 1100 give 150 ticks, which at 10 ticks per
                    // second is a 15 s sentence counted from now.
                    float sec = (jl.Until - jl.LastTick) / 10f;
                    jailEnd[key] = Time.unscaledTime + sec;
                    // seen is 0 when the key was absent. A new key therefore summons knights only
                    // after 20 s of runtime, while a changed tick on a known key always does. The
                    // row's Y is not used; SummonGuardians finds the ground height itself.
                    if (seen != 0 || Time.unscaledTime > 20f)
                        SummonGuardians(new Vector3(jl.X, 0f, jl.Z));
                }
                // Only the local identity's row counts, and only while its computed end is still
                // in the future.
                if (jl.Player.Equals(nm.LocalIdentity) && jailEnd.TryGetValue(key, out float end) && end > Time.unscaledTime)
                {
                    jailedMe = true;
                    myJailEnd = end;
                }
            }
            // The cage is built once on the first jailing and then reused.
            if (jailedMe && cage == null) cage = MakeCage();

            // Un effetto di tipo 6 ti immobilizza per due secondi.
            foreach (var ef in conn.Db.PlayerEffect.Iter())
                if (ef.Player.Equals(nm.LocalIdentity) && ef.Kind == 6 && stunEnd < Time.unscaledTime)
                    stunEnd = Time.unscaledTime + 2f;

            // Estetica dei giocatori: la tua e quella degli altri, per nome.
            HudKit.Roots("GiocatoreRemoto_", remotes);
            var byName = new Dictionary<string, PlayerFlair>();
            var legendNames = new List<string>();
            foreach (var f in conn.Db.PlayerFlair.Iter())
            {
                // When two rows share a name, the later row wins; empty names are skipped for the
                // name lookup.
                if (!string.IsNullOrEmpty(f.Name)) byName[f.Name] = f;
                if (f.Legend) legendNames.Add(f.Name);
                // The local player is dressed under the fixed key "io", which gets only an aura.
                if (f.Player.Equals(nm.LocalIdentity) && HudKit.Player != null) Dress(HudKit.Player, "io", f);
            }
            foreach (var t in remotes)
            {
                // The part of the object name after the prefix is used as the key for matching
                // flair rows by name.
                string playerName = t.name.Substring("GiocatoreRemoto_".Length);
                if (byName.TryGetValue(playerName, out var f)) Dress(t, playerName, f);
            }

            Obelisk(legendNames);

            foreach (var me in conn.Db.PlayerCharacter.Iter())
            {
                if (!me.Player.Equals(nm.LocalIdentity)) continue;
                // The flash fires only on a rise from a known level, not on the first reading.
                if (lastLevel > 0 && me.Level > lastLevel) levelFlashAt = Time.unscaledTime;
                lastLevel = me.Level;
            }
        }

        // ---- Estetica sul corpo: aura, titolo, colore del nome ---------------

        void Dress(Transform who, string key, PlayerFlair f)
        {
            // Aura: riparte da zero se cambia tipo; una Leggenda senza aura
            // scelta ha quella dorata.
            byte want = (f.Legend && f.Aura == 0) ? (byte)9 : f.Aura;
            // The aura object's name encodes its type, so a name mismatch means the wanted type
            // changed. For example, a Legend with Aura 0 wants 9, i.e. "AuraGiocatore_9".
            if (auras.TryGetValue(key, out var old) && old != null
                && old.name != "AuraGiocatore_" + want) { Destroy(old); old = null; }
            // A new aura is built only when none survives and the wanted type is nonzero; type 0
            // just removes the old one.
            if (old == null && want > 0) auras[key] = MakeAura(who, want);

            if (key == "io") return; // per se stessi solo l'aura
            // Titolo: una riga sola sopra il nome.
            if (!titles.TryGetValue(key, out var tl) || tl == null)
            {
                var nameT = Find(who, "Nome");
                var go = new GameObject("Etichetta");
                // The title goes 0.32 above the "Nome" label under the same parent, or 2.45 above
                // the root when no label is found.
                go.transform.SetParent(nameT != null ? nameT.parent : who, false);
                go.transform.localPosition = nameT != null ? nameT.localPosition + Vector3.up * 0.32f : Vector3.up * 2.45f;
                tl = go.AddComponent<TextMesh>();
                tl.anchor = TextAnchor.LowerCenter; tl.alignment = TextAlignment.Center;
                tl.characterSize = 0.02f; tl.fontSize = 48;
                titles[key] = tl;
            }
            // A null title counts as empty. A Legend with no title shows "Leggenda", and any
            // non-empty title is wrapped in tildes.
            string title = f.Title ?? "";
            if (f.Legend && title.Length == 0) title = "Leggenda";
            tl.text = title.Length > 0 ? "~ " + title + " ~" : "";
            tl.color = f.Legend ? new Color(1f, 0.82f, 0.35f) : new Color(0.85f, 0.75f, 1f);

            // Colore del nome: rosso se segnato, dorato per una Leggenda.
            var nameQ = Find(who, "Nome");
            if (nameQ != null)
            {
                var qt = nameQ.GetComponent<TextMesh>();
                // Marked takes priority over Legend for the name colour.
                if (qt != null) qt.color = f.Marked ? new Color(1f, 0.25f, 0.2f)
                    : (f.Legend ? new Color(1f, 0.85f, 0.4f) : new Color(0.96f, 0.91f, 0.78f));
            }
        }

        /// <summary>
        /// Depth-first search that checks t itself first and returns the first match, or null.
        /// </summary>
        static Transform Find(Transform t, string n)
        {
            if (t.name == n) return t;
            for (int i = 0; i < t.childCount; i++) { var r = Find(t.GetChild(i), n); if (r != null) return r; }
            return null;
        }

        /// <summary>
        /// Types 1 to 5 have their own colours; every other value, including the Legend type 9,
        /// falls back to gold.
        /// </summary>
        static Color AuraColor(byte a) => a switch
        {
            1 => new Color(1f, 0.45f, 0.15f), 2 => new Color(0.5f, 0.85f, 1f),
            3 => new Color(0.45f, 0.2f, 0.75f), 4 => new Color(1f, 0.95f, 0.65f),
            5 => new Color(0.85f, 0.08f, 0.12f), _ => new Color(1f, 0.8f, 0.3f),
        };

        /// <summary>
        /// Builds a looping upward ring of particles at the feet. World simulation space leaves a
        /// trail as the player moves, and the negative gravity makes the particles drift upward.
        /// </summary>
        static GameObject MakeAura(Transform who, byte a)
        {
            var g = new GameObject("AuraGiocatore_" + a);
            g.transform.SetParent(who, false);
            g.transform.localPosition = Vector3.up * 0.05f;
            var ps = g.AddComponent<ParticleSystem>();
            // The new system is stopped and cleared before it is configured; Play at the end
            // starts it with the final settings.
            ps.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            Color col = AuraColor(a);
            var main = ps.main;
            main.loop = true; main.playOnAwake = false;
            main.startLifetime = 1.4f; main.startSpeed = new ParticleSystem.MinMaxCurve(0.3f, 0.9f);
            main.startSize = new ParticleSystem.MinMaxCurve(0.05f, 0.16f);
            main.startColor = col; main.simulationSpace = ParticleSystemSimulationSpace.World;
            main.maxParticles = 60; main.gravityModifier = -0.06f;
            // The Legend aura (type 9) emits 26 particles per second instead of 16.
            var em = ps.emission; em.rateOverTime = a == 9 ? 26f : 16f;
            var sh = ps.shape;
            sh.shapeType = ParticleSystemShapeType.Circle;
            sh.radius = 0.55f; sh.rotation = new Vector3(-90f, 0, 0); // verso l'alto
            var col2 = ps.colorOverLifetime; col2.enabled = true;
            var grad = new Gradient();
            // Each particle fades in from white to full alpha by 20% of its life, shifts to the
            // aura colour and fades out completely.
            grad.SetKeys(new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(col, 1f) },
                new[] { new GradientAlphaKey(0f, 0f), new GradientAlphaKey(1f, 0.2f), new GradientAlphaKey(0f, 1f) });
            col2.color = grad;
            var pr = g.GetComponent<ParticleSystemRenderer>();
            // Materiale condiviso: niente copia per aura.
            var gl = ImpactFX.GlowMaterial();
            if (gl != null) pr.sharedMaterial = gl;
            pr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            ps.Play();
            return g;
        }

        // ---- Tombe ---------------------------------------------------------

        GameObject MakeTomb(Tomb t)
        {
            // The tomb root sits on the terrain at the row's X and Z, so all its parts below are
            // ground-relative.
            var go = new GameObject("Tomba_" + t.Id);
            go.transform.position = new Vector3(t.X, Ground(t.X, t.Z), t.Z);

            var stoneM = Toon(new Color(0.45f, 0.44f, 0.48f));
            Part(PrimitiveType.Cube, go.transform, new Vector3(0f, 0.45f, 0f), new Vector3(0.6f, 0.9f, 0.16f), stoneM);
            Part(PrimitiveType.Cube, go.transform, new Vector3(0f, 0.1f, 0.35f), new Vector3(0.8f, 0.2f, 1.1f), // base/placca del plinto
                Toon(new Color(0.3f, 0.24f, 0.18f)));
            // Croce sulla sommita'.
            Part(PrimitiveType.Cube, go.transform, new Vector3(0f, 1.05f, 0f), new Vector3(0.1f, 0.5f, 0.08f), stoneM); // verticale
            Part(PrimitiveType.Cube, go.transform, new Vector3(0f, 1.15f, 0f), new Vector3(0.36f, 0.1f, 0.08f), stoneM);  // braccio

            var go2 = new GameObject("Etichetta");
            go2.transform.SetParent(go.transform, false);
            go2.transform.localPosition = new Vector3(0f, 1.6f, 0f);
            var tm = go2.AddComponent<TextMesh>();
            tm.anchor = TextAnchor.LowerCenter; tm.alignment = TextAlignment.Center; tm.characterSize = 0.02f; tm.fontSize = 48;
            // The label reads "Tomba di" plus the owner's name, with the epitaph in quotes on a
            // second line only when Words is non-empty.
            tm.text = "Tomba di " + t.OwnerName + (string.IsNullOrEmpty(t.Words) ? "" : "\n\"" + t.Words + "\"");
            tm.color = new Color(0.85f, 0.85f, 0.95f);

            var lg = new GameObject("Luce");
            lg.transform.SetParent(go.transform, false);
            lg.transform.localPosition = new Vector3(0f, 1.2f, 0.3f);
            var lt = lg.AddComponent<Light>();
            // A small blue point light (range 4) sits just in front of the headstone.
            lt.type = LightType.Point; lt.range = 4f; lt.intensity = 1.2f; lt.color = new Color(0.6f, 0.7f, 1f);
            return go;
        }

        // ---- Prigione ------------------------------------------------------

        // Gabbia di sbarre dorate e luminose attorno al prigioniero: il corpo
        // resta visibile dentro. Solo per te, quando sei tu il prigioniero.
        GameObject MakeCage()
        {
            // Ten bars of height 3.2 on a circle of radius 1.3, placed in local space so they move
            // with the cage root.
            const float H = 3.2f, R = 1.3f;
            const int N = 10;
            var go = new GameObject("PrigioneDellaRocca");
            var gl = ImpactFX.GlowMaterial(); // condiviso da tutte le sbarre
            for (int i = 0; i < N; i++)
            {
                // Angles step by 2π/10; for example, i = 1 gives about 0.628 rad (36°).
                float at = i * Mathf.PI * 2f / N;
                var bg = new GameObject("Sbarra");
                bg.transform.SetParent(go.transform, false);
                var l = bg.AddComponent<LineRenderer>();
                l.useWorldSpace = false; l.positionCount = 2;
                l.SetPosition(0, new Vector3(Mathf.Cos(at) * R, 0f, Mathf.Sin(at) * R));
                l.SetPosition(1, new Vector3(Mathf.Cos(at) * R, H, Mathf.Sin(at) * R));
                l.widthMultiplier = 0.08f; l.startColor = l.endColor = new Color(1f, 0.85f, 0.4f, 0.9f);
                if (gl != null) l.sharedMaterial = gl;
            }
            return go;
        }

        // Due cavalieri salgono dalla terra ai lati del prigioniero, legati a
        // lui da una catena dorata.
        void SummonGuardians(Vector3 at)
        {
            // This resets the shared deadline to 7 s from now for all knights, not only the two
            // made here.
            guardEnd = Time.unscaledTime + 7f;
            for (int i = 0; i < 2; i++)
            {
                float s = i == 0 ? -1f : 1f;
                // The knights go 3.2 units to each side on world X and 1.5 ahead on world Z,
                // regardless of the prisoner's facing.
                var p = at + new Vector3(s * 3.2f, 0f, 1.5f);
                var g = Knight();
                float gy = Ground(p.x, p.z);
                // Each knight starts 5 units under the ground; Update raises it.
                g.transform.position = new Vector3(p.x, gy - 5f, p.z);          // salgono dalla terra
                var dir = at - p; dir.y = 0f;
                // The facing is skipped when the knight is almost on the spot, where LookRotation
                // has no usable direction.
                if (dir.sqrMagnitude > 0.01f) g.transform.rotation = Quaternion.LookRotation(dir);
                // Catena tesa tra il cavaliere e il condannato.
                var cg = new GameObject("Catena"); cg.transform.SetParent(g.transform, false);
                var l = cg.AddComponent<LineRenderer>();
                l.positionCount = 2;
                // With the LineRenderer's default world space, the chain runs from 3 units above
                // the knight's final ground point to 1.2 above the prisoner's ground, so it stays
                // fixed while the knight rises.
                l.SetPosition(0, new Vector3(p.x, gy + 3f, p.z));
                l.SetPosition(1, at + Vector3.up * (Ground(at.x, at.z) + 1.2f));
                l.widthMultiplier = 0.12f; l.startColor = l.endColor = new Color(1f, 0.85f, 0.35f);
                var gl = ImpactFX.GlowMaterial();
                if (gl != null) l.sharedMaterial = gl;
                guardians.Add(g);
            }
        }

        // Cavaliere della prigione, fatto di primitive e ingrandito.
        static GameObject Knight()
        {
            // Parts are sized for a figure about 2 units tall, and the 2.6 scale on Corpo makes it
            // roughly 5.3 units tall.
            var go = new GameObject("GuardianoDellaSoglia");
            var plateM = Toon(new Color(0.62f, 0.65f, 0.72f));   // armatura azzurrata
            var gold = Toon(new Color(0.92f, 0.76f, 0.36f));
            var navy = Toon(new Color(0.18f, 0.2f, 0.42f));
            var eye = ImpactFX.GlowMaterial();
            var body = new GameObject("Corpo").transform;
            body.SetParent(go.transform, false); body.localScale = Vector3.one * 2.6f;
            Part(PrimitiveType.Cube, body, new Vector3(-.14f, .42f, 0), new Vector3(.22f, .84f, .26f), plateM);
            Part(PrimitiveType.Cube, body, new Vector3(.14f, .42f, 0), new Vector3(.22f, .84f, .26f), plateM);
            Part(PrimitiveType.Cube, body, new Vector3(0, .95f, .02f), new Vector3(.5f, .4f, .3f), navy);       // bacino
            Part(PrimitiveType.Cube, body, new Vector3(0, 1.25f, 0), new Vector3(.62f, .55f, .36f), plateM);     // torace
            Part(PrimitiveType.Cube, body, new Vector3(0, 1.25f, .185f), new Vector3(.12f, .5f, .02f), gold);     // colata
            // spalle
            Part(PrimitiveType.Sphere, body, new Vector3(-.4f, 1.48f, 0), Vector3.one * .34f, gold);
            Part(PrimitiveType.Sphere, body, new Vector3(.4f, 1.48f, 0), Vector3.one * .34f, gold);
            // braccia
            Part(PrimitiveType.Cube, body, new Vector3(-.42f, 1.08f, .05f), new Vector3(.16f, .6f, .18f), plateM);
            Part(PrimitiveType.Cube, body, new Vector3(.42f, 1.08f, .05f), new Vector3(.16f, .6f, .18f), plateM);
            // testa: elmo con cresta dorata
            Part(PrimitiveType.Cylinder, body, new Vector3(0, 1.74f, 0), new Vector3(.3f, .17f, .3f), plateM);
            Part(PrimitiveType.Cube, body, new Vector3(0, 1.95f, -0.02f), new Vector3(.05f, .18f, .32f), gold);
            // occhi luminosi
            Part(PrimitiveType.Cube, body, new Vector3(0, 1.75f, .15f), new Vector3(.22f, .04f, .02f), eye);
            // lancia: asta e puntale d'oro, inclinata
            Part(PrimitiveType.Cube, body, new Vector3(.5f, 1.0f, .3f), new Vector3(.06f, 1.5f, .03f), plateM, new Vector3(15, 0, 0));
            Part(PrimitiveType.Cube, body, new Vector3(.5f, .32f, .12f), new Vector3(.28f, .05f, .06f), gold, new Vector3(15, 0, 0));
            // scudo, con l'araldica d'oro
            Part(PrimitiveType.Cube, body, new Vector3(-.55f, 1.05f, .18f), new Vector3(.08f, .75f, .55f), navy);
            Part(PrimitiveType.Cube, body, new Vector3(-.6f, 1.05f, .18f), new Vector3(.02f, .3f, .2f), gold);
            // mantello
            Part(PrimitiveType.Cube, body, new Vector3(0, 1f, -.22f), new Vector3(.6f, 1.1f, .03f), navy, new Vector3(-6, 0, 0));
            return go;
        }

        // ---- Obelisco delle Leggende --------------------------------------

        void Obelisk(List<string> legends)
        {
            if (obelisk == null)
            {
                obelisk = new GameObject("ObeliscoDelleLeggende");
                // Built once at a fixed spot (-10, ground, 10); later calls only refresh the text.
                float bx = -10f, bz = 10f;
                obelisk.transform.position = new Vector3(bx, Ground(bx, bz), bz);
                var stoneM = Toon(new Color(0.50f, 0.48f, 0.55f));
                Part(PrimitiveType.Cube, obelisk.transform, new Vector3(0, 0.25f, 0), new Vector3(2.2f, 0.5f, 2.2f), stoneM);
                Part(PrimitiveType.Cube, obelisk.transform, new Vector3(0, 2.6f, 0), new Vector3(0.9f, 4.2f, 0.9f), stoneM);
                Part(PrimitiveType.Cube, obelisk.transform, new Vector3(0, 4.9f, 0), new Vector3(0.5f, 0.5f, 0.5f), ImpactFX.GlowMaterial(), new Vector3(45, 45, 0));
                var tg = new GameObject("Insegna_Leggende");
                tg.transform.SetParent(obelisk.transform, false);
                // The plaque sits 0.5 out on Z, just outside the shaft, whose half-width is 0.45.
                tg.transform.localPosition = new Vector3(0f, 2.8f, 0.5f);
                tg.transform.localEulerAngles = new Vector3(0, 180f, 0);
                obeliskText = tg.AddComponent<TextMesh>();
                obeliskText.anchor = TextAnchor.MiddleCenter; obeliskText.alignment = TextAlignment.Center;
                obeliskText.characterSize = 0.05f; obeliskText.fontSize = 48; obeliskText.color = new Color(1f, 0.85f, 0.45f);
            }
            // One legend name per line, or a placeholder when there are none. The text is assigned
            // only when it differs, so unchanged scans do not rebuild the mesh.
            string s = "LEGGENDE DI KALENDUR\n" + (legends.Count == 0 ? "(nessuna, ancora)" : string.Join("\n", legends));
            if (obeliskText != null && obeliskText.text != s) obeliskText.text = s;
        }

        void OnGUI()
        {
            // Every pixel size below is multiplied by s.
            float s = HudKit.U;
            // Prigione: un conto alla rovescia che non lascia dubbi.
            if (jailedMe && Time.unscaledTime < myJailEnd)
            {
                // Rounding up means the display reads 0:01 until the very end; for example, 75.2 s
                // left gives 76, shown as "1:16".
                int left = Mathf.CeilToInt(myJailEnd - Time.unscaledTime);
                var box = new Rect(Screen.width * 0.5f - 260 * s, 130 * s, 520 * s, 60 * s);
                HudKit.Box(box, new Color(0.1f, 0.05f, 0.02f, 0.85f));
                HudKit.Frame(box, HudKit.Gold, 2f * s);
                HudKit.Text(new Rect(box.x, box.y + 4 * s, box.width, 26 * s), "PRIGIONE DELLA ROCCA", 20, HudKit.Gold, TextAnchor.MiddleCenter);
                HudKit.Text(new Rect(box.x, box.y + 30 * s, box.width, 24 * s), "Liberazione tra " + (left / 60) + ":" + (left % 60).ToString("00") + "  -  puoi solo parlare", 15, Color.white, TextAnchor.MiddleCenter);
            }
            // Nuovo livello: bagliore d'oro e numero, come un level-up di gioco.
            float age = Time.unscaledTime - levelFlashAt;
            // The flash lasts 3.2 s and a fades linearly from 1 to 0; the full-screen wash fades
            // faster, over the first 0.5 s.
            if (age < 3.2f)
            {
                float a = Mathf.Clamp01(1f - age / 3.2f);
                HudKit.Box(new Rect(0, 0, Screen.width, Screen.height), new Color(1f, 0.95f, 0.8f, 0.35f * Mathf.Clamp01(1f - age * 2f)));
                var m = GUI.matrix;
                var c = new Vector2(Screen.width * 0.5f, Screen.height * 0.38f);
                // Twelve cumulative 30° rotations make a full circle of rays around c, and each
                // ray moves outward as age grows.
                for (int i = 0; i < 12; i++)
                {
                    GUIUtility.RotateAroundPivot(30f, c);
                    HudKit.Box(new Rect(c.x - 2 * s, c.y - 260 * s * (0.5f + age), 4 * s, 200 * s), new Color(1f, 0.85f, 0.45f, 0.5f * a));
                }
                // The saved matrix is restored so the rotations do not affect the text or any
                // later GUI.
                GUI.matrix = m;
                // lastLevel is updated in the same scan that sets levelFlashAt, so the number
                // shown is the new level.
                HudKit.Text(new Rect(0, c.y - 40 * s, Screen.width, 70 * s), "LIVELLO " + lastLevel, 56, new Color(1f, 0.85f, 0.4f, a), TextAnchor.MiddleCenter);
                HudKit.Text(new Rect(0, c.y + 30 * s, Screen.width, 30 * s), "Il tuo potere cresce: apri le Abilita' (N)", 20, new Color(1f, 1f, 1f, a), TextAnchor.MiddleCenter);
            }
        }
    }
}
