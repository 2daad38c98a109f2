using System.Collections.Generic;
using Custode.Combat;
using Custode.UI;
using SpacetimeDB.Types;
using UnityEngine;

namespace Custode.Network
{
    /// Braciere della scena legato alla riga Brazier con lo stesso indice:
    /// il Dardo lo accende (RuneCaster) e la fiamma prende il colore dell'elemento.
    /// La riga non ha posizione, quindi il braciere sta nella scena.
    public class BrazierView : MonoBehaviour
    {
        private static readonly List<BrazierView> all = new List<BrazierView>();
        public static IEnumerable<BrazierView> All => all;

        /// Id della riga Brazier, impostato nell'inspector.
        public byte index;

        private GameObject flame;
        private float checkAt;

        private void OnEnable() { all.Add(this); }
        private void OnDisable() { all.Remove(this); }

        private void Start()
        {
            flame = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            DestroyImmediate(flame.GetComponent<Collider>());
            flame.name = "Fiamma";
            flame.transform.SetParent(transform, false);
            flame.transform.localPosition = new Vector3(0f, 1.1f, 0f);
            flame.transform.localScale = Vector3.one * 0.45f;
            flame.SetActive(false);
        }

        private void Update()
        {
            // Twice a second is enough for a flame that stays lit for a while.
            if (Time.time < checkAt) return;
            checkAt = Time.time + 0.5f;
            var net = HudKit.Net;
            if (net == null) return;
            foreach (Brazier b in net.Conn.Db.Brazier.Iter())
            {
                if (b.Id != index) continue;
                if (b.Lit) VisualUtil.SetColor(flame.GetComponent<Renderer>(), RuneCaster.ElementColors[b.Element % 4]);
                flame.SetActive(b.Lit);
                break;
            }
        }
    }
}
