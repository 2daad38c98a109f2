/*
 * Gives footstep and landing animation events a receiving method; both handlers do nothing.
 */
using UnityEngine;

namespace Custode.Player
{
    public class AnimationEventReceiver : MonoBehaviour
    {
        public void OnFootstep(AnimationEvent animationEvent) { }
        public void OnLand(AnimationEvent animationEvent) { }
    }
}
