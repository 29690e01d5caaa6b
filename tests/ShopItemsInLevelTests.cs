/*
 * Checks that a SwitchPlayerUpgradeTracker added to one GameObject is found there by GetComponent,
 * while a separate fresh GameObject has none.
 */
using REPO_Shop_Items_in_Level;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ShopItemsInLevelTests
    {
        [Fact]
        public void TheMarkerIsFoundOnlyOnTheObjectThatCarriesIt()
        {
            GameObject marked = new GameObject("Marked");
            marked.AddComponent<SwitchPlayerUpgradeTracker>();

            Assert.NotNull(marked.GetComponent<SwitchPlayerUpgradeTracker>());
            // A freshly created object carries no tracker, so the lookup yields null.
            Assert.Null(new GameObject("Unmarked").GetComponent<SwitchPlayerUpgradeTracker>());
        }
    }
}
