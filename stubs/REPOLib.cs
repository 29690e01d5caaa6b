// Stand-in for the REPOLib library: item registration, which also makes the item's prefab known
// to the Photon stand-in for network spawning.
using System.Collections.Generic;
using Photon.Pun;

namespace REPOLib.Modules
{
    public static class Items
    {
        public static readonly List<Item> RegisteredItems = new List<Item>();

        public static void RegisterItem(Item item)
        {
            RegisteredItems.Add(item);
            PhotonNetwork.prefabs["Items/" + item.prefab.name] = item.prefab;
        }
    }
}
