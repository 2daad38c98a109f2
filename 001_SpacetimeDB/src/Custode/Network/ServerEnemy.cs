using UnityEngine;

namespace Custode.Network
{
    /// Segnaposto di un nemico del server ("NemicoServer_<id>"): il danno
    /// lo decide il server, qui si chiede solo l'attacco.
    public class ServerEnemy : MonoBehaviour
    {
        public ulong Id;

        public void RequestAttack()
        {
            var net = NetworkManager.Instance;
            if (net != null && net.Conn != null && net.IsConnected)
                net.Conn.Reducers.AttackEnemy(Id);
        }
    }
}
