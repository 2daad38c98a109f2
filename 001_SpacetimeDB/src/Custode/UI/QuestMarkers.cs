/*
 * Shows quest state in the world through floating "!" and "?" text marks over characters and over
 * a notice board built in code. Once per second Update rebuilds a lowercase text lookup from the
 * NpcProfile table, scans the active scene's active root objects, matches their text against
 * Diario.GiverKeys and uses the highest Diario.GiverState value it finds. Set creates or updates a
 * mark, and marks whose owner disappeared or no longer qualifies are destroyed. Every frame Update
 * looks for the first marked owner within 4 units of the player, OnGUI shows the "J" prompt for
 * it, and pressing J opens the quest list; LateUpdate turns marks to face the camera and makes
 * them bob.
 */
using System.Collections.Generic;
using Custode.Network;
using SpacetimeDB.Types;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Custode.UI
{
    /// <summary>
    /// Rende visibile nel mondo lo stato delle imprese:
    /// "!" sulla testa del personaggio che ha una commissione pronta,
    /// "?" per quella in corso, e una bacheca fisica in piazza
    /// che segnala se c'e' qualcosa in ballo. Avvicinandosi
    /// appare il richiamo "J  -  imprese di X".
    /// </summary>
    public class QuestMarkers : MonoBehaviour
    {
        /// <summary>Marcatori gia' agganciati: base = Transform (NPC o bacheca).</summary>
        private readonly Dictionary<Transform, Mark> marks = new Dictionary<Transform, Mark>();
        /// <summary>Titolo, mestiere e nome di ogni personaggio, per id, aggiornati in Update.</summary>
        private readonly Dictionary<string, string> npcText = new Dictionary<string, string>();
        /// <summary>
        /// Null until the first Update that has both a network manager and a player; BuildBoard is
        /// called then.
        /// </summary>
        private GameObject board;
        private float scanAt;
        private string near = "";

        /// <summary>
        /// Pairs an owner transform with the TextMesh shown above it.
        /// </summary>
        private class Mark
        {
            public Transform owner;
            public TextMesh tm;
            public string label;
        }

        /// <summary>Bacheca fisica: pali, pannello, fogli e insegna.</summary>
        private void BuildBoard()
        {
            Transform player = HudKit.Player;
            float groundY = 0f;
            RaycastHit ground;
            // Casts down from height 40 at the board's fixed x,z for up to 80 units; the mask ~4
            // clears only bit 2, so hits on layer 2 are ignored, as are triggers.
            if (Physics.Raycast(new Vector3(3.5f, 40f, 6.5f),
                Vector3.down, out ground, 80f, ~4, QueryTriggerInteraction.Ignore))
            {
                groundY = ground.point.y;
            }
            else if (player != null) groundY = player.position.y;

            board = new GameObject("BachecaImprese");
            board.transform.position = new Vector3(3.5f, groundY, 6.5f);
            board.transform.rotation = Quaternion.Euler(0f, 200f, 0f);

            Shader toon = Shader.Find("Custode/Toon");
            // If the shader is not found both materials stay null and Part keeps the primitive's
            // default material.
            Material wood = toon != null ? new Material(toon) : null;
            if (wood != null) wood.SetColor("_BaseColor", new Color(0.42f, 0.28f, 0.16f));
            Material paper = toon != null ? new Material(toon) : null;
            if (paper != null) paper.SetColor("_BaseColor", new Color(0.93f, 0.88f, 0.74f));

            // Two posts, the backing panel, two sheets placed 0.04 in front of it, and a top beam,
            // all in the board's local space.
            Part(PrimitiveType.Cube, new Vector3(-0.8f, 1.0f, 0f), new Vector3(0.12f, 2.0f, 0.12f), wood);
            Part(PrimitiveType.Cube, new Vector3(0.8f, 1.0f, 0f), new Vector3(0.12f, 2.0f, 0.12f), wood);
            Part(PrimitiveType.Cube, new Vector3(0f, 1.35f, 0f), new Vector3(1.8f, 1.1f, 0.06f), wood);
            Part(PrimitiveType.Cube, new Vector3(-0.4f, 1.45f, -0.04f), new Vector3(0.45f, 0.55f, 0.01f), paper);
            Part(PrimitiveType.Cube, new Vector3(0.35f, 1.30f, -0.04f), new Vector3(0.5f, 0.40f, 0.01f), paper);
            Part(PrimitiveType.Cube, new Vector3(0f, 2.0f, 0f), new Vector3(2.1f, 0.10f, 0.30f), wood);

            GameObject sign = new GameObject("Insegna_Bacheca");
            sign.transform.SetParent(board.transform, false);
            sign.transform.localPosition = new Vector3(0f, 2.25f, 0f);
            TextMesh tm = sign.AddComponent<TextMesh>();
            tm.text = "Bacheca delle Imprese";
            tm.font = Art.Fonts.Title;
            // The font's own material is applied to the renderer only when a font was found.
            if (tm.font != null) sign.GetComponent<MeshRenderer>().sharedMaterial = tm.font.material;
            tm.fontSize = 48;
            tm.characterSize = 0.04f;
            tm.anchor = TextAnchor.MiddleCenter;
            tm.color = new Color(0.95f, 0.85f, 0.55f);
        }

        private void Part(PrimitiveType t, Vector3 lp, Vector3 s, Material m)
        {
            GameObject part = GameObject.CreatePrimitive(t);
            // Requires board to exist, since parts are parented to it with local coordinates.
            part.transform.SetParent(board.transform, false);
            part.transform.localPosition = lp;
            part.transform.localScale = s;
            if (m != null) part.GetComponent<Renderer>().sharedMaterial = m;
        }

        private void Update()
        {
            NetworkManager net = HudKit.Net;
            Transform player = HudKit.Player;
            if (net == null || player == null) return;
            if (board == null) BuildBoard();

            if (Time.time >= scanAt)
            {
                // Limits the profile and scene scan to once per second; the distance check below
                // still runs every frame.
                scanAt = Time.time + 1f;
                npcText.Clear();
                foreach (NpcProfile npc in net.Conn.Db.NpcProfile.Iter())
                {
                    // Keyed by profile id; title, job and name joined so a giver key can match any
                    // of them.
                    npcText[npc.Id] = (npc.Title + " " + npc.Job + " " + npc.Name).ToLowerInvariant();
                }

                // Personaggi attivi nella scena corrente: il marcatore prende lo stato
                // piu' alto tra le imprese che li riguardano.
                HashSet<Transform> alive = new HashSet<Transform>();
                UnityEngine.SceneManagement.Scene scene = SceneManager.GetActiveScene();
                foreach (GameObject go in scene.GetRootGameObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    string key = null;
                    // Substring(9) removes the 9-character "Abitante_" prefix to get the profile
                    // id; an id with no profile leaves key null and the object is skipped.
                    if (go.name.StartsWith("Abitante_")) npcText.TryGetValue(go.name.Substring(9), out key);
                    else if (go.name.StartsWith("NPC_")) key = go.name.ToLowerInvariant();
                    if (key == null) continue;
                    int state = 0;
                    foreach (string k in Diario.GiverKeys)
                    {
                        int s;
                        // A giver key counts when it is a substring of the text; with several
                        // matches the highest state wins, e.g. states 1 and 2 give 2.
                        if (key.Contains(k) && Diario.GiverState.TryGetValue(k, out s) && s > state) state = s;
                    }
                    // State 0 means nothing to show, so the object is left out of alive and any
                    // old mark on it is removed below.
                    if (state == 0) continue;
                    alive.Add(go.transform);
                    Set(go.transform, state, 2.7f);
                }
                if (board != null)
                {
                    int bs;
                    // The board uses the "*" entry; if missing, TryGetValue leaves bs at 0 and the
                    // board gets no mark.
                    Diario.GiverState.TryGetValue("*", out bs);
                    if (bs > 0) { alive.Add(board.transform); Set(board.transform, bs, 2.7f); }
                }

                // Removals are collected first because the dictionary cannot be changed while it
                // is being enumerated.
                List<Transform> gone = new List<Transform>();
                foreach (KeyValuePair<Transform, Mark> kv in marks)
                {
                    // A destroyed owner compares equal to null in Unity and is dropped together
                    // with its mark.
                    if (kv.Key == null || !alive.Contains(kv.Key)) gone.Add(kv.Key);
                }
                foreach (Transform t in gone)
                {
                    if (marks[t].tm != null) Destroy(marks[t].tm.gameObject);
                    marks.Remove(t);
                }
            }

            near = "";
            foreach (KeyValuePair<Transform, Mark> kv in marks)
            {
                if (kv.Key == null) continue;
                Vector3 d = kv.Key.position - player.position;
                d.y = 0f;
                // 16 is 4 squared, so this means within 4 units on the horizontal plane; height
                // difference is ignored.
                if (d.sqrMagnitude < 16f)
                {
                    // The first match in dictionary order wins; a character's label is its object
                    // name without the "Abitante_" prefix.
                    near = kv.Key == (board != null ? board.transform : null) ? "la Bacheca delle Imprese" : kv.Key.name.Replace("Abitante_", "");
                    break;
                }
            }
            if (near.Length > 0 && HudKit.Pressed(UnityEngine.InputSystem.Key.J)) Diario.OpenQuests();
        }

        private void Set(Transform owner, int state, float h)
        {
            Mark m;
            // A new TextMesh is made when the owner has no entry or its previous TextMesh was
            // destroyed.
            if (!marks.TryGetValue(owner, out m) || m.tm == null)
            {
                GameObject go = new GameObject("SegnoImpresa");
                go.transform.SetParent(owner, false);
                go.transform.localPosition = new Vector3(0f, h, 0f);
                TextMesh tm = go.AddComponent<TextMesh>();
                // Niente icone "personalizzate" sulle teste: il "!" e il "?" sono gia'
                // la firma universale di un incarico pronto / in corso.
                tm.font = Art.Fonts.Title;
                if (tm.font != null) go.GetComponent<MeshRenderer>().sharedMaterial = tm.font.material;
                tm.fontSize = 96;
                tm.characterSize = 0.05f;
                tm.anchor = TextAnchor.MiddleCenter;
                m = new Mark { owner = owner, tm = tm };
                marks[owner] = m;
            }
            // State 2 shows "?" and any other positive state shows "!", each with its own shade of
            // yellow.
            m.tm.text = state == 2 ? "?" : "!";
            m.tm.color = state == 2 ? new Color(1f, 0.85f, 0.30f) : new Color(1f, 0.95f, 0.45f);
        }

        private void LateUpdate()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            foreach (KeyValuePair<Transform, Mark> kv in marks)
            {
                if (kv.Value.tm == null) continue;
                Transform t = kv.Value.tm.transform;
                // Copying the camera's rotation keeps the text facing the viewer without appearing
                // mirrored.
                t.rotation = cam.transform.rotation;
                // This overwrites the height passed to Set every frame, bobbing the mark by ±0.08
                // around 2.7.
                t.localPosition = new Vector3(0f, 2.7f + Mathf.Sin(Time.time * 2.5f) * 0.08f, 0f);
            }
        }

        private void OnGUI()
        {
            if (near.Length == 0) return;
            float u = HudKit.U;
            // Drawn across the full screen width at 72% of the screen height, 30 units tall scaled
            // by HudKit.U.
            HudKit.Text(new Rect(0, Screen.height * 0.72f, Screen.width, 30 * u), "J  -  imprese di " + near,
                20, HudKit.Gold, TextAnchor.MiddleCenter);
        }
    }
}
