// Stand-in for Photon PUN, the game's networking, which can't connect here: the master client flag
// and room objects instantiated locally from the prefabs known by name.
using System.Collections.Generic;
using UnityEngine;

namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static bool IsMasterClient { get; set; }

        public static GameObject InstantiateRoomObject(string prefabName, Vector3 position, Quaternion rotation) => Object.Instantiate(prefabs[prefabName], position, rotation);
    }
}
