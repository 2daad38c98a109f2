using UnityEngine;
using Custode.Network;
using Custode.Player;

namespace Custode.Art
{
    /// <summary>
    /// Guarda le SpellCast e, a ogni nuova lanciata dal proprio account, fa scattare
    /// il trigger "Cast" su ogni Animator del personaggio che possiede quel parametro.
    /// </summary>
    public class CastWatcher : MonoBehaviour
    {
        private ulong lastId;
        private float at;
        private bool init;

        private void Update()
        {
            // Polls the table at most every 0.1 seconds instead of every frame.
            if (Time.time < at) return;
            at = Time.time + 0.1f;
            NetworkManager net = NetworkManager.Instance;
            if (net == null || net.Conn == null || !net.IsConnected || !net.IsSubscribed) return;
            ulong high = lastId;
            bool fresh = false;
            foreach (SpacetimeDB.Types.SpellCast s in net.Conn.Db.SpellCast.Iter())
            {
                // Only ids above the highest already seen are new, so this relies on increasing
                // ids.
                if (s.Id <= lastId) continue;
                if (s.Id > high) high = s.Id;
                // Solo i propri cast, e non il primo giro, che farebbe rivivere gli incanti vecchi
                if (init && s.Caster.Equals(net.LocalIdentity)) fresh = true;
            }
            // The highest id is advanced even for other players' casts, so they are not counted
            // again.
            lastId = high;
            init = true;
            if (!fresh) return;
            PlayerMovement player = FindFirstObjectByType<PlayerMovement>();
            if (player == null) return;
            foreach (Animator anim in player.GetComponentsInChildren<Animator>())
                foreach (AnimatorControllerParameter p in anim.parameters)
                    if (p.name == "Cast") { anim.SetTrigger("Cast"); break; }
        }
    }
}
