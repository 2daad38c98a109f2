using UnityEngine;

namespace Custode.Art
{
    /// <summary>
    /// Scambio di corpo: quando per la chiave dell'aspetto esiste un modello anatomico, questo
    /// prende il posto del corpo di base e il sarto non serve. The model is added under the
    /// animator as "VRoid_" + key (the name Powers looks for to lift a rider) and plays the
    /// body's animator controller; the body's own meshes are hidden while it is worn.
    /// </summary>
    public static class VrmSwap
    {
        /// <summary>
        /// False, touching nothing, when the look has no key or its model is not in the game.
        /// Everything added or hidden is recorded in the dress state, so clearing the state
        /// gives the body back.
        /// </summary>
        public static bool Apply(Animator a, DressState st, Look look)
        {
            GameObject model = VrmRoster.Model(look.Key);
            if (a == null || st == null || model == null) return false;

            foreach (var r in a.GetComponentsInChildren<SkinnedMeshRenderer>(true))
                if (r.enabled) { r.enabled = false; st.HiddenBody.Add(r); }

            GameObject body = Object.Instantiate(model, a.transform, false);
            body.name = "VRoid_" + look.Key;
            body.transform.localPosition = Vector3.zero;
            body.transform.localRotation = Quaternion.identity;
            foreach (Transform t in body.GetComponentsInChildren<Transform>(true))
                t.gameObject.layer = a.gameObject.layer;
            // Colliders of the model would push against the character's own controller.
            foreach (var c in body.GetComponentsInChildren<Collider>()) Object.Destroy(c);
            st.Parts.Add(body);

            // The model's animator runs the same controller, so idle and gestures match the
            // body it replaces; root motion stays off as on every other character.
            Animator own = body.GetComponentInChildren<Animator>();
            if (own != null && own != a)
            {
                own.runtimeAnimatorController = a.runtimeAnimatorController;
                own.applyRootMotion = false;
            }
            // The anatomical model carries no weapon of the tailor's, so none is drawn in hand.
            st.WeaponKind = 6;
            return true;
        }
    }
}
