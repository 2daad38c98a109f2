using System.Collections.Generic;
using UnityEngine;

namespace Custode.Art
{
    /// Stato di un personaggio vestito: firma per non rifarne il lavoro, parti e
    /// armi da togliere, volto da seguire sull'osso, arma del colpo portato.
    public class DressState : MonoBehaviour
    {
        /// <summary>
        /// Look signature of the current dressing. An equal signature means the dressing is
        /// skipped.
        /// </summary>
        public string Signature = "";
        public readonly List<GameObject> Parts = new List<GameObject>();
        public readonly List<GameObject> BackWeapons = new List<GameObject>();
        public Transform HeadBone, Follower;
        public bool HeadHidden;
        public Vector3 HeadScale = Vector3.one;
        public bool RootScaled;
        public Vector3 RootScale = Vector3.one;
        public readonly List<Renderer> HiddenBody = new List<Renderer>();
        public int WeaponKind;
        public Color TrailColor = new Color(0.75f, 0.9f, 1f);

        // Dopo la posa, il volto segue l'osso della testa.
        private void LateUpdate()
        {
            if (HeadBone != null && Follower != null)
                Follower.SetPositionAndRotation(HeadBone.position, HeadBone.rotation);
        }

        /// <summary>
        /// Destroys added parts and restores the head scale, root scale and hidden body renderers
        /// to their state before dressing.
        /// </summary>
        public void Clear()
        {
            foreach (GameObject p in Parts) if (p != null) Destroy(p);
            Parts.Clear();
            BackWeapons.Clear();
            if (HeadBone != null && HeadHidden) HeadBone.localScale = HeadScale;
            HeadHidden = false;
            if (RootScaled) transform.localScale = RootScale;
            RootScaled = false;
            foreach (Renderer r in HiddenBody) if (r != null) r.enabled = true;
            HiddenBody.Clear();
            Follower = null;
        }

        public void ShowBackWeapons(bool on)
        {
            foreach (GameObject go in BackWeapons)
                if (go != null && go.activeSelf != on) go.SetActive(on);
        }
    }
}
