/*
 * Shows a text panel, toggled with F8, describing what is under and around the player, to diagnose
 * getting stuck. Update finds the PlayerMovement object once, then every 0.25 s builds the report
 * with a downward raycast and a sphere overlap. OnGUI only draws the cached text.
 */
using System.Text;
using Custode.Player;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Custode.UI
{
    /// <summary>Sonda di raggio X (tasto F8): dice cosa ha il giocatore sotto i piedi e cosa ha intorno.
    /// Serve a capire "sono intrappolato": un oggetto SENZA grafica si attraversa ma blocca le gambe.</summary>
    public class DebugProbe : MonoBehaviour
    {
        private bool open;
        private Transform player;
        private float refreshAt;
        private string text = "";
        /// <summary>
        /// Fixed buffer, so at most 16 nearby colliders are reported and any further ones are
        /// dropped.
        /// </summary>
        private readonly Collider[] near = new Collider[16];

        private void Update()
        {
            var kb = Keyboard.current;
            if (kb != null && kb.f8Key.wasPressedThisFrame) open = !open;
            if (!open) return;
            if (player == null)
            {
                var pm = FindFirstObjectByType<PlayerMovement>();
                // Without a PlayerMovement the search repeats on each frame while the panel is
                // open.
                if (pm != null) player = pm.transform;
                else return;
            }
            if (Time.time < refreshAt) return;
            refreshAt = Time.time + 0.25f;

            var sb = new StringBuilder();
            var p = player.position;
            sb.AppendLine($"Posizione: {p.x:0.0}  {p.y:0.00}  {p.z:0.0}");
            // Starts 0.5 above the feet and reaches 3 units down, so ground up to 2.5 below the
            // feet is found; all layers are tested and triggers are ignored.
            if (Physics.Raycast(p + Vector3.up * 0.5f, Vector3.down, out var hit, 3f, -1, QueryTriggerInteraction.Ignore))
                sb.AppendLine($"Sotto i piedi: {hit.collider.name}  (quota {hit.point.y:0.00})" +
                              (hit.collider.GetComponent<Renderer>() != null && !hit.collider.GetComponent<Renderer>().enabled
                                  ? "  INVISIBILE" : ""));
            // The sphere, radius 1.4 and centred 0.9 above the feet, roughly covers the body.
            int n = Physics.OverlapSphereNonAlloc(p + Vector3.up * 0.9f, 1.4f, near, -1, QueryTriggerInteraction.Ignore);
            for (int i = 0; i < n; i++)
            {
                var c = near[i];
                // Skips the player's own colliders, including those on child objects.
                if (c.transform == player || c.transform.IsChildOf(player)) continue;
                var mr = c.GetComponent<Renderer>();
                // Unlike the ground check, a collider with no Renderer at all also counts as
                // having no graphics.
                bool nog = mr == null || !mr.enabled;
                sb.AppendLine($"Vicino: {c.name}{(nog ? "  (senza grafica)" : "")}");
            }
            text = sb.ToString();
        }

        private void OnGUI()
        {
            if (!open) return;
            GUI.skin = CustodeSkin.Skin;
            GUI.Box(new Rect(10, 60, 520, 200), GUIContent.none);
            GUI.Label(new Rect(22, 70, 500, 190), "F8 - sonda\n" + text);
        }
    }
}
